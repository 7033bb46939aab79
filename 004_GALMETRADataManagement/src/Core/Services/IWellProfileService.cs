/*
 * Declares well-profile handling on top of IWellProfileSettingsProvider: borehole templates with
 * create, import, save, rename and delete, designs, settings checks, annotations per template and
 * station, a renderer, correlation data creation, and DataTables for drilling, interval, depth,
 * water-level and station data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IWellProfileService : IWellProfileSettingsProvider
    {
        event EventHandler WellProfileListModified;

        List<IBoreholeTemplate> GetTemplates();

        IBoreholeTemplate GetTemplate(int templateId);

        IBoreholeTemplate GetTemplate(string templateName);

        IBoreholeTemplate CreateNewTemplate(string templateName, IFolder folder);

        /// <summary>
        /// This overload also takes an IBHLPDesign, unlike the one above.
        /// </summary>
        IBoreholeTemplate CreateNewTemplate(string templateName, IFolder folder, IBHLPDesign design);

        /// <summary>
        /// Imports from an XML string; folderId defaults to null when omitted.
        /// </summary>
        IBoreholeTemplate ImportTemplate(string templateName, string xml, int? folderId = null);

        void SaveTemplate(IBoreholeTemplate template, IBHLPDesign design);

        bool TemplateNameAlreadyExists(string name);

        void RenameTemplate(IBoreholeTemplate template, string newName);

        void DeleteTemplate(IBoreholeTemplate bhlp);

        IBHLPDesign GetDesign(IBoreholeTemplate template);

        /// <summary>
        /// includeCorrelationSettings defaults to false.
        /// </summary>
        bool VerifySettings(IWellProfileSettings settings, bool includeCorrelationSettings = false);

        /// <summary>
        /// Annotations are passed as a List&lt;IAnnotation&gt; keyed by template id and station.
        /// </summary>
        void SaveWellProfileAnnotations(int templateId, IStation station, List<IAnnotation> annotationXml);

        List<IAnnotation> GetWellProfileAnnotations(int templateId, IStation station);

        IWellProfileRenderer GetWellProfileRenderer();

        /// <summary>
        /// The CancellationToken is required, while the IProgress&lt;int&gt; reporter defaults to
        /// null.
        /// </summary>
        void CreateCorrelationData(List<IStation> stations, bool hydrogeology, bool model, bool automerge, bool overwriteExisting, CancellationToken cancellationToken, IProgress<int> progress = null);

        IEnumerable<DrillingInterval> GetDrillingData(IStation station, IUnitItem verticalUnit);

        DataTable GetColumnData(IDataColumn column, int stationId);

        /// <summary>
        /// Overloads take a single station or a whole station group.
        /// </summary>
        DataTable GetIntervalTable(Table table, Field fromField, IStation station);

        DataTable GetIntervalTable(Table table, Field fromField, IStationGroup stationGroup);

        /// <summary>
        /// Changes come back as a DataTable for the given Table.
        /// </summary>
        void UpdateIntervalTable(Table table, DataTable data);

        DataTable GetIntervalColumnData(IntervalColumn column, int stationId);

        DataTable GetDepthColumnData(DepthColumn column, int stationId);

        DataTable GetWaterLevelData(WaterLevelColumn column, int stationId);

        DataTable GetStationData(Table table, int stationId);
    }
}

/*
 * Stores and reads well-profile templates, their per-station annotations, the project's
 * well-profile table settings and the geology correlation, and fetches the per-station rows that
 * profile columns draw. Every call goes through the DataService base: queries are built with the
 * Query and Condition builders, run by ExecuteDataTable, ExecuteScalar or ExecuteNonQuery, and
 * scoped to the base's ProjectId. Settings are read lazily into one cached object. GetDesign,
 * CreateCorrelationData and GetDrillingData read that object through GetWellProfileSettings, and
 * OnProjectClosed clears it. Inserting, renaming or deleting a template raises
 * WellProfileListModified after the write. The interval and depth column readers report bad
 * configuration by adding messages to the column's Errors, and they hand images over in a column
 * named IMAGE_.
 */
using Newtonsoft.Json;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using static GALMETRA.DataManagement.WellProfiles.WaterLevelColumn;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.WellProfiles.WellProfilePanel;
using GALMETRA.DataManagement.WellProfiles.Data;
using GALMETRA.DataManagement.Core.Properties;
using QueryRecordService = GALMETRA.DataManagement.Core.Services.QueryRecordService;
using KnownFields = GALMETRA.DataManagement.WellProfiles.Data.KnownFields;
using KnownTables = GALMETRA.DataManagement.WellProfiles.Data.KnownTables;

namespace GALMETRA.DataManagement.WellProfiles.Services
{
    /// <summary>
    /// One object serves all three interfaces. It passes itself into new designs and into the XML
    /// parser, so a design reads settings back through this instance and its cache.
    /// </summary>
    public class WellProfileService : DataService, IWellProfileService, IWellProfileSettingsProvider
    {
        #region Members

        /// <summary>
        /// Resolves tables and fields by name. It is used for settings checks, table-backed column
        /// sources and new designs.
        /// </summary>
        private ITemplateService _templateService;
        /// <summary>
        /// Supplies the active soil list id, which the correlation queries use to filter list
        /// items.
        /// </summary>
        private IListService _listService;
        /// <summary>
        /// Loads stored query designs by name for columns whose data source is a query.
        /// </summary>
        private IQueryRecordService _queryRecordService;
        /// <summary>
        /// Settings cache, where null means not loaded yet. GetWellProfileSettings fills it on
        /// first use, SaveWellProfileSettings replaces it and OnProjectClosed clears it.
        /// </summary>
        private IWellProfileSettings m_wellProfileSettings;

        #endregion

        #region Events

        /// <summary>
        /// Raised after a template row is inserted, renamed or deleted. ImportTemplate raises it
        /// through CreateNewTemplate, but SaveTemplate never raises it.
        /// </summary>
        public event EventHandler WellProfileListModified;

        /// <summary>
        /// The well-profile service of the modules (ModuleServices creates it).
        /// </summary>
        public static WellProfileService Instance => (WellProfileService)ModuleServices.WellProfiles;

        #endregion

        #region Constructor

        /// <summary>
        /// Keeps the three services for the life of the object. The accessor goes to the base
        /// class, which runs every query built here.
        /// </summary>
        internal WellProfileService(IDatabaseAccessor queryExecuter, ITemplateService templateService, IListService listService, IQueryRecordService queryService)
            : base(queryExecuter)
        {
            _templateService = templateService;
            _listService = listService;
            _queryRecordService = queryService;
        }

        #endregion

        #region Templates

        /// <summary>
        /// Returns the current project's templates. A row whose id doesn't parse, or whose
        /// conversion fails, is left out, so a bad row shortens the list instead of throwing.
        /// </summary>
        public List<IBoreholeTemplate> GetTemplates()
        {
            var result = new List<IBoreholeTemplate>();
            var query = Query.SelectAllFrom(KnownTables.WellProfileTemplate)
                .Where(Condition.Equal(KnownFields.WellProfileTemplate.Project, ProjectId));
            var dataTable = ExecuteDataTable(query);
            foreach (DataRow row in dataTable.Rows)
            {
                var template = DataRowToTemplate(row);
                if (template != null)
                {
                    result.Add(template);
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up by id alone, without the project filter that the name lookup uses. Any
        /// project's template can therefore come back, and null is returned when no row matches.
        /// </summary>
        public IBoreholeTemplate GetTemplate(int templateId)
        {
            var query = Query.SelectAllFrom(KnownTables.WellProfileTemplate)
                .Where(Condition.Equal(KnownFields.WellProfileTemplate.Id, templateId));
            var dataTable = ExecuteDataTable(query);
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return null;
            }
            return DataRowToTemplate(dataTable.Rows[0]);
        }

        /// <summary>
        /// The name lookup is limited to the current project. When several rows share a name, the
        /// first row returned is converted.
        /// </summary>
        public IBoreholeTemplate GetTemplate(string templateName)
        {
            var query = Query.SelectAllFrom(KnownTables.WellProfileTemplate)
                .Where(Condition.Equal(KnownFields.WellProfileTemplate.Name, templateName),
                Condition.Equal(KnownFields.WellProfileTemplate.Project, ProjectId));
            var dataTable = ExecuteDataTable(query);
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return null;
            }
            return DataRowToTemplate(dataTable.Rows[0]);
        }

        /// <summary>
        /// Starts from a new design built with the writer's current version and 0 as its last
        /// argument, then stores that design's XML.
        /// </summary>
        public IBoreholeTemplate CreateNewTemplate(string templateName, IFolder folder)
        {
            var design = new BHLPDesign(_templateService, this, BHLPXMLWriter.Version, 0);
            return CreateNewTemplate(templateName, folder, design);
        }

        /// <summary>
        /// Serializes the design once and stores that XML. A null folder becomes a null folder id,
        /// so the template sits outside any folder.
        /// </summary>
        public IBoreholeTemplate CreateNewTemplate(string templateName, IFolder folder, IBHLPDesign design)
        {
            var xml = design.ToXml();
            if (folder == null)
            {
                return CreateNewTemplate(templateName, xml, null);
            }
            return CreateNewTemplate(templateName, xml, folder.Id);
        }

        public IBoreholeTemplate CreateNewTemplate(string templateName, string xml, int? folderId)
        {
            // The new id is one past the highest id in the whole table, not just this project, so
            // ids stay distinct across projects. For example, a maximum of 7 gives 8.
            var query = Query.Select(Function.Max(KnownFields.WellProfileTemplate.Id));
            var id = ExecuteScalar(query);
            int newId = 1;
            // MAX over an empty table comes back as DBNull, so the first template gets id 1.
            if (id != DBNull.Value)
            {
                newId = Convert.ToInt32(id) + 1;
            }

            var fields = new Field[] { KnownFields.WellProfileTemplate.Id, KnownFields.WellProfileTemplate.Name, KnownFields.WellProfileTemplate.Design, KnownFields.WellProfileTemplate.Project, KnownFields.WellProfileTemplate.FolderId };
            var values = new object[] { newId, templateName, xml, ProjectId, folderId };

            var create = Query.Insert(fields, values);
            ExecuteNonQuery(create);

            // Listeners are told only after the insert has run, so a handler that reloads the list
            // sees the new template.
            WellProfileListModified?.Invoke(this, new EventArgs());
            // The template is read back by name within the project rather than built from the
            // values above. If the project already had a template of that name, the first row
            // returned is the one given back.
            return GetTemplate(templateName);
        }

        /// <summary>
        /// True only when the project has a row with this name whose id column is non-empty. A null
        /// or empty result gives false.
        /// </summary>
        public bool TemplateNameAlreadyExists(string name)
        {
            var query = Query.SelectAllFrom(KnownTables.WellProfileTemplate)
                .Where(Condition.Equal(KnownFields.WellProfileTemplate.Project, ProjectId), 
                Condition.Equal(KnownFields.WellProfileTemplate.Name, name));
            var dataTable = ExecuteDataTable(query);
            if (dataTable != null && dataTable.Rows.Count > 0 && dataTable.Rows[0]["id"].ToString() != "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the name column changes. A null template returns before any query runs and raises
        /// no event.
        /// </summary>
        public void RenameTemplate(IBoreholeTemplate template, string newName)
        {
            if (template == null)
            {
                return;
            }
            var uq = Query.Update(KnownFields.WellProfileTemplate.Name, newName)
                .Where(Condition.Equal(KnownFields.WellProfileTemplate.Id, template.Id));
            ExecuteNonQuery(uq);

            WellProfileListModified?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Overwrites only the stored design XML. Nothing happens when either argument is null.
        /// </summary>
        public void SaveTemplate(IBoreholeTemplate template, IBHLPDesign design)
        {
            if (template == null || design == null)
            {
                return;
            }
            var uq = Query.Update(KnownFields.WellProfileTemplate.Design, design.ToXml())
                .Where(Condition.Equal(KnownFields.WellProfileTemplate.Id, template.Id));
            ExecuteNonQuery(uq);
        }

        /// <summary>
        /// Deletes the row with this id, then raises the list event. A null template is ignored.
        /// </summary>
        public void DeleteTemplate(IBoreholeTemplate bhlp)
        {
            if (bhlp == null)
            {
                return;
            }
            ExecuteNonQuery(Query.DeleteFrom(KnownTables.WellProfileTemplate).Where(Condition.Equal(KnownFields.WellProfileTemplate.Id, bhlp.Id)));

            WellProfileListModified?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Stores the given XML exactly as CreateNewTemplate does. The XML is neither parsed nor
        /// checked before it is stored.
        /// </summary>
        public IBoreholeTemplate ImportTemplate(string templateName, string xml, int? folderId = null)
        {
            return CreateNewTemplate(templateName, xml, folderId);
        }

        /// <summary>
        /// Loads the settings first because the parser receives the cache field directly, and on
        /// the first call that field is still null. The template must be non-null, since its XML
        /// and id are read without a check.
        /// </summary>
        public IBHLPDesign GetDesign(IBoreholeTemplate template)
        {
            if (m_wellProfileSettings == null)
            {
                GetWellProfileSettings();
            }
            return BHLPXmlParser.ParseString(template.XMLDesign, template.Id, _templateService, this, m_wellProfileSettings);
        }

        #region Settings

        /// <summary>
        /// Builds the cache from project properties only when it is empty. Later calls return the
        /// cached object without reading the properties again.
        /// </summary>
        public IWellProfileSettings GetWellProfileSettings()
        {
            if (m_wellProfileSettings == null)
            {
                //initialize
                var add = false;
                m_wellProfileSettings = new WellProfileSettings();
                m_wellProfileSettings.LithologyTable = GetProjectProperty("WellProfileLithologyTable");
                m_wellProfileSettings.LithologyDescription = GetProjectProperty("WellProfileLithologyDiscription");

                m_wellProfileSettings.HydrogeologyTable = GetProjectProperty("WellProfileHydrogeologyTable");
                m_wellProfileSettings.HydrogeologyDescription = GetProjectProperty("WellProfileHydrogeologyDescription");

                m_wellProfileSettings.ModelTable = GetProjectProperty("WellProfileModelTable");
                m_wellProfileSettings.ModelLayerType = GetProjectProperty("WellProfileModelLayerType");

                m_wellProfileSettings.DrillingTable = GetProjectProperty("WellProfileDrillingTable");
                m_wellProfileSettings.DrillingMethod = GetProjectProperty("WellProfileDrillingMethod");
                m_wellProfileSettings.DrillingInclination = GetProjectProperty("WellProfileDrillingInclination");
                m_wellProfileSettings.DrillingAzimuth = GetProjectProperty("WellProfileDrillingAzimuth");
                m_wellProfileSettings.TrueVerticalDepthMethod = GetProjectProperty("WellProfileTrueDepthMethod");
                // A blank or missing method falls back to OilAndGas. GetDrillingData tests this
                // value against Mining to pick the default inclination.
                if (string.IsNullOrWhiteSpace(m_wellProfileSettings.TrueVerticalDepthMethod))
                {
                    m_wellProfileSettings.TrueVerticalDepthMethod = TrueVerticalDepthMethods.OilAndGas;
                }
                // When the drilling table exists, empty inclination or azimuth settings take the
                // field names inclination or azimuth if the table has such fields. For example, a
                // blank azimuth setting and a table with an azimuth field give azimuth, and the
                // settings are then saved.
                var drillTable = _templateService.GetTableByName(m_wellProfileSettings.DrillingTable);
                if (drillTable != null)
                {
                    if (string.IsNullOrWhiteSpace(m_wellProfileSettings.DrillingInclination) &&
                        drillTable.GetFieldByName("inclination") != null)
                    {
                        m_wellProfileSettings.DrillingInclination = "inclination";
                        add = true;
                    }
                    if (string.IsNullOrWhiteSpace(m_wellProfileSettings.DrillingAzimuth) &&
                        drillTable.GetFieldByName("azimuth") != null)
                    {
                        m_wellProfileSettings.DrillingAzimuth = "azimuth";
                        add = true;
                    }
                }

                m_wellProfileSettings.CasingTable = GetProjectProperty("WellProfileCasingTable");
                m_wellProfileSettings.CasingMaterial = GetProjectProperty("WellProfileCasingMaterial");

                m_wellProfileSettings.FillingTable = GetProjectProperty("WellProfileFillingTable");
                m_wellProfileSettings.FillingMaterial = GetProjectProperty("WellProfileFillingMaterial");

                m_wellProfileSettings.ScreenTable = GetProjectProperty("WellProfileScreenTable");
                m_wellProfileSettings.ScreenType = GetProjectProperty("WellProfileScreenType");

                m_wellProfileSettings.WaterLevelTable = GetProjectProperty("WellProfileWaterLevelTable");
                m_wellProfileSettings.WaterLevelType = GetProjectProperty("WellProfileWaterLevelType");
                m_wellProfileSettings.WaterLevelDepth = GetProjectProperty("WellProfileWaterLevelDepth");

                if (add)
                {
                    // Saving writes every property, not only the filled-in ones, and assigns the
                    // same object back to the cache.
                    SaveWellProfileSettings(m_wellProfileSettings);
                }
            }

            return m_wellProfileSettings;
        }

        /// <summary>
        /// Writes every setting to its project property as given, with no checks, then makes the
        /// argument the cache. Later reads return this very object.
        /// </summary>
        public void SaveWellProfileSettings(IWellProfileSettings settings)
        {
            SetProjectProperty("WellProfileLithologyTable", settings.LithologyTable);
            SetProjectProperty("WellProfileLithologyDiscription", settings.LithologyDescription);

            SetProjectProperty("WellProfileHydrogeologyTable", settings.HydrogeologyTable);
            SetProjectProperty("WellProfileHydrogeologyDescription", settings.HydrogeologyDescription);

            SetProjectProperty("WellProfileModelTable", settings.ModelTable);
            SetProjectProperty("WellProfileModelLayerType", settings.ModelLayerType);

            SetProjectProperty("WellProfileDrillingTable", settings.DrillingTable);
            SetProjectProperty("WellProfileDrillingMethod", settings.DrillingMethod);
            SetProjectProperty("WellProfileDrillingInclination", settings.DrillingInclination);
            SetProjectProperty("WellProfileDrillingAzimuth", settings.DrillingAzimuth);
            SetProjectProperty("WellProfileTrueDepthMethod", settings.TrueVerticalDepthMethod);

            SetProjectProperty("WellProfileCasingTable", settings.CasingTable);
            SetProjectProperty("WellProfileCasingMaterial", settings.CasingMaterial);

            SetProjectProperty("WellProfileScreenTable", settings.ScreenTable);
            SetProjectProperty("WellProfileScreenType", settings.ScreenType);

            SetProjectProperty("WellProfileFillingTable", settings.FillingTable);
            SetProjectProperty("WellProfileFillingMaterial", settings.FillingMaterial);

            SetProjectProperty("WellProfileWaterLevelTable", settings.WaterLevelTable);
            SetProjectProperty("WellProfileWaterLevelType", settings.WaterLevelType);
            SetProjectProperty("WellProfileWaterLevelDepth", settings.WaterLevelDepth);

            m_wellProfileSettings = settings;
        }

        /// <summary>
        /// Checks that each configured table exists and serves only one role, and that each named
        /// field exists in its table. It returns false at the first failure. For example, pointing
        /// lithology and casing at the same table fails at the casing check, because the lithology
        /// table is already in the list.
        /// </summary>
        public bool VerifySettings(IWellProfileSettings settings, bool includeCorrelationSettings = false)
        {
            var tables = new List<string>();
            var fields = new List<string>();
            //Litholgy
            var table = _templateService.GetTableByName(settings.LithologyTable);
            if (table == null) { return false; }
            tables.Add(settings.LithologyTable);
            if (table[settings.LithologyDescription] == null) { return false; }
            //Hydrogeology
            table = _templateService.GetTableByName(settings.HydrogeologyTable);
            if (table == null || tables.Contains(settings.HydrogeologyTable)) { return false; }
            tables.Add(settings.HydrogeologyTable);
            if (table[settings.HydrogeologyDescription] == null) { return false; }
            // Correlation mode also needs the hydrogeology description and the model layer type to
            // be list-backed fields. CreateCorrelationData joins the stored correlation ids to
            // list item ids.
            if (includeCorrelationSettings)
            {
                if (!table[settings.HydrogeologyDescription].ListId.HasValue) { return false; }

                //Model
                table = _templateService.GetTableByName(settings.ModelTable);
                if (table == null || tables.Contains(settings.ModelTable)) { return false; }
                tables.Add(settings.ModelTable);
                if (table[settings.ModelLayerType] == null) { return false; }
                if (!table[settings.ModelLayerType].ListId.HasValue) { return false; }
            }
            //Drilling
            table = _templateService.GetTableByName(settings.DrillingTable);
            if (table == null || tables.Contains(settings.DrillingTable)) { return false; }
            tables.Add(settings.DrillingTable);
            // The drilling method, azimuth and inclination must be three different fields. An
            // azimuth equal to the method fails, and so does an inclination equal to either of
            // them.
            if (table[settings.DrillingMethod] == null) { return false; }
            fields.Add(settings.DrillingMethod);
            if (table[settings.DrillingAzimuth] == null || fields.Contains(settings.DrillingAzimuth)) { return false; }
            fields.Add(settings.DrillingAzimuth);
            if (table[settings.DrillingInclination] == null || fields.Contains(settings.DrillingInclination)) { return false; }
            //Casing
            table = _templateService.GetTableByName(settings.CasingTable);
            if (table == null || tables.Contains(settings.CasingTable)) { return false; }
            tables.Add(settings.CasingTable);
            if (table[settings.CasingMaterial] == null) { return false; }
            //Filling
            table = _templateService.GetTableByName(settings.FillingTable);
            if (table == null || tables.Contains(settings.FillingTable)) { return false; }
            tables.Add(settings.FillingTable);
            if (table[settings.FillingMaterial] == null) { return false; }
            //Screen
            table = _templateService.GetTableByName(settings.ScreenTable);
            if (table == null || tables.Contains(settings.ScreenTable)) { return false; }
            tables.Add(settings.ScreenTable);
            if (table[settings.ScreenType] == null) { return false; }
            //Water Level
            table = _templateService.GetTableByName(settings.WaterLevelTable);
            if (table == null || tables.Contains(settings.WaterLevelTable)) { return false; }
            tables.Add(settings.WaterLevelTable);
            if (table[settings.WaterLevelType] == null) { return false; }
            // The depth name only has to be non-blank. It is not looked up as a field of the water
            // level table.
            if (string.IsNullOrWhiteSpace(settings.WaterLevelDepth)) { return false; }
            //Correlations
            if (includeCorrelationSettings)
                if (GetCorrelationTable(false).Rows.Count == 0) { return false; }
            // Reaching this line means every check passed. In correlation mode that includes the
            // project having at least one correlation row.
            return true;
        }

        #endregion

        /// <summary>
        /// Drops the cached settings so the next GetWellProfileSettings call reads the properties
        /// of whichever project is open then.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                m_wellProfileSettings = null;
            }
            catch (System.Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        #region Private Methods

        /// <summary>
        /// Maps one template row. A non-integer id gives null, and a DBNull folder reads as an
        /// empty string and becomes no folder. Any other failure, such as a folder value that isn't
        /// an integer, is logged and also gives null. ProjectID comes from the current project, not
        /// from the row.
        /// </summary>
        private IBoreholeTemplate DataRowToTemplate(DataRow row)
        {
            try
            {
                if (!int.TryParse(row[KnownFields.WellProfileTemplate.Id.Name].ToString(), out int id))
                {
                    return null;
                }

                IBoreholeTemplate template = new BoreholeTemplate();
                template.Id = id;
                template.Name = row[KnownFields.WellProfileTemplate.Name.Name].ToString();
                template.ProjectID = ProjectId;
                template.XMLDesign = row[KnownFields.WellProfileTemplate.Design.Name].ToString();
                if (string.IsNullOrEmpty(row[KnownFields.WellProfileTemplate.FolderId.Name].ToString()))
                {
                    template.FolderId = null;
                }
                else
                {
                    template.FolderId = int.Parse(row[KnownFields.WellProfileTemplate.FolderId.Name].ToString());
                }
                template.Description = row[KnownFields.WellProfileTemplate.Description.Name].ToString();
                return template;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "Could not convert datarow to a well profile template.");
            }
            return null;
        }

        #endregion

        #region Annotations

        /// <summary>
        /// Copies each annotation into the concrete Annotation type, because the serializer is
        /// built for List&lt;Annotation&gt;. The whole list is stored as one XML text per station
        /// and template pair. The station must be non-null, and an empty list still stores the XML
        /// of an empty list.
        /// </summary>
        public void SaveWellProfileAnnotations(int templateId, IStation station, List<IAnnotation> annotations)
        {
            var ann = new List<Annotation>();
            foreach (var a in annotations)
            {
                ann.Add(new Annotation(a));
            }

            var xmlSerializer = new XmlSerializer(typeof(List<Annotation>));
            var result = string.Empty;
            using (var textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, ann);
                result = textWriter.ToString();
            }

            var checkQuery = Query.SelectAllFrom(KnownTables.WellProfileAnnotation)
                .Where(
                    Condition.Equal(KnownFields.WellProfileAnnotation.StationId, station.Id),
                    Condition.Equal(KnownFields.WellProfileAnnotation.TemplateId, templateId));
            // The check on station and template together decides between insert and update, so
            // each pair keeps one row that later saves overwrite.
            if (ExecuteDataTable(checkQuery).Rows.Count == 0)
            {
                var iq = Query.Insert(
                    new Field[] { KnownFields.WellProfileAnnotation.StationId, KnownFields.WellProfileAnnotation.TemplateId, KnownFields.WellProfileAnnotation.Annotations }, 
                    new object[] { station.Id, templateId, result });
                ExecuteNonQuery(iq);
            }
            else
            {
                var uq = Query.Update(KnownFields.WellProfileAnnotation.Annotations, result)
                    .Where(
                    Condition.Equal(KnownFields.WellProfileAnnotation.StationId, station.Id),
                    Condition.Equal(KnownFields.WellProfileAnnotation.TemplateId, templateId));
                ExecuteNonQuery(uq);
            }
        }

        /// <summary>
        /// Returns an empty list when no row exists or only blank text is stored. Each non-blank
        /// row replaces the list rather than adding to it, so with several rows the last one read
        /// is returned.
        /// </summary>
        public List<IAnnotation> GetWellProfileAnnotations(int templateId, IStation station)
        {
            var select = Query.Select(KnownFields.WellProfileAnnotation.Annotations)
                .Where(
                    Condition.Equal(KnownFields.WellProfileAnnotation.StationId, station.Id),
                    Condition.Equal(KnownFields.WellProfileAnnotation.TemplateId, templateId));
            var dt = ExecuteDataTable(select);
            List<Annotation> annotations = new List<Annotation>();
            var xmlSerializer = new XmlSerializer(typeof(List<Annotation>));
            foreach (var row in dt.Rows)
            {
                var s = ((DataRow)row)[0].ToString();
                if (string.IsNullOrWhiteSpace(s))
                {
                    continue;
                }
                using (var textReader = new StringReader(s))
                {
                    annotations = xmlSerializer.Deserialize(textReader) as List<Annotation>;
                }
            }

            return annotations.ToList<IAnnotation>();
        }

        #endregion

        /// <summary>
        /// Each call returns a new renderer. No renderer is cached or shared.
        /// </summary>
        public IWellProfileRenderer GetWellProfileRenderer()
        {
            return new WellProfileRenderer();
        }

        #region Correlations

        /// <summary>
        /// With allGeology, lists every item of the active soil list. Each item's id comes first,
        /// then the project's hydrogeology and model ids, which are null where the item has no
        /// correlation. Otherwise only the project's stored correlation rows are returned. Either
        /// way the columns run geology, hydrogeology, model, the order SaveCorrelationTable reads
        /// by position.
        /// </summary>
        public DataTable GetCorrelationTable(bool allGeology)
        {
            if (allGeology)
            {
                var listId = _listService.GetActiveSoilListId();
                var correlationQuery = Query.Select(KnownFields.GeologyCorrelation.GeologyId, KnownFields.GeologyCorrelation.HydrogeologyId, KnownFields.GeologyCorrelation.ModelId)
                    .Where(Condition.Equal(KnownFields.GeologyCorrelation.ProjectId, ProjectId));
                var query = Query.Select(KnownFields.ViewListItem.Id)
                    .Select(correlationQuery, correlationQuery[KnownFields.GeologyCorrelation.HydrogeologyId], correlationQuery[KnownFields.GeologyCorrelation.ModelId])
                    .LeftJoin(KnownFields.ViewListItem.Id, correlationQuery, correlationQuery[KnownFields.GeologyCorrelation.GeologyId])
                    .Where(Condition.Equal(KnownFields.ViewListItem.List_Id, listId));
                return ExecuteDataTable(query);
            }
            else
            {
                var query = Query.Select(KnownFields.GeologyCorrelation.GeologyId, KnownFields.GeologyCorrelation.HydrogeologyId, KnownFields.GeologyCorrelation.ModelId)
                    .Where(Condition.Equal(KnownFields.GeologyCorrelation.ProjectId, ProjectId));
                return ExecuteDataTable(query);
            }
        }

        /// <summary>
        /// Writes back edited rows. Each Modified row updates the project's correlation for its
        /// geology id, and inserts one when the update touched no row. For example, editing a soil
        /// item that showed nulls from the left join inserts its first correlation. Rows in the
        /// Added or Deleted state are not picked up.
        /// </summary>
        public void SaveCorrelationTable(DataTable correlationTable)
        {
            var changes = correlationTable.GetChanges(DataRowState.Modified);
            if (changes == null || changes.Rows.Count == 0)
            {
                return;
            }
            foreach (DataRow row in changes.Rows)
            {
                var affectedRecords = ExecuteNonQuery(Query.Update(
                    new Field[] { KnownFields.GeologyCorrelation.HydrogeologyId, KnownFields.GeologyCorrelation.ModelId },
                    new object[] { row[1], row[2] })
                    .Where(
                    Condition.Equal(KnownFields.GeologyCorrelation.ProjectId, ProjectId),
                    Condition.Equal(KnownFields.GeologyCorrelation.GeologyId, row[0])));
                if (affectedRecords == 0)
                {
                    ExecuteNonQuery(Query.Insert(
                        new Field[] { KnownFields.GeologyCorrelation.ProjectId, 
                            KnownFields.GeologyCorrelation.GeologyId, 
                            KnownFields.GeologyCorrelation.HydrogeologyId, 
                            KnownFields.GeologyCorrelation.ModelId },
                        new object[] { ProjectId, row[0], row[1], row[2] }));
                }
            }
        }

        /// <summary>
        /// For each station, builds hydrogeology and/or model intervals from its lithology by
        /// mapping every soil type through the project's correlation, then inserts them. If neither
        /// kind is requested, nothing runs.
        /// </summary>
        public void CreateCorrelationData(List<IStation> stations, bool hydrogeology, bool model, bool automerge, bool overwriteExisting, CancellationToken cancellationToken, IProgress<int> progress = null)
        {
            if (!hydrogeology && !model)
                return;

            var listId = _listService.GetActiveSoilListId();

            var i = 0;
            foreach (var station in stations)
            {
                // Cancellation is checked before each station. Stations already processed keep the
                // rows inserted for them.
                if (cancellationToken.IsCancellationRequested)
                    return;
                // Progress counts stations started, 1 for the first, including stations that are
                // later skipped.
                if (progress != null)
                    progress.Report(++i);

                var hydro = hydrogeology;
                var mod = model;

                // With overwrite, the station's existing rows of each requested kind are deleted
                // first. Without it, a kind is produced only for a station that has no rows of
                // that kind yet.
                if (overwriteExisting)
                {
                    if (hydrogeology)
                    {
                        ExecuteNonQuery(Query.DeleteFrom(KnownTables.Hydrogeology)
                            .Where(Condition.Equal(KnownTables.Hydrogeology["Station"], station.Id)));
                    }
                    if (model)
                    {
                        ExecuteNonQuery(Query.DeleteFrom(KnownTables.Model)
                            .Where(Condition.Equal(KnownTables.Model["Station"], station.Id)));
                    }
                }
                else
                {
                    // For example, with both kinds requested and existing hydrogeology rows, hydro
                    // turns false while model can still be built for that station.
                    hydro = hydrogeology &&
                        ExecuteDataTable(Query.SelectAllFrom(KnownTables.Hydrogeology)
                        .Where(Condition.Equal(KnownTables.Hydrogeology["Station"], station.Id)))
                        .Rows.Count == 0;
                    mod = model &&
                        ExecuteDataTable(Query.SelectAllFrom(KnownTables.Model)
                        .Where(Condition.Equal(KnownTables.Model["Station"], station.Id)))
                        .Rows.Count == 0;
                }

                // Two separate aliases of the list item view let the hydrogeology value and the
                // model value be joined independently.
                var alias1 = new TableAlias(KnownTables.ViewListItem);
                var alias2 = new TableAlias(KnownTables.ViewListItem);

                // Lithology soil_type is matched to a list item by its value within the active
                // soil list, then through this project's correlation to the hydrogeology and model
                // item values. Soil types without a correlation give nulls.
                var query = Query.Select(
                    new Constant(station.Id).As("Station"),
                    KnownTables.Lithology["from_"],
                    KnownTables.Lithology["to_"],
                    KnownTables.Lithology["soil_type"],
                    alias1[KnownFields.ViewListItem.Value].As("hydrogeology"),
                    alias2[KnownFields.ViewListItem.Value].As("model"))
                    .LeftJoin(KnownTables.Lithology, KnownTables.ViewListItem, Condition.Equal(KnownTables.Lithology["soil_type"], KnownFields.ViewListItem.Value))
                    .LeftJoin(KnownTables.ViewListItem, KnownTables.GeologyCorrelation, Condition.And(Condition.Equal(KnownFields.ViewListItem.Id, KnownFields.GeologyCorrelation.GeologyId),
                        Condition.Equal(KnownFields.GeologyCorrelation.ProjectId, ProjectId)))
                    .LeftJoin(KnownTables.GeologyCorrelation, alias1[KnownFields.ViewListItem.Id].Table,
                        Condition.Equal(KnownFields.GeologyCorrelation.HydrogeologyId, alias1[KnownFields.ViewListItem.Id]))
                    .LeftJoin(KnownTables.GeologyCorrelation, alias2[KnownFields.ViewListItem.Id].Table,
                        Condition.Equal(KnownFields.GeologyCorrelation.ModelId, alias2[KnownFields.ViewListItem.Id]))
                    .Where(
                    Condition.Equal(KnownTables.Lithology["Station"], station.Id),
                    Condition.Equal(KnownFields.ViewListItem.List_Id, listId));

                var lithologyTable = ExecuteDataTable(query);

                // With no lithology rows in the active soil list there is nothing to insert. With
                // overwrite on, the rows deleted above stay deleted.
                if (lithologyTable.Rows.Count == 0)
                    continue;

                var lithologyView = new DataView(lithologyTable);

                if (hydro)
                {
                    // Takes the hydrogeology columns from the shared result and renames the value
                    // column to the configured description field name before passing it to
                    // InsertData.
                    var hydrogeologyTable = lithologyView.ToTable(false, new string[] { "Station", "from_", "to_", "hydrogeology" });
                    var column = GetWellProfileSettings().HydrogeologyDescription;
                    hydrogeologyTable.Columns["hydrogeology"].ColumnName = column;

                    // Merges a row into the one before it when both hold the same non-null value
                    // and the earlier to_ equals the later from_. Stepping k back compares the
                    // grown row with the next one. For example, 0-2 A, 2-5 A, 5-7 A becomes 0-7 A,
                    // while 0-2 A, 3-5 A stays split because 2 differs from 3. Rows are compared
                    // in the order the query returned them.
                    if (automerge)
                    {
                        for (int k = 1; k < hydrogeologyTable.Rows.Count; k++)
                        {
                            if (!hydrogeologyTable.Rows[k - 1][column].Equals(DBNull.Value) &&
                                hydrogeologyTable.Rows[k - 1][column].Equals(hydrogeologyTable.Rows[k][column]) &&
                                hydrogeologyTable.Rows[k - 1]["to_"].Equals(hydrogeologyTable.Rows[k]["from_"]))
                            {
                                hydrogeologyTable.Rows[k - 1]["to_"] = hydrogeologyTable.Rows[k]["to_"];
                                hydrogeologyTable.Rows.RemoveAt(k);
                                k--;
                            }
                        }
                    }

                    InsertData(KnownTables.Hydrogeology, hydrogeologyTable);
                }

                if (mod)
                {
                    // Same projection, rename and merge as for hydrogeology, using the configured
                    // model layer type field.
                    var modelTable = lithologyView.ToTable(false, new string[] { "Station", "from_", "to_", "model" });
                    var column = GetWellProfileSettings().ModelLayerType;
                    modelTable.Columns["model"].ColumnName = column;

                    if (automerge)
                    {
                        for (int k = 1; k < modelTable.Rows.Count; k++)
                        {
                            if (!modelTable.Rows[k - 1][column].Equals(DBNull.Value) &&
                                modelTable.Rows[k - 1][column].Equals(modelTable.Rows[k][column]) &&
                                modelTable.Rows[k - 1]["to_"].Equals(modelTable.Rows[k]["from_"]))
                            {
                                modelTable.Rows[k - 1]["to_"] = modelTable.Rows[k]["to_"];
                                modelTable.Rows.RemoveAt(k);
                                k--;
                            }
                        }
                    }

                    InsertData(KnownTables.Model, modelTable);
                }
            }
        }

        #endregion

        #region Data

        /// <summary>
        /// Returns the station's drilling intervals ordered by from depth, with depths converted
        /// into the given vertical unit. The list is empty when the settings fail VerifySettings or
        /// the drilling table isn't found.
        /// </summary>
        public IEnumerable<DrillingInterval> GetDrillingData(IStation station, IUnitItem verticalUnit)
        {
            if (!VerifySettings(GetWellProfileSettings()))
            {
                return new List<DrillingInterval>();
            }
            var table = Template.GetTableByName(m_wellProfileSettings.DrillingTable);
            if (table == null)
            {
                return new List<DrillingInterval>();
            }
            var fromField = table.GetFieldByName("from_");
            var toField = table.GetFieldByName("to_");
            var incField = table.GetFieldByName(m_wellProfileSettings.DrillingInclination);
            var azField = table.GetFieldByName(m_wellProfileSettings.DrillingAzimuth);
            Field idField = null;
            // Finds the drilling field that refers to the station id through a foreign key to the
            // station table. With several such keys, the last match wins.
            foreach(var fk in table.ForeignKeys)
            {
                if (fk.ReferencedTable == KnownTables.Station)
                {
                    for (var i = 0; i < fk.ReferencedFields.Count; i++)
                    {
                        if (fk.ReferencedFields[i] == KnownFields.Station.Id)
                        {
                            idField = fk.ReferencingFields[i];
                        }
                    }
                }
            }
            var query = Query.Select(fromField, toField, incField, azField)
                .Where(Condition.NotNull(fromField),
                Condition.NotNull(toField),
                Condition.Equal(idField, station.Id))
                .OrderByAscending(fromField);
            var dataTable = ExecuteDataTable(query);
            var result = new List<DrillingInterval>();
            // A missing inclination defaults to 0, or to -90 when the mining method is set. A
            // missing azimuth defaults to 0.
            double vertDeg = 0;
            if (m_wellProfileSettings.TrueVerticalDepthMethod.Equals(TrueVerticalDepthMethods.Mining))
            {
                vertDeg = -90;
            }
            foreach (DataRow row in dataTable.Rows)
            {
                var inc = vertDeg;
                // These casts, and the depth casts below, require the columns to come back as
                // double.
                if (row[incField.Name] != DBNull.Value)
                {
                    inc = (double)row[incField.Name];
                }
                var az = 0d;
                if (row[azField.Name] != DBNull.Value)
                {
                    az = (double)row[azField.Name];
                }
                // From and to depths convert from each field's own unit into the requested unit.
                // Inclination and azimuth pass through unconverted.
                var from = UnitManager.Convert(fromField.UnitId, verticalUnit.UnitId, (double)row[fromField.Name]);
                var to = UnitManager.Convert(toField.UnitId, verticalUnit.UnitId, (double)row[toField.Name]);

                result.Add(new DrillingInterval(from, to, inc, az));
            }

            return result;
        }

        /// <summary>
        /// For a table source, filters on a field named station. For a query source, adds a
        /// station.ID condition to the design of the object GetQuery returns, then runs it.
        /// </summary>
        public DataTable GetColumnData(IDataColumn column, int stationId)
        {
            if (column.DataSourceType == SourceType.Table)
            {
                var table = _templateService.GetTableByName(column.DataSource);
                var stationField = table.GetFieldByName("station");
                var query = Query.SelectAllFrom(table)
                    .Where(Condition.Equal(stationField, stationId));
                return ExecuteDataTable(query);
            }
            var template = _queryRecordService.GetQuery(column.DataSource);
            var condition = new WhereCondition();
            condition.TableName = "station";
            condition.FieldName = "ID";
            condition.Operation = "=";
            condition.LogicLink = "AND";
            condition.Value = stationId.ToString();

            var conditions = new List<WhereCondition>();
            conditions.Add(condition);
            template.Design.AddWhereClauses(conditions);
            return ExecuteDataTable(template);
        }

        /// <summary>
        /// Returns every column of the interval table plus the station name for one station,
        /// ordered by station and then by from depth. The inner join leaves out rows with no
        /// matching station.
        /// </summary>
        public DataTable GetIntervalTable(Table table, Field fromField, IStation station)
        {
            var stationField = table.GetStationIdField();
            var query = Query.SelectAllFrom(table)
                .Select(KnownFields.Station.Name)
                .InnerJoin(table, KnownTables.Station, Condition.Equal(stationField, KnownFields.Station.Id))
                .Where(Condition.Equal(stationField, station.Id))
                .OrderByAscending(stationField).OrderByAscending(fromField);
            return ExecuteDataTable(query);
        }

        /// <summary>
        /// Works like the single-station overload, but covers every station that the group's
        /// station query returns.
        /// </summary>
        public DataTable GetIntervalTable(Table table, Field fromField, IStationGroup stationGroup)
        {
            var stationField = table.GetStationIdField();
            var query = Query.SelectAllFrom(table)
                .Select(KnownFields.Station.Name)
                .InnerJoin(table, KnownTables.Station, Condition.Equal(stationField, KnownFields.Station.Id))
                .Where(Condition.In(stationField, stationGroup.ToStationQuery()))
                .OrderByAscending(stationField).OrderByAscending(fromField);
            return ExecuteDataTable(query);
        }

        /// <summary>
        /// Applies a DataTable's pending changes in order: deletes, then inserts, then updates.
        /// Deleted and modified rows are located by their original primary-key values, since a
        /// deleted row has only its original version. Updates write only from_ and to_, so edits to
        /// other columns are not saved. The table's changes are not accepted here.
        /// </summary>
        public void UpdateIntervalTable(Table table, DataTable data)
        {
            var deleted = data.GetChanges(DataRowState.Deleted);
            if (deleted != null)
            {
                foreach (DataRow deleteRow in deleted.Rows)
                {
                    Query query = Query.DeleteFrom(table);
                    foreach (var pk in table.PrimaryKeyFields)
                    {
                        query = query.Where(Condition.Equal(pk, deleteRow[pk.Name, DataRowVersion.Original]));
                    }
                    ExecuteNonQuery(query);
                }
            }

            var added = data.GetChanges(DataRowState.Added);
            if (added != null)
            {
                foreach (DataRow addedRow in added.Rows)
                {
                    var fields = new List<Field>();
                    var values = new List<object>();
                    for (var k = 0; k < data.Columns.Count; k++)
                    {
                        if (addedRow[k] != DBNull.Value)//does not implicitly insert null values
                        {
                            // Columns map to fields by column name, so each DataTable column name
                            // must match a field of the table.
                            fields.Add(table.GetFieldByName(data.Columns[k].ColumnName));
                            values.Add(addedRow[k]);
                        }
                    }
                    var query = Query.Insert(fields.ToArray(), values.ToArray());
                    ExecuteNonQuery(query);
                }
            }

            var changes = data.GetChanges(DataRowState.Modified);
            if (changes != null)
            {
                foreach (DataRow changedRow in changes.Rows)
                {
                    Query query = Query.Update(new Field[] { table["from_"], table["to_"] },
                        new object[] { changedRow["from_"], changedRow["to_"] });
                    foreach (var pk in table.PrimaryKeyFields)
                    {
                        query = query.Where(Condition.Equal(pk, changedRow[pk.Name, DataRowVersion.Original]));
                    }
                    ExecuteNonQuery(query);
                }
            }
        }

        /// <summary>
        /// Fetches the station's rows for an interval column and, when the image is shown, supplies
        /// it as IMAGE_. In table mode, a missing table or an invalid top, bottom, text or image
        /// entity adds a message to column.Errors and returns null.
        /// </summary>
        public DataTable GetIntervalColumnData(IntervalColumn column, int stationId)
        {
            DataTable result = null;
            if (column.DataSourceType == SourceType.Query)
            {
                var template = _queryRecordService.GetQuery(column.DataSource);
                var condition = new WhereCondition();
                condition.TableName = "station";
                condition.FieldName = "ID";
                condition.Operation = "=";
                condition.LogicLink = "AND";
                condition.Value = stationId.ToString();

                var conditions = new List<WhereCondition>();
                conditions.Add(condition);

                Field listField = null;
                // Finds the select item whose alias equals the image entity and resolves the table
                // field it comes from, so the list behind it can be checked.
                foreach (QuerySelectItem item in template.Design.SelectItems)
                {
                    if (item.Alias.Equals(column.ImageEntity))
                    {
                        listField = _templateService.GetFieldByName(item.OriginalTable, item.OriginalField);
                        break;
                    }
                }

                //fix for lithology
                if (column.ImageIsVisible && listField != null && listField.ListStyle != ListStyle.None)
                {
                    //Add a where clause for the list ID and add a field with the image
                    var row = template.Design.DisplayFields.NewRow();
                    // For a list-backed field, adds an IMAGE_ display field from the list item
                    // image. Two conditions match list item Value to the field and List_Id to its
                    // list, so each row picks up its own item's image.
                    row["Alias"] = "IMAGE_";
                    var table = _templateService.GetTableByName("ViewListItem");
                    row["Expression"] = table.GetFieldByName("Image").ToString();
                    template.Design.DisplayFields.Rows.Add(row);

                    var condition2 = new WhereCondition();
                    condition2.TableName = "ViewListItem";
                    condition2.FieldName = "Value";
                    condition2.Operation = "=";
                    condition2.LogicLink = "AND";
                    condition2.Value = listField.ToString();

                    var condition3 = new WhereCondition();
                    condition3.TableName = "ViewListItem";
                    condition3.FieldName = "List_Id";
                    condition3.Operation = "=";
                    condition3.LogicLink = "AND";
                    condition3.Value = listField.ListId.Value.ToString();

                    conditions.Add(condition2);
                    conditions.Add(condition3);
                }

                template.Design.AddWhereClauses(conditions);

                result = _queryRecordService.ExecuteQuery(template);
                // The renaming runs when the image is visible and its column is in the result, but
                // no list field gives it an image.
                if (column.ImageIsVisible && !string.IsNullOrWhiteSpace(column.ImageEntity) && result.Columns.Contains(column.ImageEntity) && (listField == null || listField.ListStyle == ListStyle.None))
                {
                    //something is wrong with the image entity
                    //needs to be a list to work. 
                    result.Columns[column.ImageEntity].ColumnName = "IMAGE_";
                }
            }
            else
            {
                var table = _templateService.GetTableByName(column.DataSource);
                if (table == null)
                {
                    column.Errors.Add(string.Format(Resources.InvalidDataSource, column.DataSource));
                    return result;
                }

                // Validation stops at the first bad entity. Top and bottom are required, while
                // text and image are checked only when they are set.
                if (table[column.TopEntity] == null)
                {
                    column.Errors.Add(string.Format(Resources.InvalidTopEntity, column.DataSource, column.TopEntity));
                    return result;
                }

                if (table[column.BottomEntity] == null)
                {
                    column.Errors.Add(string.Format(Resources.InvalidBottomEntity, column.DataSource, column.BottomEntity));
                    return result;
                }

                if (!string.IsNullOrWhiteSpace(column.TextEntity))
                {
                    if (table[column.TextEntity] == null)
                    {
                        column.Errors.Add(string.Format(Resources.InvalidTextEntity, column.DataSource, column.TextEntity));
                        return result;
                    }
                }

                if (!string.IsNullOrWhiteSpace(column.ImageEntity))
                {
                    if (table[column.ImageEntity] == null)
                    {
                        column.Errors.Add(string.Format(Resources.InvalidImageEntity, column.DataSource, column.ImageEntity));
                        return result;
                    }
                }

                var stationField = table.GetStationIdField();
                if (column.ImageIsVisible)
                {
                    //add the image field as well
                    var imgField = table[column.ImageEntity];
                    if (imgField != null)
                    {
                        // A list-backed image is left-joined from a subquery of that list's items
                        // on their value. Rows whose value has no item still come back, with a
                        // null IMAGE_.
                        if (imgField.ListId.HasValue)
                        {
                            //the image entity is a list
                            //get the image from the referenced table
                            var imageFieldQuery = Query.Select(KnownFields.ViewListItem.Image, KnownFields.ViewListItem.Value)
                                .Where(Condition.Equal(KnownFields.ViewListItem.List_Id, imgField.ListId.Value));
                            var query = Query.SelectAllFrom(table)
                                .Select(imageFieldQuery, imageFieldQuery[KnownFields.ViewListItem.Image].As("IMAGE_"))
                                .LeftJoin(imgField, imageFieldQuery, imageFieldQuery[KnownFields.ViewListItem.Value])
                                .Where(Condition.Equal(stationField, stationId));
                            ParseQuery(query);
                            result = ExecuteDataTable(query);
                            return result;
                        }
                    }

                    // Without a list, the table is read as it is. A field of image type is then
                    // renamed to IMAGE_ by finding it under its alias in the result.
                    var stationQuery = Query.SelectAllFrom(table)
                    .Where(Condition.Equal(stationField, stationId));
                    result = ExecuteDataTable(stationQuery);

                    if (imgField != null && imgField.DataType == DataType.Image)
                    {
                        result.Columns[imgField.Alias].ColumnName = "IMAGE_";
                    }
                }
                else
                {
                    // With the image hidden, the station's rows are returned with no image column.
                    var stationQuery = Query.SelectAllFrom(table)
                    .Where(Condition.Equal(stationField, stationId));
                    result = ExecuteDataTable(stationQuery);
                }
            }

            return result;
        }

        /// <summary>
        /// Works like GetIntervalColumnData for single-depth columns, with two differences. Query
        /// sources get only the station condition. A missing or unknown image entity is recorded as
        /// an error, but the station's rows are still returned without an image.
        /// </summary>
        public DataTable GetDepthColumnData(DepthColumn column, int stationId)
        {
            DataTable result = null;
            if (column.DataSourceType == SourceType.Query)
            {
                var template = _queryRecordService.GetQuery(column.DataSource);
                var condition = new WhereCondition();
                condition.TableName = "station";
                condition.FieldName = "ID";
                condition.Operation = "=";
                condition.LogicLink = "AND";
                condition.Value = stationId.ToString();

                var conditions = new List<WhereCondition>();
                conditions.Add(condition);
                template.Design.AddWhereClauses(conditions);

                result = _queryRecordService.ExecuteQuery(template);
            }
            else
            {
                var table = _templateService.GetTableByName(column.DataSource);
                if (table == null)
                {
                    column.Errors.Add(string.Format(Resources.InvalidDataSource, column.DataSource));
                    return result;
                }

                var depthField = table[column.DepthEntity];
                if (depthField == null)
                {
                    column.Errors.Add(string.Format(Resources.InvalidDepthEntity, column.DataSource, column.DepthEntity));
                    return result;
                }

                if (!string.IsNullOrWhiteSpace(column.TextEntity))
                {
                    if (table[column.TextEntity] == null)
                    {
                        column.Errors.Add(string.Format(Resources.InvalidTextEntity, column.DataSource, column.TextEntity));
                        return result;
                    }
                }

                // Only ShowImage adds image handling. Other image styles read the station's rows
                // plainly.
                if (column.ImageStyle == ImageStyle.ShowImage)
                {
                    //add the image field as well
                    if (string.IsNullOrWhiteSpace(column.ImageEntity))
                    {
                        column.Errors.Add(Resources.NoImageEntitySelected); 
                        var tempQuery = Query.SelectAllFrom(table)
                        .Where(Condition.Equal(table.GetFieldByName("station"), stationId));
                        result = ExecuteDataTable(tempQuery);
                        return result;
                    }
                    else if (table.GetFieldByName(column.ImageEntity) == null)
                    {
                        column.Errors.Add(string.Format(Resources.InvalidImageEntity, table.Name, column.ImageEntity));
                        var tempQuery = Query.SelectAllFrom(table)
                        .Where(Condition.Equal(table.GetFieldByName("station"), stationId));
                        result = ExecuteDataTable(tempQuery);
                        return result;
                    }

                    var imgField = table[column.ImageEntity];

                    var query = Query.SelectAllFrom(table);
                    query.Where(Condition.Equal(table["station"], stationId));
                    // The list item image is joined only when the image field is list-backed, and
                    // the join is then constrained to that list and the row's value.
                    if (imgField.ListId.HasValue)
                    {
                        query.Select(KnownTables.ViewListItem["Image"]);
                        query.Where(Condition.Equal(KnownTables.ViewListItem["List_Id"], imgField.ListId.Value),
                            Condition.Equal(imgField, KnownTables.ViewListItem["Value"]));
                    }
                    result = ExecuteDataTable(query);
                    // The list image column is renamed to IMAGE_ only when it was selected, and is
                    // found by its alias.
                    if (imgField.ListId.HasValue)
                        result.Columns[KnownTables.ViewListItem["Image"].Alias].ColumnName = "IMAGE_";
                }
                else
                {
                    var query = Query.SelectAllFrom(table)
                    .Where(Condition.Equal(table.GetFieldByName("station"), stationId));
                    result = ExecuteDataTable(query);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns all columns of the table for one station, filtered through the table's station
        /// id field.
        /// </summary>
        public DataTable GetStationData(Table table, int stationId)
        {
            var query = Query.SelectAllFrom(table)
                .Where(Condition.Equal(table.GetStationIdField(), stationId));
            return ExecuteDataTable(query);
        }

        /// <summary>
        /// Reads depth and date for one station, leaving out rows with no depth. When a screen id
        /// entity is set, the query is rebuilt with that field added as a third column.
        /// </summary>
        public DataTable GetWaterLevelData(WaterLevelColumn column, int stationId)
        {
            var table = Template.GetTableByName(column.DataSource);
            var depthField = table[column.DepthEntity];
            var date = table[column.DateEntity];
            var idField = table.GetStationIdField();

            var query = Query.Select(depthField, date)
                .Where(Condition.Equal(idField, stationId), Condition.NotNull(depthField));

            if (!string.IsNullOrWhiteSpace(column.ScreenIdEntity))
            {
                var screenEntity = table[column.ScreenIdEntity];
                query = Query.Select(depthField, date, screenEntity)
                .Where(Condition.Equal(idField, stationId), Condition.NotNull(depthField));
            }

            return ExecuteDataTable(query);
        }

        #endregion
    }

    #endregion
}

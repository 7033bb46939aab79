/*
 * Declares the sample service, which extends ISampleSetFinder. It covers sample selection with the
 * SampleSelected event, adding and finding samples, and water quality standards with the
 * StandardsModified event. Result, calculation and exceedance data come back as DataTables. It
 * also manages sample sets, including the active set and the SampleSetsChanged event.
 * IsMigrationCandidate and SampleDataMigration cover sample data migration, and the file ends with
 * the delegate for SampleSelected.
 */
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Chemistry.Constants;
using GALMETRA.DataManagement.Chemistry.DataMigration;
using GALMETRA.DataManagement.Chemistry.SqlBuilders;
using GALMETRA.DataManagement.Chemistry.Sqlite;
using GALMETRA.DataManagement.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Attributes;
using GALMETRA.DataManagement.Core.DataFolderManagement;
using GALMETRA.DataManagement.Core.DomainModel;
using GALMETRA.DataManagement.Core.DomainModel.ConditionSuggestions;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Services.ConditionSuggestions;
using GALMETRA.DataManagement.Core.UserInterface;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Core.WinForms.Controls;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data.Reporting;
using GALMETRA.DataManagement.Data.Sqlite;
using GALMETRA.DataManagement.Enums;
using Sample = GALMETRA.DataManagement.Chemistry.DomainModel.Sample;
using SampleSet = GALMETRA.DataManagement.Chemistry.DomainModel.SampleSet;
using Standard = GALMETRA.DataManagement.Chemistry.DomainModel.Standard;
using System.Windows.Forms;
using GALMETRA.DataManagement.Common.Settings;
using GALMETRA.DataManagement.Common.Enums;
using GALMETRA.DataManagement.Core.DomainModel.Export;
using Path = System.IO.Path;
using GALMETRA.Common;
using Infragistics.Win;
using GALMETRA.DataManagement.Core.DomainModel.Reporting;
using GALMETRA.DataManagement.Core.Services.BaseServices;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public interface ISampleService : ISampleSetFinder
    {
        event SampleSelectedHandler SampleSelected;

        event EventHandler SampleSetsChanged;

		event EventHandler StandardsModified;

		/// <summary>
		/// Migration is split into a check and the run. SampleDataMigration reports through
		/// refreshDataNeeded whether callers should reload data.
		/// </summary>
		bool IsMigrationCandidate();

        bool SampleDataMigration(out bool refreshDataNeeded);

        List<ISample> SelectedSamples { get; }

        /// <summary>
        /// The selection methods come in overloads taking ISample objects or integer sample ids.
        /// SelectSamples and ReplaceSampleSelection are separate entry points, and
        /// ClearSampleSelection stands beside them.
        /// </summary>
        void SelectSamples(IEnumerable<ISample> samples);

        void SelectSamples(IEnumerable<int> sampleIds);

        void ReplaceSampleSelection(ISample selectedSample);

        void ReplaceSampleSelection(IEnumerable<ISample> selectedSamples);

        void ReplaceSampleSelection(IEnumerable<int> selectedSampleIds);

        void ClearSampleSelection();

        bool IsSampleSelected(int sampleId);

        /// <summary>
        /// comment defaults to null when omitted.
        /// </summary>
        ISample AddSample(int stationId, string name, string comment = null);

        bool SampleNameExists(string name);

        DataTable GetStationGroupSampleData(IStationGroup stationGroup);

        DataTable GetEmptySampleAnalysisTable();

        /// <summary>
        /// stationFields defaults to null, so the argument may be omitted.
        /// </summary>
        DataTable GetSampleData(IStationGroup sampleSet, List<IQueryField> stationFields = null);

        List<ISample> GetStationSamples(IStation station);

        List<ISample> GetStationGroupSamples(IStationGroup stationGroup);

        List<ISample> GetSetSamples(IStationGroup sampleSet);

        List<IWaterQualityStandard> GetActiveWaterQualityStandards();

        List<IWaterQualityStandard> GetWaterQualityStandards();

        IWaterQualityStandard GetWaterQualityStandard(int standardId);

        IWaterQualityStandard AddWaterQualityStandard(string name);

        bool WaterQualityStandardNameExists(string name);

        /// <summary>
        /// Delete and Update of a standard return an int rather than a bool.
        /// </summary>
        int DeleteWaterQualityStandard(IWaterQualityStandard standard);

        /// <summary>
        /// The standard's items are passed as a DataTable alongside the standard.
        /// </summary>
        int UpdateWaterQualityStandard(IWaterQualityStandard standard, DataTable standardItems);

        DataTable GetStandardParameters(IWaterQualityStandard standard);

        DataTable GetStandardParametersWithUnit(IWaterQualityStandard standard);

        /// <summary>
        /// Both resultSet and standards are passed in, so the result table depends on the chosen
        /// parameter group and standards.
        /// </summary>
        DataTable GetSampleResults(ISample sample, IParameterGroup resultSet,
            List<IWaterQualityStandard> standards);

        DataTable GetModeledSampleResults(ISample sample, List<IWaterQualityStandard> standards);

        /// <summary>
        /// Warnings come back through an out list, and alternateUnit is passed with the sample.
        /// </summary>
        DataTable GetSampleCalculations(ISample sampleId, IUnitItem alternateUnit, out List<string> warnings);

        ISample GetSample(int sampleId);

        List<ISample> GetSamplesByName(string sampleName);

        List<int> GetStationSampleIds(IStation station);

        DataTable GetSampleExceedances(ISample sample);

        /// <summary>
        /// Read-only here; within this interface the active set changes only through
        /// SetActiveSampleSet.
        /// </summary>
        IStationGroup ActiveSampleSet { get; }

        void SetActiveSampleSet(IStationGroup sampleSet);

        IStationGroup GetSampleSet(int sampleSetId);

        List<IStationGroup> GetSampleSets();

        void DeleteSampleSet(IStationGroup sampleSet);

        void RemoveSamplesFromSampleSet(IStationGroup sampleSet, List<int> sampleIds);

        /// <summary>
        /// folderId is nullable for both set kinds, static and dynamic.
        /// </summary>
        IStationGroup CreateStaticSampleSet(string name, int? folderId);

        IStationGroup CreateDynamicSampleSet(string name, int? folderId);

        void UpdateSampleSet(IStationGroup sampleSet);

        void AddSamplesToSet(IStationGroup sampleSet, List<int> sampleIds);

        void RenameSampleSet(IStationGroup sampleSet, string newName);

        /// <summary>
        /// Two overloads: one takes an optional set to rename, the other a proposed name and an
        /// alwaysPrompt flag.
        /// </summary>
        string GetNewSampleSetName(IStationGroup setToRename = null);
		string GetNewSampleSetName(string proposedName, bool alwaysPrompt);
		bool SampleSetNameExists(string sampleSetName);

        /// <summary>
        /// Lets callers raise SampleSetsChanged from outside the service.
        /// </summary>
        void FireSampleSetsChangedEvent();

        void OpenSampleSetEditor(IStationGroup sampleSet);

        /// <summary>
        /// Takes parameters, result fields, standard ids and sample ids as four separate lists.
        /// </summary>
        DataTable GetExceedanceReportAllParametersQuery(List<IParameter> parameters, List<IParameter> resultFields, List<int> standardsIds, List<int> sampleId);
    }

    /// <summary>
    /// Handler signature for SampleSelected, carrying SampleSelectedEventArgs.
    /// </summary>
    public delegate void SampleSelectedHandler(object sender, SampleSelectedEventArgs e);
}

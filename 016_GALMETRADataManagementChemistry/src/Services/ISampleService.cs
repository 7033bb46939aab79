using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;

    using GALMETRA.DataManagement.Data;
    /// <summary>
    /// An event that will be raised when a new sample is selected by the service.
    /// </summary>
    /// <param name="sender">The instance from which the event was sent.</param>
    /// <param name="e">Arguments for the event.</param>
    public delegate void SampleSelectedHandler(object sender, SampleSelectedEventArgs e);

    /// <summary>
    /// Represents an interface to enforce common sample methods regardless of UI or Database.
    /// </summary>
    public interface ISampleService : ISampleSetFinder
    {
        /// <summary>
        /// Occurs when a new sample set is selected by the service.
        /// </summary>
        event SampleSelectedHandler SampleSelected;

        /// <summary>
        /// Occurs when samples are added, deleted, updated, set to active, or set to inactive
        /// </summary>
        event System.EventHandler SampleSetsChanged;

        /// <summary>
        /// Occurs when a standard is added, deleted, or modified.
        /// </summary>
        event System.EventHandler StandardsModified;

        /// <summary>
        /// Gets if the current Access database needs to be migrated to SQLite.
        /// </summary>
        /// <returns>True, if migration is needed.</returns>
        bool IsMigrationCandidate();

        /// <summary>
        /// Converts an Access database into an SQLite database and attaches it upon completion.
        /// </summary>
        /// <param name="refreshDataNeeded">True, if the query executer data needs to be refreshed.</param>
        /// <returns>True, if the files have been converted successfully.</returns>
        bool SampleDataMigration(out bool refreshDataNeeded);

        /// <summary>
        /// Provides a list of samples that are currently selected.
        /// </summary>
        List<ISample> SelectedSamples { get; }

        /// <summary>
        /// Appends new samples to the list of currently selected samples.
        /// </summary>
        /// <param name="samples">The samples to select.</param>
        void SelectSamples(IEnumerable<ISample> samples);

        /// <summary>
        /// Appends new samples to the list of currently selected samples.
        /// </summary>
        /// <param name="sampleIds">The sample ids to select.</param>
        void SelectSamples(IEnumerable<int> sampleIds);

        /// <summary>
        /// Overwrites the list of currently selected samples with new ones.
        /// </summary>
        /// <param name="selectedSample">The sample to select.</param>
        void ReplaceSampleSelection(ISample selectedSample);

        /// <summary>
        /// Overwrites the list of currently selected samples with new ones.
        /// </summary>
        /// <param name="selectedSamples">The samples to select.</param>
        void ReplaceSampleSelection(IEnumerable<ISample> selectedSamples);

        /// <summary>
        /// Overwrites the list of currently selected samples with new ones.
        /// </summary>
        /// <param name="selectedSampleIds">The sample ids to select.</param>
        void ReplaceSampleSelection(IEnumerable<int> selectedSampleIds);

        /// <summary>
        /// Clears the list of currently selected samples.
        /// </summary>
        void ClearSampleSelection();

        /// <summary>
        /// Gets if the given sample is currently selected.
        /// </summary>
        /// <param name="sampleId">The sample to test if it is selected.</param>
        /// <returns>True, if the sample is selected.</returns>
        bool IsSampleSelected(int sampleId);

        /// <summary>
        /// Persists a new sample in the database.
        /// </summary>
        /// <param name="stationId">The station this sample belongs to.</param>
        /// <param name="name">The name of the sample.</param>
        /// <param name="comment">The comment for this sample.</param>
        /// <returns>The persisted sample.</returns>
        ISample AddSample(int stationId, string name, string comment = null);

        /// <summary>
        /// Tests if the given sample name is already present in the database.
        /// </summary>
        /// <param name="name">The name of the sample to test.</param>
        /// <returns>True, if it already exists.</returns>
        bool SampleNameExists(string name);

        /// <summary>
        /// Gets a basic list of samples for a monitoring location.
        /// </summary>
        /// <param name="stationGroup">The monitoring location.</param>
        /// <returns>A data table of all samples within this monitoring location.</returns>
        DataTable GetStationGroupSampleData(IStationGroup stationGroup);

        /// <summary>
        /// Gets an empty Sample Analysis table structure that can be used to populate a Sample Analysis Window.
        /// </summary>
        /// <returns>An initialized DataTable with the requested structure.</returns>
        DataTable GetEmptySampleAnalysisTable();

        /// <summary>
        /// Gets the requested sampling dataset data for editing in the Sample Analysis window.
        /// </summary>
        /// <param name="sampleSet">The sampling dataset to pull data from to fill the Sample Analysis Window.</param>
        /// <param name="stationFields">The fields to optionally include from the Station grid, such as station name.</param>
        /// <returns>The populated table.</returns>
        DataTable GetSampleData(IStationGroup sampleSet, List<IQueryField> stationFields = null);

        /// <summary>
        /// Gets a list of all the samples within the specified station.
        /// </summary>
        /// <param name="station">The station from which to retrieve the samples.</param>
        /// <returns>A List of sample objects.</returns>
        List<ISample> GetStationSamples(IStation station);

        /// <summary>
        /// Gets a list of all the samples within the specified monitoring location.
        /// </summary>
        /// <param name="stationGroup">The monitoring location from which to retrieve the samples.</param>
        /// <returns>A List of sample objects.</returns>
        List<ISample> GetStationGroupSamples(IStationGroup stationGroup);

        /// <summary>
        /// Gets a list of all the samples within the specified sample set.
        /// </summary>
        /// <param name="sampleSet">The sample set from which to retrieve the samples.</param>
        /// <returns>A List of sample objects.</returns>
        List<ISample> GetSetSamples(IStationGroup sampleSet);

        /// <summary>
        /// Gets the water quality standards that are currently active.
        /// </summary>
        /// <returns>A List of active water quality standards.</returns>
        List<IWaterQualityStandard> GetActiveWaterQualityStandards();

        /// <summary>
        /// Gets all of the water quality standards from the database.
        /// </summary>
        /// <returns>A List of water quality standards.</returns>
        List<IWaterQualityStandard> GetWaterQualityStandards();

        /// <summary>
        /// Gets the specified water quality standard.
        /// </summary>
        /// <param name="standardId">The id of the standard to retrieve.</param>
        /// <returns>The requested water quality standard object.</returns>
        IWaterQualityStandard GetWaterQualityStandard(int standardId);

        /// <summary>
        /// Adds a new water quality standard to the database.
        /// </summary>
        /// <param name="name">The name of the standard to create.</param>
        /// <returns>The newly created water quality standard object.</returns>
        IWaterQualityStandard AddWaterQualityStandard(string name);

        /// <summary>
        /// Determines if a water quality standard name is already persisted in the database.
        /// </summary>
        /// <param name="name">The name of the standard to test.</param>
        /// <returns>True, if the name already exists.</returns>
        bool WaterQualityStandardNameExists(string name);

        /// <summary>
        /// Removes a water quality standard from the database.
        /// </summary>
        /// <param name="standard">The standard to delete.</param>
        /// <returns>The number of rows deleted.</returns>
        int DeleteWaterQualityStandard(IWaterQualityStandard standard);

        /// <summary>
        /// Updates a water quality standard and its items within the database.
        /// </summary>
        /// <param name="standard">The standard to udpate.</param>
        /// <param name="standardItems">The standard items of the standard to update.</param>
        /// <returns>The number of rows affected.</returns>
        int UpdateWaterQualityStandard(IWaterQualityStandard standard, DataTable standardItems);

        /// <summary>
        /// Gets the parameters and concentrations for a standard.
        /// </summary>
        /// <param name="standard">The standard for which to get the parameters and concentrations.</param>
        /// <returns>A DataTable of standard parameters and concentrations.</returns>
        DataTable GetStandardParameters(IWaterQualityStandard standard);
        
        /// <summary>
        /// Gets the parameters and concentrations for a standard, and includes the units for the concentrations.
        /// </summary>
        /// <param name="standard">The standard for which to get the parameters and concentrations.</param>
        /// <returns>A DataTable of standard parameters and concentrations, including units.</returns>
        DataTable GetStandardParametersWithUnit(IWaterQualityStandard standard);

        /// <summary>
        /// Gets the results for a sample.
        /// </summary>
        /// <param name="sample">The sample for which to get the results.</param>
        /// <param name="resultSet">The parameter set to include in the query.</param>
        /// <param name="standards">A list of standards the results may be compared to, may be empty.</param>
        /// <returns>A DataTable of the sample results for the selected parameter set.</returns>
        DataTable GetSampleResults(ISample sample, IParameterGroup resultSet, List<IWaterQualityStandard> standards);

        /// <summary>
        /// Gets the modeled site results for a sample.
        /// </summary>
        /// <param name="sample">The sample for which to get the results.</param>
        /// <param name="standards">A list of standards the results may be compared to, may be empty.</param>
        /// <returns>A DataTable of the modeled sample results.</returns>
        DataTable GetModeledSampleResults(ISample sample, List<IWaterQualityStandard> standards);

        /// <summary>
        /// Gets the calculated results for a sample.
        /// </summary>
        /// <param name="sampleId">The sample for which to get the results.</param>
        /// <param name="alternateUnit">The alternate unit in which to display results which support an alternate unit type.</param>
        /// <param name="warnings">The details for any calculations which could not be performed.</param>
        /// <returns>A DataTable of the calculated results where possible.</returns>
        DataTable GetSampleCalculations(ISample sampleId, IUnitItem alternateUnit, out List<string> warnings);

        /// <summary>
        /// Gets the data for a given sample.
        /// </summary>
        /// <param name="sampleId">The id of the sample to retrieve.</param>
        /// <returns>An ISample object.</returns>
        ISample GetSample(int sampleId);

        /// <summary>
        /// Gets the sample data for the provided sample name.
        /// </summary>
        /// <param name="sampleName">The name of the sample to retrieve.</param>
        /// <returns>A List of ISamples that match the provided name.</returns>
        List<ISample> GetSamplesByName(string sampleName);

        /// <summary>
        /// Gets the station sample ids for a provided station.
        /// </summary>
        /// <param name="station">The monitoring location for which to retrieve the sample ids.</param>
        /// <returns>A List of sample ids.</returns>
        List<int> GetStationSampleIds(IStation station);

        /// <summary>
        /// Gets a DataTable of sample exceedances for the provided sample.
        /// </summary>
        /// <param name="sample">The sample for which to get the exceedances.</param>
        /// <returns>A DataTable of sample exceedances.</returns>
        DataTable GetSampleExceedances(ISample sample);

        /// <summary>
        /// Gets the active sample set.
        /// </summary>
        IStationGroup ActiveSampleSet { get; }

        /// <summary>
        /// Sets the active sample set to the specified monitoring location group.
        /// </summary>
        /// <param name="sampleSet">The monitoring location to set as the active sample set.</param>
        void SetActiveSampleSet(IStationGroup sampleSet);

        /// <summary>
        /// Gets the sample set with the specified id.
        /// </summary>
        /// <param name="sampleSetId">The id of the sample set to retrieve.</param>
        /// <returns>A station group object, a monitoring location group.</returns>
        IStationGroup GetSampleSet(int sampleSetId);

        /// <summary>
        /// Gets all of the sample sets.
        /// </summary>
        /// <returns>A List of station group objects, monitoring location groups.</returns>
        List<IStationGroup> GetSampleSets();

        /// <summary>
        /// Deletes a sample set.
        /// </summary>
        /// <param name="sampleSet">The sample set to delete.</param>
        void DeleteSampleSet(IStationGroup sampleSet);

        /// <summary>
        /// Removes the specified samples from the provided sample set.
        /// </summary>
        /// <param name="sampleSet">The sample set from which to remove samples.</param>
        /// <param name="sampleIds">The ids of the samples to remove from the sample set.</param>
        void RemoveSamplesFromSampleSet(IStationGroup sampleSet, List<int> sampleIds);

        /// <summary>
        /// Creates a static sample set with the provided name in the specified folder.
        /// </summary>
        /// <param name="name">The name with which to create the new sample set.</param>
        /// <param name="folderId">The id of the folder in which to persist the new sample set.</param>
        /// <returns>The newly created static sample set.</returns>
        IStationGroup CreateStaticSampleSet(string name, int? folderId);

        /// <summary>
        /// Creates a dynamic sample set with the provided name in the specified folder.
        /// </summary>
        /// <param name="name">The name with which to create the new sample set.</param>
        /// <param name="folderId">The id of the folder in which to persist the new sample set.</param>
        /// <returns>The newly created dynamic sample set.</returns>
        IStationGroup CreateDynamicSampleSet(string name, int? folderId);

        /// <summary>
        /// Updates the provided sample set (name, filter, etc.)
        /// </summary>
        /// <param name="sampleSet">The sample set to update.</param>
        void UpdateSampleSet(IStationGroup sampleSet);

        /// <summary>
        /// Adds the specified samples to the given sample set.
        /// </summary>
        /// <param name="sampleSet">The sample set to which to add the samples.</param>
        /// <param name="sampleIds">The sample ids to add to the sample set.</param>
        void AddSamplesToSet(IStationGroup sampleSet, List<int> sampleIds);

        /// <summary>
        /// Renames the provided sample set to a new name.
        /// </summary>
        /// <param name="sampleSet">The sample set to rename.</param>
        /// <param name="newName">The new name to assign to the sample set.</param>
        void RenameSampleSet(IStationGroup sampleSet, string newName);

        /// <summary>
        /// Gets a new sample set name from the user.
        /// </summary>
        /// <param name="setToRename">An optional pre-existing dataset if one is being renamed.</param>
        /// <returns>The new name chosen, empty if unsuccessful.</returns>
        string GetNewSampleSetName(IStationGroup setToRename = null);

        /// <summary>
        /// Gets a valid sample set name from the user, may not be empty, required.
        /// The user is prompted for a name if validation fails or prompt is requested.
        /// </summary>
        /// <param name="proposedName">The optional initial name to test.</param>
        /// <param name="alwaysPrompt">Whether the name prompt should always be shown.</param>
        /// <returns>A valid, new sample set name.  May be empty if cancelled or no name entered.</returns>
        string GetNewSampleSetName(string proposedName, bool alwaysPrompt);

        /// <summary>
        /// Determines whether the given sample set name already exists.
        /// </summary>
        /// <param name="sampleSetName">The name to test.</param>
        /// <returns>True, if the requested name already exists.</returns>
        bool SampleSetNameExists(string sampleSetName);

        /// <summary>
        /// Raises the event indicating that samples have been added, deleted, updated, set to active, or set inactive
        /// </summary>
        void FireSampleSetsChangedEvent();

        /// <summary>
        /// Opens the sample editor to create a new sampling dataset using the ids provided as the initial selection.
        /// </summary>
        /// <param name="sampleSet">The sample set to edit.</param>
        void OpenSampleSetEditor(IStationGroup sampleSet);

        /// <summary>
        /// Gets a DataTable of exceedance analysis results for the provided samples.
        /// </summary>
        /// <param name="parameters">The list of parameters to include for analysis</param>
        /// <param name="resultFields">The result fields to return with the table</param>
        /// <param name="standardsIds">The water quality standards to include in the analysis.</param>
        /// <param name="sampleId">The list of sample ids to include in the analysis</param>
        /// <returns>A DataTable of Exceedance analysis results.</returns>
        DataTable GetExceedanceReportAllParametersQuery(List<IParameter> parameters, List<IParameter> resultFields, List<int> standardsIds, List<int> sampleId);
    }
}

/*
 * Reads and writes samples, sample sets and water quality standards for the chemistry module,
 * mostly through the Query/Condition builder and the DataService base methods, with a few raw SQL
 * strings sent through DataAccess.Instance.DataProvider. An in-memory sample selection keyed by
 * sample id is kept, and SampleSelected is raised after every change to it. Writes that alter
 * sample sets or standards raise SampleSetsChanged or StandardsModified so listeners can reload.
 * Sample sets are read from the SampleSets table limited to the current ProjectId, and renaming,
 * updating or deleting a set also rewrites or deletes the dynamic station groups whose design
 * points at it. Several methods show modal WinForms dialogs: the migration wizard, the set-name
 * prompt, the set picker and the editor tab.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.DataMigration;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    /// <summary>
    /// Builds on DataService, whose ExecuteDataTable, ExecuteScalar, ExecuteNonQuery, ParseQuery,
    /// InsertData, ProjectId, Template and transaction members are used throughout. It also serves
    /// as the ISampleSetFinder that the constructor registers with the station service.
    /// </summary>
    [Obsolete("Use ChemicalServices.Samples from the Core.Module instead. Non-forms based methods should all be moved there and this class removed.")]
    internal class SampleService : DataService, ISampleService, ISampleSetFinder
    {
        /// <summary>
        /// Only OpenSampleSetEditor creates this editor, and only when the shell has no
        /// "SampleSetEditor" tab yet. OnProjectClosed and OnProjectOpened disable and enable it
        /// while it is not disposed.
        /// </summary>
        private Design.SampleSetEditor m_sampleSetEditor;

        public event SampleSelectedHandler SampleSelected;

        /// <summary>
        /// Keyed by sample id so a sample is held once. Every selection method checks ContainsKey
        /// before Add because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private readonly Dictionary<int, ISample> m_selectedSamples = new Dictionary<int, ISample>();
        /// <summary>
        /// Passed to SampleSet.FromDataRow for every set built here, and its
        /// ActiveStationGroupChanged event drives the sample list paging reset.
        /// </summary>
        private readonly IStationService _stationService;

        public event EventHandler SampleSetsChanged;

        public event EventHandler StandardsModified;

        /// <summary>
        /// Subscription and registration happen at construction, so CoreServices.Station must
        /// already be available. The finder is registered with CoreServices.Station, not with the
        /// injected stationService.
        /// </summary>
        public SampleService(IDatabaseAccessor queryExecuter, IStationService stationService)
            : base(queryExecuter)
        {
            _stationService = stationService;
            _stationService.ActiveStationGroupChanged += Station_ActiveStationGroupChanged;
            CoreServices.Station.RegisterSampleSetFinder(this);
        }

        private void Station_ActiveStationGroupChanged(object sender, EventArgs e)
        {
            // Any exception from the sample list is logged and swallowed, so a paging failure does
            // not escape into the code that raised ActiveStationGroupChanged.
            try
            {
                ChemistryServices.SampleList.GoToFirstPage();
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Wraps each row of the standards table in a WaterQualityStandard. With
        /// includeInactiveStandard false, only rows whose Active field equals true are read. An
        /// empty table gives an empty list, never null.
        /// </summary>
        private List<IWaterQualityStandard> GetWaterQualityStandards(bool includeInactiveStandard)
        {
            var standards = new DataTable();
            var query = Query.SelectAllFrom(KnownTables.WaterQualityStandard);

            if (!includeInactiveStandard)
            {
                // The value returned by Where is not kept. The filter reaches the query only
                // through the query object itself, the same pattern GetWaterQualityStandard and
                // GetSampleData use.
                query.Where(Condition.Equal(KnownFields.WaterQualityStandard.Active, true));
            }

            var results = ExecuteDataTable(query);
            var waterQualityStandards = new List<IWaterQualityStandard>();

            foreach (DataRow row in results.Rows)
            {
                var standard = new WaterQualityStandard(row);
                waterQualityStandards.Add(standard);
            }

            return waterQualityStandards;
        }

        /// <summary>Gets the currently selected samples.</summary>
        /// <value>The selected samples.</value>
        public List<ISample> SelectedSamples
        {
            // Builds a new list on each call, so adding to or removing from the returned list does
            // not change the selection.
            get { return m_selectedSamples.Values.ToList(); }
        }

        /// <summary>
        /// Returns true or false based on whether the specified sampleId is part of the currently selected sample. 
        /// </summary>
        /// <param name="sampleId"></param>
        /// <returns></returns>
        public bool IsSampleSelected(int sampleId)
        {
            return m_selectedSamples.ContainsKey(sampleId);
        }

        /// <summary>Selects one or more specific samples.</summary>
        /// <param name="samples">The samples to select.</param>
        public void SelectSamples(IEnumerable<ISample> samples)
        {
            // Adds to the current selection rather than replacing it. Example: with {1} selected,
            // passing samples 1 and 2 leaves {1, 2}, and the event carries exactly the passed
            // samples 1 and 2, not the whole selection.
            foreach (var sample in samples)
            {
                if (!m_selectedSamples.ContainsKey(sample.Id))
                {
                    m_selectedSamples.Add(sample.Id, sample);
                }
            }

            SampleSelected?.Invoke(this, new SampleSelectedEventArgs(new List<ISample>(samples)));
        }

        /// <summary>Selects one or more specific samples.</summary>
        /// <param name="sampleIds">The samples to select.</param>
        public void SelectSamples(IEnumerable<int> sampleIds)
        {
            // Unlike the ISample overload, this one loads each new id from the database and
            // reports the whole selection. Example: with 5 selected, passing [6] raises the event
            // with samples 5 and 6.
            foreach (int id in sampleIds)
            {
                if (!m_selectedSamples.ContainsKey(id))
                {
                    // GetSample returns null when no row has the id or when the query throws, and
                    // that null is what gets stored under the id.
                    m_selectedSamples.Add(id, GetSample(id));
                }
            }

            SampleSelected?.Invoke(this,
                new SampleSelectedEventArgs(new List<ISample>(m_selectedSamples.Values)));
        }

        /// <summary>Replaces the current selection with one or more specified samples.</summary>
        /// <param name="sample">The sample to select.</param>
        public void ReplaceSampleSelection(ISample sample)
        {
            // Clearing first means the Add cannot meet an existing key, and the event reports only
            // the one sample.
            m_selectedSamples.Clear();
            m_selectedSamples.Add(sample.Id, sample);

            SampleSelected?.Invoke(this,
                new SampleSelectedEventArgs(new List<ISample> {sample}));
        }

        /// <summary>Replaces the current selection with a list of samples.</summary>
        /// <param name="samples">The sample to select.</param>
        public void ReplaceSampleSelection(IEnumerable<ISample> samples)
        {
            // Duplicate ids in the input keep their first occurrence in the dictionary. The event,
            // however, is built from the input sequence as given, so it lists every passed item.
            m_selectedSamples.Clear();

            foreach (var sample in samples)
            {
                if (!m_selectedSamples.ContainsKey(sample.Id))
                {
                    m_selectedSamples.Add(sample.Id, sample);
                }
            }

            SampleSelected?.Invoke(this, new SampleSelectedEventArgs(new List<ISample>(samples)));
        }

        /// <summary>Replaces the current selection with a list of samples.</summary>
        /// <param name="sampleIds">The sample to select.</param>
        public void ReplaceSampleSelection(IEnumerable<int> sampleIds)
        {
            // Each id is looked up with GetSample as in the additive overload. The event reports
            // the rebuilt dictionary, so duplicate ids appear once in it.
            m_selectedSamples.Clear();

            foreach (int id in sampleIds)
            {
                if (!m_selectedSamples.ContainsKey(id))
                {
                    m_selectedSamples.Add(id, GetSample(id));
                }
            }

            SampleSelected?.Invoke(this,
                new SampleSelectedEventArgs(new List<ISample>(m_selectedSamples.Values)));
        }

        /// <summary>Clears the current sample selection.</summary>
        public void ClearSampleSelection()
        {
            m_selectedSamples.Clear();
            // An empty list in the event args is how listeners learn that nothing is selected.
            SampleSelected?.Invoke(this, new SampleSelectedEventArgs(new List<ISample>()));
        }

        /// <summary>Gets the sample.</summary>
        /// <param name="sampleId">The sample id.</param>
        /// <returns></returns>
        public ISample GetSample(int sampleId)
        {
            // Filters on the id field, and treats only a failing query as an error. The exception
            // is logged and null is returned. No matching row also returns null, and if several
            // rows match only the first is converted.
            var query = Query.SelectAllFrom(KnownTables.Sample).Where(Condition.Equal(KnownFields.Sample.Id, sampleId));
            DataTable table = null;

            try
            {
                table = ExecuteDataTable(query);
            }
            catch (Exception e)
            {
                Common.Logger.LogException(e);
                return null;
            }

            return table.Rows.Count == 0 ? null : Sample.DataRowToSample(table.Rows[0]);
        }

        /// <summary>Gets a set of samples matching a specific name.</summary>
        /// <param name="sampleName">the sample name.</param>
        /// <returns></returns>
        public List<ISample> GetSamplesByName(string sampleName)
        {
            // Matches the name by equality in the query, so several samples sharing a name all
            // come back. No match gives an empty list.
            var samples = new List<ISample>();

            DataTable table = ExecuteDataTable(
                Query.SelectAllFrom(KnownTables.Sample).Where(Condition.Equal(KnownFields.Sample.Name, sampleName)));

            if (table.Rows.Count == 0)
            {
                return samples;
            }

            foreach (DataRow row in table.Rows)
            {
                ISample sample = Sample.DataRowToSample(row);
                samples.Add(sample);
            }

            return samples;
        }

        /// <summary>
        /// Gets a table containing samples belonging to the specified station group.
        /// </summary>
        /// <param name="stationGroup">Station group.</param>
        /// <returns></returns>
        public DataTable GetStationGroupSampleData(IStationGroup stationGroup)
        {
            // The all-stations group returns every sample row unfiltered. Any other group is
            // filtered by a sub-select of station ids from StationGroupStations for that group's
            // id. Unlike GetStationGroupSamples, a designed group goes through this same
            // membership table here.
            var dt = new DataTable();
            Query query = Query.SelectAllFrom(KnownTables.Sample);

            if (!stationGroup.IsAllStationsGroup())
            {
                query = Query.SelectAllFrom(KnownTables.Sample).Where(Condition.In(KnownFields.Sample.StationId,
                    Query.Select(KnownFields.StationGroupStations.StationId)
                        .Where(Condition.Equal(KnownFields.StationGroupStations.GroupId, stationGroup.Id))));
            }

            return ExecuteDataTable(query);
        }

        /// <summary>
        /// Gets all the sample details for all samples within the given sample set and returns data as DataTable.
        /// </summary>
        /// <param name="sampleSet">SampleSet</param>
        /// <param name="stationFields">List of fields(parameter/station columns) belonging to the provided user template which user wants to be part of result data table.</param>
        /// <returns></returns>
        public DataTable GetSampleData(IStationGroup sampleSet, List<IQueryField> stationFields = null)
        {
            // The sample set restricts rows through an IN sub-query from
            // sampleSet.ToSampleQuery(). When stationFields are given, they are passed to Select
            // on top of SelectAllFrom to shape the returned columns. ParseQuery runs before
            // execution, and its result is not used here.
            var dt = new DataTable();
            var query = Query.SelectAllFrom(KnownTables.Sample);

            if (stationFields != null)
            {
                query.Select(stationFields.ToArray());
            }

            query.Where(Condition.In(KnownFields.Sample.Id, sampleSet.ToSampleQuery()));

            ParseQuery(query);
            return ExecuteDataTable(query);
        }

        /// <summary>
        /// Determines if the specified name is already used by a sample.
        /// </summary>
        /// <param name="name">Name to check for.</param>
        /// <returns></returns>
        public bool SampleNameExists(string name)
        {
            // Only whether a first column comes back matters. ExecuteScalar yielding null or
            // DBNull.Value means no sample has that name, so the result is false.
            var query = Query.Select(KnownFields.Sample.Id).Where(Condition.Equal(KnownFields.Sample.Name, name));
            object scalar = ExecuteScalar(query);

            if (scalar == DBNull.Value || scalar == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>Gets samples for a specific station.</summary>
        /// <param name="station">The station.</param>
        /// <returns>A list of ISample containing the samples for the station.</returns>
        public List<ISample> GetStationSamples(IStation station)
        {
            // Reads every sample row whose station id equals the station's id and converts each
            // one. A station with no samples gives an empty list.
            var samples = new List<ISample>();

            var dt = new DataTable();
            var query = Query.SelectAllFrom(KnownTables.Sample).Where(Condition.Equal(KnownFields.Sample.StationId, station.Id));

            DataTable results = ExecuteDataTable(query);
            foreach (DataRow row in results.Rows)
            {
                samples.Add(Sample.DataRowToSample(row));
            }

            return samples;
        }

        /// <summary>
        /// Gets samples for a specific Sample Set
        /// </summary>
        /// <param name="sampleSet"></param>
        /// <returns></returns>
        public List<ISample> GetSetSamples(IStationGroup sampleSet)
        {
            // Station groups and sample sets share IStationGroup. Groups are resolved through
            // station membership, while sets go through GetSampleData on
            // ChemistryServices.Samples, the service accessor rather than necessarily this
            // instance.
            if (sampleSet.IsStationGroup)
            {
                return GetStationGroupSamples(sampleSet);
            }

            var samples = new List<ISample>();
            foreach (DataRow row in ChemistryServices.Samples.GetSampleData(sampleSet).Rows)
            {
                samples.Add(Sample.DataRowToSample(row));
            }

            return samples;
        }

        /// <summary>
        /// Gets samples for a specific station group.
        /// </summary>
        /// <param name="stationGroup">the station group.</param>
        /// <returns>A list of ISample containing the samples for the station group.</returns>
        public List<ISample> GetStationGroupSamples(IStationGroup stationGroup)
        {
            // There are three cases. The all-stations group gets no filter. A designed group
            // filters station ids through its design's query. A plain group filters through
            // StationGroupStations rows with its id. Example: plain group 4 returns samples whose
            // Station_Id appears in StationGroupStations where Group_Id is 4.
            var samples = new List<ISample>();

            var dt = new DataTable();
            var query = Query.SelectAllFrom(KnownTables.Sample);

            if (!stationGroup.IsAllStationsGroup())
            {
                if (stationGroup.IsDesigned)
                {
                    query.Where(Condition.In(KnownFields.Sample.StationId, stationGroup.Design.ToQuery()));
                }
                else
                {
                    var innerQuery = Query.Select(KnownFields.StationGroupStations.StationId)
                        .Where(Condition.Equal(KnownFields.StationGroupStations.GroupId, stationGroup.Id));

                    query.Where(Condition.In(KnownFields.Sample.StationId, innerQuery));
                }
            }

            ParseQuery(query);
            DataTable results = ExecuteDataTable(query);
            foreach (DataRow row in results.Rows)
            {
                samples.Add(Sample.DataRowToSample(row));
            }

            return samples;
        }

        /// <summary>
        /// Adds a sample to the sample list.
        /// </summary>
        /// <param name="stationId">Station id of sample.</param>
        /// <param name="name">Name of sample.</param>
        /// <param name="comment">Comment of sample.</param>
        /// <returns>The Sample Sheet has added and returns as an sample instance, null otherwise.</returns>
        public ISample AddSample(int stationId, string name, string comment = null)
        {
            // Inserts name, station and comment. No affected rows gives null. The new sample is
            // taken to be the one with the highest id, which is then read back in full.
            var fields = new[]
            {
                KnownFields.Sample.Name,
                KnownFields.Sample.StationId,
                KnownFields.Sample.Comment
            };

            var values = new object[] {name, stationId, comment};
            if (ExecuteNonQuery(Query.Insert(fields, values)) == 0)
            {
                return null;
            }

            int sampleId;
            // A null scalar becomes a null string through the ?. operator, so TryParse fails and
            // the method falls through to return null.
            if (int.TryParse(
                (ExecuteScalar(Query.Select(
                     Function.Max(KnownFields.Sample.Id))))?.ToString(), out sampleId))
            {
                DataTable dt =
                    ExecuteDataTable(Query.SelectAllFrom(KnownTables.Sample).Where(
                        Condition.Equal(KnownFields.Sample.Id, sampleId)));
                if (dt.Rows.Count > 0)
                {
                    return Sample.DataRowToSample(dt.Rows[0]);
                }
            }

            return null;
        }

        /// <summary>
        /// Passes false so that only standards whose Active field is true are returned.
        /// </summary>
        public List<IWaterQualityStandard> GetActiveWaterQualityStandards()
        {
            return GetWaterQualityStandards(false);
        }

        /// <summary>
        /// Gets the water quality standards.
        /// </summary>
        /// <returns></returns>
        public List<IWaterQualityStandard> GetWaterQualityStandards()
        {
            // Passes true, so active and inactive standards are both returned.
            return GetWaterQualityStandards(true);
        }

        /// <summary>
        /// Returns from inside the loop on the first row, so only the first match is used. An empty
        /// result skips the loop and gives null.
        /// </summary>
        public IWaterQualityStandard GetWaterQualityStandard(int standardId)
        {
            var query = Query.SelectAllFrom(KnownTables.WaterQualityStandard);
            query.Where(Condition.Equal(KnownFields.WaterQualityStandard.Id, standardId));

            DataTable result = ExecuteDataTable(query);
            foreach (DataRow row in result.Rows)
            {
                return new WaterQualityStandard(row);
            }

            return null;
        }

        /// <summary>
        /// Determines if the specified standard name is already used by an existing standard.
        /// </summary>
        /// <param name="name">Name to check for.</param>
        /// <returns></returns>
        public bool WaterQualityStandardNameExists(string name)
        {
            // Compares against ShortName, not Name. AddWaterQualityStandard writes the same text
            // to both, so a freshly added standard is found either way.
            var query = Query.Select(KnownFields.WaterQualityStandard.Id).Where(
                Condition.Equal(KnownFields.WaterQualityStandard.ShortName, name));
            object scalar = ExecuteScalar(query);

            if (scalar == DBNull.Value || scalar == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a standard with default settings, reads back the row with the highest id, and
        /// raises StandardsModified only when that row is found. A failed insert or read-back
        /// returns null without raising the event.
        /// </summary>
        public IWaterQualityStandard AddWaterQualityStandard(string name)
        {
            var fields = new[]
            {
                KnownFields.WaterQualityStandard.Name,
                KnownFields.WaterQualityStandard.ShortName,
                KnownFields.WaterQualityStandard.Description,
                KnownFields.WaterQualityStandard.Active,
                KnownFields.WaterQualityStandard.ExceedanceColor,
                KnownFields.WaterQualityStandard.Factor
            };

            // The name fills both Name and ShortName, and the description is null. The standard
            // starts active. The colour is stored as an ARGB integer, as
            // UpdateWaterQualityStandard also does. A factor of 1.0 leaves the limits unscaled in
            // the exceedance checks, so an upper limit of 10 flags values of 10 or more.
            var values = new object[] {name, name, null, true, Color.Red.ToArgb(), 1.0f};
            if (ExecuteNonQuery(Query.Insert(fields, values)) == 0)
            {
                return null;
            }

            int standardID;
            if (int.TryParse(
                (ExecuteScalar(Query.Select(
                     Function.Max(KnownFields.WaterQualityStandard.Id))))?.ToString(), out standardID))
            {
                DataTable dt =
                    ExecuteDataTable(Query.SelectAllFrom(KnownTables.WaterQualityStandard).Where(
                        Condition.Equal(KnownFields.WaterQualityStandard.Id, standardID)));
                if (dt.Rows.Count > 0)
                {
                    StandardsModified?.Invoke(this, new EventArgs());
                    return new WaterQualityStandard(dt.Rows[0]);
                }
            }

            return null;
        }

        public int DeleteWaterQualityStandard(IWaterQualityStandard standard)
        {
            // Its limits go first: they refer to the standard (the database refused the delete
            // while any were left).
            ExecuteNonQuery(
                Query.DeleteFrom(KnownTables.WaterQualityStandardItem)
                    .Where(Condition.Equal(KnownFields.WaterQualityStandardItem.StandardId, standard.Id)));

            // Holds the number of standard rows deleted. It is 0 when no row had that id, yet
            // StandardsModified is still raised below.
            int returnValue =
                ExecuteNonQuery(
                    Query.DeleteFrom(KnownTables.WaterQualityStandard)
                        .Where(Condition.Equal(KnownFields.WaterQualityStandard.Id,
                            standard.Id)));

            // Copying the event to a local means the delegate checked for null is the same one
            // invoked, even if subscribers change in between.
            var handler = StandardsModified;
            if (handler == null)
            {
                return returnValue;
            }

            handler(this, new EventArgs());
            return returnValue;
        }

        /// <summary>
        /// Updates an existing water quality standard.
        /// </summary>
        /// <param name="standard">Standard to update.</param>
        /// <param name="parameterTable">Parameter (WaterQualityStandardItem) limits for standard.</param>
        /// <returns></returns>
        public int UpdateWaterQualityStandard(IWaterQualityStandard standard, DataTable parameterTable)
        {
            // Writes all six editable columns of the standard row by id. The returned count covers
            // only that row, not the limit table commit that follows.
            var fields = new[]
            {
                KnownFields.WaterQualityStandard.Name,
                KnownFields.WaterQualityStandard.ShortName,
                KnownFields.WaterQualityStandard.Description,
                KnownFields.WaterQualityStandard.Active,
                KnownFields.WaterQualityStandard.ExceedanceColor,
                KnownFields.WaterQualityStandard.Factor
            };

            var values = new object[]
            {
                standard.Name, standard.ShortName, standard.Description, standard.Active, standard.ExceedanceColor.ToArgb(),
                standard.Factor
            };

            int ret = ExecuteNonQuery(Query.Update(fields, values).Where(Condition.Equal(
                KnownFields.WaterQualityStandard.Id, standard.Id)));
            // The limit rows are committed whatever the update count was. The table's own row
            // states decide which item rows are inserted, updated or deleted, so the caller's
            // parameterTable must still carry its pending changes.
            CoreServices.Data.General.CommitTableChanges(KnownTables.WaterQualityStandardItem, parameterTable);

            var handler = StandardsModified;
            if (handler == null)
            {
                return ret;
            }

            handler(this, new EventArgs());
            return ret;
        }

        /// <summary>
        /// Gets the limits for the specified standard. 
        /// </summary>
        /// <param name="standard">Standard to get limits for. If null, returns an empty table ready to be filled.</param>
        /// <returns></returns>
        public DataTable GetStandardParameters(IWaterQualityStandard standard)
        {
            // A null standard makes the filter use -1. The query still runs, so the caller
            // receives a table with the item table's columns to fill in.
            var dt = new DataTable();
            var standardId = -1;

            if (standard != null)
            {
                standardId = standard.Id;
            }

            return ExecuteDataTable(Query.SelectAllFrom(KnownTables.WaterQualityStandardItem).Where(Condition.Equal(
                KnownFields.WaterQualityStandardItem.StandardId, standardId)));
        }

        /// <summary>
        /// Gets the limits for the specified standard with their units. 
        /// </summary>
        /// <param name="standard">Standard to get limits for. If null, returns an empty table ready to be filled.</param>
        /// <returns></returns>
        public DataTable GetStandardParametersWithUnit(IWaterQualityStandard standard)
        {
            var dt = new DataTable();
            var standardId = -1;

            if (standard != null)
            {
                standardId = standard.Id;
            }

            // Left joins run item to parameter to unit, so an item whose parameter or unit is
            // missing still appears, with a null unitshortname. The unit's short name is added
            // under the alias unitshortname next to all item columns.
            Query query = Query.SelectAllFrom(KnownTables.WaterQualityStandardItem).Select(
                KnownFields.Unit.ShortName.As("unitshortname")).LeftJoin(KnownTables.WaterQualityStandardItem,
                    KnownTables.Parameter,
                    Condition.Equal(KnownFields.WaterQualityStandardItem.ParameterId,
                        KnownFields.Parameter.Id)).LeftJoin(KnownTables.Parameter, KnownTables.Unit,
                            Condition.Equal(KnownFields.Parameter.UnitId,
                                KnownFields.Unit.Id)).Where(Condition.Equal(
                                    KnownFields.WaterQualityStandardItem.StandardId, standardId));

            return ExecuteDataTable(query);
        }

        /// <summary>
        /// Gets the modeled results for sample result
        /// </summary>
        /// <param name="sample">Sample for which modeled results has to be fetched</param>
        /// <param name="standards">Water Quality Standards which need to be verified against modeled </param>
        /// <returns></returns>

        public DataTable GetModeledSampleResults(ISample sample, List<IWaterQualityStandard> standards)
        {
            // A null sample uses -1 in the filter. The result lists this sample's analyses joined
            // to their parameter's display format and unit.
            var sampleId = -1;

            if (sample != null)
            {
                sampleId = sample.Id;
            }

            var dt = new DataTable();
            var query = Query.Select(KnownFields.SampleAnalysis.SampleId,
                KnownFields.SampleAnalysis.Id, KnownFields.SampleAnalysis.ParameterId,
                KnownFields.Parameter.DisplayFormat, KnownFields.Parameter.UnitId,
                KnownFields.SampleAnalysis.Value).LeftJoin(KnownTables.Parameter, KnownTables.SampleAnalysis, Condition.Equal(KnownFields.Parameter.Id, KnownFields.SampleAnalysis.ParameterId)).Where(
                    Condition.Equal(KnownFields.SampleAnalysis.SampleId, sampleId), Condition.Equal(
                        KnownFields.Parameter.Type, 3));
            dt = ExecuteDataTable(query);

            foreach (var standard in standards)
            {
                // The query has already run when this is reached. Any non-empty standards list
                // throws here, so callers must pass an empty list to get the table.
                throw new NotSupportedException("Flagging exceedences against modeled results is not supported yet.");
            }
            // AcceptChanges marks every row unchanged, so later change tracking on the table sees
            // only edits made after this point.
            if (dt != null)
                dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// Returns one row per parameter whose Type is 0, left-joined to this sample's analysis
        /// rows, then narrowed by the group type. Example: with parameters 1 and 2 and an analysis
        /// only for 1, both parameters come back and parameter 2 has null analysis columns.
        /// </summary>
        private DataTable GetSampleResults(int sampleId, int resultSet, int parameterGroupId)
        {
            var dt = new DataTable();

            // With no valid sample id the inner filter is always false, so no analysis row is
            // joined; callers passing -1 get one empty row per parameter.
            string sampleResultCondition = "1 = 0";
            // Only positive ids are treated as real samples. Zero or a negative id keeps the
            // always-false filter.
            if (sampleId > 0)
            {
                sampleResultCondition = string.Format("[SYS_SampleAnalysis].[Sample_Id] = {0}", sampleId);
            }

            var sql = @"

SELECT
    [Parameter].[Id] AS [AllParameters],
    [Parameter].[Unit_Id],
	[Parameter].[DisplayFormat],
	[SYS_SampleAnalysis].*
FROM [Parameter] LEFT JOIN(SELECT * FROM [SYS_SampleAnalysis] WHERE " + sampleResultCondition + @" ) as SYS_SampleAnalysis
  ON [Parameter].[Id] = [SYS_SampleAnalysis].[Parameter_Id]
  WHERE [Parameter].[Type] = 0"; /* 0 = Actual Parameters */

            // Anions keep negative valency, cations positive, and ions any non-zero valency.
            // Analyzed drops parameters whose joined value is null. User keeps members of
            // ParameterGroup_Parameter for parameterGroupId. UserCalculated keeps calculable
            // parameters. Any other type, such as AllParameters, adds no filter.
            if (resultSet == (int)ParameterGroupType.Anions)
            {
                sql += " AND [Parameter].[Valency] < 0 ";
            }
            else if (resultSet == (int)ParameterGroupType.Cations)
            {
                sql += " AND [Parameter].[Valency] > 0 ";
            }
            else if (resultSet == (int)ParameterGroupType.Ions)
            {
                sql += " AND [Parameter].[Valency] <> 0 ";
            }
            else if (resultSet == (int)ParameterGroupType.Analyzed)
            {
                sql += " AND [SYS_SampleAnalysis].[Value] IS NOT NULL ";
            }
            else if (resultSet == (int)ParameterGroupType.User)
            {
                sql +=
                    string.Format(
                        " AND [Parameter].[Id] in (select parameter_id from [ParameterGroup_Parameter] where [parameterGroup_ID] = {0} )",
                        parameterGroupId);
            }
            else if (resultSet == (int)ParameterGroupType.UserCalculated)
            {
                sql += " AND [Parameter].[IsCalculatable] <> 0";
            }

            // The statement is handed over through the shared provider's Sql property and then
            // executed, so the two calls belong together.
            DataAccess.Instance.DataProvider.Sql = sql;
            dt = DataAccess.Instance.DataProvider.ExecuteDataTable();

            // The joined Parameter_Id is null for parameters with no analysis. It is dropped and
            // Parameter.Id, selected as AllParameters, takes its name, so every row carries its
            // parameter's id.
            dt.Columns.Remove("Parameter_Id");
            dt.Columns["AllParameters"].ColumnName = "Parameter_Id";

            return dt;
        }

        public DataTable GetEmptySampleAnalysisTable()
        {
            // The provider builds the empty table from SYS_SampleAnalysis, so it has that table's
            // columns and no rows.
            return DataAccess.Instance.DataProvider.GetEmptyTable("SYS_SampleAnalysis");
        }

        /// <summary>
        /// Gets the sample results for a specific sample. If the sample is null, returns an empty table matching the format of the sample result table. Can optionally 
        /// filter by standards.
        /// </summary>
        /// <param name="sample">Sample to get results for. If null, returns an empty table ready to be filled.</param>
        /// <param name="standards">Water Quality Standards which need to be verified against the sample, null for no standards.</param>
        /// <returns></returns>
        public DataTable GetSampleResults(ISample sample, IParameterGroup parameterGroup, List<IWaterQualityStandard> standards)
        {
            // A null sample gives -1, so every parameter row comes back with empty analysis
            // columns, ready to be filled. A null group means all parameters, with -1 as an unused
            // group id.
            var dt = new DataTable();
            var sampleId = -1;

            if (sample != null)
            {
                sampleId = sample.Id;
            }

            if (parameterGroup == null)
            {
                dt = GetSampleResults(sampleId, (int) ParameterGroupType.AllParameters, -1);
            }
            else
            {
                dt = GetSampleResults(sampleId, (int)parameterGroup.GroupType, parameterGroup.Id);
            }
          
            // Each standard adds one string column, named by its ShortName, holding that
            // parameter's limit as text. Rows whose parameter has no item in that standard keep
            // DBNull there.
            if (standards != null )
            {
                foreach (IWaterQualityStandard standard in standards)
                {
                    DataTable standardTable = GetStandardParameters(standard);

                    var limits = new Dictionary<int, string>();
                    foreach (DataRow row in standardTable.Rows)
                    {
                        if (row["Parameter_Id"] != DBNull.Value)
                        {
                            var limit = "";
                            // With lower 6.5 and upper 8.5 the text is "6.5 - 8.5", with only
                            // upper 250 it is "< 250", and with only lower 5 it is "> 5". If both
                            // limits are null, the first branch applies and gives "< " with
                            // nothing after it.
                            if (row["EffectiveLowerLimit"] == DBNull.Value)
                            {
                                limit = string.Format("< {0}", row["EffectiveUpperLimit"]);
                            }
                            else if (row["EffectiveUpperLimit"] == DBNull.Value)
                            {
                                limit = string.Format("> {0}", row["EffectiveLowerLimit"]);
                            }
                            else
                            {
                                limit = string.Format("{0} - {1}", row["EffectiveLowerLimit"], row["EffectiveUpperLimit"]);
                            }

                            // A standard with two items for the same parameter makes
                            // Dictionary.Add throw. Items with a null parameter id were skipped
                            // above.
                            limits.Add(Convert.ToInt32(row["Parameter_Id"]), limit);
                        }
                    }

                    // DataColumnCollection.Add throws DuplicateNameException if two chosen
                    // standards share a ShortName, or if the name matches an existing result
                    // column.
                    DataColumn column = dt.Columns.Add(standard.ShortName, typeof(string));
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row["Parameter_Id"] != DBNull.Value)
                        {
                            var id = Convert.ToInt32(row["Parameter_Id"]);
                            if (limits.ContainsKey(id))
                            {
                                row[column] = limits[id];
                            }
                        }
                    }
                }
            }

            // Accepting changes keeps the limit text written above from showing up as row
            // modifications to code that later saves edits from this table.
            dt?.AcceptChanges();

            return dt;
        }

        /// <summary>
        /// Calculates the active functions for the specified sample.
        /// </summary>
        /// <param name="sample">Sample to calculate for. If null, returns an empty table.</param>
        /// <param name="alternateUnit">Optional additional unit to calculate the values in.</param>
        /// <param name="warnings">Warnings raised during the calculations.</param>
        /// <returns></returns>
        public DataTable GetSampleCalculations(ISample sample, IUnitItem alternateUnit, out List<string> warnings)
        {
            // The columns are laid out before the null check, so a null sample still returns an
            // empty table of the same shape, including the alternate-unit column. That column is
            // named after the unit's ShortName.
            warnings = new List<string>();

            var dt = new DataTable();
            dt.Columns.Add("Sample_Id", typeof(int));
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Function", typeof(string));
            dt.Columns.Add("Unit_Id", typeof(int));
            dt.Columns.Add("Value", typeof(double));
            dt.Columns.Add("DisplayFormat", typeof(string));

            if (alternateUnit != null)
            {
                dt.Columns.Add(alternateUnit.ShortName, typeof(double));
            }

            if (sample == null)
            {
                return dt;
            }

            IAnalysisCollection analyses = ChemicalServices.Samples.GetAnalyses(sample);

            // Each active function is calculated in its own unit and, when asked, again in the
            // alternate unit. An exception in one function becomes a warning and skips only that
            // function's row. Warnings from the alternate-unit calculation are not collected.
            foreach (IFunction f in Functions.Instance.GetActiveFunctions())
            {
                try
                {
                    string warning;
                    double value = f.Calculate(analyses, f.Unit, out warning);

                    if (alternateUnit != null)
                    {
                        string warning2;
                        double value2 = f.Calculate(analyses, alternateUnit, out warning2);
                        // The function is cast to IParameter to get its id. A function that is not
                        // an IParameter throws InvalidCastException, which the catch turns into a
                        // warning. Example row: sample 12, function id 40, its label, unit id,
                        // value, format, then the alternate-unit value.
                        dt.Rows.Add(sample.Id, ((IParameter)f).Id, f.Label, f.Unit?.UnitId, value, f.Format, value2);
                    }
                    else
                    {
                        dt.Rows.Add(sample.Id, ((IParameter)f).Id, f.Label, f.Unit?.UnitId, value, f.Format);
                    }

                    if (!string.IsNullOrWhiteSpace(warning))
                    {
                        // Each warning is prefixed with the trimmed function label and a colon, so
                        // the caller can tell which function raised it.
                        warnings.Add(f.Label.Trim() + ": " + warning);
                    }
                }
                catch (Exception ex)
                {
                    warnings.Add(f.Label.Trim() + ": " + ex.Message);
                }
            }

            return dt;
        }

        /// <summary>
        /// Returns list of samples Ids belonging to provided station.
        /// </summary>
        /// <param name="station"></param>
        /// <returns></returns>
        public List<int> GetStationSampleIds(IStation station)
        {
            // Reads only the id column for the station's samples, converting each with
            // Convert.ToInt32. A station with no samples gives an empty list.
            var ids = new List<int>();

            var query = Query.Select(KnownFields.Sample.Id).Where(Condition.Equal(
                KnownFields.Sample.StationId, station.Id));
            foreach (DataRow row in ExecuteDataTable(query).Rows)
            {
                ids.Add(Convert.ToInt32(row[0]));
            }

            return ids;
        }

        /// <summary>
        /// Returns one row per analysis of the sample and per active standard item for the same
        /// parameter whose value lies on or beyond a limit scaled by the standard's factor.
        /// Example: value 12 with upper limit 10 is included at factor 1.0 (12 &gt;= 10) but not at
        /// factor 1.5 (12 &lt; 15). A null limit makes its comparison not true, so only the other
        /// bound can flag.
        /// </summary>
        public DataTable GetSampleExceedances(ISample sample)
        {
            int sampleId = -1;

            if (sample != null)
            {
                sampleId = sample.Id;
            }

            var query =
                Query.SelectAllFrom(KnownTables.SampleAnalysis)
                    .Select(KnownFields.WaterQualityStandard.Id,
                        KnownFields.WaterQualityStandard.ExceedanceColor,
                        KnownFields.WaterQualityStandardItem.EffectiveLowerLimit,
                        KnownFields.WaterQualityStandardItem.EffectiveUpperLimit,
                        KnownFields.WaterQualityStandard.Factor)
                    .InnerJoin(KnownTables.SampleAnalysis, KnownTables.WaterQualityStandardItem,
                        Condition.Equal(KnownFields.SampleAnalysis.ParameterId,
                            KnownFields.WaterQualityStandardItem.ParameterId))
                    .InnerJoin(KnownTables.WaterQualityStandardItem, KnownTables.WaterQualityStandard,
                        Condition.Equal(KnownFields.WaterQualityStandardItem.StandardId,
                            KnownFields.WaterQualityStandard.Id))
                    .Where(Condition.Equal(KnownFields.SampleAnalysis.SampleId, sampleId),
                        Condition.Or(
                            Condition.LessOrEqual(KnownFields.SampleAnalysis.Value,
                                Function.Multiply(
                                    KnownFields.WaterQualityStandardItem.EffectiveLowerLimit,
                                    KnownFields.WaterQualityStandard.Factor)),
                            Condition.GreaterOrEqual(KnownFields.SampleAnalysis.Value,
                                Function.Multiply(
                                    KnownFields.WaterQualityStandardItem.EffectiveUpperLimit,
                                    KnownFields.WaterQualityStandard.Factor))),
                            // For now, only return exceedanes against active standards:
                        Condition.Equal(KnownFields.WaterQualityStandard.Active, true))
                    .OrderByAscending(KnownFields.SampleAnalysis.SampleId)
                    .OrderByAscending(KnownFields.WaterQualityStandardItem.ParameterId)
                    .OrderByDescending(KnownFields.WaterQualityStandardItem.EffectiveUpperLimit)
                    .OrderByDescending(KnownFields.WaterQualityStandard.Id);

            // Runs through CoreServices.QueryExecuter rather than this service's own
            // ExecuteDataTable.
            return CoreServices.QueryExecuter.ExecuteDataTable(query);
        }

        /// <summary>
        /// Determines if data needs to be migrated to support the functionality within \this version of Chemistry
        /// </summary>
        /// <returns></returns>
        public bool IsMigrationCandidate()
        {
            // Migration is offered only with the chemistry feature licensed, no rows yet in the
            // sample table, and a legacy parameter_sample table that exists and has rows. Each
            // failed check returns false at once.
            if (!Core.Licensing.Instance.ChemistryFeatureAvailable())
            {
                return false;
            }

            Query query = Query.SelectAllFrom(1, KnownTables.Sample);
            // Only whether any row comes back is tested, for the new sample table here and for the
            // legacy table below.
            if (CoreServices.QueryExecuter.ExecuteDataTable(query).Rows.Count > 0)
            {
                return false;
            }

            // legacy sample table
            Table table = BaseServices.TemplateService.GetTableByName("parameter_sample");

            if (table == null)
            {
                return false;
            }

            query = Query.SelectAllFrom(1, table);

            if (CoreServices.QueryExecuter.ExecuteDataTable(query).Rows.Count == 0)
            {
                return false;
            }

            return true;
        }

        public bool SampleDataMigration(out bool refreshDataNeeded)
        {
            // The out value is set before any early return, so callers always get false unless the
            // wizard finishes without changing the data structure.
            refreshDataNeeded = false;

            if (!CoreServices.Data.UserHasFullDatabasePermissions)
            {
                Messaging.ShowInformationMessage(Resources.PermissionRequiredForMigration);
                return false;
            }

            // Cancel stops before anything happens. Yes makes a backup first. No goes straight on
            // to migration without one.
            DialogResult dr = Messaging.ShowYesNoCancelMessage(Resources.BackupBeforeMigration, false);

            if (dr == DialogResult.Cancel)
            {
                return false;
            }

            if (dr == DialogResult.Yes)
            {
                IProject project = CoreServices.Project.CurrentProject;

                // The backup sits beside the project folder, named as the folder path plus "
                // Backup " and a timestamp. The pattern uses 12-hour hours with an AM/PM
                // designator and no colons, so it can form part of a path.
                string backupPath = project.ProjectFolderPath +
                                    string.Format(" Backup {0}", DateTime.Now.ToString("yyyy_MM_dd hh_mm_ss_tt"));
                CoreServices.Data.BackupDatabase(backupPath, project.DataSourceType, project.DataSource,
                    project.Database, new string[0]);
                Messaging.ShowLinkInfoMessageBox(Resources.ProjectBackupMessage, backupPath, string.Empty,
                    CustomMessageBox.LinkType.FolderLocation, Resources.ProjectBackupTitle);
            }

            var settings = new DataMigrationSettings();

            settings.SourceSampleTable = BaseServices.TemplateService.GetTableByName("parameter_sample");

            // The two legacy tables and their result_unit field are looked up after the backup
            // question. If any is missing the method returns false, even when a backup was just
            // made.
            if (settings.SourceSampleTable == null)
            {
                return false;
            }

            settings.SourceAnalysisTable = BaseServices.TemplateService.GetTableByName("parameter_result");

            if (settings.SourceAnalysisTable == null)
            {
                return false;
            }

            Field unitField = BaseServices.TemplateService.GetFieldByName("parameter_result", "result_unit");

            if (unitField == null)
            {
                return false;
            }

            settings.SampleMigration = new SampleMigration();
            settings.AnalysisMigration = new SampleAnalysisMigration(unitField);

            // The same settings object, and its AnalysisMigration, is handed to the mapping,
            // clean-up and migrate pages, so the choices made on earlier pages reach the migrate
            // step.
            using (var f = new FormWizard())
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ProjectManager, "Open", null);

                f.HelpTopic = "zalnevex_upgrading-projects-to-hgap.htm";
                f.Text = Resources.MigrationWizardTitle;
                f.AddWizardUserControl(new MigrationStartPage());
                f.AddWizardUserControl(new SampleDataMappingStep(settings, true));
                f.AddWizardUserControl(new SampleDataMappingStep(settings, false));
                f.AddWizardUserControl(new ParametersMappingStep(settings.AnalysisMigration));
                f.AddWizardUserControl(new UnitMappingStep(settings.AnalysisMigration));
                f.AddWizardUserControl(new CleanUpStep(settings));
                f.AddWizardUserControl(new MigrateStep(settings));

                try
                {
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        // A changed data structure needs a project reload. Otherwise the caller is
                        // told through refreshDataNeeded to reload its data.
                        if (settings.DataStructureModified)
                        {
                            Messaging.ShowInformationMessage(Resources.MessageTemplateChangedReloadProject);
                            CoreServices.Project.ReloadProject();
                        }
                        else
                        {
                            refreshDataNeeded = true;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // An open transaction left by a failing wizard step is rolled back before the
                    // error is shown. The method then falls through and returns true.
                    if (IsInTransaction)
                    {
                        RollbackTransaction();
                    }

                    GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
                }
            }

            return true;
        }

        public IStationGroup ActiveSampleSet
        {
            // Sample sets and station groups share IStationGroup, so the active set is whatever
            // the station service holds as its active group.
            get { return BaseServices.Stations.ActiveStationGroup; }
        }

        public void SetActiveSampleSet(IStationGroup sampleSet)
        {
            BaseServices.Stations.SetActiveStationGroup(sampleSet);
        }

        /// <summary>
        /// Looks up the set by id alone, with no project filter, unlike GetSampleSetById, which
        /// also requires the current ProjectId.
        /// </summary>
        public IStationGroup GetSampleSet(int sampleSetId)
        {
            var list = new List<IStationGroup>();
            DataTable table =
                ExecuteDataTable(
                    Query.SelectAllFrom(KnownTables.SampleSets)
                        .Where(Condition.Equal(KnownFields.SampleSets.Id, sampleSetId)));

            if (table.Rows.Count < 1)
            {
                return null;
            }

            return DataRowToSampleSet(table.Rows[0]);
        }

        public IStationGroup GetSampleSetByName(string sampleSetName)
        {
            var list = new List<IStationGroup>();
            // Matches the name and the current project, and uses the first row if several match.
            // An empty result gives null.
            DataTable table =
                ExecuteDataTable(
                    Query.SelectAllFrom(KnownTables.SampleSets)
                        .Where(
                            Condition.Equal(KnownFields.SampleSets.Name, sampleSetName),
                            Condition.Equal(KnownFields.SampleSets.ProjectId, ProjectId)));

            if (table.Rows.Count < 1)
            {
                return null;
            }

            return DataRowToSampleSet(table.Rows[0]);
        }

        /// <summary>
        /// Gets a sample set with a specific id.
        /// </summary>
        /// <param name="sampleSetId">Sample set id.</param>
        /// <returns></returns>
        public IStationGroup GetSampleSetById(int sampleSetId)
        {
            var list = new List<IStationGroup>();
            DataTable table =
                ExecuteDataTable(
                    Query.SelectAllFrom(KnownTables.SampleSets)
                        .Where(
                            Condition.Equal(KnownFields.SampleSets.Id, sampleSetId),
                            Condition.Equal(KnownFields.SampleSets.ProjectId, ProjectId)));

            if (table.Rows.Count < 1)
            {
                return null;
            }

            return DataRowToSampleSet(table.Rows[0]);
        }

        public IStationGroup BrowseForSampleSet()
        {
            // Station groups are excluded from the picker. The return value is the picker's
            // SelectedSampleSet after it closes, whatever the dialog result.
            using (Form sampleSetPicker = new SampleSetPickerForm {IncludeStationGroups = false})
            {
                sampleSetPicker.ShowDialog();
                return ((SampleSetPickerForm)sampleSetPicker).SelectedSampleSet;
            }
        }

        /// <summary>
        /// Returns every set of the current project. Rows that SampleSet.FromDataRow turns into
        /// null are left out of the list.
        /// </summary>
        public List<IStationGroup> GetSampleSets()
        {
            var list = new List<IStationGroup>();
            DataTable table =
                ExecuteDataTable(
                    Query.SelectAllFrom(KnownTables.SampleSets)
                        .Where(Condition.Equal(KnownFields.SampleSets.ProjectId, ProjectId)));

            foreach (DataRow row in table.Rows)
            {
                IStationGroup set = DataRowToSampleSet(row);
                if (set != null)
                {
                    list.Add(set);
                }
            }

            return list;
        }

        private IStationGroup DataRowToSampleSet(DataRow row)
        {
            // All sets are built with the current ProjectId, the Template and the injected station
            // service.
            return SampleSet.FromDataRow(row, ProjectId, Template, _stationService);
        }

        public void RemoveSamplesFromSampleSet(IStationGroup sampleSet, List<int> sampleIds)
        {
            // Only static sets have explicit SetSamples rows, so designed sets and station groups
            // are skipped without error. Nothing here raises SampleSetsChanged.
            if (sampleSet == null || sampleSet.IsDesigned || sampleSet.IsStationGroup)
            {
                return;
            }

            // The ids are boxed into a list of objects for Condition.In. The delete runs through
            // ExecuteScalar, and its result is ignored.
            List<object> objList = sampleIds.Cast<object>().ToList();
            var query =
                Query.DeleteFrom(KnownTables.SetSamples)
                    .Where(Condition.And(Condition.Equal(KnownFields.SetSamples.SetId, sampleSet.Id),
                        Condition.In(KnownFields.SetSamples.SampleId, objList)));
            ExecuteScalar(query);
        }

        /// <summary>
        /// Deletes the specified sample set.
        /// </summary>
        /// <param name="sampleSet">Sample set to delete.</param>
        public void DeleteSampleSet(IStationGroup sampleSet)
        {
            // Designed sets can be deleted, unlike in the add and remove methods. Dynamic station
            // groups built on this set are deleted first, then the set row itself, and then
            // listeners are told.
            if (sampleSet == null || sampleSet.IsStationGroup)
            {
                return;
            }

            foreach (IStationGroup group in GetReferencingStationGroups(sampleSet))
            {
                BaseServices.Stations.DeleteStationGroup(group);
            }

            ExecuteScalar(
                Query.DeleteFrom(KnownTables.SampleSets).Where(
                    Condition.Equal(KnownFields.SampleSets.Id, sampleSet.Id)));

            SampleSetsChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Creates a new static sample set in the database. Returns null if the sample set is not created.
        /// </summary>
        /// <param name="name">The name to use in the sample set.</param>
        /// <param name="folderId">The id of the sample set folder to create the sample set in. Use null for the first level (root folder).</param>
        /// <returns>The new sample set. Null if the set is not created.</returns>
        public IStationGroup CreateStaticSampleSet(string name, int? folderId)
        {
            // The new row is found again by name within the project rather than by id. Set names
            // are therefore expected to be unique per project, which GetNewSampleSetName and
            // SampleSetNameExists help keep.
            var fields = new[]
            {
                KnownFields.SampleSets.Name, KnownFields.SampleSets.ProjectId, KnownFields.SampleSets.FolderId
            };

            var values = new object[] {name, ProjectId, folderId};
            ExecuteScalar(Query.Insert(fields, values));

            DataTable dt = ExecuteDataTable(Query.SelectAllFrom(KnownTables.SampleSets).Where(
                Condition.Equal(KnownFields.SampleSets.Name, name),
                Condition.Equal(KnownFields.SampleSets.ProjectId, ProjectId)));

            if (dt.Rows.Count > 0)
            {
                // The event fires only when the row is read back. A failed insert returns null
                // silently.
                FireSampleSetsChangedEvent();
                return DataRowToSampleSet(dt.Rows[0]);
            }

            return null;
        }

        /// <summary>
        /// Creates a new dynamic sample set in the database. Returns null if the sample set is not created. Only the wizard based UI
        /// is supported with this method.
        /// </summary>
        /// <param name="name">The name to use in the sample set.</param>
        /// <param name="folderId">The id of the sample set folder to create the sample set in. Use null for the first level (root folder).</param>
        /// <returns>The new sample set. Null if the set is not created.</returns>
        public IStationGroup CreateDynamicSampleSet(string name, int? folderId)
        {
            // A dynamic set starts as a SELECT DISTINCT of every sample id. Its design wraps that
            // SQL text verbatim in a root element with a Project-level Where group, and both forms
            // are stored.
            string selectQry = ParseQuery(Query.SelectDistinct(KnownFields.Sample.Id));
            var designSql = "<root SQL='" + selectQry + "'><Where Group='Project'/></root>";
            var fields = new[]
            {
                KnownFields.SampleSets.Name,
                KnownFields.SampleSets.ProjectId,
                KnownFields.SampleSets.SQL,
                KnownFields.SampleSets.Design,
                KnownFields.SampleSets.FolderId
            };

            var values = new object[] {name, ProjectId, selectQry, designSql, folderId};
            ExecuteScalar(Query.Insert(fields, values));

            DataTable dt = ExecuteDataTable(Query.SelectAllFrom(KnownTables.SampleSets).Where(Condition.Equal(
                KnownFields.SampleSets.Name, name), Condition.Equal(KnownFields.SampleSets.ProjectId, ProjectId)));
            if (dt.Rows.Count > 0)
            {
                SampleSetsChanged?.Invoke(this, new EventArgs());
                return DataRowToSampleSet(dt.Rows[0]);
            }

            return null;
        }

        /// <summary>
        ///  Updates a sample set in the database.
        /// </summary>
        /// <param name="sampleSet">The sample set to update.</param>
        public void UpdateSampleSet(IStationGroup sampleSet)
        {
            // Station groups are stored elsewhere, so they are ignored. For a designed set, an
            // existing Design supplies its Source text. Otherwise the set's RootCondition is
            // serialized to JSON, and a non-designed set stores a null design.
            if (sampleSet.IsStationGroup)
            {
                return;
            }

            var fields = new[]
            {
                KnownFields.SampleSets.Name,
                KnownFields.SampleSets.FolderId,
                KnownFields.SampleSets.SQL,
                KnownFields.SampleSets.Design
            };

            string design = null;

            if (sampleSet.IsDesigned)
            {
                if (sampleSet.Design != null)
                {
                    design = sampleSet.Design.Source;
                }
                else
                {
                    // TypeNameHandling.All records each object's concrete type in the JSON, so the
                    // condition tree can be rebuilt with its original classes when read back.
                    design = JsonConvert.SerializeObject((sampleSet as SampleSet).RootCondition,
                        new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.All});
                }
            }

            var values = new object[] {sampleSet.Name, sampleSet.FolderId, sampleSet.SQL, design};

            var stationGroups = new List<IStationGroup>();

            // Dependent station groups are gathered only when the stored name differs from the new
            // one, that is on a rename. They are re-saved only after the update has changed at
            // least one row.
            if (!ExecuteScalar(Query.Select(KnownFields.SampleSets.Name)
                .Where(Condition.Equal(KnownFields.SampleSets.Id, sampleSet.Id))).ToString().Equals(sampleSet.Name))
            {
                stationGroups = GetReferencingStationGroups(sampleSet);
            }

            if (
                ExecuteNonQuery(
                    Query.Update(fields, values)
                        .Where(Condition.Equal(KnownFields.SampleSets.Id, sampleSet.Id))) > 0)
            {
                if (stationGroups.Count > 0)
                {
                    UpdateReferencingStationGroups(stationGroups, sampleSet);
                }

                SampleSetsChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Adds a specified set of samples to a specified sample set. Samples only get added, never removed. Duplicates (samples already in the set) are ignored.
        /// </summary>
        /// <param name="sampleSet">Sample set to modify.</param>
        /// <param name="sampleIds">Sample ids to add.</param>
        public void AddSamplesToSet(IStationGroup sampleSet, List<int> sampleIds)
        {
            // Only static sets take explicit members. Example: if the set holds {1, 2} and ids [2,
            // 3] are passed, only the row (set, 3) is inserted. No event is raised.
            if (sampleSet == null || sampleSet.IsDesigned || sampleSet.IsStationGroup)
            {
                return;
            }

            var query = Query.Select(KnownFields.SetSamples.SampleId).Where(Condition.Equal(
                KnownFields.SetSamples.SetId, sampleSet.Id));
            DataTable existingSamples = ExecuteDataTable(query);
            var existingSampleIds = new HashSet<int>();

            foreach (DataRow row in existingSamples.Rows)
            {
                existingSampleIds.Add(Convert.ToInt32(row[0]));
            }

            // The column names match SetSamples so InsertData can copy the rows across. Rows are
            // added only for ids not found in the existing HashSet.
            var insert = new DataTable();
            insert.Columns.Add("SampleSet_Id", typeof(int));
            insert.Columns.Add("Sample_Id", typeof(int));

            foreach (int id in sampleIds)
            {
                if (!existingSampleIds.Contains(id))
                {
                    insert.Rows.Add(sampleSet.Id, id);
                }
            }

            InsertData(KnownTables.SetSamples, insert);
        }

        public void RenameSampleSet(IStationGroup sampleSet, string newName)
        {
            // A null set or a blank name is ignored without any change or event.
            if (sampleSet == null || string.IsNullOrWhiteSpace(newName))
            {
                return;
            }

            // Station groups reference sample sets by name as well as id, so they must be handled during a rename:
            List<IStationGroup> groups = GetReferencingStationGroups(sampleSet);

            ExecuteNonQuery(
                Query.Update(KnownFields.SampleSets.Name, newName)
                    .Where(Condition.Equal(KnownFields.SampleSets.Id, sampleSet.Id)));
            // The in-memory set takes the new name before the groups are re-saved, so each group's
            // design is saved holding the renamed set.
            sampleSet.Name = newName;

            UpdateReferencingStationGroups(groups, sampleSet);

            FireSampleSetsChangedEvent();
        }

        private List<IStationGroup> GetReferencingStationGroups(IStationGroup sampleSet)
        {
            // Keeps dynamic groups whose design's SourceCondition is exactly "Sample_Set" by
            // case-sensitive Equals and whose referenced set has this set's id. The match is by
            // id, so it still holds after a rename.
            List<IStationGroup> groups = BaseServices.Stations.GetDynamicStationGroups();
            var names = new List<IStationGroup>();
            foreach (IStationGroup group in groups)
            {
                IQueryXML design = group.Design;
                if (design.SourceCondition.Equals("Sample_Set"))
                {
                    if (design.SourceConditionSampleSet != null &&
                        design.SourceConditionSampleSet.Id == sampleSet.Id)
                    {
                        names.Add(group);
                    }
                }
            }

            return names;
        }

        private void UpdateReferencingStationGroups(List<IStationGroup> stationGroups, IStationGroup sampleSet)
        {
            foreach (IStationGroup group in stationGroups)
            {
                // Each group is pointed at the given set object and saved through the station
                // service, one save per group.
                group.Design.SourceConditionSampleSet = sampleSet;
                BaseServices.Stations.SaveStationGroup(group);
            }
        }

        /// <summary>
        /// Determines if the specified sample set name is already in use.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool SampleSetNameExists(string name)
        {
            // The name check is scoped to the current project, the same scope
            // CreateStaticSampleSet uses when reading the new set back.
            var query =
                Query.Select(KnownFields.SampleSets.Id).Where(
                    Condition.Equal(KnownFields.SampleSets.Name, name),
                    Condition.Equal(KnownFields.SampleSets.ProjectId, ProjectId));
            object scalar = ExecuteScalar(query);

            if (scalar == DBNull.Value || scalar == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets a unique, unused name for a new sample set.
        /// </summary>
        /// <param name="proposedName">New name for the set.</param>
        /// <param name="alwaysPrompt">True to always prompt, even if there is a unique name available. False to just return a freenew set name without prompting.</param>
        /// <returns></returns>
        public string GetNewSampleSetName(string proposedName, bool alwaysPrompt)
        {
            // Used when a name is suggested. With alwaysPrompt false, a free proposed name comes
            // back without any dialog.
            return GetNewSampleSetName(null, proposedName, alwaysPrompt);
        }

        /// <summary>
        /// Gets a unique, unused name for a new sample set.
        /// </summary>
        /// <param name="setToRename">Sample set being renamed.</param>
        /// <returns></returns>
        public string GetNewSampleSetName(IStationGroup setToRename = null)
        {
            // Used for renames and new names alike. It always prompts, prefilled with the set's
            // current name or a generated unique one.
            return GetNewSampleSetName(setToRename, string.Empty, true);
        }

        private string GetNewSampleSetName(IStationGroup setToRename, string proposedName, bool alwaysPrompt)
        {
            // The set being renamed is left out of the taken names, so keeping its current name is
            // accepted by the input box.
            List<IStationGroup> list = ChemistryServices.Samples.GetSampleSets();
            var existingNames = new List<string>();

            foreach (IStationGroup sampleSet in list)
            {
                // If we're renaming a set, exclude its current name from the restricted names:
                if (setToRename == null || sampleSet.Id != setToRename.Id)
                {
                    existingNames.Add(sampleSet.Name);
                }
            }

            // An empty proposed name never equals the chosen name unless that name is also empty.
            // So the generated-name and rename paths always reach the prompt.
            string setName = string.Empty;
            if (!string.IsNullOrWhiteSpace(proposedName))
            {
                setName = proposedName;
            }
            else
            {
                if (setToRename == null)
                {
                    // The default new-set resource name is passed to GetUniqueValue together with
                    // the taken names, compared case-insensitively.
                    setName = existingNames.GetUniqueValue(Resources.NewSampleSetName, StringComparison.InvariantCultureIgnoreCase);
                }
                else
                {
                    setName = setToRename.Name;
                }
            }

            // A proposed name is returned unprompted only when alwaysPrompt is false and no other
            // set already uses it.
            if (setName.Equals(proposedName) && !alwaysPrompt &&
                !existingNames.Contains(setName, StringComparer.InvariantCultureIgnoreCase))
            {
                return setName;
            }

            // Example: with "Set A" taken, a proposed "set a" matches case-insensitively, so the
            // box opens prefilled with it. The box lists "Set A" as restricted, limits input to 50
            // characters, and returns an empty string on cancel.
            using (var inputBox = new InputBox())
            {
                inputBox.Text = Resources.InputBoxTitleRenameSampleSet;
                inputBox.DescriptionText = Resources.InputBoxDescriptionSampleSetName;
                inputBox.Value = setName;
                inputBox.RestrictedValues.AddRange(existingNames);
                inputBox.RestrictedValuesErrorMessage = Resources.SampleSetNameExists;
                inputBox.TextMaxLength = 50;

                if (inputBox.ShowDialog() != DialogResult.OK)
                {
                    return string.Empty;
                }

                setName = inputBox.Value;
            }

            return setName;
        }

        public DataTable GetExceedanceReportAllParametersQuery(List<IParameter> parameters, List<IParameter> resultFields, List<int> standardsIds, List<int> sampleIds)
        {
            // At least one standard, parameter and sample id is required. Each check throws before
            // any SQL is built.
            if ((standardsIds == null) || standardsIds.Count <= 0)
            {
                throw new InvalidOperationException("If no standards you should not be using Exceedance report query. Consider using SampleReport query");
            }

            if ((parameters == null) || parameters.Count <= 0)
            {
                throw new ArgumentException("parameter id(s) are required to run this query");
            }

            if ((sampleIds == null) || sampleIds.Count <= 0)
            {
                throw new ArgumentException("sample id(s) are required to run this query");
            }

            // The id lists are joined into comma-separated text for IN clauses. Example: ids [4,
            // 7] become "4,7".
            string standardsIdParam = string.Join(",", standardsIds);

            string parametersIdParam = string.Join(",", parameters.Select(x => x.Id));
            var parameterFilter = @"AND 
                            ([t6].[Id] IN (" + parametersIdParam + "))";
            foreach (var parameter in parameters)
            {
                // One calculated parameter anywhere in the list removes the parameter filter
                // entirely, so every analysed parameter of the chosen samples is returned.
                if (parameter.Type == ParameterType.Calculated)
                {
                    parameterFilter = string.Empty;
                    break;
                }
            }

            var sampleIdParam = string.Join(",", sampleIds);
            var dt = new DataTable();

            string resultSetField = string.Empty;
            foreach (var parameter in resultFields)
            {
                // Each result field becomes a bracketed [t2] column, with any closing bracket
                // doubled for bracket quoting. Example: "a]b" becomes [t2].[a]]b].
                resultSetField = resultSetField + "\t                        [t2].[" + parameter.InternalName?.Replace("]", "]]") + "]," + Environment.NewLine;
            }

            // Joins sample to analysis to parameter, then left joins unit, standard items and the
            // chosen standards. IsExceedance is 1 when the value is on or beyond a limit scaled by
            // the factor and a chosen standard matched. Example: value 0.02 against upper limit
            // 0.01 with factor 1 gives 1. Items of standards outside the list remain, with null
            // standard columns.
            var sql = @"SELECT * FROM (
                            SELECT DISTINCT
	                        [t6].[ShortName] AS [Parameter],
	                        [t6].[DisplayFormat] AS [DisplayFormat],
	                        [t4].[ShortName] AS [Unit],
	                        [t1].[Id] AS [WaterQualityStandardId],
	                        [t1].[ShortName] AS [WaterQualityStandard],
	                        [t1].[ExceedanceColor] AS [ExceedanceColor],
	                        [t0].[StandardLowerLimit] AS [StandardLowerLimit],
	                        [t0].[StandardUpperLimit] AS [StandardUpperLimit],
	                        [t0].[EffectiveLowerLimit] AS [EffectiveLowerLimit],
	                        [t0].[EffectiveUpperLimit] AS [EffectiveUpperLimit],                            
                            [t0].[StandardUnit] AS [StandardUnit],
	                        [t2].[Parameter_Id],
	                        [t2].[Sample_Id],
                            " + resultSetField + @"
	                        [t3].[Name] AS [Sample],
	                        [t3].[SampleDate],
                            [t3].[Station],
                            [t1].[Active] As [StandardActive],
                            IIF(([t2].[Value] <= [t0].[EffectiveLowerLimit] * [t1].[Factor] or [t2].[Value] >= [t0].[EffectiveUpperLimit] * [t1].[Factor]) and [t1].[Active] is not null , 1, 0) AS [IsExceedance]	                        
                        FROM (((([SYS_Sample] AS [t3]
                            INNER JOIN [SYS_SampleAnalysis] AS [t2]
    	                        ON [t3].[Id] = [t2].[Sample_Id])                            
                            INNER JOIN [Parameter] AS [t6]
    	                        ON [t2].[Parameter_Id] = [t6].[Id])
                            LEFT JOIN [Unit] AS [t4]
	                            ON [t6].[Unit_Id] = [t4].[Id])
                        LEFT JOIN [WaterQualityStandardItem] AS [t0]
	                        ON [t6].[Id] = [t0].[Parameter_Id])
                        LEFT JOIN ( select * from [WaterQualityStandard] where [Id] IN (" + standardsIdParam + "))AS [t1]\r\n\t                        ON [t0].[Standard_Id] = [t1].[Id]" + @"
                        WHERE                             
	                        ([t3].[ID] IN (" + sampleIdParam + @")) 
                        " + parameterFilter + @"
                        ) AS REPORT_QUERY
                        ORDER BY
                            [Parameter_Id], [STATION], [SAMPLE], [SampleDate], [EffectiveUpperLimit]";

            // As in GetSampleResults, the text goes through the shared provider's Sql property and
            // is executed by the next call.
            DataAccess.Instance.DataProvider.Sql = sql;

            return DataAccess.Instance.DataProvider.ExecuteDataTable();
        }

        public void FireSampleSetsChangedEvent()
        {
            // Lets other code signal a change to the sample sets without going through a method
            // here, using the same event those methods raise.
            SampleSetsChanged?.Invoke(this, new EventArgs());
        }

        public void OpenSampleSetEditor(IStationGroup sampleSet)
        {
            // A design whose Source begins with "<" is edited in the query builder. Every other
            // case, including a null set, opens or reuses the sample set editor tab.
            if ((sampleSet != null) && sampleSet.Design != null && sampleSet.Design.Source.StartsWith("<"))
            {
                // handle dynamic station group here
                CoreServices.QueryBuilder.OpenQueryBuilder(new SampleQueryItem(sampleSet));
            }
            else
            {
                // An existing tab is only selected. A new editor is created and registered with
                // the shell only when no tab is found.
                if (!CoreServices.Shell.SelectTab("SampleSetEditor"))
                {
                    m_sampleSetEditor = new SampleSetEditor();
                    CoreServices.Shell.CreateModuleForm(m_sampleSetEditor, "SampleSetEditor",
                        Resources.SampleSetEditorName, true, Core.AnonymousUsageAPI.Module.SampleSetEditor);
                }

                if (sampleSet != null)
                {
                    // With a null set, the editor is just opened or brought forward and nothing is
                    // loaded.
                    m_sampleSetEditor.LoadSampleSet(sampleSet);
                }
            }
        }

        protected override void OnProjectClosed()
        {
            // The editor is disabled rather than closed, so the same tab can be re-enabled when a
            // project opens again. The sample list is moved back to its first page.
            if (m_sampleSetEditor != null && !m_sampleSetEditor.IsDisposed)
            {
                m_sampleSetEditor.Disable();
            }

            ChemistryServices.SampleList.GoToFirstPage();
        }

        protected override void OnProjectOpened()
        {
            // Re-enables an editor that was disabled when the previous project closed, as long as
            // it has not been disposed.
            if (m_sampleSetEditor != null && !m_sampleSetEditor.IsDisposed)
            {
                m_sampleSetEditor.Enable();
            }
        }
    }
}

/*
 * Reads and writes samples, their analyses and per-project sample settings through the query
 * builder and DataService's execute and project-property methods. Settings such as the non-detect
 * options, the regional chemistry settings and the QC type and duplicate id fields are stored as
 * project properties and held in fields. The two sample-table fields are reloaded when a project
 * opens and cleared when it closes. Sample sets with negative ids are resolved through
 * SpecialSampleSets, which builds them by calling back into this class as its sample-set
 * initiator. Sample lookups by set, station group, id or name all turn Sample table rows into
 * ISample objects with Sample.DataRowToSample.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Querying;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Chemistry;
using System.Data;
using GALMETRA.DataManagement.Data;
using System.Linq;

namespace GALMETRA.DataManagement.Core.Services
{
    public class SampleService : DataService, ISampleService, ISampleSetInitiator, IQueryExecuter
    {

        /// <summary>
        /// Cached non-detect settings, filled by the first GetNonDetectSettings call and updated in
        /// place by SaveNonDetectSettings.
        /// </summary>
        private NonDetectSettings m_nonDetectSettings;
        /// <summary>
        /// Passed into every SampleSet and QueryXML this class builds.
        /// </summary>
        private IStationService _stationService;
        /// <summary>
        /// Sample-table field chosen as the duplicate id; set through SetDuplicateIdField, restored
        /// by name in OnProjectOpening and reset to null in OnProjectClosed.
        /// </summary>
        private Field _duplicateIdField;
        /// <summary>
        /// Sample-table string field chosen as the QC type; set, restored and cleared the same way
        /// as the duplicate id field.
        /// </summary>
        private Field _qcTypeField;
        /// <summary>
        /// Returned by GetRegionalSettings when set; only SaveRegionalSettings assigns it, so until
        /// a save each call reads and deserializes the project property again.
        /// </summary>
        private RegionalChemistrySettings m_regionalChemistrySettings;


        public SampleService(IDatabaseAccessor databaseAccessor, IStationService stationService) : base(databaseAccessor)
        {
            // Registers this instance as the static initiator SpecialSampleSets uses to create
            // empty sets, so the most recently constructed service is the one used.
            SpecialSampleSets.SampleSetInitiator = this;
            _stationService = stationService;
        }

        public int GetSampleExceedancesCount(ISample sample)
        {
            if (sample != null)
            {
                var id = sample.Id;
            }
            return GetSampleExceedancesCount(sample.Id);
        }

        /// <summary>
        /// Counts distinct parameter ids of this sample's analyses that match items of active water
        /// quality standards, with the value compared to the item's effective upper limit and to
        /// that limit multiplied by the standard's factor.
        /// </summary>
        public int GetSampleExceedancesCount(int sampleId)
        {
            Query query = Query.SelectDistinct(KnownFields.SampleAnalysis.ParameterId)
                .InnerJoin(KnownTables.SampleAnalysis, KnownTables.WaterQualityStandardItem, Condition.Equal(KnownFields.SampleAnalysis.ParameterId, KnownFields.WaterQualityStandardItem.ParameterId))
                .InnerJoin(KnownTables.WaterQualityStandardItem, KnownTables.WaterQualityStandard, Condition.Equal(KnownFields.WaterQualityStandardItem.StandardId, KnownFields.WaterQualityStandard.Id))
                .Where(Condition.Equal(KnownFields.SampleAnalysis.SampleId, sampleId),
                    Condition.GreaterOrEqual(KnownFields.SampleAnalysis.Value, Function.Multiply(KnownFields.WaterQualityStandardItem.EffectiveUpperLimit, KnownFields.WaterQualityStandard.Factor)),
                    Condition.GreaterOrEqual(KnownFields.SampleAnalysis.Value, KnownFields.WaterQualityStandardItem.EffectiveUpperLimit),
                    Condition.Equal(KnownFields.WaterQualityStandard.Active, true)
                );
            // The selection is distinct on parameter id, so a parameter matched through several
            // standards counts once in this row count.
            return ExecuteDataTable(query).Rows.Count;
        }

        public RegionalChemistrySettings GetRegionalSettings()
        {
            if (m_regionalChemistrySettings != null)
                return m_regionalChemistrySettings;
            // The settings are stored as one serialized string in the project property named after
            // the type.
            var data = GetProjectProperty(nameof(RegionalChemistrySettings));
            // An unset property gives default settings rather than null.
            if (string.IsNullOrWhiteSpace(data))
                return new RegionalChemistrySettings();
            try
            {
                return RegionalChemistrySettings.Deserialize(data);
            }
            catch (Exception ex)
            {
                // A failed deserialize is logged and replaced by defaults instead of being thrown
                // to the caller.
                Logger.LogException(ex, "An error occured while attempting to retrieve the regional chemistry settings.");
                return new RegionalChemistrySettings();
            }
        }

        public void SaveRegionalSettings(RegionalChemistrySettings settings)
        {
            var data = settings.Serialize();
            SetProjectProperty(nameof(RegionalChemistrySettings), data);
            // Caches the saved object so later GetRegionalSettings calls return it without reading
            // the property.
            m_regionalChemistrySettings = settings;
        }

        public IStationGroup GetSampleSetById(int sampleSetId)
        {
            // Negative ids are reserved for built-in sets such as the duplicate-analyses set
            // (-1000), which are not stored in the SampleSets table.
            if (sampleSetId < 0)
                return SpecialSampleSets.GetSampleSet(sampleSetId);
            // Restricted to the current project, so an id belonging to another project gives null.
            var query = Query.SelectAllFrom(KnownTables.SampleSets).Where(Condition.Equal(KnownFields.SampleSets.Id, sampleSetId), Condition.Equal(KnownFields.SampleSets.ProjectId, ProjectId));
            var dt = ExecuteDataTable(query);
            if (dt.Rows.Count < 1) return null;
            return SampleSet.FromDataRow(dt.Rows[0], ProjectId, Template, _stationService);

        }

        /// <summary>
        /// Sample-type parameters write a column on the sample row; measured, calculated and modeled
        /// ones write an analysis row; any other type throws.
        /// </summary>
        public void SetParameterValue(ISample sample, IParameter parameter, double value, string comment = null)
        {
            if (parameter.Type == ParameterType.Sample)
            {
                // The parameter's internal name is used as the sample-table column name.
                var field = KnownTables.Sample[parameter.InternalName];
                ExecuteNonQuery(Query.Update(field, value).Where(Condition.Equal(KnownFields.Sample.Id, sample.Id)));
            }
            else if (parameter.Type == ParameterType.Measured || parameter.Type == ParameterType.Calculated || parameter.Type == ParameterType.Modeled)
            {
                // An update always writes a null qualifier, clearing any qualifier on an existing
                // analysis row.
                Field[] fields = new Field[2] { KnownFields.SampleAnalysis.Value, KnownFields.SampleAnalysis.Qualifier };
                object[] values = new object[2] { value, null };
                // The comment column is only written when a comment is given, so updating without
                // one keeps the stored comment.
                if (!string.IsNullOrEmpty(comment))
                {
                    fields = new Field[]
                    {
                        KnownFields.SampleAnalysis.Value,
                        KnownFields.SampleAnalysis.Qualifier,
                        KnownFields.SampleAnalysis.Comment
                    };
                    values = new object[] { value, null, comment };
                }
                int rows = ExecuteNonQuery(Query.Update(fields, values).Where(Condition.Equal(KnownFields.SampleAnalysis.SampleId, sample.Id), Condition.Equal(KnownFields.SampleAnalysis.ParameterId, parameter.Id)));
                // No analysis row exists for this sample and parameter, so one is inserted; the
                // insert writes the comment even when it is null and leaves the qualifier out.
                if (rows == 0)
                {
                    ExecuteNonQuery(Query.Insert(new Field[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value, KnownFields.SampleAnalysis.Comment }, new object[] { sample.Id, parameter.Id, value, comment }));
                }
            }
            else
            {
                throw new ArgumentException(string.Format("Cannot set value for {0} parameters", parameter.Type));
            }
        }

        /// <summary>
        /// Used by SpecialSampleSets to get a set whose query design is bound to this service's
        /// project, template and station service.
        /// </summary>
        SampleSet ISampleSetInitiator.CreateEmptySampleSet()
        {
            return new SampleSet
            {
                Design = new QueryXML(ProjectId, Template, _stationService)
            };
        }

        public NonDetectSettings GetNonDetectSettings()
        {
            // Loaded once and then served from the cache; SaveNonDetectSettings keeps the cache
            // current.
            if (m_nonDetectSettings != null)
                return m_nonDetectSettings;
            var field = GetProjectProperty(SampleQualifiers.NON_DETECT_FIELD);
            // Falls back to the Qualifier column when the stored name is blank or is not a column
            // of the SampleAnalysis table.
            if (string.IsNullOrWhiteSpace(field) || KnownTables.SampleAnalysis.GetFieldByName(field) == null)
                field = "Qualifier";
            var qual = GetProjectProperty(SampleQualifiers.NON_DETECT_VALUE);
            if (string.IsNullOrWhiteSpace(qual))
                qual = "<";
            var optionString = GetProjectProperty(SampleQualifiers.NON_DETECT_OPTION);
            var rendering = NonDetectRendering.HalfSize;
            // The rendering is stored as the enum's integer; a missing or non-numeric value keeps
            // HalfSize, so "abc" gives HalfSize while "0" gives enum value 0.
            if (int.TryParse(optionString, out var option))
                rendering = (NonDetectRendering)option;
            m_nonDetectSettings = new NonDetectSettings
            {
                AnalysisField = field,
                Qualifier = qual,
                Rendering = rendering
            };
            return m_nonDetectSettings;
        }

        /// <summary>
        /// Updates the cached object in place instead of replacing it, so callers holding it see
        /// the change. If the settings were never loaded, a new cached object is created first.
        /// </summary>
        public void SaveNonDetectSettings(NonDetectSettings settings)
        {
            SetProjectProperty(SampleQualifiers.NON_DETECT_FIELD, settings.AnalysisField);
            SetProjectProperty(SampleQualifiers.NON_DETECT_VALUE, settings.Qualifier);
            // Stored as the integer value so GetNonDetectSettings can parse it back with
            // int.TryParse.
            SetProjectProperty(SampleQualifiers.NON_DETECT_OPTION, ((int)settings.Rendering).ToString());
            if (m_nonDetectSettings == null)
                m_nonDetectSettings = new NonDetectSettings();
            m_nonDetectSettings.AnalysisField = settings.AnalysisField;
            m_nonDetectSettings.Qualifier = settings.Qualifier;
            m_nonDetectSettings.Rendering = settings.Rendering;
        }

        public List<ISample> GetSetSamples(IStationGroup sampleSet)
        {
            // Station groups select samples by station membership; other sets select them by
            // sample id through GetSampleData.
            if (sampleSet.IsStationGroup)
                return GetStationGroupSamples(sampleSet);
            var result = new List<ISample>();
            var dataTable = GetSampleData(sampleSet);
            foreach (DataRow row in dataTable.Rows)
            {
                result.Add(Sample.DataRowToSample(row));
            }
            return result;
        }

        public List<ISample> GetStationGroupSamples(IStationGroup stationGroup)
        {
            var result = new List<ISample>();
            Query sampleQuery = Query.SelectAllFrom(KnownTables.Sample);
            // The all-stations group adds no filter, so every row of the Sample table is returned.
            if (!stationGroup.IsAllStationsGroup())
            {
                // A designed group's own query supplies the station ids; a plain group uses its
                // rows in StationGroupStations.
                if (stationGroup.IsDesigned)
                    sampleQuery.Where(Condition.In(KnownFields.Sample.StationId, stationGroup.Design.ToQuery()));
                else
                {
                    var stationQuery = Query.Select(KnownFields.StationGroupStations.StationId).Where(Condition.Equal(KnownFields.StationGroupStations.GroupId, stationGroup.Id));
                    sampleQuery.Where(Condition.In(KnownFields.Sample.StationId, stationQuery));
                }
            }
            var dataTable = ExecuteDataTable(sampleQuery);
            foreach (DataRow row in dataTable.Rows)
            {
                result.Add(Sample.DataRowToSample(row));
            }
            return result;
        }

        public DataTable GetSampleData(IStationGroup sampleSet, List<IQueryField> stationFields = null)
        {
            var query = Query.SelectAllFrom(KnownTables.Sample);
            // Extra fields are passed to Select on top of SelectAllFrom, letting callers add
            // station columns to the sample rows.
            if (stationFields != null)
                query.Select(stationFields.ToArray());
            // The set's own sample query supplies the ids, so the set's design decides which rows
            // come back.
            query.Where(Condition.In(KnownFields.Sample.Id, sampleSet.ToSampleQuery()));
            return ExecuteDataTable(query);
        }

        public IAnalysisCollection GetAnalyses(ISample sample)
        {
            // A null sample queries id -1 and still returns a collection, created with the null
            // sample.
            var id = -1;
            if (sample != null)
                id = sample.Id;
            var query = Query.SelectAllFrom(KnownTables.SampleAnalysis)
                .Where(Condition.Equal(KnownFields.SampleAnalysis.SampleId, id));

            DataTable dt = ExecuteDataTable(query);
            var retVal = new AnalysisCollection(sample);

            foreach (DataRow row in dt.Rows)
            {
                var newAnalysis = new Analysis();
                // A missing value becomes NaN rather than 0, so callers can tell an empty result
                // from a zero.
                if (row["Value"] == DBNull.Value)
                {
                    newAnalysis.Value = double.NaN;
                }
                else
                {
                    newAnalysis.Value = Convert.ToDouble(row["Value"]);
                }
                newAnalysis.Qualifier = row["Qualifier"].ToString();
                // Parameters are resolved by the stored id from the shared ChemicalServices
                // parameter list.
                newAnalysis.Parameter = ChemicalServices.Parameters.GetParameter(Convert.ToInt32(row["Parameter_Id"]));
                retVal.AddAnalysis(newAnalysis);
            }
            return retVal;
        }

        /// <summary>
        /// Reads the Sample table by the given id and converts the row as a sample.
        /// </summary>
        public ISample GetSampleById(int stationId)
        {
            var query = Query.SelectAllFrom(KnownTables.Sample).Where(Condition.Equal(KnownFields.Sample.Id, stationId));
            var dt = ExecuteDataTable(query);
            if (dt.Rows.Count > 0)
                return Sample.DataRowToSample(dt.Rows[0]);
            return null;
        }

        public ISample GetSampleByName(string sampleName, ISampleDisambiguator unambiguousSample)
        {
            // Names are matched only among samples whose station belongs to the current project,
            // through the Station and ProjectStations joins.
            var sampleQuery =
                Query.SelectAllFrom(KnownTables.Sample)
                    .InnerJoin(KnownTables.Sample, KnownTables.Station, Condition.Equal(KnownFields.Sample.StationId, KnownFields.Station.Id))
                    .InnerJoin(KnownTables.Station, KnownTables.ProjectStations, Condition.Equal(KnownFields.ProjectStations.StationId, KnownFields.Station.Id))
                    .Where(Condition.And(Condition.Equal(KnownFields.Sample.Name, sampleName), Condition.Equal(KnownFields.ProjectStations.ProjectId, ProjectId)));
            var dt = ExecuteDataTable(sampleQuery);
            if (dt.Rows.Count == 0) return null;
            // A single match is returned directly; the disambiguator is consulted only when
            // several samples share the name.
            if (dt.Rows.Count == 1)
            {
                return Sample.DataRowToSample(dt.Rows[0]);
            }
            if (dt.Rows.Count > 1)
            {
                var sampleList = new List<ISample>();
                foreach (var row in dt.Rows)
                {
                    var sample = Sample.DataRowToSample((DataRow)row);
                    sampleList.Add(sample);
                }
                var sampleForCollector = unambiguousSample.GetUnambiguousSample(sampleList);
                // An unresolved ambiguity is an error rather than a null result, so null from this
                // method means no sample of that name was found.
                if (sampleForCollector == null)
                {
                    throw new InvalidOperationException("Sample '" + sampleName + "' ambiguity not resolved.");
                }
                return sampleForCollector;
            }
            return null;
        }

        public List<ISample> GetSamplesByName(string sampleName)
        {
            var sampleList = new List<ISample>();
            var sampleQuery =
                Query.SelectAllFrom(KnownTables.Sample)
                    .InnerJoin(KnownTables.Sample, KnownTables.Station, Condition.Equal(KnownFields.Sample.StationId, KnownFields.Station.Id))
                    .InnerJoin(KnownTables.Station, KnownTables.ProjectStations, Condition.Equal(KnownFields.ProjectStations.StationId, KnownFields.Station.Id))
                    .Where(Condition.And(Condition.Equal(KnownFields.Sample.Name, sampleName), Condition.Equal(KnownFields.ProjectStations.ProjectId, ProjectId)));
            var dbSampleDataTable = ExecuteDataTable(sampleQuery);
            // Same project-scoped match as GetSampleByName, but every match is returned and no
            // match gives an empty list, not null.
            if (dbSampleDataTable.Rows.Count == 0) return sampleList;
            foreach (var row in dbSampleDataTable.Rows)
            {
                var sample = Sample.DataRowToSample((DataRow)row);
                sampleList.Add(sample);
            }
            return sampleList;
        }

        /// <summary>
        /// The sample's analysis date (the sample table's AnalysisDate column); DateTime.MinValue
        /// when the table has no such column or the sample has no date.
        /// </summary>
        public DateTime GetAnalysisDate(int sampleId)
        {
            // Looked up by name because the sample table need not have this column.
            Field field = KnownTables.Sample.GetFieldByName("AnalysisDate");
            if (field == null)
                return DateTime.MinValue;
            var dt = ExecuteDataTable(Query.Select(field).Where(Condition.Equal(KnownFields.Sample.Id, sampleId)));
            // A missing sample row and a null date both give DateTime.MinValue.
            if (dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value)
                return DateTime.MinValue;
            return Convert.ToDateTime(dt.Rows[0][0]);
        }

        public Field GetQCTypeField()
        {
            return _qcTypeField;
        }

        public void SetQCTypeField(Field field)
        {
            // Null is ignored and leaves the current field unchanged.
            if (field == null)
                return;
            // Validation runs before anything is stored, so a rejected field changes neither the
            // project property nor the cached field.
            if (!field.Table.IsSampleTable())
                throw new InvalidOperationException("Cannot assign field as QC Type field. It does not belong to the sample table.");
            if (field.DataType != DataType.String)
                throw new InvalidOperationException("Cannot assign field as QC Type field. It is not a string field.");
            // Stored by name; OnProjectOpening resolves the name back to a field.
            SetProjectProperty(SampleQualifiers.QC_TYPE_FIELD, field.Name);
            _qcTypeField = field;
        }

        public Field GetDuplicateIdField()
        {
            return _duplicateIdField;
        }

        public void SetDuplicateIdField(Field field)
        {
            if (field == null)
                return;
            if (!field.Table.IsSampleTable())
                throw new InvalidOperationException("Cannot assign field as Duplicate Id field. It does not belong to the sample table.");
            // Unlike the QC type field, the duplicate id field must be numeric.
            if (!field.DataType.IsNumeric())
                throw new InvalidOperationException("Cannot assign field as Duplicate Id field. It is not a numeric field.");
            SetProjectProperty(SampleQualifiers.DUPLICATE_ID_FIELD, field.Name);
            _duplicateIdField = field;
        }

        protected override void OnProjectOpening()
        {
            // Restores both fields from project properties; a blank name leaves the field as it
            // is, which after OnProjectClosed is null.
            var fieldName = GetProjectProperty(SampleQualifiers.DUPLICATE_ID_FIELD);
            if (!string.IsNullOrEmpty(fieldName))
                _duplicateIdField = KnownTables.Sample.GetFieldByName(fieldName);

            fieldName = GetProjectProperty(SampleQualifiers.QC_TYPE_FIELD);
            if (!string.IsNullOrEmpty(fieldName))
                _qcTypeField = KnownTables.Sample.GetFieldByName(fieldName);
        }

        protected override void OnProjectClosed()
        {
            // Clears the per-project fields so a later project does not keep the previous one's
            // choices.
            _duplicateIdField = null;
            _qcTypeField = null;
        }
    }
}

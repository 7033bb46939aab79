/*
 * Builds the exceedance report in stages. GetSampleReportData resolves the report's samples and
 * loads one flat row per measured value and standard. AddCalculatedParameters, SortData and
 * GetPivotSampleReportData each take that flat table as input: the first appends computed rows,
 * the second orders the rows, and the third turns them into one row per parameter with limit
 * columns, per-sample column blocks and statistics. EmptyReportTable fixes the flat schema, and
 * every later stage reads columns by those names. The pivot also fills m_waterQualityStandard,
 * which is cleared at view start, at each pivot and on dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportModule;
using GALMETRA.DataManagement.SampleModule.Constants;
using GALMETRA.DataManagement.SampleModule.Views.Exceedance;
using CoreChemistry = GALMETRA.DataManagement.Core.Services.ChemicalServices;
using KnownFields = GALMETRA.DataManagement.Chemistry.Data.KnownFields;
using KnownTables = GALMETRA.DataManagement.Chemistry.Data.KnownTables;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// The data of the exceedance report: one row per analysed value and standard (tabular), the
    /// same values pivoted to one row per parameter with the standards' limits, one column block
    /// per sample and the chosen statistics, and the report kept in the project's report settings.
    /// </summary>
    public class SamplesReportViewPresenter : IDisposable
    {
        /// <summary>
        /// Result field names forced into every report: Qualifier and Value always lead the result
        /// columns of the flat table, and they are added to each sample block of the pivot even
        /// when not chosen.
        /// </summary>
        private const string QualifierField = "Qualifier";
        private const string ValueField = "Value";

        /// <summary>
        /// The exceedance colour of each limit column of the pivot, by column name.
        /// </summary>
        public Dictionary<string, Color> m_waterQualityStandard = new Dictionary<string, Color>();

        /// <summary>
        /// Starts each view with no colours left over from a previous pivot.
        /// </summary>
        public void OnViewReady()
        {
            m_waterQualityStandard.Clear();
        }

        public List<SummaryStats> GetAvailableSummaryStats()
        {
            // Count keys become int columns in the pivot and the others double; percentiles are
            // not offered here, but Statistic still handles a key of the form "N Percentile".
            return new List<SummaryStats>
            {
                new SummaryStats(SummaryStatsTypes.SampleCount, "Sample count"),
                new SummaryStats(SummaryStatsTypes.ExceedanceCount, "Exceedance count"),
                new SummaryStats(SummaryStatsTypes.Min, SummaryStatsTypes.Min),
                new SummaryStats(SummaryStatsTypes.Max, SummaryStatsTypes.Max),
                new SummaryStats(SummaryStatsTypes.Median, SummaryStatsTypes.Median),
                new SummaryStats(SummaryStatsTypes.Average, SummaryStatsTypes.Average),
            };
        }

        /// <summary>
        /// Resolves the sample source in priority order: the current selection wins; otherwise
        /// SelectedSampleSetId names a station group or a sample set, depending on
        /// IsSampleSetStationGroup. An id that matches nothing yields an empty list, never null.
        /// </summary>
        private static List<ISample> GetSamples(ISampleReport report)
        {
            if (report.UseCurrentSelectedSamples)
            {
                // A null selection becomes an empty list.
                return ChemistryServices.Samples.SelectedSamples?.ToList() ?? new List<ISample>();
            }
            // Station groups are found by id in the full list of groups; sample sets are fetched
            // directly by id.
            IStationGroup set = report.IsSampleSetStationGroup
                ? BaseServices.Stations.GetAllStationGroups(true).FirstOrDefault(g => g.Id == report.SelectedSampleSetId)
                : ChemistryServices.Samples.GetSampleSet(report.SelectedSampleSetId);
            if (set == null)
            {
                return new List<ISample>();
            }
            return report.IsSampleSetStationGroup ? ChemistryServices.Samples.GetStationGroupSamples(set) : ChemistryServices.Samples.GetSetSamples(set);
        }

        /// <summary>
        /// The analysed values of the report's parameters in its samples, with each selected
        /// standard's limits and whether the value exceeds them; filtered by ShowParameterTypes.
        /// </summary>
        public ReportDataResult GetSampleReportData(ISampleReport report, out DataTable data)
        {
            data = null;
            // Null samples are dropped and ids are deduplicated, so a sample listed twice is
            // queried once.
            List<int> sampleIds = GetSamples(report).Where(s => s != null).Select(s => s.Id).Distinct().ToList();
            if (sampleIds.Count == 0)
            {
                return ReportDataResult.NoSamplesSelected;
            }
            // Calculated parameters are not queried; rows for the report's IFunction parameters
            // are added by AddCalculatedParameters.
            List<IParameter> measured = report.SelectedParameters.Where(p => p != null && p.Type != ParameterType.Calculated).ToList();
            // Qualifier and Value are removed from the user's choice and reinserted at positions 0
            // and 1, so each appears exactly once and first. Example: a choice of [Value, Lab]
            // becomes [Qualifier, Value, Lab].
            List<IParameter> resultFields = report.SelectedResultFields.Where(p => p != null && p.InternalName != QualifierField && p.InternalName != ValueField).ToList();
            // If KnownParameters lacks the field, a bare Parameter carrying only the name is used,
            // so the column still exists.
            resultFields.Insert(0, KnownParameters.GetParameter(QualifierField, ParameterType.Result) ?? new Parameter { InternalName = QualifierField, Name = QualifierField });
            resultFields.Insert(1, KnownParameters.GetParameter(ValueField, ParameterType.Result) ?? new Parameter { InternalName = ValueField, Name = ValueField });
            try
            {
                // With no measured parameters, an empty table with the full schema is returned so
                // that calculated rows can still be appended to it.
                if (measured.Count == 0)
                {
                    data = EmptyReportTable(resultFields);
                }
                else if (report.SelectedStandardsIds.Count > 0)
                {
                    data = ChemistryServices.Samples.GetExceedanceReportAllParametersQuery(measured, resultFields, report.SelectedStandardsIds, sampleIds);
                    // Rows of standards not chosen carry no limits; they are kept only where the
                    // value has no chosen standard at all.
                    var chosen = data.Rows.Cast<DataRow>().Where(r => r["WaterQualityStandardId"] != DBNull.Value && report.SelectedStandardsIds.Contains(Convert.ToInt32(r["WaterQualityStandardId"]))).ToList();
                    // Iterates over a copy because rows are removed inside the loop. Example:
                    // sample 5, parameter 3 has rows for standards 1 and 2, and only 1 is chosen,
                    // so the row for 2 is removed. If neither is chosen, both rows stay with their
                    // standard id, name and exceedance cleared.
                    foreach (DataRow row in data.Rows.Cast<DataRow>().ToList())
                    {
                        if (!chosen.Contains(row) && chosen.Any(c => Equals(c["Sample_Id"], row["Sample_Id"]) && Equals(c["Parameter_Id"], row["Parameter_Id"])))
                        {
                            data.Rows.Remove(row);
                        }
                        else if (!chosen.Contains(row))
                        {
                            row["WaterQualityStandardId"] = DBNull.Value;
                            row["WaterQualityStandard"] = DBNull.Value;
                            row["IsExceedance"] = 0;
                        }
                    }
                    // Keeps only distinct rows, comparing every column, so cleared rows that are
                    // otherwise identical collapse into one.
                    data = data.DefaultView.ToTable(true);
                }
                else
                {
                    // Without standards, analyses are read directly into the same schema, with the
                    // limit columns left empty.
                    data = GetAnalysesTable(measured, resultFields, sampleIds);
                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged and shown, and data keeps what it held, possibly
                // null; callers must check the result before using data.
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
                return ReportDataResult.Exception;
            }

            // Filtering keeps or drops whole parameters: a parameter stays with all its rows if
            // any one of them qualifies. ExceedancesOnly needs at least one exceedance, and the
            // other mode needs at least one row with a standard. Example: Ca exceeds in one of
            // three samples, so all three Ca rows stay.
            if (report.ShowParameterTypes != ShowParameterTypes.AllSelectedParameters)
            {
                bool exceedancesOnly = report.ShowParameterTypes == ShowParameterTypes.ExceedancesOnly;
                var keep = new HashSet<string>(data.Rows.Cast<DataRow>()
                    .Where(r => exceedancesOnly ? Convert.ToInt32(r["IsExceedance"]) == 1 : r["WaterQualityStandardId"] != DBNull.Value)
                    .Select(r => r["Parameter"].ToString()));
                // Rows are collected first and removed afterwards, because a DataRowCollection
                // cannot change while it is being enumerated.
                foreach (DataRow row in data.Rows.Cast<DataRow>().Where(r => !keep.Contains(r["Parameter"].ToString())).ToList())
                {
                    data.Rows.Remove(row);
                }
            }
            // An empty table counts as ReturnedNoData only when no selected parameter is
            // calculated; otherwise the result is Success, leaving room for rows from
            // AddCalculatedParameters.
            return data.Rows.Count == 0 && report.SelectedParameters.All(p => p?.Type != ParameterType.Calculated) ? ReportDataResult.ReturnedNoData : ReportDataResult.Success;
        }

        /// <summary>
        /// Defines the flat schema every stage depends on: the fixed descriptive columns, then one
        /// column per result field, then the sample and exceedance columns. These names must match
        /// the query results and what GetPivotSampleReportData reads.
        /// </summary>
        private static DataTable EmptyReportTable(List<IParameter> resultFields)
        {
            var table = new DataTable();
            foreach (string column in new[] { "Parameter", "DisplayFormat", "Unit", "WaterQualityStandardId", "WaterQualityStandard", "ExceedanceColor",
                "StandardLowerLimit", "StandardUpperLimit", "EffectiveLowerLimit", "EffectiveUpperLimit", "StandardUnit", "Parameter_Id", "Sample_Id" })
            {
                // Type is chosen by suffix. Names ending in Limit are double; names ending in Id
                // (WaterQualityStandardId, Parameter_Id, Sample_Id) are int; the rest are string.
                // For example, EffectiveUpperLimit becomes double and StandardUnit becomes string.
                table.Columns.Add(column, column.EndsWith("Limit") ? typeof(double) : column.EndsWith("Id") ? typeof(int) : typeof(string));
            }
            foreach (IParameter field in resultFields)
            {
                // Only Value is numeric; the other result fields accept whatever type is read.
                table.Columns.Add(field.InternalName, field.InternalName == ValueField ? typeof(double) : typeof(object));
            }
            table.Columns.Add("Sample", typeof(string));
            table.Columns.Add("SampleDate", typeof(DateTime));
            table.Columns.Add("Station", typeof(string));
            table.Columns.Add("StandardActive", typeof(object));
            table.Columns.Add("IsExceedance", typeof(int));
            return table;
        }

        /// <summary>The analysed values without standards: the report table with its limit columns empty.</summary>
        private static DataTable GetAnalysesTable(List<IParameter> parameters, List<IParameter> resultFields, List<int> sampleIds)
        {
            DataTable table = EmptyReportTable(resultFields);
            // Reads every analysis of the given samples and parameters in one query; each analysis
            // becomes one report row.
            DataTable analyses = CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(KnownTables.SampleAnalysis)
                .Where(Condition.In(KnownFields.SampleAnalysis.SampleId, sampleIds.Cast<object>().ToArray()),
                       Condition.In(KnownFields.SampleAnalysis.ParameterId, parameters.Select(p => (object)p.Id).ToArray())));
            // Sample name, date and station are looked up per analysis in this map.
            Dictionary<int, DataRow> samples = SampleRows(sampleIds);
            foreach (DataRow analysis in analyses.Rows)
            {
                // The parameter is matched by the id in the analysis row, so each row carries the
                // report parameter's name, format and unit.
                IParameter parameter = parameters.First(p => p.Id == Convert.ToInt32(analysis[KnownFields.SampleAnalysis.ParameterId.Name]));
                DataRow sample = samples[Convert.ToInt32(analysis[KnownFields.SampleAnalysis.SampleId.Name])];
                DataRow row = table.NewRow();
                row["Parameter"] = parameter.Name;
                row["DisplayFormat"] = parameter.DisplayFormat;
                row["Unit"] = parameter.Unit?.ShortName;
                row["Parameter_Id"] = parameter.Id;
                row["Sample_Id"] = sample["Id"];
                // Only result fields that exist as columns of the analysis table are copied; the
                // others stay DBNull.
                foreach (IParameter field in resultFields.Where(f => analyses.Columns.Contains(f.InternalName)))
                {
                    row[field.InternalName] = analysis[field.InternalName];
                }
                row["Sample"] = sample["Sample"];
                row["SampleDate"] = sample["SampleDate"];
                row["Station"] = sample["Station"];
                // No standard applies here, so no row is an exceedance.
                row["IsExceedance"] = 0;
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Adds a row per sample for each calculated parameter of the report, its value
        /// calculated from the sample's analyses.
        /// </summary>
        public DataTable AddCalculatedParameters(ISampleReport report, DataTable data)
        {
            // Calculated parameters are the report's IFunction entries; when there are none, the
            // table is returned unchanged.
            List<IFunction> functions = report.SelectedParameters.OfType<IFunction>().ToList();
            if (functions.Count == 0)
            {
                return data;
            }
            List<ISample> reportSamples = GetSamples(report).Where(s => s != null).ToList();
            // Uses one query for the date and station of all samples instead of one query per
            // sample.
            Dictionary<int, DataRow> rows = SampleRows(reportSamples.Select(s => s.Id).ToList());
            foreach (ISample sample in reportSamples)
            {
                // Each sample's analyses are loaded once and shared by all functions.
                IAnalysisCollection analyses = CoreChemistry.Samples.GetAnalyses(sample);
                foreach (IFunction function in functions)
                {
                    // The function computes its result from the sample's analyses in the
                    // function's own unit, and that unit is also written as the row's Unit.
                    double value = function.Calculate(analyses, function.Unit);
                    DataRow row = data.NewRow();
                    row["Parameter"] = function.Name;
                    row["DisplayFormat"] = function.DisplayFormat;
                    row["Unit"] = function.Unit?.ShortName;
                    row["Parameter_Id"] = function.Id;
                    row["Sample_Id"] = sample.Id;
                    // NaN or infinite results, for example after a division by zero, are stored as
                    // DBNull, so they count as missing in the statistics.
                    row[ValueField] = double.IsNaN(value) || double.IsInfinity(value) ? (object)DBNull.Value : value;
                    row["Sample"] = sample.Name;
                    // Date and station come from SampleRows, which holds only samples whose
                    // station joins; the indexer needs an entry for every report sample.
                    row["SampleDate"] = rows[sample.Id]["SampleDate"];
                    row["Station"] = rows[sample.Id]["Station"];
                    // Calculated rows carry no standard and are never exceedances.
                    row["IsExceedance"] = 0;
                    data.Rows.Add(row);
                }
            }
            return data;
        }

        /// <summary>Id, name (Sample), date and station name of each sample, by id.</summary>
        private static Dictionary<int, DataRow> SampleRows(List<int> sampleIds)
        {
            // The inner join with Station keeps only samples that have a matching station. Id is
            // selected first because the key selector below reads column 0.
            Query query = Query.Select(KnownFields.Sample.Id, KnownFields.Sample.Name.As("Sample"), KnownFields.Sample.SampleDate, KnownFields.Station.Name.As("Station"))
                .InnerJoin(KnownTables.Sample, KnownTables.Station, Condition.Equal(KnownFields.Sample.StationId, KnownFields.Station.Id))
                .Where(Condition.In(KnownFields.Sample.Id, sampleIds.Cast<object>().ToArray()));
            return CoreServices.QueryExecuter.ExecuteDataTable(query).Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt32(r[0]));
        }

        /// <summary>Parameters in the report's order, then samples by date and name.</summary>
        public DataTable SortData(ISampleReport report, DataTable data)
        {
            // Parameter names in report order; names not in this list sort last.
            List<string> order = report.SelectedParameters.Where(p => p != null).Select(p => p.Name).ToList();
            // Example: with order [Ca, Mg], rows Mg, Cl, Ca sort as Ca, Mg, Cl, because Cl's index
            // of -1 maps to int.MaxValue. A missing date sorts after all real dates. Rows are
            // imported into an empty clone, so the result keeps the schema and the input table is
            // not changed.
            return data.Rows.Cast<DataRow>()
                .OrderBy(r => order.IndexOf(r["Parameter"].ToString()) < 0 ? int.MaxValue : order.IndexOf(r["Parameter"].ToString()))
                .ThenBy(r => r["SampleDate"] as DateTime? ?? DateTime.MaxValue)
                .ThenBy(r => r["Sample"].ToString())
                .Aggregate(data.Clone(), (sorted, r) => { sorted.ImportRow(r); return sorted; });
        }

        /// <summary>
        /// One row per parameter: Parameter, Unit, DisplayFormat, Sample_Id (the first four
        /// columns, the last two hidden), a lower and an upper limit column per standard, a block
        /// of the result fields per sample (Qualifier and Value added, hidden, when not chosen) and
        /// a column per statistic. samplesPerDate lists the samples (key, Sample, SampleDate) in
        /// column order.
        /// </summary>
        public DataTable GetPivotSampleReportData(DataTable data, List<SummaryStats> stats, List<IParameter> resultFields, out DataTable samplesPerDate)
        {
            // Colours are rebuilt from scratch so that standards from an earlier pivot do not
            // linger.
            m_waterQualityStandard.Clear();
            var pivot = new DataTable();
            pivot.Columns.Add("Parameter", typeof(string));
            pivot.Columns.Add("Unit", typeof(string));
            pivot.Columns.Add("DisplayFormat", typeof(string));
            pivot.Columns.Add("Sample_Id", typeof(int));

            // One entry per standard name; the first row of each standard supplies the colour for
            // both of its limit columns.
            var standards = data.Rows.Cast<DataRow>().Where(r => r["WaterQualityStandardId"] != DBNull.Value)
                .GroupBy(r => r["WaterQualityStandard"].ToString()).Select(g => g.First()).ToList();
            foreach (DataRow standard in standards)
            {
                string name = standard["WaterQualityStandard"].ToString();
                Color color = ToColor(standard["ExceedanceColor"]);
                pivot.Columns.Add(name + " Lower", typeof(double));
                pivot.Columns.Add(name + " Upper", typeof(double));
                m_waterQualityStandard[name + " Lower"] = color;
                m_waterQualityStandard[name + " Upper"] = color;
            }

            samplesPerDate = new DataTable();
            samplesPerDate.Columns.Add("Key", typeof(string));
            samplesPerDate.Columns.Add("Sample", typeof(string));
            samplesPerDate.Columns.Add("SampleDate", typeof(DateTime));
            // The fields of each sample block are the chosen result fields, with Qualifier and
            // Value appended when missing. Example: [Lab] becomes [Lab, Qualifier, Value].
            List<string> fields = resultFields.Where(f => f != null).Select(f => f.InternalName).ToList();
            if (!fields.Contains(QualifierField))
            {
                fields.Add(QualifierField);
            }
            if (!fields.Contains(ValueField))
            {
                fields.Add(ValueField);
            }
            // One representative row per sample, ordered by date (missing dates last) and then by
            // name, so the sample blocks follow the same order as samplesPerDate.
            var sampleRows = data.Rows.Cast<DataRow>().GroupBy(r => Convert.ToInt32(r["Sample_Id"])).Select(g => g.First())
                .OrderBy(r => r["SampleDate"] as DateTime? ?? DateTime.MaxValue).ThenBy(r => r["Sample"].ToString()).ToList();
            foreach (DataRow sample in sampleRows)
            {
                samplesPerDate.Rows.Add("Sample" + sample["Sample_Id"], sample["Sample"], sample["SampleDate"]);
                foreach (string field in fields)
                {
                    // Column names include the sample id, so two samples with the same name still
                    // get separate blocks; for example, sample W1 with id 42 gives "W1 42 Value".
                    // Value columns are double and the rest are text.
                    pivot.Columns.Add(sample["Sample"] + " " + sample["Sample_Id"] + " " + field, field == ValueField ? typeof(double) : typeof(string));
                }
            }
            foreach (SummaryStats stat in stats)
            {
                // Statistic columns are named by Description; the two count statistics are int and
                // the rest are double.
                pivot.Columns.Add(stat.Description, stat.Key == SummaryStatsTypes.SampleCount || stat.Key == SummaryStatsTypes.ExceedanceCount ? typeof(int) : typeof(double));
            }

            // Rows are grouped by parameter name, not by id.
            foreach (var parameter in data.Rows.Cast<DataRow>().GroupBy(r => r["Parameter"].ToString()))
            {
                DataRow row = pivot.NewRow();
                DataRow first = parameter.First();
                row["Parameter"] = parameter.Key;
                row["Unit"] = first["Unit"];
                row["DisplayFormat"] = first["DisplayFormat"];
                // The effective limits, not the standard limits, fill the limit columns; if one
                // standard appears on several rows of this parameter, the last row's limits
                // remain.
                foreach (DataRow limit in parameter.Where(r => r["WaterQualityStandardId"] != DBNull.Value))
                {
                    string name = limit["WaterQualityStandard"].ToString();
                    row[name + " Lower"] = limit["EffectiveLowerLimit"];
                    row[name + " Upper"] = limit["EffectiveUpperLimit"];
                }
                var values = new List<double>();
                int exceedances = 0;
                // A sample can have one row per chosen standard; the first row of each sample
                // supplies the field values.
                foreach (var sample in parameter.GroupBy(r => Convert.ToInt32(r["Sample_Id"])))
                {
                    DataRow value = sample.First();
                    string prefix = value["Sample"] + " " + sample.Key + " ";
                    // Fields appended for the pivot but absent from the flat table are skipped and
                    // stay DBNull.
                    foreach (string field in fields.Where(f => data.Columns.Contains(f)))
                    {
                        // Value is converted to double and the other fields to text, matching the
                        // column types; DBNull stays DBNull.
                        row[prefix + field] = value[field] == DBNull.Value ? DBNull.Value : field == ValueField ? (object)Convert.ToDouble(value[field]) : value[field].ToString();
                    }
                    // Only non-null values feed the statistics, so SampleCount counts the samples
                    // that have a value, not all samples.
                    if (value[ValueField] != DBNull.Value)
                    {
                        values.Add(Convert.ToDouble(value[ValueField]));
                    }
                    // A sample counts once if any of its standards is exceeded; exceeding two
                    // standards still adds one.
                    if (sample.Any(r => Convert.ToInt32(r["IsExceedance"]) == 1))
                    {
                        exceedances++;
                    }
                }
                foreach (SummaryStats stat in stats)
                {
                    // A null statistic, such as Min over no values, becomes DBNull.
                    row[stat.Description] = Statistic(stat, values, exceedances) ?? (object)DBNull.Value;
                }
                pivot.Rows.Add(row);
            }
            return pivot;
        }

        /// <summary>
        /// A missing colour falls back to LightCoral; an int is read as ARGB, and any other value
        /// is first converted to int using the invariant culture.
        /// </summary>
        private static Color ToColor(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return Color.LightCoral;
            }
            return value is int argb ? Color.FromArgb(argb) : Color.FromArgb(Convert.ToInt32(value, CultureInfo.InvariantCulture));
        }

        /// <summary>The statistic of one parameter's values; a percentile statistic is named "N Percentile".</summary>
        internal static object Statistic(SummaryStats stat, List<double> values, int exceedances)
        {
            // Counts are answered before the empty check, so they return 0 rather than null when
            // there are no values.
            switch (stat.Key)
            {
                case SummaryStatsTypes.SampleCount: return values.Count;
                case SummaryStatsTypes.ExceedanceCount: return exceedances;
            }
            // Every value statistic of an empty list is null.
            if (values.Count == 0)
            {
                return null;
            }
            // Values are sorted once; Min, Max and the percentiles all read from this order.
            List<double> sorted = values.OrderBy(v => v).ToList();
            switch (stat.Key)
            {
                case SummaryStatsTypes.Min: return sorted.First();
                case SummaryStatsTypes.Max: return sorted.Last();
                case SummaryStatsTypes.Average: return sorted.Average();
                // Median is the 50th percentile with interpolation; for example, [1, 2, 4, 10]
                // gives 3.
                case SummaryStatsTypes.Median: return Percentile(sorted, 50);
            }
            double percent;
            // Any other key ending in the Percentile name is treated as a percentile: its first
            // space-separated word is parsed in the current culture, so "90 Percentile" gives 90.
            // Any other key returns null.
            if (stat.Key.EndsWith(SummaryStatsTypes.Percentile) && double.TryParse(stat.Key.Split(' ')[0], NumberStyles.Float, CultureInfo.CurrentCulture, out percent))
            {
                return Percentile(sorted, percent);
            }
            return null;
        }

        /// <summary>Linear interpolation between the closest ranks.</summary>
        private static double Percentile(List<double> sorted, double percent)
        {
            // The rank runs on a 0-based scale of Count-1 steps. Example: [1, 2, 4, 10] at 50
            // gives rank 1.5, low 1, high 2, result 2 + 0.5 × (4 − 2) = 3. At 100 the rank is 3
            // and low equals high, giving 10; a single value returns itself. Percent must lie in
            // 0–100 so both indexes stay inside the list.
            double rank = percent / 100.0 * (sorted.Count - 1);
            int low = (int)Math.Floor(rank);
            int high = (int)Math.Ceiling(rank);
            return sorted[low] + (rank - low) * (sorted[high] - sorted[low]);
        }

        /// <summary>
        /// Stores the report in the project's report settings: a new record when its id is
        /// negative (new, or Save As), else over the stored one.
        /// </summary>
        public bool SaveSampleReportSettings(ISampleReport report)
        {
            if (report.Id < 0)
            {
                // Insert returns the new record's id, which becomes the report's id so that later
                // saves update that record.
                report.Id = CoreServices.ReportSettingsService.InsertReportSettings(report.Name, ImportModuleProvider.ReportType_ExceedanceReport, report.FolderId, report.ToJson());
            }
            else
            {
                CoreServices.ReportSettingsService.UpdateReportSettings(report.Id, ImportModuleProvider.ReportType_ExceedanceReport, report.Name, report.FolderId, report.ToJson());
            }
            // The report is marked clean after either path.
            report.IsDirty = false;
            // Success is judged by a positive id; an id of 0 is not negative, so it takes the
            // update path and the method returns false.
            return report.Id > 0;
        }

        public void Dispose()
        {
            // The colour map is the only state this class holds.
            m_waterQualityStandard.Clear();
        }
    }
}

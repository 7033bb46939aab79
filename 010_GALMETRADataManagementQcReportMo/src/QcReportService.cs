/*
 * Gathers what the QC report needs for one sample. BuildInput collects the sample's analyses,
 * analysis date, station name and per-parameter MDL values, and resolves the request's name lists
 * and ratio pairs into parameter objects. Build then hands that input to QcReportBuilder to
 * produce the model. Database reads run through CoreServices.QueryExecuter, with queries filtered
 * by the sample id, and name lookups go through KnownParameters. A null sample ends the chain with
 * null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using KnownFields = GALMETRA.DataManagement.Chemistry.Data.KnownFields;
using KnownTables = GALMETRA.DataManagement.Chemistry.Data.KnownTables;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// The class holds no instance state, so every Build or BuildInput call reads the sample's data
    /// again.
    /// </summary>
    public sealed class QcReportService
    {
        /// <summary>
        /// This optional key is tried before a plain name lookup whenever Br is resolved.
        /// </summary>
        private const string QcBrOptionalKey = "KEY_Br";

        /// <summary>
        /// The default request sets no name lists or ratio pairs, so metadata extras, summary,
        /// major-ion and ratio inputs all come through as null.
        /// </summary>
        public QcReportModel Build(GALMETRA.DataManagement.Chemistry.Services.ISample sample)
            => Build(sample, QcReportRequest.Defaults);

        public QcReportModel Build(GALMETRA.DataManagement.Chemistry.Services.ISample sample, QcReportRequest request)
        {
            QcReportInput input = BuildInput(sample, request);
            // BuildInput returns null only for a null sample, and that gives a null model rather
            // than an empty one.
            return input is null ? null : new QcReportBuilder(input).Build();
        }

        public QcReportInput BuildInput(GALMETRA.DataManagement.Chemistry.Services.ISample sample)
            => BuildInput(sample, QcReportRequest.Defaults);

        public QcReportInput BuildInput(GALMETRA.DataManagement.Chemistry.Services.ISample sample, QcReportRequest request)
        {
            if (sample is null)
                return null;
            // A null request is treated like the default request.
            request ??= QcReportRequest.Defaults;

            // The analyses are fetched once and shared by the input and the metadata-extra lookup.
            IAnalysisCollection input = ChemicalServices.Samples.GetAnalyses(sample);

            // The station name and the MDL values each take a separate database query for this
            // sample id.
            return new QcReportInput
                       {
                           Sample = sample,
                           Analyses = input,

                           AnalysisDate = ToNullable(ChemicalServices.Samples.GetAnalysisDate(sample.Id)),
                           Station = ResolveStationName(sample),
                           MdlByParameterId = LoadMdl(sample.Id),

                           BrParameter = ResolveBr(),
                           MetadataExtras = ResolveMetadataExtras(sample, input, request.MetadataParamNames),
                           SummaryParams = ResolveParams(request.SummaryParamNames),
                           MajorIonParams = ResolveParams(request.MajorIonParamNames),
                           RatioPairs = ResolveRatios(request.RatioPairs),
                           ReliabilityRanges = request.ReliabilityRanges,

                };
        }

        /// <summary>Metadata extra rows by parameter name. Unknown names still produce a row with
        /// a blank value, so the entry stays visible on the page.</summary>
        private IReadOnlyList<LabelValue> ResolveMetadataExtras(GALMETRA.DataManagement.Chemistry.Services.ISample sample, IAnalysisCollection analyses, IReadOnlyList<string> names)
        {
            // Null names give null, not an empty list, so "not requested" stays distinct from
            // "requested but empty".
            if (names is null)
                return null;

            List<LabelValue> list = new List<LabelValue>(capacity: names.Count);
            foreach (string name in names)
            {
                IParameter p = ResolveParam(name);
                // An unknown name keeps its slot and its order, labelled with the name as typed
                // and no value.
                if (p is null)
                    list.Add(new LabelValue(name, null));
                else
                    list.Add(BuildMetadataExtra(sample, analyses, p));
            }
            return list;
        }

        /// <summary>Analysis-backed parameters give their value (NaN ⇒ blank); sample and station
        /// fields give the stored column text.</summary>
        private static LabelValue BuildMetadataExtra(GALMETRA.DataManagement.Chemistry.Services.ISample sample, IAnalysisCollection analyses, IParameter p)
        {
            // Analysis values take priority; only parameters absent from the analyses fall back to
            // sample or station columns.
            if (analyses is not null && analyses.ContainsParameter(p))
            {
                double value = analyses[p].Value;
                // NaN marks a missing measurement and becomes null, so the renderer leaves the
                // cell blank. The unit short name, display format and internal name are carried
                // onto the row.
                return new LabelValue(p.Name, double.IsNaN(value) ? (double?) null : value, p.Unit?.ShortName, p.DisplayFormat, p.InternalName);
            }
            // Parameter types other than station and sample leave the text null, which gives a row
            // with a label and no value.
            string text = null;
            if (sample is not null && p.Type == ParameterType.Station)
                text = ReadStationField(sample.Id, p.InternalName);
            else if (sample is not null && p.Type == ParameterType.Sample)
                text = ReadSampleField(sample.Id, p.InternalName);
            return new LabelValue { Label = p.Name, Key = p.InternalName, Text = text };
        }

        // Only columns the Sample table declares are queried.
        private static string ReadSampleField(int sampleId, string column)
        {
            // The column name is checked against the Sample table's declared fields before it is
            // used in a query; a blank or undeclared name returns null without querying.
            if (string.IsNullOrWhiteSpace(column) || KnownTables.Sample.GetFieldByName(column) == null)
                return null;
            Query query = Query.Select(KnownTables.Sample[column])
                .Where(Condition.Equal(KnownFields.Sample.Id, sampleId));
            DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(query);

            // Only the first column of the first row is read. No row or a database null gives
            // null; anything else gives the value's string form.
            return dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value ? null : dt.Rows[0][0].ToString();
        }

        // Only columns the Station table declares are queried; the station is reached through the sample.
        private static string ReadStationField(int sampleId, string column)
        {
            if (string.IsNullOrWhiteSpace(column) || KnownTables.Station.GetFieldByName(column) == null)
                return null;
            // Joining sample to station lets the sample id select its station's row.
            Query query = Query.Select(KnownTables.Station[column])
                .InnerJoin(KnownTables.Sample, KnownTables.Station, Condition.Equal(KnownFields.Sample.StationId, KnownFields.Station.Id))
                .Where(Condition.Equal(KnownFields.Sample.Id, sampleId));
            DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(query);

            return dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value ? null : dt.Rows[0][0].ToString();
        }

        /// <summary>Resolves parameter names; unknown names are skipped. Null ⇒ null.</summary>
        private static IReadOnlyList<IParameter> ResolveParams(IReadOnlyList<string> names)
        {
            if (names is null)
                return null;
            // Found parameters keep the order of the requested names.
            List<IParameter> _result = new List<IParameter>(capacity: names.Count);
            foreach (string name in names)
            {
                IParameter p = ResolveParam(name);
                if (p != null)
                    _result.Add(p);
            }
            return _result;
        }

        /// <summary>Ratio section picker. Null ⇒ null. Each pair is named "Numerator/Denominator";
        /// pairs with an unknown side are skipped. `Br` is special-cased to the optional-key Br parameter.</summary>
        private IReadOnlyList<QcRatioInput> ResolveRatios(IReadOnlyList<(string num, string denom)> pairs)
        {
            if (pairs is null)
                return null;
            List<QcRatioInput> result = new List<QcRatioInput>(capacity: pairs.Count);
            foreach ((string num, string denom) in pairs)
            {
                // Both sides are resolved before the check, so a pair is dropped when either side
                // is blank or unknown.
                IParameter d1 = ResolveRatioSide(num), d2 = ResolveRatioSide(denom);
                if (d1 != null && d2 != null)
                    result.Add(new QcRatioInput($"{num}/{denom}", d1, d2));
            }
            return result;
        }

        // Br is special-cased; everything else uses the same name resolution.
        private IParameter ResolveRatioSide(string name)
        {
            // The comparison ignores case, so "br" and "BR" also go through ResolveBr.
            if (string.Equals(name, "Br", StringComparison.OrdinalIgnoreCase))
                return ResolveBr();
            return ResolveParam(name);
        }

        /// <summary>Parameter lookup by name. Blank name ⇒ null.</summary>
        private static IParameter ResolveParam(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;
            return KnownParameters.FindParameter(name);
        }

        /// <summary>
        /// The measured parameter registered under the optional key comes first; when that yields
        /// null, a lookup by the name "Br" is used instead.
        /// </summary>
        private static IParameter ResolveBr()
            => KnownParameters.GetParameter(QcBrOptionalKey, ParameterType.Measured) ?? KnownParameters.FindParameter("Br");

        // An unset analysis date (DateTime.MinValue) is treated as unknown.
        private static DateTime? ToNullable(DateTime d) => d > DateTime.MinValue ? d : (DateTime?) null;

        // MDL per parameter for this sample, read straight from SampleAnalysis. Null ⇒ no MDL recorded.
        private static IReadOnlyDictionary<int, double?> LoadMdl(int sampleId)
        {
            Dictionary<int, double?> _dict = new Dictionary<int, double?>();
            // Without an MDL column in SampleAnalysis, an empty dictionary is returned with no
            // query, so no parameter has an MDL.
            if (KnownTables.SampleAnalysis.GetFieldByName("MDL") == null)
                return _dict;
            Query query = Query.Select(KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.MDL)
                .Where(Condition.Equal(KnownFields.SampleAnalysis.SampleId, sampleId));
            DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(query);

            // Indexer assignment means a repeated parameter id keeps the last row's MDL instead of
            // throwing; a database null is stored as null.
            foreach (DataRow row in dt.Rows)
                _dict[Convert.ToInt32(row["Parameter_Id"])] = row["MDL"] == DBNull.Value ? (double?) null : Convert.ToDouble(row["MDL"]);
            return _dict;
        }

        /// <summary>Pull the station name for the header via Sample.station_id ⇒ Station.id.</summary>
        private static string ResolveStationName(GALMETRA.DataManagement.Chemistry.Services.ISample sample)
        {
            // Null comes back when the join finds no station row for the sample or the station
            // name is a database null.
            Query query = Query.Select(KnownFields.Station.Name)
                .InnerJoin(KnownTables.Sample, KnownTables.Station, Condition.Equal(KnownFields.Sample.StationId, KnownFields.Station.Id))
                .Where(Condition.Equal(KnownFields.Sample.Id, sample.Id));
            DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(query);

            return dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value ? null : dt.Rows[0][0].ToString();
        }
    }
}

namespace GALMETRA.DataManagement.QcReportModule
{
    using System;
    using System.Collections.Generic;
    using GALMETRA.DataManagement.Chemistry;
    using GALMETRA.DataManagement.Chemistry.Services;

    /// <summary>
    /// The three "this sample is out of bounds" checks, each against its own
    /// reference, returning display rows for the cover page. Pure logic — no
    /// file I/O here.
    /// </summary>
    public static class QcExceedances
    {
        /// <summary>
        /// Parameters analysed more than their holding time (in days) after
        /// sampling. Only parameters that carry a holding time can be late at
        /// all. Dates default to MinValue on an unsaved sample, so both dates
        /// are checked against MinValue.
        /// </summary>
        /// <param name="analyses">The sample's parameter results, each a
        /// (Parameter, Value) pair.</param>
        /// <param name="sampleDate">The sample's Date.</param>
        /// <param name="analysisDate">The sample's AnalysisDate.</param>
        public static List<HoldingRow> GetHoldingTimeExceedances(
            IEnumerable<IAnalysis> analyses, DateTime sampleDate, DateTime analysisDate)
        {
            List<HoldingRow> rows = new List<HoldingRow>();

            // Minimum date, not null — "this sample has no dates yet".
            if (sampleDate <= DateTime.MinValue || analysisDate <= DateTime.MinValue)
                return rows;

            // This is fractional and can be negative. Analysis 54 hours after sampling gives 2.25.
            // A negative value never exceeds a holding time.
            double actualDays = (analysisDate - sampleDate).TotalDays;

            // A null analyses sequence throws; pass an empty one instead.
            foreach (IAnalysis analysis in analyses)
            {
                // Parameters without a holding time have no limit to exceed.
                IHoldingTimeCapable p = analysis.Parameter as IHoldingTimeCapable;
                if (p == null || !p.HoldingTime.HasValue)
                    continue;

                // The test is strictly greater, so analysing at exactly the holding time is not
                // late. With a holding time of 2 and 2.25 actual days, the row is flagged.
                if (actualDays > p.HoldingTime.Value)
                {
                    rows.Add(new HoldingRow
                    {
                        Name = analysis.Parameter.Name,
                        MaxDays = p.HoldingTime.Value,
                        ActualDays = actualDays
                    });
                }
            }
            return rows;
        }

        /// <summary>
        /// Parameters whose value falls outside their defined natural range
        /// (IParameter.NaturalRangeDefined/NaturalMin/NaturalMax). Checked
        /// only — never written onto the sample.
        /// </summary>
        /// <param name="analyses">The sample's parameter results, each a
        /// (Parameter, Value) pair.</param>
        public static List<RangeRow> GetNaturalOccurrenceExceedances(IEnumerable<IAnalysis> analyses)
        {
            List<RangeRow> rows = new List<RangeRow>();
            foreach (IAnalysis analysis in analyses)
            {
                IParameter p = analysis.Parameter;
                // A missing parameter or a NaN value is skipped rather than reported.
                if (p == null || !p.NaturalRangeDefined || double.IsNaN(analysis.Value))
                    continue;

                // Both bounds are inclusive: a value equal to NaturalMin or NaturalMax is in
                // range.
                if (analysis.Value > p.NaturalMax || analysis.Value < p.NaturalMin)
                {
                    rows.Add(new RangeRow
                    {
                        Name = p.Name,
                        Value = analysis.Value,
                        Min = p.NaturalMin,
                        Max = p.NaturalMax
                    });
                }
            }
            return rows;
        }

        /// <summary>
        /// Parameters whose value is below their method detection limit, looked
        /// up per-parameter in the supplied map.
        /// </summary>
        /// <param name="analyses">The sample's analysis results, each a
        /// (Parameter, Value) pair.</param>
        /// <param name="mdlByParameterId">parameterId → MDL. Null Value = this
        /// parameter has no MDL.</param>
        public static List<MdlRow> GetBelowMdl(
            IEnumerable<IAnalysis> analyses,
            IReadOnlyDictionary<int, double?> mdlByParameterId)
        {
            List<MdlRow> rows = new List<MdlRow>();

            // Null map = no MDL loaded at all; return nothing.
            if (mdlByParameterId == null)
                return rows;

            foreach (IAnalysis analysis in analyses)
            {
                double? mdl;
                // A parameter absent from the map is treated the same as one mapped to null: no
                // MDL, no row.
                if (analysis.Parameter == null || double.IsNaN(analysis.Value)
                    || !mdlByParameterId.TryGetValue(analysis.Parameter.Id, out mdl)
                    || !mdl.HasValue)
                    continue;

                // The test is strictly less, so a value equal to the MDL is not flagged.
                if (analysis.Value < mdl.Value)
                {
                    rows.Add(new MdlRow
                    {
                        Name = analysis.Parameter.Name,
                        Value = analysis.Value,
                        Mdl = mdl.Value
                    });
                }
            }
            return rows;
        }
    }
}

/*
 * Counts how many of a set of report models have at least one failed reliability check,
 * holding-time exceedance, natural-range violation or below-MDL result. Each count is per sample,
 * so a sample with three late parameters adds one. ToString then turns the counts into a one-line
 * summary.
 */
namespace GALMETRA.DataManagement.QcReportModule
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>How many of the selected samples carry each kind of "out of bounds" flag.</summary>
    public struct QcFlagSummary
    {
        public int SampleCount;
        public int WithReliabilityFail;
        public int WithHoldingExceedance;
        public int WithRangeViolation;
        public int WithBelowMdl;

        /// <summary>Counts the set's flags; null entries are skipped and a null or empty set yields all zeros.</summary>
        public static QcFlagSummary Summarize(IEnumerable<QcReportModel> models)
        {
            // Materialised once so all five counts walk the same filtered list.
            List<QcReportModel> items = (models ?? Enumerable.Empty<QcReportModel>()).Where(m => m != null).ToList();
            return new QcFlagSummary
            {
                SampleCount = items.Count,
                WithReliabilityFail = items.Count(HasReliabilityFail),
                WithHoldingExceedance = items.Count(m => m.HoldingViolations.Count > 0),
                WithRangeViolation = items.Count(m => m.RangeViolations.Count > 0),
                WithBelowMdl = items.Count(m => m.BelowMdl.Count > 0),
            };
        }

        /// <summary>
        /// A check that did not run counts as neither a pass nor a fail.
        /// </summary>
        private static bool HasReliabilityFail(QcReportModel m)
            => m.Reliability.Any(r => r.Ran && !r.Pass);

        public override string ToString()
        {
            // The sample count is always shown and is plural except for exactly 1; zero flag
            // counts are left out, so 3 samples with 1 below MDL give "3 samples · 1 below MDL".
            var parts = new List<string> { $"{SampleCount} sample{(SampleCount == 1 ? "" : "s")}" };
            if (WithReliabilityFail > 0) parts.Add($"{WithReliabilityFail} with reliability fails");
            if (WithHoldingExceedance > 0) parts.Add($"{WithHoldingExceedance} with holding-time exceedances");
            if (WithRangeViolation > 0) parts.Add($"{WithRangeViolation} outside natural range");
            if (WithBelowMdl > 0) parts.Add($"{WithBelowMdl} below MDL");
            return string.Join(" · ", parts);
        }
    }
}

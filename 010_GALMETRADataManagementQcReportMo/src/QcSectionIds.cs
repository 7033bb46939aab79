/*
 * Gathers the string ids of the report's nine sections as constants, so callers compare against
 * one shared spelling instead of repeating literals.
 */
namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// Section id constants.
    /// </summary>
    public static class QcSectionIds
    {
        public const string Metadata = "metadata";
        public const string SummaryChemistry = "summary-chem";
        public const string Calculated = "calculated";
        public const string MajorIons = "major-ions";
        public const string Ratios = "ratios";
        public const string HoldingTime = "holding-time";
        public const string NaturalRange = "natural-range";
        public const string BelowMdl = "below-mdl";
        public const string Reliability = "reliability";
    }
}

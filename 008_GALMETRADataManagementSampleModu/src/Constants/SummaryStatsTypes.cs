/*
 * Fixed string names for the summary statistics, each equal to its own constant's name.
 */
namespace GALMETRA.DataManagement.SampleModule.Constants
{
    /// <summary>
    /// Names of the summary statistics.
    /// </summary>
    public static class SummaryStatsTypes
    {
        /// <summary>
        /// Being const, these values are copied into any assembly that uses them at compile time.
        /// </summary>
        public const string SampleCount = "SampleCount";
        public const string ExceedanceCount = "ExceedanceCount";
        public const string Min = "Min";
        public const string Max = "Max";
        public const string Median = "Median";
        public const string Average = "Average";
        public const string Percentile =  "Percentile";  
    }
}

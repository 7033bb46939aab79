/*
 * Recognises the sample, sample-analysis and parameter tables by name. Unlike the field checks,
 * these compare names ignoring case under the current culture.
 */
using System;

namespace GALMETRA.DataManagement.Data
{
    public static class TableExtensions
    {
        public static bool IsSampleTable(this Table table) => 
            table.Name.Equals("SYS_Sample", StringComparison.CurrentCultureIgnoreCase);

        public static bool IsSampleAnalysisTable(this Table table) =>
            table.Name.Equals("SYS_SampleAnalysis", StringComparison.CurrentCultureIgnoreCase);

        public static bool IsParameterTable(this Table table) =>
            table.Name.Equals("Parameter", StringComparison.CurrentCultureIgnoreCase);
    }
}

/*
 * Holds constant table and column names for the sample-analysis and parameter tables, grouped in
 * nested structs so callers write Structure.Parameter.UnitId.
 */
namespace GALMETRA.DataManagement.QuickChecker
{
    internal class Structure
    {
        public struct SampleAnalysis
        {
            public const string TableName = "SYS_SampleAnalysis";
            public const string ParameterId = "Parameter_Id";
        }

        public struct Parameter
        {
            public const string TableName = "Parameter";
            public const string UnitId = "Unit_ID";
        }
    }
}

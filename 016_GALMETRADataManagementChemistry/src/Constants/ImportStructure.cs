/*
 * Groups string constants that name the tables and columns of the chemistry import structure. One
 * nested struct covers sample rows and one covers result rows. Each struct holds its table name
 * plus its column names, so callers can refer to a column by constant rather than by typing the
 * literal.
 */
namespace GALMETRA.DataManagement.Chemistry.Constants
{
    public class ImportStructure
    {
        public struct ParameterSample
        {
            public const string TableName = "parameter_sample";
            public const string Id = "Id";
            public const string watertype = "watertype";
            public const string Station = "Station";
            /// <summary>
            /// The Name member holds the sample_id column, which is the same column the result
            /// struct refers to through SampleId.
            /// </summary>
            public const string Name = "sample_id";
            public const string LabId = "lab_id";
            public const string SampleDate = "sample_date";
            public const string comment = "comment";
        }

        public struct ParameterResult
        {
            public const string TableName = "parameter_result";
            /// <summary>
            /// Station appears in both structs, so a result row carries the same station column as
            /// its sample row.
            /// </summary>
            public const string Station = "Station";
            public const string SampleId = "sample_id";
            public const string ResultValue = "result_value";
            public const string reporting_detection_limit = "reporting_detection_limit";
            public const string sampling_precision = "sampling_precision";
            public const string analysis_method = "analysis_method";
            public const string qualifier = "qualifier";
            public const string outlier = "outlier";
            public const string comment = "comment";
            public const string analysis_date = "analysis_date";
            public const string chemical_name = "chemical_name";
            public const string ParameterId = "Parameter_Id";
            public const string ResultUnit = "result_unit";
        }
    }
}

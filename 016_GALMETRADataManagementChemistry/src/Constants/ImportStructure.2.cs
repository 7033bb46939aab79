/*
 * Declares the table and column name strings used for imported parameter data. There is one nested
 * struct per table, and each holds a TableName constant followed by its column names as
 * compile-time constants.
 */
namespace GALMETRA.DataManagement.Chemistry.Constants
{
    public class ImportStructure
    {
        public ImportStructure()
        {
        }

        /// <summary>
        /// Column names for result rows. SampleId here and ParameterSample.Name hold the same
        /// string, so both refer to one column name.
        /// </summary>
        public struct ParameterResult
        {
            public const string TableName = "parameter_result";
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

        public struct ParameterSample
        {
            public const string TableName = "parameter_sample";
            public const string Id = "Id";
            public const string watertype = "watertype";
            public const string Station = "Station";
            /// <summary>
            /// The member is called Name, but its value is the sample_id column, not a name column.
            /// </summary>
            public const string Name = "sample_id";
            public const string LabId = "lab_id";
            public const string SampleDate = "sample_date";
            public const string comment = "comment";
        }
    }
}

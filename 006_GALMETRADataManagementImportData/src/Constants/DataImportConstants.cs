/*
 * String constants naming mapping columns, table keys, validation issue types and summary fields.
 * Being `const`, their values are compiled into every caller, so changing one means rebuilding any
 * code that uses it.
 */
namespace GALMETRA.DataManagement.ImportData.Constants
{
    public class DataImportConstants
    {
        public const string COL_DESTINATION = "colDestination";
        public const string COL_DESTINATION_TYPE = "colDestinationType";
        public const string COL_DESTINATION_WITH_UNIT = "colDestinationWithUnit";
        public const string COL_SOURCE = "colSource";
        public const string COL_SOURCEUNIT = "colSourceUnit";
        public const string COL_PARAMETER_UNIT = "colParameterUnit";
        /// <summary>
        /// The value ends in "PK" while the constant name ends in "FK"; lookups match on the value.
        /// </summary>
        public const string COL_PARAMETERID_FK = "colParameterIdPK";
        public const string TABLENAME = "tableName";

        // this will be used for validating tables as a result of loading an xml import setting file
        public const string REQFIELD = "RequiredFieldNotMapped";
        public const string SOURCEFIELD = "SourceField";
        public const string DESTINATIONFIELD = "DestinationField";
        public const string NEWSTATION = "NewStation";
        public const string DUPLICATE_STATIONS = "DuplicateStation";
        public const string ERROR_COLUMN = "ErrorColumn";
        public const string TEMP_DUPLICATED_COLUMN_NAME = "zalnevex_internal_duplicated";
        public const string SOURCE_UNIT = "SourceUnit";
        public const string SOURCE_COLUMN_NAME = "SourceColumnName";
        /// <summary>
        /// Differs from TABLENAME only in letter case, so the two match wherever names are compared
        /// without regard to case.
        /// </summary>
        public const string SUMMARY_TABLE_NAME = "TableName";
        public const string SUMMARY_SOURCE_RECORDS = "SourceRecords";
        public const string SUMMARY_TOTAL_RECORDS_IMPORTED = "TotalRecordsImported";
    }
}

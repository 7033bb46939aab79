/*
 * String constants naming grid columns, keys and summary-table columns for data import. Only the
 * values are fixed here, so changing one changes every table, column or lookup built from it. The
 * summary names at the end label the per-table counts of source and imported records.
 */
namespace GALMETRA.DataManagement.ImportData.Constants
{
    public class DataImportConstants
    {
        /// <summary>
        /// The constants from here to the summary group are plain strings, and where they are used
        /// as names, lookups by them match the exact text.
        /// </summary>
        public const string COL_DESTINATION = "colDestination";
        public const string COL_DESTINATION_TYPE = "colDestinationType";
        public const string COL_DESTINATION_WITH_UNIT = "colDestinationWithUnit";
        public const string COL_SOURCE = "colSource";
        public const string COL_SOURCEUNIT = "colSourceUnit";
        public const string COL_PARAMETER_UNIT = "colParameterUnit";
        public const string COL_PARAMETERID_FK = "colParameterIdPK";

        public const string TABLENAME = "tableName";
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
        /// Summary table column names
        /// </summary>
        public const string SUMMARY_TABLE_NAME = "TableName";

        /// <summary>
        /// Column name for source records
        /// </summary>
        public const string SUMMARY_SOURCE_RECORDS = "SourceRecords";

        /// <summary>
        /// Column name for number of total records imported
        /// </summary>
        public const string SUMMARY_TOTAL_RECORDS_IMPORTED = "TotalRecordsImported";
    }
}

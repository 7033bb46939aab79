/*
 * Carries the outcome of a data import as plain settable counts, a table name and an error
 * DataTable, exposed through IDataImportResult.
 */
using System.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.ImportData.Interfaces;

namespace GALMETRA.DataManagement.ImportData
{
    public class DataImportResult : IDataImportResult
    {
        public string TableName { get; set; }
        public int NumberOfSourceRecords { get; set; }
        public int NumberOfInserts { get; set; }
        public int NumberOfUpdates { get; set; }
        public int NumberOfImportedRecords { get; set; }
        public int NumberOfFailedRecords { get; set; }
        /// <summary>
        /// Null unless a caller assigns it, since no constructor here creates one.
        /// </summary>
        public DataTable ImportingErrors { get; set; }

    }


}

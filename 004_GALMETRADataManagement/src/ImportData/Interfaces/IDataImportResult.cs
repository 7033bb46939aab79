/*
 * Reports the outcome of importing one table: counts of source, imported and failed records,
 * updates and inserts, and a DataTable of importing errors.
 */
using System.Data;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public interface IDataImportResult
    {
        string TableName { get; set; }

        int NumberOfSourceRecords { get; set; }

        int NumberOfImportedRecords { get; set; }

        int NumberOfFailedRecords { get; set; }

        int NumberOfUpdates { get; set; }

        int NumberOfInserts { get; set; }

        DataTable ImportingErrors { get; set; }
    }
}

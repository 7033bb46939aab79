/*
 * Per-table import counts plus a table of import errors; every member has a setter, so callers
 * fill in the results.
 */
using System.Data;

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

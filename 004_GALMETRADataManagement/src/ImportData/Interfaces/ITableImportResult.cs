using System.Data;

namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    /// <summary>
    /// IImportTableResult
    /// </summary>
    public interface ITableImportResult
    {
        /// <summary>
        /// Gets or sets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        string TableName { get; set; }
        /// <summary>
        /// Gets or sets the number of source records.
        /// </summary>
        /// <value>The number of source records.</value>
        int NumberOfSourceRecords { get; set; }
        /// <summary>
        /// Gets the number of imported records.
        /// </summary>
        /// <value>The number of imported records.</value>
        int NumberOfImportedRecords { get; }
        /// <summary>
        /// Gets or sets the number of failed records.
        /// </summary>
        /// <value>The number of failed records.</value>
        int NumberOfFailedRecords { get; set; }
        /// <summary>
        /// Gets or sets the number of updates.
        /// </summary>
        /// <value>The number of updates.</value>
        int NumberOfUpdates { get; set; }
        /// <summary>
        /// Gets or sets the number of inserts.
        /// </summary>
        /// <value>The number of inserts.</value>
        int NumberOfInserts {get; set; }
        /// <summary>
        /// Gets or sets the importing errors.
        /// </summary>
        /// <value>The importing errors.</value>
        DataTable ImportingErrors { get; set; }
    }
}

using System.Data;
using GALMETRA.DataManagement.ImportData.Interfaces;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// Table import result
    /// </summary>
    public class TableImportResult : ITableImportResult
    {
        /// <summary>
        /// Gets or sets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public string TableName { get; set; }

        /// <summary>
        /// Gets or sets the number of source records.
        /// </summary>
        /// <value>The number of source records.</value>
        public int NumberOfSourceRecords { get; set; }

        /// <summary>
        /// Gets or sets the number of inserts.
        /// </summary>
        /// <value>The number of inserts.</value>
        public int NumberOfInserts { get; set; }

        /// <summary>
        /// Gets or sets the number of updates.
        /// </summary>
        /// <value>The number of updates.</value>
        public int NumberOfUpdates { get; set; }

        /// <summary>
        /// Gets the number of imported records.
        /// </summary>
        /// <value>The number of imported records.</value>
        public int NumberOfImportedRecords
        {
            get
            {
                // This value is derived and not stored. For example, 7 inserts and 3 updates give
                // 10. Failed records are not part of it, and the sum is never checked against
                // NumberOfSourceRecords.
                return NumberOfInserts + NumberOfUpdates;
            }
        }
       
        /// <summary>
        /// Gets or sets the number of failed records.
        /// </summary>
        /// <value>The number of failed records.</value>
        public int NumberOfFailedRecords { get; set; }

        /// <summary>
        /// Gets or sets the importing errors.
        /// </summary>
        /// <value>The importing errors.</value>
        public DataTable ImportingErrors { get; set; }
    }
}

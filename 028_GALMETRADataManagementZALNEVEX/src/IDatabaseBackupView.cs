namespace GALMETRA.DataManagement.ZALNEVEX
{
    /// <summary>
    /// The database backup dialog, as its presenter sees it.
    /// </summary>
    public interface IDatabaseBackupView
    {
        /// <summary>
        /// The folder the backup is written to.
        /// </summary>
        string BackupPath { get; set; }

        /// <summary>
        /// Whether the project files are copied beside the database backup.
        /// </summary>
        bool BackupProjectFiles { get; }

        /// <summary>
        /// Shows the progress bar while the backup runs.
        /// </summary>
        bool ShowProgressBar { set; }

        void Close();
    }
}

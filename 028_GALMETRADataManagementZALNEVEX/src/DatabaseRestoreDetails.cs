namespace GALMETRA.DataManagement.ZALNEVEX
{
    /// <summary>
    /// What the restore worker needs: the backup file and the database it is restored into.
    /// </summary>
    public class DatabaseRestoreDetails
    {
        public string DataSourceType { get; set; }

        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string BackupFile { get; set; }

        /// <summary>
        /// True when the database exists and the user agreed to overwrite it.
        /// </summary>
        public bool DatabaseExists { get; set; }
    }
}

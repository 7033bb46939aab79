namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Contains a list of options to pass to SQL Server backup requests.
    /// </summary>
    public class SQLServerBackupOptions
    {
        /// <summary>
        /// Allows another RESTORE statement to take place afterwards.
        /// </summary>
        public static string CopyOnly = "COPY_ONLY";
    }
}

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Contains a list of options to pass to SQL Server Create statements.
    /// </summary>
    public class SQLServerCreateOptions
    {
        /// <summary>
        /// The file location for the database file.
        /// </summary>
        public static string FileLocation = "FILENAME";
    }
}

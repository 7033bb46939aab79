namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Contains a list of user creation options for SQL Server DBs.
    /// </summary>
    public class SQLServerNewUserOptions
    {
        /// <summary>
        /// Option keywords for new-user requests, passed as plain strings.
        /// </summary>
        public static string INSTANCE = "INSTANCE";
        public static string CREATE_LOGIN = "CREATE_LOGIN";
    }
}

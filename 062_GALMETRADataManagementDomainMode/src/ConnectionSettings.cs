using System;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.DomainModel.Interface
{
    /// <summary>
    /// Implements the connection settings.
    /// </summary>
    public class ConnectionSettings : IConnectionSettings
    {
        /// <summary>
        /// Gets or sets the type of the data source.
        /// </summary>
        /// <value>
        /// The type of the data source.
        /// </value>
        public string DataSourceType { get; set; }

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        /// <value>
        /// The data source.
        /// </value>
        public string DataSource { get; set; }

        /// <summary>
        /// Gets or sets the database.
        /// </summary>
        /// <value>
        /// The database.
        /// </value>
        public string Database { get; set; }

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        /// <value>
        /// The user name.
        /// </value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }

        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <returns>the connection string</returns>
        public string GetConnectionString()
        {
            return ConnectionSettings.BuildConnectionString(DataSourceType, DataSource, Database, UserName, Password);
        }

        /// <summary>
        /// Builds the connection string.
        /// </summary>
        /// <param name="dataSourceType">Type of the data source.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="database"> The database.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <returns>the wished connection string</returns>
        public static string BuildConnectionString(string dataSourceType, string dataSource, string database = "", string userName = "", string password = "")
        {
            // File databases return only the combined file path, not a keyword connection string.
            if (dataSourceType.Equals("Microsoft Access") || dataSourceType.Equals("SQLite"))
                return System.IO.Path.Combine(dataSource, database);

            string connectionString;
            string optDatabase = "";
            // The Database keyword is omitted when database is null or empty, so the server
            // default applies.
            if (database != null && !database.Equals(""))
                optDatabase = String.Format("Database={0};", database);

            string optDataSource = dataSource;
            if (dataSourceType == "Local Database") // dataSource is a local db file location path.
                optDataSource = GetNamedPipe(dataSource.Substring(dataSource.LastIndexOf('\\') + 1));

            if (userName == null || userName.Equals(""))
                connectionString = "Data Source=" + optDataSource + ";" + optDatabase + "Integrated security=SSPI";
            else
            {
                // Values are wrapped in double quotes, and inner quotes are doubled, so ';' or '='
                // in a name cannot split the connection string.
                string user = "\"" + userName.Replace("\"", "\"\"") + "\"";
                string pass = "\"" + password.Replace("\"", "\"\"") + "\"";
                connectionString = "Data Source=" + optDataSource + ";" + optDatabase + "User Id=" + user + ";Password=" + pass;
            }

            return connectionString;
        }

        /// <summary>
        /// Returns the named pipe query.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        private static string GetNamedPipe(string instanceName)
        {
            // Embedded double quotes are removed so the name stays a single quoted argument to
            // sqllocaldb, even when it contains spaces.
            string quotedInstanceName = "\"" + instanceName.Replace("\"", "") + "\"";

            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardOutput = true;

            // The same Process object is reused for both commands. The "start" run must finish
            // before "i" (info) is queried, so the instance is running when its pipe is read.
            process.StartInfo.FileName = "sqllocaldb.exe";
            process.StartInfo.Arguments = String.Format("start {0}", quotedInstanceName);
            process.Start();
            process.WaitForExit();

            process.StartInfo.Arguments = String.Format("i {0}", quotedInstanceName);
            process.Start();
            // Standard output is read to the end before WaitForExit. Waiting first could block if
            // the output buffer fills.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            // Returns the np:\\.\pipe\...\query address from the info output. An empty string is
            // returned when no match is found, for example when the instance did not start.
            return System.Text.RegularExpressions.Regex.Match(output, @"\bnp:\\\\\.\\pipe\\*.*\\query").ToString();
        }
    }
}

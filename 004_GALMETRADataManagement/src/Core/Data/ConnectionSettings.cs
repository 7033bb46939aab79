using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using GALMETRA.DataManagement.Core.Constants;

namespace GALMETRA.DataManagement.Core.Data
{
    /// <summary>
    /// Represents the necessery information to make a connection to a database.
    /// </summary>
    public class ConnectionSettings : IConnectionSettings
    {
        /// <summary>
        /// Gets or sets the data source type.
        /// </summary>
        public string DataSourceType { get; set; }

        /// <summary>
        /// Gets or sets the data source. You can use a period (.) in lieu of a server name. You can also specify the local machine using (localhost).
        /// </summary>
        public string DataSource { get; set; }

        /// <summary>
        /// Gets or sets the database. 
        /// </summary>
        public string Database { get; set; }

        /// <summary>
        /// Gets or sets the name of the user. To connect as a specific user, you must enter both the User ID and Password properties.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Get connection string.
        /// </summary>
        public string GetConnectionString()
        {
            return BuildConnectionString(DataSourceType, DataSource, Database, UserName, Password);
        }

        /// <summary>
        /// Build a connection string.
        /// </summary>
        /// <param name="dataSourceType">Data source type.</param>
        /// <param name="dataSource">Specify the data source for finding a database explicitly.</param>
        /// <param name="database">Specify the default database used when working with an instance of a server.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        public static string BuildConnectionString(string dataSourceType, string dataSource, string database = "", string userName = "", string password = "")
        {
            // For file-based types the result is just a file path made from folder and file name.
            // User name and password are ignored, and both parts must be non-null.
            if (dataSourceType.Equals("Microsoft Access") || dataSourceType.Equals("SQLite"))
            {
                return Path.Combine(dataSource, database);
            }

            string res;

            string dataBase = "";
            // The Database keyword is left out when database is null or empty, so the server
            // default applies. "Sales" gives "Database=Sales;".
            if (database != null && !database.Equals(""))
            {
                dataBase = string.Format("Database={0};", database);
            }
            string servername = dataSource;
            //For Sql Local, we can estiablish connection as follows: SQLLocalDB.exe -> SQL_2012_Data_user -> Info 
            if (dataSourceType == DataSourceTypes.MSSqlLocalDB)
            {
                // The data source must contain a backslash, as in "(localdb)\Name". values[1] is
                // the instance name, and without a backslash this index throws.
                string[] values = dataSource.Split('\\');
                servername = GetNamedPipe(values[1]);
                // When no pipe name is found, the "(localdb)\instance" form is used instead.
                if (string.IsNullOrWhiteSpace(servername))
                {
                    servername = @"(localdb)\" + values[1];
                }
            }

            // No user name means Windows integrated security, and the password is then ignored.
            if (userName == null || userName.Equals(""))
            {
                res = string.Format("Data Source={0};{1}Integrated security=SSPI", servername, dataBase);
            }
            else
            {
                // Values are wrapped in double quotes with inner quotes doubled, so ";" or "=" in
                // them cannot split the string. ab"c becomes "ab""c". The password must be
                // non-null here.
                string name = "\"" + userName.Replace("\"", "\"\"") + "\"";
                string pass = "\"" + password.Replace("\"", "\"\"") + "\"";

                res = string.Format("Data Source={0};{1}User Id={2};Password={3}", servername, dataBase, name, pass);
            }
            return res;
        }

        /// <summary>
        /// Get the Named Pipe by using sqllocaldb.exe.
        /// </summary>
        private static string GetNamedPipe(string instanceName)
        {
            // Quotes are stripped from the name before wrapping, so it stays one argument.
            string quotedInstance = "\"" + (instanceName ?? "").Replace("\"", "") + "\"";

            //Start sql-local-db instance.
            using (Process proc = new Process()
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    FileName = "sqllocaldb.exe",
                    Arguments = string.Format("start {0}", quotedInstance)
                }
            })
            {
                proc.Start();
                proc.WaitForExit();
            }
            //Get the info.
            string output;
            using (Process proc = new Process()
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    FileName = "sqllocaldb.exe",
                    Arguments = string.Format("i {0}", quotedInstance)
                }
            })
            {
                proc.Start();
                // Output is read to the end before WaitForExit so the child cannot block on a full
                // output pipe.
                output = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
            }

            //Extract the named piped from the console output, the pattern is "np:\\.\pipe\*.*\\query"
            return Regex.Match(output, @"\bnp:\\\\\.\\pipe\\*.*\\query").ToString();
        }
    }
}

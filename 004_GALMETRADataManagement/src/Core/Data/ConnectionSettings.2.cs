/*
 * Holds the settings for one database connection and turns them into the string a provider opens.
 * For file-based kinds the result is only the folder joined with the file name. For server kinds
 * it builds a Data Source, Database and credentials string. A LocalDB instance is first resolved
 * to its named pipe by running sqllocaldb.exe through GetNamedPipe.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using GALMETRA.DataManagement.Core.Constants;

namespace GALMETRA.DataManagement.Core.Data
{
    public class ConnectionSettings : IConnectionSettings
    {
        public string DataSourceType { get; set; }
        public string DataSource { get; set; }
        public string Database { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public string GetConnectionString()
        {
            return BuildConnectionString(DataSourceType, DataSource, Database, UserName, Password);
        }

        public static string BuildConnectionString(string dataSourceType, string dataSource, string database = "", string userName = "", string password = "")
        {
            // Access and SQLite get a plain file path rather than key=value pairs: dataSource
            // "C:\data" with database "app.db" gives "C:\data\app.db".
            if (dataSourceType.Equals(DataSourceTypes.MSAccess) || dataSourceType.Equals(DataSourceTypes.SQLite))
            {
                return Path.Combine(dataSource, database);
            }

            string constr;
            string constrdb = "";
            // A null or empty database leaves the Database segment out of the string entirely.
            if (database != null && !database.Equals(""))
            { constrdb = String.Format("Database={0};", database); }

            string constrds = dataSource;
            if (dataSourceType == DataSourceTypes.MSSqlLocalDB)
            {
                // LocalDB data sources must have the form prefix\instance, with a backslash, or
                // parts[1] throws. If no pipe is found for the instance, the code falls back to
                // (localdb)\instance.
                string[] parts = dataSource.Split('\\');
                constrds = GetNamedPipe(parts[1]);
                if (string.IsNullOrWhiteSpace(constrds))
                {
                    constrds = @"(localdb)\" + parts[1];
                }
            }

            // With no user name the string uses Windows authentication, for example "Data
            // Source=srv;Database=db;Integrated security=SSPI".
            if (userName == null || userName.Equals(""))
            {
                constr = "Data Source=" + constrds + ";" + constrdb + "Integrated security=SSPI";
            }
            else
            {
                // Both values are wrapped in double quotes with inner quotes doubled, so user a"b
                // becomes "a""b" and a semicolon cannot split the string. The password must be
                // non-null on this path.
                string userId = @"""" + userName.Replace(@"""", @"""""") + @"""";
                string passwordstr = @"""" + password.Replace(@"""", @"""""") + @"""";
                constr = "Data Source=" + constrds + ";" + constrdb + "User Id=" + userId + ";Password=" + passwordstr;
            }

            return constr;
        }

        private static string GetNamedPipe(string instanceName)
        {
            // Quotes are stripped from the name so it stays a single quoted command-line argument.
            string quotedInstanceName = "\"" + (instanceName ?? "").Replace("\"", "") + "\"";
            var start = new Process { StartInfo =
            {
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        RedirectStandardOutput = true,
                        FileName = "sqllocaldb.exe",
                        Arguments = string.Format("start {0}", quotedInstanceName)
                    } };
            start.Start();
            start.WaitForExit();

            // The same Process object is reused: once start has exited, the info command runs. Its
            // output is read to the end before waiting, so a full output pipe cannot stall the
            // child process.
            start.StartInfo.Arguments = string.Format("i {0}", quotedInstanceName);
            start.Start();
            var infoMessages = start.StandardOutput.ReadToEnd();
            start.WaitForExit();

            // Returns the first np:\\.\pipe\...\query path found in the info output, or an empty
            // string when nothing matches.
            return Regex.Match(infoMessages, @"\bnp:\\\\\.\\pipe\\*.*\\query").ToString();
        }
    }
}

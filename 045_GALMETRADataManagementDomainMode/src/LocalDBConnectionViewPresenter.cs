using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text.RegularExpressions;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.DomainModel.Properties;

namespace GALMETRA.DataManagement.DomainModel
{

    /// <summary>
    /// The Presenter component of the local database connection view ( MVC pattern )
    /// </summary>
    class LocalDBConnectionViewPresenter : Presenter<ILocalDBConnectionView>
    {
        #region c'tor

        #endregion

        #region Overrides

        public override void OnViewReady()
        {
            base.OnViewReady();
            // Handlers are attached here and not in the field initializer, so calling OnViewReady
            // twice would attach them twice.
            m_backgroundWorkerDatabases.DoWork += BackgroundWorkerDatabases_DoWork;
            m_backgroundWorkerDatabases.RunWorkerCompleted += BackgroundWorkerDatabases_RunWorkerCompleted;
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        #endregion

        #region Fields

        private bool m_operationSuccessful;
        private BackgroundWorker m_backgroundWorkerDatabases = new BackgroundWorker { WorkerSupportsCancellation = true };
        private List<string> m_databaseList = new List<string>();

        #endregion

        #region Event Handler

        /// <summary>
        /// Is triggered, when the background process of finding the databases is finished.
        /// </summary>
        private void BackgroundWorkerDatabases_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // After CancelAsync the result is dropped and the view is not told to stop its
                // operation.
                if (e.Cancelled)
                {
                    return;
                }
                if (m_operationSuccessful)
                {
                    View.StopOperation(Resources.readyMessage);
                    // The view gets the list filled on the worker thread; this handler runs after
                    // DoWork has finished, so the list is no longer being written.
                    View.DatabaseList = m_databaseList;
                }
                else
                {
                    View.StopOperation(string.Format(Resources.findDatabasesFailedMessage, View.DataSource));
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Background process of finding the databases.
        /// </summary>
        private void BackgroundWorkerDatabases_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cleared before every run, so a failed run never shows the list from an earlier
            // successful run.
            m_operationSuccessful = false;
            string instanceName = e.Argument.ToString();
            try
            {
                // GetDatabaseNames logs and rethrows its exceptions, so a failed lookup skips the
                // next line and does not count as successful.
                m_databaseList = GetDatabaseNames(instanceName);
                m_operationSuccessful = true;
                e.Cancel = m_backgroundWorkerDatabases.CancellationPending;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        /// <summary>
        /// Cancels the running search for databases.
        /// </summary>
        public void CancelOperations()
        {
            // CancelAsync only sets a flag; the DoWork handler checks it only after the lookup, so
            // the lookup runs to its end and only its result is discarded.
            if (m_backgroundWorkerDatabases.IsBusy)
            {
                m_backgroundWorkerDatabases.CancelAsync();
            }
        }

        /// <summary>
        /// Finds all available instances of local databases...
        /// </summary>
        public List<string> GetInstanceNames()
        {
            return CoreServices.Data.GetDataServers("Local Database");
        }

        /// <summary>
        /// Returns the default server for the local instance from the settings.
        /// </summary>
        /// <returns> the default server to the server view</returns>
        public string GetDefaultServer()
        {
            return DefaultServerSettings.GetDefaultServer("Local Database");
        }

        /// <summary>
        /// Saves the default server, if there is no default server existing in the settings.
        /// </summary>
        /// <param name="server"> name of the server </param>
        public void SaveDefaultServer(string server)
        {
            //Save default server, if there is no default server yet and we have a final decision for the server
            if (string.IsNullOrWhiteSpace(server))
            {
                // Null, empty or whitespace-only names are never saved as the default.
                return;
            }

            // An existing default is never overwritten; only the first chosen server is stored.
            if (string.IsNullOrEmpty(DefaultServerSettings.GetDefaultServer("Local Database")))
            {
                DefaultServerSettings.SetDefaultServer("Local Database", server);
            }
        }

        public void LoadDatabases(string instanceName)
        {
            // Only one search runs at a time; a request made while the worker is busy is ignored,
            // not queued.
            if (m_backgroundWorkerDatabases.IsBusy)
            {
                return;
            }
            View.StartOperation(Resources.findingDatabasesMessage);
            m_backgroundWorkerDatabases.RunWorkerAsync(instanceName);
        }

        /// <summary>
        /// Retrieves all the names of the databases within a database server. Bring it into a nice logical list which we return.
        /// <param name="instanceName"> name of the instance </param>
        /// </summary>
        private List<string> GetDatabaseNames(string instanceName)
        {
            List<string> databaseNames = new List<string>();
            //Filter for databases to ignore
            List<string> ignoreList = new List<string>();
            ignoreList.Add("master");
            ignoreList.Add("tempdb");
            ignoreList.Add("msdb");
            ignoreList.Add("model");
            try
            {
                // The instance has to be running before its pipe name can be read and a connection
                // opened.
                StartInstance(instanceName);
                string namedPipe = GetNamedPipe(instanceName);

                using (var conn = new SqlConnection("Data Source=" + namedPipe + ";Integrated Security=true;"))
                {
                    conn.Open();
                    using (SqlCommand command = conn.CreateCommand())
                    {
                        command.CommandText = "SELECT Name FROM master.sys.databases";
                        SqlDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            string databaseName = reader[0].ToString();
                            // The system databases master, tempdb, msdb and model are left out, so
                            // only user databases are listed. The match is exact and
                            // case-sensitive.
                            if (!ignoreList.Contains(databaseName))
                            {
                                databaseNames.Add(databaseName);
                            }
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                throw;
            }

            return databaseNames;
        }

        /// <summary>
        /// Starts an instance of local databases with the given instance name
        /// </summary>
        /// <param name="instance"> instance name </param>
        private static void StartInstance(string instance)
        {
            Process startInstance = new Process();
            startInstance.StartInfo.FileName = "sqllocaldb.exe";
            startInstance.StartInfo.Arguments = "i " + QuoteArgument(instance);
            startInstance.StartInfo.RedirectStandardOutput = true;
            startInstance.StartInfo.UseShellExecute = false;
            startInstance.StartInfo.CreateNoWindow = true;
            startInstance.Start();

            //Find out, whether instance is up or down
            bool upInstance = false;
            // Reads the info output only up to the first "State:" line; any output after it is
            // left unread.
            while (!startInstance.StandardOutput.EndOfStream)
            {
                string s = startInstance.StandardOutput.ReadLine();
                if (s.StartsWith("State:"))
                {
                    // The instance counts as up only when its state line contains "Started"; any
                    // other state, or no state line at all, falls through to the start command.
                    upInstance = s.Contains("Started");
                    break;
                }
            }

            //Start instance, if it is down
            if (!upInstance)
            {
                startInstance = new Process();
                startInstance.StartInfo.FileName = "sqllocaldb.exe";
                startInstance.StartInfo.Arguments = "s " + QuoteArgument(instance);
                startInstance.StartInfo.UseShellExecute = false;
                startInstance.StartInfo.CreateNoWindow = true;
                startInstance.Start();
                // Waits until the start command exits, so the caller can connect right afterwards.
                startInstance.WaitForExit();
            }
        }

        /// <summary>
        /// Returns the name of a named pipe which is necessary to establish a connection to the local database
        /// </summary>
        /// <param name="instanceName">name of the instance</param>
        private string GetNamedPipe(string instanceName)
        {
            // Runs "start" first and waits for it to exit, so that the "i" call below reports a
            // running instance; the pipe name is only listed for a started instance.
            Process startInstance = new Process { StartInfo = { UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, FileName = "sqllocaldb.exe", Arguments = string.Format("start {0}", QuoteArgument(instanceName)) } };
            startInstance.Start();
            startInstance.WaitForExit();

            startInstance.StartInfo.Arguments = string.Format("i {0}", QuoteArgument(instanceName));
            startInstance.Start();
            string input = startInstance.StandardOutput.ReadToEnd();
            startInstance.WaitForExit();
            // Pulls the "np:\\.\pipe\...\tsql\query" style pipe name out of the info output. If
            // nothing matches, an empty string is returned, and the connection string below then
            // has an empty Data Source.
            Regex rg = new Regex(@"\bnp:\\\\\.\\pipe\\*.*\\query");
            return rg.Match(input).ToString();
        }

        /// <summary>
        /// Wraps an instance name in quotes so that it is passed as a single command line argument
        /// </summary>
        /// <param name="value">the instance name</param>
        private static string QuoteArgument(string value)
        {
            // Embedded quotes are removed, not escaped, so a name cannot end the quoted argument
            // early. For example, a"b becomes "ab", and null becomes "".
            return "\"" + (value ?? string.Empty).Replace("\"", string.Empty) + "\"";
        }
    }
}

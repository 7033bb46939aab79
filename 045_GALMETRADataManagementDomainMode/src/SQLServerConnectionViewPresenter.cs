/*
 * Drives the SQL Server connection view with two BackgroundWorkers: one finds servers, and the
 * other lists the databases on the view's current DataSource. SearchForServers and LoadDatabases
 * call StartOperation, clear the matching error and start a worker. Each DoWork handler fills
 * m_serverList or m_databaseList and sets m_operationSuccessful. The matching RunWorkerCompleted
 * handler reads that flag and then either hands the list to the view or reports the failure.
 * OnViewReady must run before either worker starts, because it attaches all four handlers. The
 * default server is kept per provider through DefaultServerSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;

using GALMETRA.Common;
using GALMETRA.Common.Net;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Infrastructure;
using GALMETRA.DataManagement.Core.Services;
using System.Windows.Forms;
using System.Data.SqlClient;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.DomainModel
{
    internal class SQLServerConnectionViewPresenter : Presenter<ISQLServerConnectionView>
    {
        /// <summary>
        /// Both workers allow cancellation so that CancelOperations can ask them to stop. The
        /// completed handlers return at once when e.Cancelled is set.
        /// </summary>
        BackgroundWorker m_backgroundWorkerServers = new BackgroundWorker() { WorkerSupportsCancellation = true };
        BackgroundWorker m_backgroundWorkerDatabases = new BackgroundWorker() { WorkerSupportsCancellation = true };

        /// <summary>
        /// These lists carry results from a DoWork handler to its completed handler.
        /// </summary>
        private List<string> m_serverList;
        private List<string> m_databaseList;
        /// <summary>
        /// Both workers share this flag. Each DoWork resets it to false and sets it to true only
        /// after its lookup succeeds.
        /// </summary>
        private bool m_operationSuccessful;

        /// <summary>
        /// This reports only the server worker; LoadDatabases checks the database worker
        /// separately.
        /// </summary>
        public bool IsBusy { get { return m_backgroundWorkerServers.IsBusy; } }

        public override void OnViewReady()
        {
            base.OnViewReady();
            m_backgroundWorkerDatabases.DoWork += BackgroundWorkerDatabases_DoWork;
            m_backgroundWorkerDatabases.RunWorkerCompleted += BackgroundWorkerDatabases_RunWorkerCompleted;

            m_backgroundWorkerServers.DoWork += BackgroundWorkerServers_DoWork;
            m_backgroundWorkerServers.RunWorkerCompleted += BackgroundWorkerServers_RunWorkerCompleted;

            if (string.IsNullOrWhiteSpace(GetDefaultServer()))
                SearchForServers();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        private void BackgroundWorkerServers_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // When cancelled, the handler returns before StopOperation, so the view's buttons
                // stay disabled.
                if (e.Cancelled)
                    return;

                if (m_operationSuccessful)
                {
                    View.StopOperation(Properties.Resources.readyMessage);
                    View.ServerList = m_serverList;
                }
                else
                {
                    // string.Format with no arguments returns the resource text unchanged.
                    View.StopOperation(string.Format(Properties.Resources.searchingForServersFailedMessage));
                }
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void BackgroundWorkerServers_DoWork(object sender, DoWorkEventArgs e)
        {
            m_operationSuccessful = false;
            try
            {
                // This runs on the worker thread. If GetDataServers throws, the catch logs and
                // shows the error and the flag stays false.
                m_serverList = GALMETRA.DataManagement.Core.Services.CoreServices.Data.GetDataServers("Microsoft SQLServer");
                // The saved default is appended when discovery missed it. For example, with
                // default SRV1 and discovered [A, B], the list becomes [A, B, SRV1].
                if (GetDefaultServer() != null)
                    if (!m_serverList.Contains(GetDefaultServer()))
                        m_serverList.Add(GetDefaultServer());

                m_operationSuccessful = true;
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void BackgroundWorkerDatabases_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled)
                    return;

                // The failure branch sorts the exception that DoWork stored in e.Result.
                // Connection and data provider connection failures go to ServerError with the
                // connection message, and login failures go to ServerError with the permission
                // message. Any other exception puts its own text in DatabaseError. A null Result
                // leaves only the status message.
                if (m_operationSuccessful)
                {
                    View.StopOperation(Properties.Resources.readyMessage);
                    View.DatabaseList = m_databaseList;
                }
                else
                {
                    View.StopOperation(string.Format(Properties.Resources.findDatabasesFailedMessage, View.DataSource));
                    ConnectionException connectionFailure = e.Result as ConnectionException;
                    DataManagement.Data.LoginException loginFailure = e.Result as DataManagement.Data.LoginException;
                    DataProviderConnectionException dataProviderConnectionFailure = e.Result as DataProviderConnectionException;
                    if (connectionFailure != null || dataProviderConnectionFailure != null)
                    {
                        // The cast gives both operands of ?? the type Exception, so whichever
                        // failure is non-null gets logged.
                        Logger.LogException((Exception)connectionFailure ?? dataProviderConnectionFailure);
                        View.ServerError = string.Format(Properties.Resources.ServerConnectionFailureMessage, View.DataSource);
                    }
                    else if (loginFailure != null)
                    {
                        Logger.LogException(loginFailure);
                        View.ServerError = string.Format(Properties.Resources.ServerPermissionFailureMessage, View.DataSource);
                    }
                    else
                    {
                        Exception ex = e.Result as Exception;
                        if (ex != null)
                        {
                            Logger.LogException(ex);
                            View.DatabaseError = ex.Message;
                        }
                    }
                }
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void BackgroundWorkerDatabases_DoWork(object sender, DoWorkEventArgs e)
        {
            m_operationSuccessful = false;
            try
            {
                Logger.LogMessage("SQLServerConnectionViewPresenter.m_backgroundWorkerDatabases_DoWork before get databases", LoggingLevel.Analyze);
                // The argument is the DataSource captured on the UI thread by LoadDatabases.
                // UserName and Password are read from the view here, on the worker thread.
                m_databaseList = GALMETRA.DataManagement.Core.Services.CoreServices.Data.GetDatabases("Microsoft SQLServer", e.Argument.ToString(), View.UserName, View.Password);
                Logger.LogMessage("SQLServerConnectionViewPresenter.m_backgroundWorkerDatabases_DoWork after get databases", LoggingLevel.Analyze);
                m_operationSuccessful = true;
            }
            catch (Exception ex) { e.Result = ex; }
        }

        public void CancelOperations()
        {
            // Only busy workers are asked to stop. CancelAsync just sets CancellationPending and
            // does not end the work itself.
            if (m_backgroundWorkerDatabases.IsBusy)
                m_backgroundWorkerDatabases.CancelAsync();
            if (m_backgroundWorkerServers.IsBusy)
                m_backgroundWorkerServers.CancelAsync();

        }

        #region DefaultServer

        public string GetDefaultServer()
        {

            return Infrastructure.Library.DefaultServerSettings.GetDefaultServer("Microsoft SQLServer");
        }

        public void SaveDefaultServer(string server)
        {
            // Null, empty or whitespace names are ignored.
            if (string.IsNullOrWhiteSpace(server))
                return;

            // The first server chosen becomes the default, and later choices do not replace it.
            // For example, with no default, picking SRV1 stores SRV1; picking SRV2 afterwards
            // leaves SRV1.
            if (string.IsNullOrEmpty(Infrastructure.Library.DefaultServerSettings.GetDefaultServer("Microsoft SQLServer")))
                Infrastructure.Library.DefaultServerSettings.SetDefaultServer("Microsoft SQLServer", server);
        }
        #endregion

        public void SearchForServers()
        {
            View.StartOperation(Properties.Resources.searchingForServersMessage);
            // The old server error is cleared before the search starts, so a stale message does
            // not stay on screen during the search.
            View.ServerError = string.Empty;
            m_backgroundWorkerServers.RunWorkerAsync();
        }

        /// <summary>
        /// RunWorkerAsync throws InvalidOperationException if the database worker is still busy, so
        /// this returns early until it finishes.
        /// </summary>
        public void LoadDatabases()
        {
            // A running server search also blocks the load, since IsBusy reports the server
            // worker.
            if (this.IsBusy || m_backgroundWorkerDatabases.IsBusy)
                return;

            View.StartOperation(Properties.Resources.findingDatabasesMessage);


            View.DatabaseError = string.Empty;
            // DataSource is read here on the UI thread and passed as the worker argument.
            m_backgroundWorkerDatabases.RunWorkerAsync(View.DataSource);
        }

        /// <summary>
        /// Returns the projects table with only the columns captioned ID, Name and Path. The columns
        /// are collected first because removing them while enumerating Columns throws. A server or
        /// database that cannot be read gives null, as the data service does.
        /// </summary>
        public DataTable GetProjects()
        {
            // The data service is cast to IProjectDatabaseChecker, so a service that does not
            // implement it makes this cast throw InvalidCastException.
            DataTable projects = ((IProjectDatabaseChecker)CoreServices.Data).GetProjects("Microsoft SQLServer", View.DataSource, View.Database, View.UserName, View.Password);
            if (projects == null)
                return null;
            List<DataColumn> removeColumns = new List<DataColumn>();
            foreach (DataColumn col in projects.Columns)
            {
                // The caption match is exact and case-sensitive. For example, columns ID, Name,
                // Path and Created keep the first three, and Created is removed.
                if (col.Caption != "ID" && col.Caption != "Name" && col.Caption != "Path")
                    removeColumns.Add(col);
            }

            foreach (DataColumn col in removeColumns)
            {
                projects.Columns.Remove(col);
            }
            return projects;
        }


    }
}

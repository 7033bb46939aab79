/*
 * Runs project deletion, database deletion and database compression against a SQL Server database
 * on three BackgroundWorkers, and loads the project list into the view. Each public operation
 * copies connection details and options from the view into fields, shows a start message and
 * starts its worker. The worker's DoWork uses only those fields and records the result in one
 * shared success flag. The matching completion handler reads that flag to show a ready or failure
 * message and, after a successful deletion, reload the projects. OnViewReady must run before any
 * operation so the workers have their handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DomainModel;
using System.ComponentModel;
using System.IO;
using Infragistics.Win.UltraWinGrid;

namespace GALMETRA.DataManagement.DatabaseManager
{
    public class ManageDatabasesViewPresenter : Presenter<IManageDatabasesView>
    {
        /// <summary>
        /// There is one worker per operation; calling RunWorkerAsync on a worker that is still busy
        /// throws, and IsBusy lets callers check all three first.
        /// </summary>
        private BackgroundWorker m_backgroundWorkerDeleteProject = new BackgroundWorker();
        private BackgroundWorker m_backgroundWorkerDeleteDatabase = new BackgroundWorker();
        private BackgroundWorker m_backgroundWorkerCompressDatabase = new BackgroundWorker();

        private List<string> m_foldersToDelete;

        private bool m_deleteProjectFolder;
        private string m_server;
        private string m_database;
        private string m_userName;
        private string m_password;

        /// <summary>
        /// Set false at the start of every DoWork and true only when its work ends without an
        /// exception reaching the outer catch; the completion handlers read it to choose their
        /// message.
        /// </summary>
        private bool m_operationSuccessful;

        public bool IsBusy { get { return m_backgroundWorkerDeleteProject.IsBusy || m_backgroundWorkerDeleteDatabase.IsBusy || m_backgroundWorkerCompressDatabase.IsBusy; } }

        public void GetProjects()
        {
            // Reads straight from the view on the calling thread, unlike the operations below,
            // which use captured fields.
            DataTable oProjects = CoreServices.Data.GetProjects("Microsoft SQLServer", View.Server, View.Database, View.UserName, View.Password);
            if(oProjects == null || oProjects.Rows.Count == 0)
            {
                View.Projects = null;
                return;
            }

            // Columns are collected first and removed afterwards because removing from Columns
            // inside its own foreach would break the enumeration. Only columns captioned ID, Name
            // and Path remain; for example, a table with ID, Name, Path and Created loses Created.
            List<DataColumn> oColumnsToRemove = new List<DataColumn>();
            foreach(DataColumn oColumn in oProjects.Columns)
            {
                if(oColumn.Caption != "ID" && oColumn.Caption != "Name" && oColumn.Caption != "Path")
                {
                    oColumnsToRemove.Add(oColumn);
                }
            }
            foreach(DataColumn oColumn in oColumnsToRemove)
            {
                oProjects.Columns.Remove(oColumn);
            }
            
            View.Projects = oProjects;
        }

        public void CompressDatabase()
        {
            // Captured here so the background thread works with the values present when the
            // operation started rather than reading the view.
            m_server = View.Server;
            m_database = View.Database;
            m_userName = View.UserName;
            m_password = View.Password;

            View.StartOperation(string.Format(Properties.Resources.CompressDatabaseMessage, m_database));
            m_backgroundWorkerCompressDatabase.RunWorkerAsync();
        }

        /// <summary>
        /// Delete project
        /// </summary>
        public void DeleteProject(int projectID)
        {
            // Also captures the folder option and folder list; the folders are removed after the
            // project row, and only if the option is set.
            m_deleteProjectFolder = View.DeleteProjectFolder;
            m_server = View.Server;
            m_database = View.Database;
            m_userName = View.UserName;
            m_password = View.Password;
            m_foldersToDelete = View.FoldersToDelete;

            View.StartOperation(Properties.Resources.DeleteProjectMessage);
            // The project ID travels as the worker argument rather than in a field.
            m_backgroundWorkerDeleteProject.RunWorkerAsync(projectID);
        }

        /// <summary>
        /// Delete database in server
        /// </summary>
        public void DeleteDatabase()
        {
            m_deleteProjectFolder = View.DeleteProjectFolder;
            m_server = View.Server;
            m_database = View.Database;
            m_userName = View.UserName;
            m_password = View.Password;
            m_foldersToDelete = View.FoldersToDelete;

            View.StartOperation(string.Format(Properties.Resources.DeleteDatabaseMessage, m_database));
            m_backgroundWorkerDeleteDatabase.RunWorkerAsync();
        }

        #region presenter/view lifecycle
        public override void OnViewReady()
        {
            // Handlers are attached here; an operation started before this runs a worker with no
            // DoWork handler, so nothing is done and the start message is never replaced.
            base.OnViewReady();

            // initialize background workers
            m_backgroundWorkerDeleteProject.DoWork += new DoWorkEventHandler(m_backgroundWorkerDeleteProject_DoWork);
            m_backgroundWorkerDeleteProject.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_backgroundWorkerDeleteProject_RunWorkerCompleted);
            m_backgroundWorkerDeleteDatabase.DoWork += new DoWorkEventHandler(m_backgroundWorkerDeleteDatabase_DoWork);
            m_backgroundWorkerDeleteDatabase.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_backgroundWorkerDeleteDatabase_RunWorkerCompleted);
            m_backgroundWorkerCompressDatabase.DoWork += new DoWorkEventHandler(m_backgroundWorkerCompressDatabase_DoWork);
            m_backgroundWorkerCompressDatabase.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_backgroundWorkerCompressDatabase_RunWorkerCompleted);
        }

        public override void OnCloseView()
        {
            CloseView();
        }
        #endregion

        #region Background worker

        private void m_backgroundWorkerCompressDatabase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // In a WinForms app this runs on the thread that started the worker, so the view
                // can be updated here; the catch keeps a view error from escaping the event.
                if (m_operationSuccessful)
                {
                    View.StopOperation(Properties.Resources.ReadyMessage);
                }
                else
                {
                    View.StopOperation(string.Format(Properties.Resources.DatabaseCompressionFailedMessage, m_database));
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void m_backgroundWorkerCompressDatabase_DoWork(object sender, DoWorkEventArgs e)
        {
            // Reset first so a failure is reported even after an earlier success; exceptions are
            // logged here instead of being left in e.Error, so the completion handler relies only
            // on the flag.
            m_operationSuccessful = false;
            try
            {
                CoreServices.Data.CompressDatabase("Microsoft SQLServer", m_server, m_database, m_userName, m_password);

                m_operationSuccessful = true;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void m_backgroundWorkerDeleteDatabase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (m_operationSuccessful)
                {
                    View.StopOperation(Properties.Resources.ReadyMessage);
                    // After a successful drop the database name is cleared before the projects are
                    // reloaded.
                    View.Database = string.Empty;
                    GetProjects();
                }
                else
                {
                    View.StopOperation(string.Format(Properties.Resources.DeleteDatabaseFailedMessage, m_database));
                }
                // Data sources are refreshed whether or not the deletion succeeded.
                View.RefreshDataSources();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void m_backgroundWorkerDeleteDatabase_DoWork(object sender, DoWorkEventArgs e)
        {
            m_operationSuccessful = false;
            try
            {
                CoreServices.Data.DeleteDatabase("Microsoft SQLServer", m_server, m_database, m_userName, m_password);
                // Folders are handled only after the database call returns; if that call throws,
                // none are touched and the operation counts as failed.
                if(m_deleteProjectFolder)
                {
                    // A null folder list with the option set throws here, and the outer catch
                    // turns that into a failed operation even though the database is already
                    // deleted.
                    foreach(string folder in m_foldersToDelete)
                    {
                        // Each folder has its own try, so one failure is logged and the rest are
                        // still attempted; such failures do not clear the success flag. Missing
                        // folders are skipped, and existing ones are removed with all their
                        // contents.
                        try
                        {
                            if (System.IO.Directory.Exists(folder))
                            {
                                Directory.Delete(folder, true);
                            }
                        }
                        catch(Exception ex)
                        {
                            Common.Messaging.LogAndShowErrorMessage(ex);
                        }
                    }
                }

                m_operationSuccessful = true;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void m_backgroundWorkerDeleteProject_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (m_operationSuccessful)
                {
                    View.StopOperation(Properties.Resources.ReadyMessage);
                    // The list is reloaded only on success, so the deleted project disappears from
                    // the view.
                    GetProjects();
                }
                else
                {
                    View.StopOperation(string.Format(Properties.Resources.DeleteProjectFailedMessage));
                }
                View.RefreshDataSources();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void m_backgroundWorkerDeleteProject_DoWork(object sender, DoWorkEventArgs e)
        {
            m_operationSuccessful = false;
            try
            {
                // The argument is the boxed int from DeleteProject, turned to text and back; for
                // example, 42 becomes "42" and then 42.
                int projectID = Convert.ToInt32(e.Argument.ToString());
                // The project row is deleted before any folder is touched, so an exception here
                // leaves all folders in place.
                CoreServices.Data.DeleteProject("Microsoft SQLServer", m_server, m_database, projectID, m_userName, m_password);
                if (m_deleteProjectFolder)
                {
                    // Same per-folder handling as database deletion: each failure is logged on its
                    // own and leaves the operation successful.
                    foreach (string folder in m_foldersToDelete)
                    {
                        try
                        {
                            if (System.IO.Directory.Exists(folder))
                            {
                                Directory.Delete(folder, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            Common.Messaging.LogAndShowErrorMessage(ex);
                        }
                    }
                }

                m_operationSuccessful = true;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion
    }
}

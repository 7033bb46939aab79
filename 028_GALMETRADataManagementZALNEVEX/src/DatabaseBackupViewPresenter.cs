/*
 * Runs a project database backup on a BackgroundWorker and reports the outcome to the backup
 * dialog. OnViewReady creates the worker, wires its handlers and sets a default path, so it must
 * run before BackupDatabase or IsBusy are used. DoWork stores any failure as the worker result,
 * and the completion handler either closes the view or shows a message chosen from the error text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.ZALNEVEX.Properties;

namespace GALMETRA.DataManagement.ZALNEVEX
{
    public class DatabaseBackupViewPresenter : Presenter<IDatabaseBackupView>
    {
        private BackgroundWorker m_backgroundWorker;

        public bool IsBusy
        {
            // The worker is only created in OnViewReady, so this reads a null field before that
            // call.
            get { return m_backgroundWorker.IsBusy; }
        }

        public bool WithCopyOnly { get; set; }

        public void BackupDatabase()
        {
            try
            {
                View.ShowProgressBar = true;
                // If the worker is already running, RunWorkerAsync throws and the catch below
                // shows that error.
                m_backgroundWorker.RunWorkerAsync(View.BackupPath);
            }
            catch (Exception e)
            {
                Messaging.LogAndShowErrorMessage(e);
            }
        }

        public bool PathIsProjectParent(string path)
        {
            // Trim strips backslashes at both ends, so "C:\Projects\" becomes "C:\Projects" and
            // matches a project folder "C:\Projects\Site1"; the match is a plain character prefix,
            // so "C:\Proj" matches as well.
            string backupPath = path.Trim('\\');
            if (CoreServices.Project.CurrentProject.ProjectFolderPath.StartsWith(backupPath))
            {
                return true;
            }
            return false;
        }

        #region OVERRIDES

        public override void OnViewReady()
        {
            base.OnViewReady();

            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.DoWork += BackgroundWork_DoWork;
            m_backgroundWorker.RunWorkerCompleted += BackgroundWork_RunWorkerCompleted;

            View.BackupPath = Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, CoreServices.Project.CurrentProject.Name + "_Backup");
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        #endregion

        #region BACKGROUND WORKER
        private void BackgroundWork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A null result means DoWork finished without an exception, which leads to closing
                // the view.
                Exception error = e.Result as Exception;

                if (error != null)
                {
                    if (error.Message.Contains("formatted with sector size"))
                    {
                        Messaging.ShowInformationMessage(Resources.DifferentSectorSize);
                    }
                    else if (error.Message.Contains("Access is denied"))
                    {
                        CoreServices.Help.ShowErrorWithHelp(Resources.AccessDeniedToBackupFolder, "connection_problems.htm");
                    }
                    else
                    {
                        Messaging.LogAndShowErrorMessage(error);
                    }

                    // The progress bar is hidden for every error, and the dialog stays open.
                    View.ShowProgressBar = false;
                }
                else
                {
                    View.Close();
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void BackgroundWork_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string path = e.Argument.ToString();

                //Options
                List<string> options = new List<string>();
                if (WithCopyOnly)
                {
                    options.Add(SQLServerBackupOptions.CopyOnly);
                }

                //Create Backup
                CoreServices.Project.CreateBackup(path, View.BackupProjectFiles, options.ToArray());
            }
            catch (Exception exception)
            {
                // The exception is stored as the result rather than rethrown, so the completion
                // handler reads it from e.Result.
                e.Result = exception;
            }
        }
        #endregion

    }
}

/*
 * Carries out a restore from a backup. It validates the view's fields, rejects backup files on
 * network drives, and rewrites the project file with the chosen connection. It then asks before
 * overwriting an existing database, closes the open project and runs the restore on a
 * BackgroundWorker. OnViewReady must run before RestoreDatabase or Busy, because the worker is
 * created there. m_projectToRestore is written by SaveProjectFile on the UI thread before the
 * worker starts and is read inside DoWork. DoWork stores any failure in e.Result, and
 * RunWorkerCompleted turns it into a message, closes the dialog on success and re-enables the
 * view.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ZALNEVEX.Properties;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager;

namespace GALMETRA.DataManagement.ZALNEVEX
{
    public class OpenFromBackupPresenter : Presenter<IOpenFromBackup>
    {
        #region Private variables

        /// <summary>
        /// Created in OnViewReady. Reading Busy or calling RestoreDatabase earlier would
        /// dereference null.
        /// </summary>
        private System.ComponentModel.BackgroundWorker m_backgroundWorkerRestore;

        /// <summary>
        /// Its ProjectFolderPath is used as the restore folder and as the Path written to the
        /// projects table. Its Id selects the row to update.
        /// </summary>
        private Project m_projectToRestore;

        #endregion

        public bool Busy
        {
            get { return m_backgroundWorkerRestore.IsBusy; }
        }

        public override void OnViewReady()
        {
            try
            {
                base.OnViewReady();
                m_backgroundWorkerRestore = new BackgroundWorker();
                m_backgroundWorkerRestore.DoWork += new DoWorkEventHandler(BackgroundWorkerRestore_DoWork);
                m_backgroundWorkerRestore.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorkerRestore_RunWorkerCompleted);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override void OnCloseView()
        {
            try
            {
                base.CloseView();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Set by DoWork as soon as the restore call returns. A later failure while updating the
        /// projects path therefore still counts as a success.
        /// </summary>
        private bool restoreResult = false;

        private void BackgroundWorkerRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // DoWork catches its own exceptions and returns them as Result instead of
                // rethrowing, so the error is read here rather than from e.Error.
                Exception exception = e.Result as Exception;
                if (exception != null)
                {
                    // Picks the message by SQL Server error text. A file-list failure that
                    // mentions access denied gets the help page on connection problems. Other
                    // file-list failures are reported as an invalid backup file. Anything else is
                    // logged with its own message.
                    if (exception.Message.Contains("RESTORE FILELIST is terminating abnormally"))
                    {
                        if (exception.Message.Contains("Access is denied"))
                        {
                            CoreServices.Help.ShowErrorWithHelp(View.Form, Resources.AccessDeniedToBackupFolder, "connection_problems.htm");
                        }
                        else
                        {
                            Common.Messaging.ShowErrorMessage(string.Format(Resources.InvalidBackupFileMessage, View.BackupFile));
                        }
                    }
                    else
                    {
                        Common.Messaging.LogAndShowErrorMessage(exception, exception.Message);
                    }
                }

                // Setting OK closes the modal dialog.
                if (restoreResult)
                {
                    View.DialogResult = System.Windows.Forms.DialogResult.OK;
                }

                // Runs after success as well as failure, so OK and the picker are always enabled
                // again.
                View.StopOperation(Resources.RestoreDatabaseFailedMessage);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void BackgroundWorkerRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The argument is the DatabaseRestoreDetails that RestoreDatabase passed to
                // RunWorkerAsync.
                DatabaseRestoreDetails dbRestoreDetails = e.Argument as DatabaseRestoreDetails;
                CoreServices.Data.RestoreDatabase(dbRestoreDetails.DataSourceType, dbRestoreDetails.BackupFile, dbRestoreDetails.ServerName, dbRestoreDetails.DatabaseName, dbRestoreDetails.UserName, dbRestoreDetails.Password, dbRestoreDetails.DatabaseExists, m_projectToRestore.ProjectFolderPath);
                restoreResult = true;
                // Connects to the newly restored database with the same server, database name and
                // credentials, using the SQL Server provider.
                DataProvider dataProvider = DataManager.GetDataProvider(DomainModel.Interface.ConnectionSettings.BuildConnectionString("Microsoft SQLServer", dbRestoreDetails.ServerName, dbRestoreDetails.DatabaseName, dbRestoreDetails.UserName, dbRestoreDetails.Password), DataProviderType.MSSQLServer2012);

                // A failure in this block is only logged and leaves e.Result unset, so the dialog
                // still closes with OK.
                try
                {
                    dataProvider.Connect();
                    Table projectsTable = dataProvider.Template.GetTableByName("projects");
                    if (projectsTable != null)
                    {
                        // Runs an update on the projects table that sets Path to the project
                        // folder for the row whose ID matches the project, so the restored data
                        // points at the folder of the project file just saved.
                        dataProvider.ExecuteNonQuery(Query.Update(projectsTable["Path"], m_projectToRestore.ProjectFolderPath).Where(Condition.Equal(projectsTable["ID"], m_projectToRestore.Id)));
                    }
                    // Reached only when the path update succeeds, so a failed update leaves the
                    // default server unchanged.
                    DefaultServerSettings.SetDefaultServer(dbRestoreDetails.DataSourceType, dbRestoreDetails.ServerName);
                }
                catch (Exception exception)
                {
                    if (dataProvider.IsConnected)
                    {
                        dataProvider.Disconnect();
                    }

                    Logger.LogException(exception, "Failed to update projects.path after database restore.");
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                e.Result = ex;
            }
        }

        /// <summary>
        /// Runs on the UI thread and then starts the worker. Validation errors, a network path or
        /// the user declining to overwrite each end the call with no restore. SaveProjectFile runs
        /// before the overwrite question, so the project file is already rewritten even if the user
        /// then answers No.
        /// </summary>
        public void RestoreDatabase()
        {
            string errorMessage = null;
            if (!ValidateMandatoryFields(out errorMessage))
            {
                Common.Messaging.ShowInformationMessage(errorMessage);
                return;
            }

            if (IsNetworkPath(View.BackupFile))
            {
                Common.Messaging.ShowInformationMessage(Resources.CannotRestoreBackupFromNetwork);
                return;
            }

            SaveProjectFile();

            DatabaseRestoreDetails dbRestoreDetails = new DatabaseRestoreDetails();
            dbRestoreDetails.DataSourceType = View.DataSourceType;
            dbRestoreDetails.DatabaseName = View.DatabaseName;
            dbRestoreDetails.ServerName = View.ServerName;

            // Validation already checked this, but the file can vanish in between. The exception
            // goes to the view's OK handler.
            if (!File.Exists(View.BackupFile))
            {
                throw new FileNotFoundException(string.Format(Resources.InvalidBackupProjectPath, View.BackupFile), View.BackupFile);
            }

            dbRestoreDetails.BackupFile = View.BackupFile;
            // Set to true whenever the database already exists, and passed on to the restore call.
            dbRestoreDetails.DatabaseExists = false;
            if (CoreServices.Data.DataSourceExists("Microsoft SQLServer", View.ServerName, View.DatabaseName, "", ""))
            {
                DialogResult result = Common.Messaging.ShowYesNoMessage(string.Format(Resources.DatabaseExistsWarning, View.DatabaseName), false);
                dbRestoreDetails.DatabaseExists = true;

                if (result != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }
            }

            CoreServices.Project.CloseProject();

            View.StartOperation(string.Format(Resources.RestoringDatabaseMessage, View.DatabaseName));
            // The details object is the only data handed to the worker. The project comes from the
            // m_projectToRestore field.
            m_backgroundWorkerRestore.RunWorkerAsync(dbRestoreDetails);
        }

        /// <summary>
        /// A path starting with \\ counts as network at once. Otherwise the drive type of the root
        /// decides, so "Z:\b.bak" on a mapped network drive returns true. Any exception from
        /// building FileInfo or DriveInfo is logged and the path is treated as local.
        /// </summary>
        private bool IsNetworkPath(string path)
        {
            if (View.BackupFile.StartsWith(@"\\"))
            {
                return true;
            }

            try
            {
                FileInfo fileInfo = new FileInfo(View.BackupFile);
                DriveInfo drive = new DriveInfo(fileInfo.Directory.Root.FullName);
                return drive.DriveType == DriveType.Network;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, string.Format("IsNetworkPath: unable to get DriveInfo from '{0}'", View.BackupFile));
                return false;
            }
        }

        /// <summary>
        /// Loads the chosen project file, copies in the server, database, source type and name from
        /// the view, and saves it. A file with the old extension is deleted after the save and the
        /// user is told the new file name. The view then shows FullProjectPath, so later steps see
        /// the saved file's path.
        /// </summary>
        private void SaveProjectFile()
        {
            m_projectToRestore = Project.ReadProjectFile(View.ProjectFile);
            m_projectToRestore.DataSourceType = View.DataSourceType;
            m_projectToRestore.Database = View.DatabaseName;
            m_projectToRestore.DataSource = View.ServerName;
            m_projectToRestore.DataSourceType = View.DataSourceType;
            m_projectToRestore.Name = View.ProjectName;

            m_projectToRestore.SaveProjectFile();

            // Old versions of the .vbh extension must be deleted.
            if (Path.GetExtension(View.ProjectFile).Equals(ProjectConstants.OldProjectExtension))
            {
                File.Delete(View.ProjectFile);
                Common.Messaging.ShowInformationMessage(string.Format(Resources.ProjectFileUpdated, m_projectToRestore.ProjectFileName, Path.GetFileName(View.ProjectFile)));
            }

            // Update the view.
            View.ProjectFile = m_projectToRestore.FullProjectPath;
        }

        /// <summary>
        /// Two lists are built. temp collects labels of blank fields, and errorMessage collects
        /// invalid values. For example, a blank backup box with a missing project file "C:\p.x"
        /// gives the invalid-project-path line, then the FieldsNotFilled heading, then the backup
        /// label. The method returns true only when both are empty.
        /// </summary>
        private bool ValidateMandatoryFields(out string errorMessage)
        {
            errorMessage = "";
            string temp = "";

            if (string.IsNullOrWhiteSpace(View.BackupFile))
            {
                temp += View.BackupFileLabel + Environment.NewLine;
            }
            else if (!File.Exists(View.BackupFile))
            {
                errorMessage += string.Format(Resources.InvalidBackupProjectPath, View.BackupFile) + Environment.NewLine;
            }
            if (string.IsNullOrWhiteSpace(View.ProjectFile))
            {
                temp += View.ProjectFileLabel + Environment.NewLine;
            }
            else if (!File.Exists(View.ProjectFile))
            {
                errorMessage += string.Format(Resources.InvalidProjectPath, View.ProjectFile) + Environment.NewLine;
            }
            if (string.IsNullOrWhiteSpace(View.ServerName))
            {
                temp += Resources.DataServer + Environment.NewLine;
            }
            if (string.IsNullOrWhiteSpace(View.DatabaseName))
            {
                temp += Resources.DataBase + Environment.NewLine;
            }
            else if (!char.IsLetter(View.DatabaseName[0]))
            {
                errorMessage += Resources.InvalidDatabaseName + Environment.NewLine;
            }
            if (string.IsNullOrWhiteSpace(View.ProjectName))
            {
                temp += View.ProjectNameLabel + Environment.NewLine;
            }

            if (!string.IsNullOrWhiteSpace(temp))
            {
                errorMessage += Resources.FieldsNotFilled + Environment.NewLine;
                errorMessage += temp;
            }

            return string.IsNullOrWhiteSpace(errorMessage);
        }
    }
}

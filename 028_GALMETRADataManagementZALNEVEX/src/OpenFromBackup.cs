/*
 * A dialog that gathers a project file, a database backup file, a target server and database, and
 * a project name, then hands the restore to OpenFromBackupPresenter. The presenter reads the
 * user's entries through the IOpenFromBackup properties. It calls StartOperation and StopOperation
 * to lock and unlock the form around the background restore, and sets DialogResult to close it.
 * OnLoad builds the presenter and calls OnViewReady before the user can press OK, because the
 * background worker is created there. Picking a project file fills only the fields that are still
 * blank, so values the user typed are kept.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DomainModel.Interface;
using GALMETRA.DataManagement.ZALNEVEX.Properties;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager;

namespace GALMETRA.DataManagement.ZALNEVEX
{
    [SmartPart]
    public partial class OpenFromBackup : BaseForm, IOpenFromBackup
    {
        #region Private Variables

        /// <summary>
        /// These paths come from the two-argument constructor and are only applied in OnLoad, and
        /// only when the file exists, so a null or missing path leaves the text box empty.
        /// </summary>
        private string m_initialProjectFile;
        private string m_initialBackupFile;

        private OpenFromBackupPresenter _presenter;

        #endregion

        #region Contructors

        /// <summary>
        /// Chains to the parameterless constructor first so the controls exist before the paths are
        /// stored.
        /// </summary>
        public OpenFromBackup(string projectFile, string backupFile)
            : this()
        {
            m_initialProjectFile = projectFile;
            m_initialBackupFile = backupFile;
        }

        public OpenFromBackup()
        {
            InitializeComponent();
            // Only the project dialog gets its extension and filter in code; the backup dialog
            // takes its settings from resources alone.
            openFileDialogProject.DefaultExt = FilesAndFolders.ProjectExtension;
            openFileDialogProject.Filter = FilesAndFolders.ProjectFileFilter;
        }

        #endregion

        #region View interface

        public Form Form
        {
            get { return this; }
        }

        /// <summary>
        /// The setter links the presenter back to this view; OnLoad later creates its own presenter
        /// and links it in the same way.
        /// </summary>
        [CreateNew]
        public OpenFromBackupPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public string ProjectName
        {
            get { return textBoxProjectName.Text; }
        }

        public string ProjectNameLabel
        {
            get { return labelProjectName.Text; }
        }

        public string ProjectFile
        {
            get { return textBoxProjectFile.Text; }
            set { textBoxProjectFile.Text = value; }
        }

        public string ProjectFileLabel
        {
            get { return labelProjectFile.Text; }
        }

        /// <summary>
        /// Forwards to Form.DialogResult, so when the presenter sets OK on a form shown modally,
        /// the form closes.
        /// </summary>
        System.Windows.Forms.DialogResult IOpenFromBackup.DialogResult
        {
            get { return base.DialogResult; }
            set { base.DialogResult = value; }
        }

        public string DataSourceType
        {
            get { return dataSourcePicker.DataSourceType; }
        }

        public string ServerName
        {
            get { return dataSourcePicker.DataSource; }
        }

        public string DatabaseName
        {
            get { return dataSourcePicker.Database; }
        }

        public string BackupFile
        {
            get { return textBoxBackupFile.Text; }
        }

        public string BackupFileLabel
        {
            get { return labelSQLBackupFile.Text; }
        }

        #endregion

        #region public functions

        /// <summary>
        /// Disabling OK stops a second RunWorkerAsync call on a busy worker, which would throw. The
        /// marquee bar shows activity without a percentage.
        /// </summary>
        public void StartOperation(string operationMessage)
        {
            buttonOK.Enabled = false;
            dataSourcePicker.Enabled = false;
            toolStripStatusLabel.Text = operationMessage;
            toolStripProgressBar.Visible = true;
        }

        /// <summary>
        /// The presenter calls this from RunWorkerCompleted on the UI thread, after both success
        /// and failure.
        /// </summary>
        public void StopOperation(string operationMessage)
        {
            buttonOK.Enabled = true;
            dataSourcePicker.Enabled = true;
            toolStripStatusLabel.Text = operationMessage;
            toolStripProgressBar.Visible = false;
        }

        /// <summary>
        /// Fills only the fields that are still blank. For example, if the user already typed
        /// database "Sites", it stays, while an empty server box takes the project's server. Errors
        /// from ReadProjectFile reach the callers, which catch and show them.
        /// </summary>
        private void ReadProjectFile(string projectFilePath)
        {
            Project projectInfo = Project.ReadProjectFile(projectFilePath);
            if (string.IsNullOrWhiteSpace(dataSourcePicker.DataSourceType))
            {
                dataSourcePicker.SetDataSourceType(projectInfo.DataSourceType);
            }
            if (string.IsNullOrWhiteSpace(textBoxProjectName.Text))
            {
                textBoxProjectName.Text = projectInfo.Name;
            }
            if (string.IsNullOrWhiteSpace(dataSourcePicker.DataSource))
            {
                dataSourcePicker.DataSource = projectInfo.DataSource;
            }
            if (string.IsNullOrWhiteSpace(dataSourcePicker.Database))
            {
                dataSourcePicker.Database = projectInfo.Database;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The presenter and its worker are set up before base.OnLoad raises Load. The initial
        /// files are applied after that.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                _presenter = new OpenFromBackupPresenter();
                _presenter.View = this;
                _presenter.OnViewReady();
                base.OnLoad(e);

                // File.Exists returns false for null, so a form built with the parameterless
                // constructor skips both blocks.
                if (File.Exists(m_initialProjectFile))
                {
                    textBoxProjectFile.Text = m_initialProjectFile;
                    ReadProjectFile(textBoxProjectFile.Text);
                }
                if (File.Exists(m_initialBackupFile))
                {
                    textBoxBackupFile.Text = m_initialBackupFile;
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The project path box is read-only, so this dialog is the only way to change it, and
        /// every choice is read back into the blank fields.
        /// </summary>
        private void ButtonBrowseProject_Click(object sender, EventArgs e)
        {
            try
            {
                if (openFileDialogProject.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    textBoxProjectFile.Text = openFileDialogProject.FileName;
                    ReadProjectFile(openFileDialogProject.FileName);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonBrowseBackup_Click(object sender, EventArgs e)
        {
            try
            {
                if (openFileDialogBackup.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    textBoxBackupFile.Text = openFileDialogBackup.FileName;
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Cancelling the picker's connection check first keeps it from running alongside the
        /// restore. A FileNotFoundException, raised when the backup file is gone by the time the
        /// restore starts, is only shown to the user. Every other exception is also logged.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Abort connection checking task.
                dataSourcePicker.CancelOperations();

                // Restore database.
                _presenter.RestoreDatabase();
            }
            catch (FileNotFoundException ex)
            {
                Common.Messaging.ShowErrorMessage(ex.Message);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        /// <summary>
        /// Disposes the presenter together with the designer's components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null) _presenter.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}

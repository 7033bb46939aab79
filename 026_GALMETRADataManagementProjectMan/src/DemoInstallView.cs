/*
 * Wizard step for installing a demo project. The user sets a project name, a project folder and a
 * data source, and DemoInstallViewPresenter turns these into the ProjectFile held in Parameters.
 * OnLoad fills in a default folder and a product-based name, and the name box keeps the folder
 * path in step until the user browses for a folder. PerformValidation checks the connection fields
 * and has the presenter probe the database. StartAction checks the name and path characters,
 * copies everything into the project and passes the probe results to later steps through
 * Parameters.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Constants;
using GALMETRA.DataManagement.Core.Data;
using static GALMETRA.DataManagement.Core.Product;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DomainModel;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// Demo installation view
    /// </summary>
    public partial class DemoInstallView : WizardUserControl, IDemoInstallView
    {
        #region Private members
        /// <summary>
        /// Is the project path edited by the user?
        /// </summary>
        bool m_pathEdited;

        /// <summary>
        /// The presenter
        /// </summary>
        DemoInstallViewPresenter _presenter;
        #endregion Private members
        #region Public members
        /// <summary>
        /// Project name
        /// </summary>
        public string ProjectName { get { return textBoxName.Text; } }

        /// <summary>
        /// Project path
        /// </summary>
        public string ProjectPath { get { return textBoxPath.Text; } }

        /// <summary>
        /// Data provide to be used.
        /// </summary>
        public string DataSourceType { get { return dataSourcePicker.DataSourceType; } }

        /// <summary>
        /// Data source
        /// </summary>
        public string DataSource { get { return dataSourcePicker.DataSource; } set { dataSourcePicker.DataSource = value; } }

        /// <summary>
        /// Data base
        /// </summary>
        public string Database { get { return dataSourcePicker.Database; } set { dataSourcePicker.Database = value; } }

        /// <summary>
        /// Username
        /// </summary>
        public string UserName { get { return dataSourcePicker.UserName; } }

        /// <summary>
        /// Password
        /// </summary>
        public string Password { get { return dataSourcePicker.Password; } }
        #endregion

        public DemoInstallView(IProjectDatabaseChecker databaseChecker)
        {
            InitializeComponent();

            _presenter = new DemoInstallViewPresenter(databaseChecker);
            // The presenter reads the text boxes and the picker through View, so it is linked to
            // this view straight away.
            _presenter.View = this;
        }

        /// <summary>
        /// The folder in which the project folder is proposed. OnLoad sets it, and each name edit
        /// combines it with the name.
        /// </summary>
        private string m_defaultDirectory = string.Empty;
        #region Control overrides
        /// <summary>
        /// Raises the load event.
        /// </summary>
        /// <param name="e">An System.EventArgs that
        /// contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();

            // base.OnLoad runs before the defaults below are filled in.
            base.OnLoad(e);

            // A blank saved setting falls back to a Projects folder under the user's Documents
            // folder.
            if (string.IsNullOrWhiteSpace(UserSettings.Default.DefaultProjectsPath))
            {
                m_defaultDirectory = Path.Combine(FilesAndFolders.UserDocumentsFolder, Resources.Projects);
            }
            else
            {
                m_defaultDirectory = UserSettings.Default.DefaultProjectsPath;
            }

            textBoxPath.Text = m_defaultDirectory;

            // The browse dialog opens on the same folder that the path box shows.
            browserDialogProjectPath.SelectedPath = m_defaultDirectory;

            _presenter.Project = Parameters["Project"] as ProjectFile;

            #region ZALNEVEX AQC
            // The default name is the short name, then the edition if there is one, then the
            // version and the demo resource, separated by spaces. For example, X, Pro, 2.5 and
            // Demo give "X Pro 2.5 Demo".
            string projectName = CurrentProduct.ShortName;
            if (!string.IsNullOrWhiteSpace(CurrentProduct.Edition))
            {
                projectName = projectName + " " + CurrentProduct.Edition;
            }
            _presenter.Project.Name = projectName + " " + CurrentProduct.ProductVersion + " " + Resources.Demo;
            // Setting the text raises TextChanged, which rewrites the path as the default folder
            // plus this name while m_pathEdited is false.
            textBoxName.Text = _presenter.Project.Name;
            #endregion
        }

        private void LinkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(this, "creating_new_projects.htm");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Perform the finish action.
        /// </summary>
        public override void StartAction()
        {
            // finished stays false on every early return or exception. The finally block passes it
            // to FinishAction, so the wizard always gets an outcome.
            bool finished = false;

            try
            {
                // is project name valid?
                int firstInvalidCharIndex = textBoxName.Text.IndexOfAny(Path.GetInvalidFileNameChars());
                // IndexOfAny gives the first invalid character. For "A/B" it returns 1 and '/' is
                // reported, the name box gets focus and the step ends unfinished.
                if ( firstInvalidCharIndex >= 0 )
                                {
                    Messaging.ShowInformationMessage( String.Format( Resources.InvalidCharacterInFilePath, textBoxName.Text[firstInvalidCharIndex].ToString() ) );
                                        textBoxName.Focus();
                                        return;
                                }

                                // is path valid?
                                firstInvalidCharIndex = textBoxPath.Text.IndexOfAny(Path.GetInvalidPathChars());
                                // The folder is checked against the invalid path characters, a set
                                // that still allows separators such as backslash.
                                if ( firstInvalidCharIndex >= 0 )
                                {
                    Messaging.ShowInformationMessage( String.Format( Resources.InvalidCharacterInProjectName, textBoxPath.Text[firstInvalidCharIndex].ToString() ) );
                                        textBoxPath.Focus();
                                        return;
                                }
                // Copies the name, folder and connection values into the project. The probe
                // results are then passed on in the same way as in the data source step.
                _presenter.UpdateProject();

                Parameters["IsProductDatabase"] = _presenter.IsProductDatabase;

                if (Parameters.ContainsKey("ReservedProjectNames"))
                {
                    Parameters["ReservedProjectNames"] = _presenter.ExistingProjectNames;
                }
                else
                {
                    Parameters.Add("ReservedProjectNames", _presenter.ExistingProjectNames);
                }
                finished = true;
            }
            finally
            {
                FinishAction(finished);
            }
        }

        /// <summary>
        /// Gets the title for the wizard step.
        /// </summary>
        public override string Title
        {
            get { return Resources.ProjectDataSettingsTitle; }
        }

        /// <summary>
        /// Check that correct server and database has been entered.
        /// </summary>
        /// <returns>True if entered values are valid.</returns>
        public override bool PerformValidation()
        {

            // For these two types, the picker's data source is replaced by the folder in the path
            // box, so the database goes into the project folder.
            if (DataSourceType == "Microsoft Access" || DataSourceType == "SQLite")
            {
                DataSource = ProjectPath;
            }

            // Server-based types need both a server and a database name. Spaces in the name are
            // then replaced and written back into the picker.
            if (!DataSourceTypes.IsFileBased(DataSourceType))
            {
                if (String.IsNullOrEmpty(DataSource) || String.IsNullOrEmpty(Database))
                {
                    Messaging.ShowInformationMessage(Resources.ServerAndDatabaseMustBeEntered);
                    return false;
                }
                Database = Database.Replace(" ", "_");
            }

            // Check if database name valid
            string validateNoteString;
            if (!DataSourceTypes.ValidateDatabaseName(DataSourceType, Database, out validateNoteString))
            {
                Messaging.ShowInformationMessage(validateNoteString);
                return false;
            }

            // Check the database
            try
            {
                string message;
                // A usable or new database passes. Otherwise the presenter's message is shown. An
                // exception, such as a failed connection, is logged and reported as a connection
                // failure naming the server.
                if (!_presenter.VerifyDataSource(out message))
                {
                    Messaging.ShowInformationMessage(message);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                Messaging.ShowInformationMessage(String.Format(Resources.ServerConnectionFailureMessage, DataSource));
                return false;
            }

            // The server is added to the history only after all checks pass.
            DefaultServerSettings.AddServerToHistory(DataSourceType, DataSource);
            return true;
        }

        /// <summary>
        /// Update the userinterface from the project
        /// </summary>
        public override void UpdateView()
        {
            _presenter.Project = Parameters["Project"] as ProjectFile;

            // Defaults are applied only while the project has no database name.
            if (String.IsNullOrEmpty(_presenter.Project.Database))
            {
                if (String.IsNullOrEmpty(_presenter.Project.Name))
                {
                    // This fallback name has no edition part, unlike the name OnLoad builds.
                    _presenter.Project.Name = CurrentProduct.ShortName + " " + CurrentProduct.ProductVersion + " " + Resources.Demo;
                }
                _presenter.Project.ProjectFolderPath = Path.Combine(UserSettings.Default.DefaultProjectsPath, Resources.Demo);
                // Dots and spaces become underscores, so "X 2.5 Demo" gives the database name
                // X_2_5_Demo.
                dataSourcePicker.Database = _presenter.Project.Name.Replace('.', '_').Replace(' ', '_');
                dataSourcePicker.DataSource = _presenter.Project.ProjectFolderPath;
                // UpdateProject copies the text boxes back, so Project.Name and ProjectFolderPath
                // end up as textBoxName and textBoxPath hold. The folder set above only reaches
                // the picker's DataSource.
                _presenter.UpdateProject();
            }
        }

        /// <summary>
        /// Handle browse button click event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arguments</param>
        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Picking a folder sets m_pathEdited, and after that name edits no longer change
                // the path. Cancelling leaves both unchanged.
                if (browserDialogProjectPath.ShowDialog() == DialogResult.OK)
                {
                    textBoxPath.Text = browserDialogProjectPath.SelectedPath;
                    m_pathEdited = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }


        /// <summary>
        /// Update project path when project name changes if default directory used
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arguments</param>
        private void TextBoxName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Once the user has browsed, the chosen path is kept. Otherwise the path follows
                // the name, so default folder D and name N give D\N.
                if (m_pathEdited) return;
                textBoxPath.Text = Path.Combine(m_defaultDirectory, textBoxName.Text);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// The dispose
        /// </summary>
        /// <param name="disposing">The disposing</param>
        protected override void Dispose(bool disposing)
        {
            // The presenter and designer components are disposed only on explicit disposal.
            // base.Dispose runs in both cases.
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}

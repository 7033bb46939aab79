/*
 * Wizard step in which the user picks the data source and database for a new project. The view
 * hands the work to DataSourceSettingsViewPresenter, which reads the picker through this view's
 * properties. UpdateView seeds the picker from the ProjectFile held in Parameters.
 * PerformValidation checks the input and has the presenter probe the database. StartAction writes
 * the picker values into the project and publishes the probe results in Parameters for later
 * steps. In this class only UpdateView gives the presenter its Project, and UpdateProject needs
 * that project before it runs.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Constants;
using static GALMETRA.DataManagement.Core.Product;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.Properties;
using GALMETRA.DataManagement.DomainModel;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Core;
using System.IO;
using GALMETRA.DataManagement.Core.Data;


namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// Project data settings view
    /// </summary>
    public partial class DataSourceSettingsView : WizardUserControl, IDataSourceSettingsView
    {
        #region Private members
        /// <summary>
        /// The presenter
        /// </summary>
        DataSourceSettingsViewPresenter _presenter;
        #endregion Private members

        #region public memebers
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
        #endregion public members

        /// <summary>
        /// Project data settings view constructor
        /// </summary>
        public DataSourceSettingsView(IProjectDatabaseChecker databaseChecker)
        {
            Logger.LogMessage("DataSourceSettingsView constructor 1");
            InitializeComponent();
            Logger.LogMessage("DataSourceSettingsView constructor after initializeComponents");
            _presenter = new DataSourceSettingsViewPresenter(databaseChecker);
            Logger.LogMessage("DataSourceSettingsView constructor after create presenter");
            // Every presenter method that reads the picker goes through View, so this link must
            // exist before any of them is called.
            _presenter.View = this;
            Logger.LogMessage("DataSourceSettingsView constructor after assign view to presenter");



        }

        /// <summary>
        /// Raises the load event.
        /// </summary>
        /// <param name="e">An System.EventArgs that
        /// contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            Logger.LogMessage("DataSourceSettingsView OnLoad");
            // OnViewReady runs before base.OnLoad, so the presenter is prepared before Load
            // handlers run. The picker's file location field is hidden here at run time.
            _presenter.OnViewReady();
            dataSourcePicker.ShowFileLocation = false;
            Logger.LogMessage("DataSourceSettingsView OnLoad after viewReady");

            base.OnLoad(e);
        }

        private void linkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // A failure to open the help topic is logged and shown to the user rather than
                // thrown out of the event handler.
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
            Logger.LogMessage("DataSourceSettingsView Perform action before update project");
            // Copies the picker values into the project. If PerformValidation ran first, Database
            // already has its spaces replaced.
            _presenter.UpdateProject();
            Logger.LogMessage("DataSourceSettingsView Perform action after update project");
            // Both values come from the last VerifyDataSource call. They stay false and empty if
            // it never ran or the database did not exist.
            Parameters["IsProductDatabase"] = _presenter.IsProductDatabase;
            Logger.LogMessage("DataSourceSettingsView IsZALNEVEXDatabase"+_presenter.IsProductDatabase.ToString());
            // The entry is replaced if the key is already there and added otherwise.
            if (Parameters.ContainsKey("ReservedProjectNames"))
            {
                Parameters["ReservedProjectNames"] = _presenter.ExistingProjectNames;
            }
            else
            {
                Parameters.Add("ReservedProjectNames", _presenter.ExistingProjectNames);
            }
            // This step always reports success. Problems only show up as exceptions from the calls
            // above.
            FinishAction(true);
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
            Logger.LogMessage("DataSourceSettingsView PerformValidation begins");
            // Server-based types need both a server and a database name. File-based types skip
            // this check and the space replacement.
            if (!DataSourceTypes.IsFileBased(DataSourceType))
            {
                if (String.IsNullOrEmpty(DataSource) || String.IsNullOrEmpty(Database))
                {
                    Messaging.ShowInformationMessage(Resources.ServerAndDatabaseMustBeEntered);
                    return false;
                }
                // Spaces become underscores and the result is written back into the picker, so "My
                // Data" becomes "My_Data".
                Database = Database.Replace(" ", "_");
            }

            // Check if database name valid
            string validateNoteString;
            // This runs for every type after the replacement, so a server database name is checked
            // in its underscored form.
            if (!DataSourceTypes.ValidateDatabaseName(DataSourceType, Database, out validateNoteString))
            {
                Messaging.ShowInformationMessage(validateNoteString);
                return false;
            }

            // Check the database
            try
            {
                string message;
                // VerifyDataSource returns false with a ready message when an existing database
                // cannot be used. Any exception, such as a failed connection, is logged and shown
                // as a connection failure naming the server.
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
            Logger.LogMessage("DataSourceSettingsView PerformValidation ends");
            // The server is added to the history only after all checks pass.
            DefaultServerSettings.AddServerToHistory(DataSourceType, DataSource);
            return true;
        }

        /// <summary>
        /// Update the userinterface from the project
        /// </summary>
        public override void UpdateView()
        {
            Logger.LogMessage("DataSourceSettingsView updateView begins");
            // The project is handed to the presenter on every call, so later presenter calls work
            // on the current wizard project.
            _presenter.Project = Parameters["Project"] as ProjectFile;
            Logger.LogMessage("DataSourceSettingsView after get project");
            // Defaults are applied only while the project has no database name. UpdateProject
            // below copies the picker values into the project, so a later call normally finds
            // Database set and leaves the user's entries alone.
            if (String.IsNullOrEmpty(_presenter.Project.Database))
            {
                Logger.LogMessage("DataSourceSettingsView databse is empty");
                if (_presenter.Project.CreationMode == ProjectCreationMode.Demo)
                {
                    Logger.LogMessage("DataSourceSettingsView ISDEMO");
                    // The demo name joins the short name, the demo resource and the version with
                    // no separators, then turns dots into underscores. For example, short name X,
                    // resource Demo and version 2.5 give XDemo2_5.
                    _presenter.Project.Name = String.Format("{0}{1}{2}", CurrentProduct.ShortName, Resources.Demo, CurrentProduct.ProductVersion).Replace('.', '_');
                    _presenter.Project.ProjectFolderPath = Path.Combine(UserSettings.Default.DefaultProjectsPath, Resources.Demo);
                }
                // The project name becomes the picker's database name and the project folder
                // becomes its data source.
                dataSourcePicker.Database = _presenter.Project.Name;
                dataSourcePicker.DataSource = _presenter.Project.ProjectFolderPath;
                _presenter.UpdateProject();
                Logger.LogMessage("DataSourceSettingsView after updateProject");
            }
        }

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

/*
 * Presenter for the data source step. It copies the view's connection values into the shared
 * ProjectFile and probes the chosen database. VerifyDataSource resets IsProductDatabase and
 * ExistingProjectNames and then fills them, and the view reads both afterwards in StartAction. The
 * view must set Project before calling UpdateProject.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;
using static GALMETRA.DataManagement.Core.Product;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using System.Data;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.ProjectManager
{
    public class DataSourceSettingsViewPresenter : Presenter<IDataSourceSettingsView>
    {
        /// <summary>
        /// Comes from the view's constructor and is used for every database probe.
        /// </summary>
        IProjectDatabaseChecker m_databaseChecker;

        public ProjectFile Project
        {
            get;
            set;
        }

        bool m_isProductDatabase;

        public bool IsProductDatabase
        {
            get { return m_isProductDatabase; }
        }

        /// <summary>
        /// The list is created once in the constructor and afterwards only cleared and refilled.
        /// The list object the view puts into Parameters is therefore the same one the next
        /// VerifyDataSource call clears.
        /// </summary>
        public List<string> ExistingProjectNames
        {
            get;
            private set;
        
        }

        public DataSourceSettingsViewPresenter(IProjectDatabaseChecker databaseChecker)
        {
            ExistingProjectNames = new List<string>();
            m_databaseChecker = databaseChecker;
        }
            
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        /// <summary>
        /// Called when the view is closing.
        /// </summary>
        public override void OnCloseView()
        {
            CloseView();
        }
   
        /// <summary>
        /// Update project based on information provided in the ProjectSettingsView.
        /// </summary>
        public void UpdateProject()
        {
            Project.DataSourceType = View.DataSourceType;
            Project.DataSource = View.DataSource;
            Project.Database = View.Database;
            Project.UserName = View.UserName;
            Project.Password = View.Password;
            // Integrated security is on exactly when no user name is given. Null or "" gives true,
            // and any other name gives false.
            Project.UsesIntegratedSecurity = Project.UserName == null || Project.UserName.Equals("");
        }

        public bool VerifyDataSource(out string message)
        {
            // Holds the credentials for the product and project queries. The existence check takes
            // the same values straight from the view.
            IConnectionSettings connectionSettings = new ConnectionSettings();
            connectionSettings.DataSourceType = View.DataSourceType;
            connectionSettings.DataSource = View.DataSource;
            connectionSettings.Database = View.Database;
            connectionSettings.UserName = View.UserName;
            connectionSettings.Password = View.Password;

            // State is reset first, so a repeated or failed check never leaves names or the flag
            // from an earlier database.
            ExistingProjectNames.Clear();
            m_isProductDatabase = false;
            message = string.Empty;

            // A database that does not exist yet is accepted, with an empty message and no names.
            if(m_databaseChecker.DataSourceExists(View.DataSourceType, View.DataSource, View.Database, View.UserName, View.Password))
            {
                // When the product short name equals "AQC", an existing database is refused
                // outright.
                if (CurrentProduct.ShortName.Equals("AQC"))
                {
                    message = Properties.Resources.DatabaseExists;
                    return false;
                }
                m_isProductDatabase = m_databaseChecker.IsProductDatabase(connectionSettings);
                DataTable projectNames = m_databaseChecker.GetProjects(connectionSettings.DataSourceType, connectionSettings.DataSource, connectionSettings.Database, connectionSettings.UserName, connectionSettings.Password);
                // Rows whose Name is blank or whitespace are skipped. Rows "A", "" and " " give
                // just A.
                foreach (DataRow row in projectNames.Rows)
                {
                    if (!string.IsNullOrWhiteSpace(row["Name"].ToString()))
                    {
                        ExistingProjectNames.Add(row["Name"].ToString());
                    }
                }

                if (!m_isProductDatabase)
                {
                    message = Properties.Resources.SelectedDatabaseIsNotProjectDatabaseMessage;
                }
                // An existing database is accepted only if it is a product database. Its project
                // names are collected either way.
                return m_isProductDatabase;
            }

            return true;
        }
    }
}

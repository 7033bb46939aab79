/*
 * Lets the user choose a data source type and enter its connection details by swapping among three
 * lazily built connection sub-views docked in one details panel. A presenter created in the
 * constructor supplies the list of types when the control loads. Choosing an entry in the combo
 * box runs UpdateDateSourceView, which shows one sub-view and records it as the current source.
 * Reads of database, server, user name and password go to that current sub-view, while some
 * setters write to the sub-views directly. Change notifications from any sub-view are raised again
 * as this control's OnDataSourceChanged event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Constants;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Core.WinForms;

namespace GALMETRA.DataManagement.DomainModel
{
    public partial class DataSourcePicker : UserControl, IDataSourcePicker, IDataSourceView
    {
        #region Private Members
        /// <summary>
        /// Backing fields for the sub-views, each created on first access of its property;
        /// m_currentDataSource points at whichever sub-view UpdateDateSourceView last showed.
        /// </summary>
        LocalDBConnectionView localDBConnectionView;
        IDataSourceView m_currentDataSource;
        SQLServerConnectionView sqlServerConnectionView;
        AccessConnectionView accessConnectionView;
        DataSourcePickerPresenter _presenter;

        /// <summary>
        /// Creates the view once, subscribes to its change event and docks it in the details panel,
        /// so later reads return the same instance without adding the handler again.
        /// </summary>
        private AccessConnectionView AccessConnectionView
        {
            get
            {
                if (accessConnectionView == null)
                {
                    accessConnectionView = new AccessConnectionView();
                    accessConnectionView.OnDataSourceChanged += new DataSourceChangedHandler(ConnectionView_OnDataSourceChanged);
                    panelDataSourceDetails.Controls.Add(accessConnectionView);
                    accessConnectionView.Dock = DockStyle.Fill;
                }
                return accessConnectionView;
            }
        }
        private SQLServerConnectionView SQLServerConnectionView
        {
            get
            {
                if (sqlServerConnectionView == null)
                {
                    sqlServerConnectionView = new SQLServerConnectionView();
                    sqlServerConnectionView.OnDataSourceChanged += new DataSourceChangedHandler(ConnectionView_OnDataSourceChanged);
                    panelDataSourceDetails.Controls.Add(sqlServerConnectionView);
                    sqlServerConnectionView.Dock = DockStyle.Fill;
                }
                return sqlServerConnectionView;
            }
        }
        private LocalDBConnectionView LocalDBConnectionView
        {
            get
            {
                if (localDBConnectionView == null)
                {
                    localDBConnectionView = new LocalDBConnectionView();
                    localDBConnectionView.OnDataSourceChanged += new DataSourceChangedHandler(ConnectionView_OnDataSourceChanged);
                    panelDataSourceDetails.Controls.Add(localDBConnectionView);
                    localDBConnectionView.Dock = DockStyle.Fill;
                }
                return localDBConnectionView;
            }
        }

        #endregion

        #region Public Properties
      
        public bool ShowDataSourcePicker
        {
            get
            {
                return panelDataSourceType.Visible;
            }
            set
            {
                this.panelDataSourceType.Visible = value;
            }
        }

        /// <summary>
        /// Read only by LoadDataSourceTypes, so it must be set before the control loads to filter
        /// out file-based types.
        /// </summary>
        public bool ShowServerBasedSourcesOnly { get; set; }

        #endregion

        #region Private Methods
      
        /// <summary>
        /// Raises the change again with this picker as sender, so listeners never see which
        /// sub-view changed.
        /// </summary>
        private void ConnectionView_OnDataSourceChanged(object sender)
        {
            if (OnDataSourceChanged != null)
            {
                OnDataSourceChanged(this);
            }
        }
        #endregion

        #region Public Constructor
      
        public DataSourcePicker()
        {
            InitializeComponent();
            _presenter = new DataSourcePickerPresenter();
            _presenter.View = this;
            // Selects the SQL Server view from the start; because UpdateDateSourceView hides all
            // three views, every sub-view is built here and m_currentDataSource is set before any
            // getter reads it.
            UpdateDateSourceView("Microsoft SQLServer");
 
        }
        #endregion

        #region Protected Overrides
       
        protected override void OnLoad(EventArgs e)
        {
            // Returns before base.OnLoad in the designer, so neither the presenter nor the Load
            // event runs there.
            if (this.IsDesignerHosted)
                return;
            _presenter.OnViewReady();
            base.OnLoad(e);
          
        }

        #endregion
        #region IDataSource Members
     
        public ConnectionSettings ConnectionSettings
        {
            get
            {
                // Builds a new snapshot on every read from the current sub-view and the recorded
                // type.
                return new ConnectionSettings
                {
                    DataSourceType = DataSourceType,
                    DataSource = DataSource,
                    Database = Database,
                    UserName = UserName,
                    Password = Password
                };
            }
        }
        public string ConnectionString
        {
            get
            {
                // Each ConnectionSettings access builds a fresh snapshot, so the five arguments
                // are read from the current sub-view at call time.
                return ConnectionSettings.BuildConnectionString(ConnectionSettings.DataSourceType,ConnectionSettings.DataSource,
                    ConnectionSettings.Database,ConnectionSettings.UserName, ConnectionSettings.Password);
            }
        }
        public string DataSourceType { get; private set; }
        public string Database
        {
            get
            {
                return this.m_currentDataSource.Database;
            }

            set
            {
                string database = value;
                // Keeps only the text before the first dot, so Sales.mdb becomes Sales and a.b.c
                // becomes a; null is passed on unchanged.
                if (value!=null && value.Contains("."))
                {
                    database = value.Substring(0, value.IndexOf("."));
                }

                // All three sub-views receive the name, so it stays set whichever type is chosen
                // later.
                this.AccessConnectionView.Database = database;
                this.LocalDBConnectionView.Database = database;
                this.SQLServerConnectionView.Database = database;
            }
        }
        public string DataSource
        {
            get
            {
                return this.m_currentDataSource.DataSource;
            }
            set
            {
                // Only the Access view takes the data source; the server-based views are not
                // changed.
                this.AccessConnectionView.DataSource = value;
            }
        }
        public string UserName
        {
            get
            {
                return m_currentDataSource.UserName;
            }
        }
        public string Password
        {
            get
            {
                return m_currentDataSource.Password;
            }
        }
        public bool ShowFileLocation
        {
            get
            {
                return this.AccessConnectionView.ShowFileLocation;
            }
            set
            {
                this.AccessConnectionView.ShowFileLocation = value;
            }

        }
        public bool TestConnectionVisible
        {
            get
            {
                return panelTestConnection.Visible;
            }
            set
            {
                this.panelTestConnection.Visible = value;
            }
        }
        public bool IsValidConnection()
        {
            return DataAccess.IsValidConnection(this.ConnectionSettings);
        }
       
        public void LoadDataSourceTypes(List<string> dataSources)
        {
            comboBoxDatabaseType.Items.Clear();

            foreach (string dataSource in dataSources)
            {
                // File-based types are skipped only when ShowServerBasedSourcesOnly is set.
                if (ShowServerBasedSourcesOnly && DataSourceTypes.IsFileBased(dataSource))
                {
                    continue;
                }
                comboBoxDatabaseType.Items.Add(dataSource);
            }
            // Selecting the first entry raises SelectedIndexChanged, which switches the visible
            // sub-view.
            if (comboBoxDatabaseType.Items.Count > 0)
                comboBoxDatabaseType.SelectedIndex = 0;

            // On a drop-down list, setting Text selects the item that matches the configured
            // default when it is in the list, which can change the view again.
            comboBoxDatabaseType.Text = DefaultServerSettings.DefaultDataSource;
        }

        public void RefreshDataSources()
        {
            m_currentDataSource.RefreshDataSources();
        }
        public void CancelOperations()
        {
            m_currentDataSource.CancelOperations();
        }
        public void SetDataSourceType(string dataSourceType)
        {
            // Setting SelectedItem to an entry in the list raises SelectedIndexChanged and so
            // shows the matching sub-view.
            comboBoxDatabaseType.SelectedItem = dataSourceType;
        }

        /// <summary>
        /// Raised with this picker as sender whenever any of the sub-views reports a change, not
        /// only the visible one.
        /// </summary>
        public event DataSourceChangedHandler OnDataSourceChanged; 
        #endregion

        #region Event Handlers

        private void ComboBoxDatabaseType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Uses the combo text as the type name; any failure is logged and shown instead of
                // leaving the event handler.
                this.UpdateDateSourceView(comboBoxDatabaseType.Text);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region UI Methods
        private void UpdateDateSourceView(string sourceType)
        {
            // Hides every sub-view first, which also builds any that do not exist yet, so only the
            // chosen one ends up visible.
            this.LocalDBConnectionView.Visible = false;
            this.SQLServerConnectionView.Visible = false;
            this.AccessConnectionView.Visible = false;
            // Microsoft Access and SQLite share the Access view; any other name leaves all views
            // hidden and m_currentDataSource unchanged, though DataSourceType still takes the
            // name.
            switch (sourceType)
            {
                case "Local Database":
                    this.LocalDBConnectionView.Visible = true;
                    // All views are docked to fill the same panel, so BringToFront puts the chosen
                    // one on top.
                    this.LocalDBConnectionView.BringToFront();
                    this.m_currentDataSource = this.LocalDBConnectionView;
                    break;

                case "Microsoft SQLServer":
                    this.SQLServerConnectionView.Visible = true;
                    this.SQLServerConnectionView.BringToFront();
                    this.m_currentDataSource = this.SQLServerConnectionView;
                    break;
                case "Microsoft Access":
                case "SQLite":
                    this.AccessConnectionView.Visible = true;
                    this.AccessConnectionView.BringToFront();
                    this.m_currentDataSource = this.AccessConnectionView;
                    break;
            }
            this.DataSourceType = sourceType;
        }
        private bool IsDesignerHosted
        {
            get
            {
                // Checks the Site of each ancestor in turn because a nested control may have no
                // site of its own while the form around it is being designed.
                Control ctrl = this;
                while (ctrl != null)
                {
                    if (ctrl.Site != null && ctrl.Site.DesignMode)
                        return true;
                    ctrl = ctrl.Parent;
                }

                return false;
            }
        }
        #endregion

        private void ButtonTestConnection_Click(object sender, EventArgs e)
        {
            try
            {
                // Reports an empty or whitespace database name before any connection attempt;
                // otherwise the result of DataAccess.IsValidConnection picks the success or
                // failure message.
                if (string.IsNullOrWhiteSpace(this.ConnectionSettings.Database))
                {
                    Messaging.ShowInformationMessage(Properties.Resources.databaseNameNotFound);
                }
                else if (DataAccess.IsValidConnection(this.ConnectionSettings))
                {
                    Messaging.ShowInformationMessage(Properties.Resources.SuccessfullyConnectedToDB);
                }
                else
                {
                    Messaging.ShowInformationMessage(string.Format(Properties.Resources.UnableToConnectToDB,
                        ConnectionSettings.Database, ConnectionSettings.DataSource));
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the attempt are logged and shown with the same failure text,
                // which names the database and the server.
                Messaging.LogAndShowErrorMessage(ex, string.Format(Properties.Resources.UnableToConnectToDB,
                                       ConnectionSettings.Database, ConnectionSettings.DataSource));
            }
        }
    }
}

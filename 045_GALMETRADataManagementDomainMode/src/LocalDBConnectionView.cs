using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.DomainModel
{
    /// <summary>
    /// Connection view for a SQL Server LocalDB instance: the instance is picked from the local
    /// instances and the database from the databases found in it. LocalDB uses the Windows login,
    /// so user name and password are always empty.
    /// </summary>
    internal class LocalDBConnectionView : UserControl, ILocalDBConnectionView, IDataSourceView
    {
        private readonly ComboBox comboBoxInstances;
        private readonly ComboBox comboBoxDatabases;
        private readonly Label labelStatus;
        private LocalDBConnectionViewPresenter m_presenter;

        public LocalDBConnectionView()
        {
            var labelInstance = new Label { Text = "Instance:", Location = new Point(3, 9), AutoSize = true };
            comboBoxInstances = new ComboBox { Location = new Point(90, 6), Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
            var labelDatabase = new Label { Text = "Database:", Location = new Point(3, 37), AutoSize = true };
            comboBoxDatabases = new ComboBox { Location = new Point(90, 34), Width = 220 };
            labelStatus = new Label { Location = new Point(90, 62), AutoSize = true };
            comboBoxInstances.SelectedIndexChanged += ComboBoxInstances_SelectedIndexChanged;
            comboBoxDatabases.SelectedIndexChanged += (s, e) => OnDataSourceChanged?.Invoke(this);
            comboBoxDatabases.TextChanged += (s, e) => OnDataSourceChanged?.Invoke(this);
            Controls.AddRange(new Control[] { labelInstance, comboBoxInstances, labelDatabase, comboBoxDatabases, labelStatus });

            m_presenter = new LocalDBConnectionViewPresenter();
            m_presenter.View = this;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                m_presenter.OnViewReady();
                RefreshDataSources();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxInstances_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_presenter.LoadDatabases(comboBoxInstances.Text);
                m_presenter.SaveDefaultServer(comboBoxInstances.Text);
                OnDataSourceChanged?.Invoke(this);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region ILocalDBConnectionView / IDataSourceView

        public List<string> DatabaseList
        {
            set
            {
                comboBoxDatabases.Items.Clear();
                comboBoxDatabases.Items.AddRange(value.ToArray());
            }
        }

        public string DataSource { get { return comboBoxInstances.Text; } }

        public string Database { get { return comboBoxDatabases.Text; } set { comboBoxDatabases.Text = value; } }

        public string UserName { get { return ""; } }

        public string Password { get { return ""; } }

        public bool ShowFileLocation { get; set; }

        public void StartOperation(string operationMessage)
        {
            labelStatus.Text = operationMessage;
            comboBoxInstances.Enabled = false;
        }

        public void StopOperation(string operationMessage)
        {
            labelStatus.Text = operationMessage;
            comboBoxInstances.Enabled = true;
        }

        /// <summary>
        /// Lists the local instances again and selects the stored default one.
        /// </summary>
        public void RefreshDataSources()
        {
            comboBoxInstances.Items.Clear();
            comboBoxInstances.Items.AddRange(m_presenter.GetInstanceNames().ToArray());
            string defaultServer = m_presenter.GetDefaultServer();
            if (!string.IsNullOrWhiteSpace(defaultServer) && comboBoxInstances.Items.Contains(defaultServer))
                comboBoxInstances.SelectedItem = defaultServer;
            else if (comboBoxInstances.Items.Count > 0)
                comboBoxInstances.SelectedIndex = 0;
        }

        public void CancelOperations()
        {
            m_presenter.CancelOperations();
        }

        public event DataSourceChangedHandler OnDataSourceChanged;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_presenter != null)
            {
                m_presenter.Dispose();
                m_presenter = null;
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * A WinForms user control for choosing a SQL Server instance, an authentication mode and a
 * database, with the lookups delegated to SQLServerConnectionViewPresenter. The presenter fills
 * ServerList and DatabaseList, reads DataSource, UserName and Password, and wraps its background
 * work in StartOperation and StopOperation. It reports failures through ServerError and
 * DatabaseError. Picking a server starts a database load, and picking a database raises
 * OnDataSourceChanged for the host. Each UI event handler catches exceptions and passes them to
 * Messaging.LogAndShowErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.DomainModel
{
    internal partial class SQLServerConnectionView : UserControl, ISQLServerConnectionView, IDataSourceView
    {
        /// <summary>
        /// The constructor creates the presenter and OnLoad replaces it; the Dispose override in
        /// the designer part disposes whichever instance is current.
        /// </summary>
        SQLServerConnectionViewPresenter m_presenter;

        public List<string> ServerList
        {
            set
            {
                // The list is rebuilt from scratch: first the saved server history for the
                // provider, then the names passed in.
                comboBoxServers.Items.Clear();
                comboBoxServers.Items.AddRange(Infrastructure.Library.DefaultServerSettings.GetServerHistory("Microsoft SQLServer").ToArray());
                comboBoxServers.Items.AddRange(value.ToArray());
            }
        }

        public List<string> DatabaseList
        {
            set
            {
                comboBoxDatabases.Items.Clear();
                comboBoxDatabases.Items.AddRange(value.ToArray());
            }
        }

        /// <summary>
        /// This is the combo box text, so a server name typed by hand counts even if it is not in
        /// the list.
        /// </summary>
        public string DataSource { get { return comboBoxServers.Text; } }

        public string Database { get { return comboBoxDatabases.Text; } set { comboBoxDatabases.Text = value; } }

        /// <summary>
        /// When Windows authentication is checked, this and Password return empty strings whatever
        /// the text boxes hold. The presenter passes these values to GetDatabases and GetProjects.
        /// </summary>
        public string UserName { get { return radioButtonWindowsAuthentication.Checked ? "" : textBoxUserName.Text; } }

        public string Password { get { return radioButtonWindowsAuthentication.Checked ? "" : textBoxPassword.Text; } }

        public SQLServerConnectionView()
        {
            // The presenter is wired here but OnViewReady is not called; that happens in OnLoad.
            InitializeComponent();
            m_presenter = new SQLServerConnectionViewPresenter();
            m_presenter.View = this;
        }

        public void StartOperation(string operationMessage)
        {
            // Only the refresh buttons are disabled while a worker runs; the message is ignored.
            buttonRefreshServers.Enabled = false;
            buttonRefreshDatabases.Enabled = false;
        }

        public void StopOperation(string operationMessage)
        {
            buttonRefreshServers.Enabled = true;
            buttonRefreshDatabases.Enabled = true;

            // Keeps the credentials panel in step with the authentication choice after the work
            // ends.
            panelCredentials.Enabled = radioButtonSQLServerAuthentication.Checked;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                m_presenter = new SQLServerConnectionViewPresenter();
                m_presenter.View = this;
                // OnViewReady attaches the worker handlers and starts a server search when no
                // default server is saved, so it must run before any refresh.
                m_presenter.OnViewReady();

                foreach (string server in Infrastructure.Library.DefaultServerSettings.GetServerHistory("Microsoft SQLServer"))
                    comboBoxServers.Items.Add(server);

                string defaultServer = m_presenter.GetDefaultServer();
                if (!string.IsNullOrWhiteSpace(defaultServer))
                {
                    // The Contains check stops the default server from being added a second time.
                    if (!comboBoxServers.Items.Contains(defaultServer))
                        comboBoxServers.Items.Add(m_presenter.GetDefaultServer());

                    comboBoxServers.Text = m_presenter.GetDefaultServer();
                }

                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonRefreshServers_Click(object sender, EventArgs e)
        {
            try { m_presenter.SearchForServers(); }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void ButtonRefreshDatabases_Click(object sender, EventArgs e)
        {
            try { m_presenter.LoadDatabases(); }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void ComboBoxServers_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The database load runs first, then SaveDefaultServer, which stores the server
                // only if no default exists yet.
                m_presenter.LoadDatabases();
                m_presenter.SaveDefaultServer(comboBoxServers.Text);
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void ComboBoxDatabases_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The null-conditional call lets the control work when no host has subscribed.
                OnDataSourceChanged?.Invoke(this);
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void RadioButtonSQLServerAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                panelCredentials.Enabled = radioButtonSQLServerAuthentication.Checked;
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void ComboBoxDatabases_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typed spaces are replaced with underscores, so a database name entered by hand never
            // contains a space.
            if (e.KeyChar == ' ')
                e.KeyChar = '_';
        }



        public event DataSourceChangedHandler OnDataSourceChanged;

        public void RefreshDataSources()
        {
            m_presenter.LoadDatabases();
        }

        public void CancelOperations()
        {
            m_presenter.CancelOperations();
        }

        public string DatabaseError
        {
            get
            {
                return labelDatabaseError.Text;
            }
            set
            {
                // A null, empty or whitespace value hides the label, and any other text shows it.
                labelDatabaseError.Visible = !string.IsNullOrWhiteSpace(value);
                labelDatabaseError.Text = value;
            }
        }

        public string ServerError
        {
            get
            {
                return labelServerError.Text;
            }
            set
            {
                labelServerError.Visible = !string.IsNullOrWhiteSpace(value);
                labelServerError.Text = value;
            }
        }

        /// <summary>
        /// This is a plain auto-property, and nothing in this class reads it.
        /// </summary>
        public bool ShowFileLocation { get; set; }

        private void ButtonForget_Click(object sender, EventArgs e)
        {
            try
            {
                // The name is dropped from the saved history first. Then the first matching combo
                // box item is removed.
                Infrastructure.Library.DefaultServerSettings.RemoveServerFromHistory("Microsoft SQLServer", comboBoxServers.Text);
                foreach (string server in comboBoxServers.Items)
                {
                    if (server.Equals(comboBoxServers.Text))
                    {
                        comboBoxServers.Items.Remove(server);
                        // The break leaves the loop right after Remove, because a foreach over
                        // Items may not continue once the collection has changed.
                        break;
                    }
                }
                // Clearing the text means DataSource is empty after a forget.
                comboBoxServers.Text = String.Empty;
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void LinkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(this, "connection_problems.htm");
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }
    }
}

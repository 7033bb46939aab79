/*
 * Lays out a database name box and a hidden folder row with a browse button, and exposes them as
 * the data source and database of a connection. An edit to either box raises OnDataSourceChanged
 * with the view itself. A presenter is created and bound in the constructor, is told the view is
 * ready once the control loads, and is disposed with the control.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.DataManagement.DomainModel.Interface.Views;

namespace GALMETRA.DataManagement.DomainModel
{
    /// <summary>
    /// Connection view for a file database: the folder is the data source and the file name the
    /// database. The folder row is shown only when ShowFileLocation is set; file databases have
    /// no login, so user name and password are always empty.
    /// </summary>
    internal class AccessConnectionView : UserControl, IAccessConnectionView, IDataSourceView
    {
        private readonly Label labelFolder;
        private readonly TextBox textBoxFolder;
        private readonly Button buttonBrowse;
        private readonly TextBox textBoxDatabase;
        private AccessConnectionViewPresenter m_presenter;

        public AccessConnectionView()
        {
            var labelDatabase = new Label { Text = "Database:", Location = new Point(3, 9), AutoSize = true };
            textBoxDatabase = new TextBox { Location = new Point(90, 6), Width = 220 };
            // The folder row starts hidden; ShowFileLocation is the only thing that shows it.
            labelFolder = new Label { Text = "Location:", Location = new Point(3, 37), AutoSize = true, Visible = false };
            textBoxFolder = new TextBox { Location = new Point(90, 34), Width = 220, Visible = false };
            buttonBrowse = new Button { Text = "...", Location = new Point(314, 33), Width = 30, Visible = false };
            buttonBrowse.Click += ButtonBrowse_Click;
            // Both boxes raise the event on every text change, including when the DataSource or
            // Database setters write to them.
            textBoxDatabase.TextChanged += (s, e) => OnDataSourceChanged?.Invoke(this);
            textBoxFolder.TextChanged += (s, e) => OnDataSourceChanged?.Invoke(this);
            Controls.AddRange(new Control[] { labelDatabase, textBoxDatabase, labelFolder, textBoxFolder, buttonBrowse });

            m_presenter = new AccessConnectionViewPresenter();
            m_presenter.View = this;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The presenter is told the view is ready only when the control loads, not when the
            // constructor binds it.
            m_presenter.OnViewReady();
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                // The dialog opens at the typed folder only if that folder exists. Cancelling
                // leaves the box unchanged.
                if (Directory.Exists(textBoxFolder.Text))
                    dialog.SelectedPath = textBoxFolder.Text;
                if (dialog.ShowDialog() == DialogResult.OK)
                    textBoxFolder.Text = dialog.SelectedPath;
            }
        }

        public string DataSource { get { return textBoxFolder.Text; } set { textBoxFolder.Text = value; } }

        public string Database { get { return textBoxDatabase.Text; } set { textBoxDatabase.Text = value; } }

        public string UserName { get { return ""; } }

        public string Password { get { return ""; } }

        public bool ShowFileLocation
        {
            // Windows Forms reports Visible as false while the control or any parent is not shown,
            // even after true was set.
            get { return textBoxFolder.Visible; }
            set
            {
                labelFolder.Visible = value;
                textBoxFolder.Visible = value;
                buttonBrowse.Visible = value;
            }
        }

        /// <summary>
        /// A file database has no server or database list to refresh.
        /// </summary>
        public void RefreshDataSources()
        {
        }

        /// <summary>
        /// As with RefreshDataSources, a file database has no running lookup to stop.
        /// </summary>
        public void CancelOperations()
        {
        }

        public event DataSourceChangedHandler OnDataSourceChanged;

        protected override void Dispose(bool disposing)
        {
            // The field is nulled so that a second Dispose skips the presenter.
            if (disposing && m_presenter != null)
            {
                m_presenter.Dispose();
                m_presenter = null;
            }
            base.Dispose(disposing);
        }
    }
}

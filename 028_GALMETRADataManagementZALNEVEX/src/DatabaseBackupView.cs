/*
 * A fixed dialog that collects a backup folder and two options, and leaves the backup itself to
 * DatabaseBackupViewPresenter, which it creates and connects to itself as IDatabaseBackupView. The
 * presenter is told when the form has loaded, reads BackupPath and BackupProjectFiles, and
 * switches ShowProgressBar. The Backup button checks the folder against the project folder, passes
 * on the copy-only option and starts the backup. The form refuses to close while the presenter
 * reports IsBusy, and it disposes the presenter along with itself.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.ZALNEVEX
{
    /// <summary>
    /// Project > Backup: asks for the backup folder and options, then lets
    /// DatabaseBackupViewPresenter back up the project database (and, if chosen, its files).
    /// </summary>
    public class DatabaseBackupView : BaseForm, IDatabaseBackupView
    {
        private readonly DatabaseBackupViewPresenter m_presenter;
        private readonly TextBox m_textBoxPath = new TextBox();
        private readonly CheckBox m_checkBoxProjectFiles = new CheckBox();
        private readonly CheckBox m_checkBoxCopyOnly = new CheckBox();
        private readonly ProgressBar m_progressBar = new ProgressBar();
        private readonly Button m_buttonBackup = new Button();
        private readonly Button m_buttonCancel = new Button();

        public DatabaseBackupView()
        {
            Text = "Backup Project";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(520, 160);

            var labelPath = new Label { Text = "Backup folder:", Left = 10, Top = 14, Width = 100 };
            m_textBoxPath.SetBounds(110, 10, 320, 22);
            var buttonBrowse = new Button { Text = "...", Left = 440, Top = 9, Width = 70 };
            buttonBrowse.Click += ButtonBrowse_Click;
            m_checkBoxProjectFiles.Text = "Back up the project files too";
            m_checkBoxProjectFiles.Checked = true;
            m_checkBoxProjectFiles.SetBounds(110, 40, 320, 22);
            m_checkBoxCopyOnly.Text = "Copy-only backup";
            m_checkBoxCopyOnly.SetBounds(110, 64, 320, 22);
            m_progressBar.SetBounds(10, 96, 500, 16);
            m_progressBar.Style = ProgressBarStyle.Marquee;
            m_progressBar.Visible = false;
            m_buttonBackup.Text = "Backup";
            m_buttonBackup.SetBounds(354, 125, 75, 25);
            m_buttonBackup.Click += ButtonBackup_Click;
            m_buttonCancel.Text = "Cancel";
            m_buttonCancel.SetBounds(435, 125, 75, 25);
            m_buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { labelPath, m_textBoxPath, buttonBrowse, m_checkBoxProjectFiles, m_checkBoxCopyOnly, m_progressBar, m_buttonBackup, m_buttonCancel });
            CancelButton = m_buttonCancel;

            // The presenter is created last, once every control it can read through the view
            // already exists.
            m_presenter = new DatabaseBackupViewPresenter();
            m_presenter.View = this;
        }

        public string BackupPath
        {
            get { return m_textBoxPath.Text; }
            set { m_textBoxPath.Text = value; }
        }

        public bool BackupProjectFiles
        {
            get { return m_checkBoxProjectFiles.Checked; }
        }

        public bool ShowProgressBar
        {
            set
            {
                // The bar and the Backup button are switched together, so a second backup cannot
                // be started from this button while the bar is showing.
                m_progressBar.Visible = value;
                m_buttonBackup.Enabled = !value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // This runs after base.OnLoad, so the form's Load handlers have already run before the
            // presenter is told the view is ready.
            m_presenter.OnViewReady();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The dialog stays open while the backup runs.
            if (m_presenter.IsBusy)
            {
                // This covers Cancel, Escape and the title-bar close alike. base.OnFormClosing
                // still runs, so FormClosing handlers see the cancel.
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The presenter belongs to this form and is disposed only on an explicit dispose.
                m_presenter.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            // The browser opens at the current path, and the path changes only when the user picks
            // a folder and presses OK.
            using (var fbd = new FolderBrowserDialog { SelectedPath = BackupPath })
            {
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    BackupPath = fbd.SelectedPath;
                }
            }
        }

        private void ButtonBackup_Click(object sender, EventArgs e)
        {
            try
            {
                // A backup written inside the project folder would be copied into itself with the
                // project files.
                if (BackupProjectFiles && m_presenter.PathIsProjectParent(BackupPath))
                {
                    Messaging.ShowInformationMessage("The backup folder cannot contain the project folder.");
                    return;
                }
                // The copy-only flag is handed over just before the backup starts, so the box's
                // state at the moment of the click is what gets used. Any failure is logged and
                // shown, and the dialog stays open.
                m_presenter.WithCopyOnly = m_checkBoxCopyOnly.Checked;
                m_presenter.BackupDatabase();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using PrintReady;

namespace GALMETRA.DataManagement.ExportModule.Views
{
    /// <summary>
    /// Asks where a report (a PowerPoint or Excel file of the given extension) is saved. Shown on
    /// its own, FilePath holds the chosen path after OK; handed to PrintReady, it is asked for the
    /// path when the report is ready and closes once the file has been written.
    /// </summary>
    public class SaveReportDialog : BaseForm, IFileSaveLocationProvider
    {
        private string m_extension;
        private readonly TextBox textBoxFilePath;

        /// <summary>
        /// The chosen file's full path, ending in the dialog's extension.
        /// </summary>
        public string FilePath { get; private set; }

        /// <param name="extension">The report file's extension, with its dot (e.g. ".pptx").</param>
        public SaveReportDialog(string extension)
        {
            m_extension = extension ?? string.Empty;

            Text = "Save Report";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 96);

            var label = new Label { Text = "Save the report as:", AutoSize = true, Location = new Point(8, 10) };
            textBoxFilePath = new TextBox { Bounds = new Rectangle(8, 30, 363, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            var buttonBrowse = new Button { Text = "Browse...", Bounds = new Rectangle(377, 28, 75, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            var buttonOK = new Button { Text = "OK", Bounds = new Rectangle(296, 64, 75, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(377, 64, 75, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonBrowse.Click += buttonBrowse_Click;
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] { label, textBoxFilePath, buttonBrowse, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog())
            {
                dialog.DefaultExt = m_extension;
                dialog.Filter = string.Format("*{0}|*{0}", m_extension);
                dialog.OverwritePrompt = true;
                if (!string.IsNullOrWhiteSpace(textBoxFilePath.Text))
                {
                    dialog.FileName = textBoxFilePath.Text;
                }
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxFilePath.Text = dialog.FileName;
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string path = textBoxFilePath.Text.Trim();
            if (path.Length == 0)
            {
                Common.Messaging.ShowWarningMessage("Enter the file to save the report to.");
                return;
            }
            if (!path.EndsWith(m_extension, StringComparison.OrdinalIgnoreCase))
            {
                path += m_extension;
            }
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(folder))
            {
                Common.Messaging.ShowWarningMessage(string.Format("The folder {0} does not exist.", folder));
                return;
            }
            FilePath = Path.GetFullPath(path);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Shows the dialog for a file of the given extension; returns the chosen path, or null
        /// when the user cancelled.
        /// </summary>
        public string GetFilePath(string extension)
        {
            // The file keeps the type of the template it was made from.
            if (!string.IsNullOrEmpty(extension))
            {
                m_extension = extension;
            }
            return ShowDialog() == DialogResult.OK ? FilePath : null;
        }

        /// <summary>
        /// The report has been written to FilePath and opened: the dialog is no longer needed.
        /// </summary>
        public void FileCreated()
        {
            Dispose();
        }
    }
}

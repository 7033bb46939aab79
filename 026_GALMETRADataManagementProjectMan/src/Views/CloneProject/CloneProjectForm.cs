/*
 * Lets the user pick a zip file, then writes a backup of the open project to it and opens that
 * backup as a new project through the shared project service. The constructor builds a file row
 * (text box plus browse button) above an OK/Cancel row. Browse only fills the text box; OK reads
 * the text back, trims it and does the work. Any failure in the backup or the opening is logged
 * and shown, not thrown.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.ProjectManager.Views.CloneProject
{
    /// <summary>
    /// Clones the open project: writes a full backup of it (database and project files) to the file
    /// chosen here and opens that backup as a new project.
    /// </summary>
    public class CloneProjectForm : Form
    {
        private readonly TextBox textBoxFile = new TextBox { Dock = DockStyle.Top };
        private readonly Button buttonBrowse = new Button { Text = "...", Dock = DockStyle.Right, Width = 30 };
        private readonly Button buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
        private readonly Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

        public CloneProjectForm()
        {
            Text = Resources.MenuCloneProject;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(420, 60);
            // A control docked later takes its place before one docked earlier, so the browse
            // button keeps its 30 pixels and the text box fills the rest of the row.
            var fileRow = new Panel { Dock = DockStyle.Top, Height = 24 };
            fileRow.Controls.Add(textBoxFile);
            fileRow.Controls.Add(buttonBrowse);
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(buttonOk);
            buttons.Controls.Add(buttonCancel);
            Controls.Add(fileRow);
            Controls.Add(buttons);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            buttonBrowse.Click += ButtonBrowse_Click;
            buttonOk.Click += ButtonOk_Click;
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            // The filter only offers .zip files, but a path typed by hand is used as it stands.
            using (var fd = new SaveFileDialog { Filter = "Backup|*.zip" })
            {
                if (fd.ShowDialog(this) == DialogResult.OK) textBoxFile.Text = fd.FileName;
            }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                string target = textBoxFile.Text.Trim();
                if (string.IsNullOrEmpty(target))
                {
                    // The OK button's own DialogResult would close the form. Setting None here
                    // keeps the dialog open when the path is empty or only spaces.
                    DialogResult = DialogResult.None;
                    return;
                }
                // Hidden before the backup and the opening run, so the dialog does not stay on
                // screen during the long work.
                Hide();
                // The backup goes to the exact trimmed path, with true and an empty array as the
                // service's further arguments. The opening must come second, because it reads the
                // file just written.
                CoreServices.Project.CreateBackup(target, true, new string[0]);
                CoreServices.Project.OpenProjectFromBackup(target);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

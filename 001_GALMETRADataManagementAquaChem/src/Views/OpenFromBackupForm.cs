using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Constants;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.AquaChem.Properties;

namespace GALMETRA.DataManagement.AquaChem.Views
{
    /// <summary>
    /// Restores a project backup written by AquaChemProduct.BackUpProject: the .bakx archive is
    /// unpacked into a folder the user picks, and the project file found there is handed back.
    /// </summary>
    public class OpenFromBackupForm : BaseForm
    {
        private readonly TextBox m_textBoxBackupFile = new TextBox();
        private readonly TextBox m_textBoxFolder = new TextBox();

        public OpenFromBackupForm()
        {
            Text = Resources.OpenFromBackupTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(520, 130);

            var labelFile = new Label { Text = Resources.BackupFileLabel, Left = 10, Top = 14, Width = 120 };
            m_textBoxBackupFile.SetBounds(130, 10, 300, 22);
            var buttonBrowseFile = new Button { Text = "...", Left = 440, Top = 9, Width = 70 };
            buttonBrowseFile.Click += ButtonBrowseFile_Click;

            var labelFolder = new Label { Text = Resources.RestoreFolderLabel, Left = 10, Top = 48, Width = 120 };
            m_textBoxFolder.SetBounds(130, 44, 300, 22);
            var buttonBrowseFolder = new Button { Text = "...", Left = 440, Top = 43, Width = 70 };
            buttonBrowseFolder.Click += ButtonBrowseFolder_Click;

            var buttonOK = new Button { Text = "OK", Left = 354, Top = 95, Width = 75 };
            buttonOK.Click += ButtonOK_Click;
            var buttonCancel = new Button { Text = "Cancel", Left = 435, Top = 95, Width = 75, DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { labelFile, m_textBoxBackupFile, buttonBrowseFile, labelFolder, m_textBoxFolder, buttonBrowseFolder, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// The restored project file; set once the dialog closes with OK.
        /// </summary>
        public string ProjectFilePath { get; private set; }

        /// <summary>
        /// The backup archive to restore.
        /// </summary>
        public string BackupFilePath
        {
            get { return m_textBoxBackupFile.Text; }
            set { m_textBoxBackupFile.Text = value; }
        }

        /// <summary>
        /// The folder the backup is unpacked into.
        /// </summary>
        public string RestoreFolder
        {
            get { return m_textBoxFolder.Text; }
            set { m_textBoxFolder.Text = value; }
        }

        /// <summary>
        /// Unpacks the backup into the restore folder and returns the project file it holds.
        /// </summary>
        public string Restore()
        {
            if (!File.Exists(BackupFilePath))
            {
                throw new FileNotFoundException(Resources.InvalidBackupFile, BackupFilePath);
            }
            if (string.IsNullOrWhiteSpace(RestoreFolder))
            {
                throw new ArgumentException(Resources.MissingProjectPath);
            }
            // The archive must land in a new or empty folder, so no project file is overwritten.
            if (Directory.Exists(RestoreFolder) && Directory.EnumerateFileSystemEntries(RestoreFolder).Any())
            {
                throw new IOException(Resources.RestoreFolderNotEmpty);
            }

            ZipFile.ExtractToDirectory(BackupFilePath, RestoreFolder);
            string projectFile = Directory.GetFiles(RestoreFolder, "*" + Product.CurrentProduct.ProjectExtension, SearchOption.TopDirectoryOnly).FirstOrDefault();
            if (projectFile == null)
            {
                throw new FileNotFoundException(Resources.InvalidBackupFile, BackupFilePath);
            }
            // A file database travels in the archive: the project file is pointed at the restored
            // copy, not at the folder the backup was taken from.
            ProjectFile project = ProjectFile.ReadProjectFile(projectFile);
            if (DataSourceTypes.IsFileBased(project.DataSourceType))
            {
                project.DataSource = RestoreFolder;
                project.SaveProjectFile();
            }
            return projectFile;
        }

        private void ButtonBrowseFile_Click(object sender, EventArgs e)
        {
            using (var ofd = new OpenFileDialog { Filter = Resources.BackupFileFilter })
            {
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    BackupFilePath = ofd.FileName;
                    if (string.IsNullOrWhiteSpace(RestoreFolder))
                    {
                        RestoreFolder = Path.Combine(Path.GetDirectoryName(ofd.FileName), Path.GetFileNameWithoutExtension(ofd.FileName));
                    }
                }
            }
        }

        private void ButtonBrowseFolder_Click(object sender, EventArgs e)
        {
            using (var fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    RestoreFolder = fbd.SelectedPath;
                }
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                ProjectFilePath = Restore();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

/*
 * Edits the paths of the PHREEQC and PHREEQCI executables stored in UserSettings.Default. Load
 * copies the stored paths into the two text boxes, the browse buttons fill a box from a file
 * dialog, and SaveChanges writes both boxes back only once Load has succeeded. ResetToDefault
 * clears both the stored settings and the boxes, and the website button opens a fixed page in the
 * system's default handler.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.SampleModule.Views
{
    using static Common.Messaging;
    using GALMETRA.DataManagement.SampleModule.Properties;

    public partial class ProgramModelingSettings : SettingsControl
    {
        /// <summary>
        /// Stays false if Load failed, so SaveChanges does not overwrite the stored paths with
        /// empty boxes.
        /// </summary>
        private bool m_loaded;

        public override string Key
        {
            // Returns the same key string as ModelingSettings.
            get { return "ModelingSettings"; }
        }

        public ProgramModelingSettings()
        {
            InitializeComponent();
            this.Text = Resources.ModelingSettings;
        }

        public override void ResetToDefault()
        {
            // Clears the stored settings and the boxes together, so a later SaveChanges writes the
            // same empty values.
            UserSettings.Default.PHREEQCIPath = string.Empty;
            UserSettings.Default.PHREEQCPath = string.Empty;
            this.textBoxPHREEQCIPath.Text = string.Empty;
            this.textBoxPHREEQCPath.Text = string.Empty;
        }

        public override bool SaveChanges()
        {
            if (!m_loaded)
            {
                return true;
            }
            // Copies the text as typed, with no check that the file exists; an empty box stores an
            // empty path.
            UserSettings.Default.PHREEQCPath = textBoxPHREEQCPath.Text;
            UserSettings.Default.PHREEQCIPath = textBoxPHREEQCIPath.Text;

            return true;
        }

        private void ButtonWebsite_Click(object sender, EventArgs e)
        {
            try
            {
                // Process.Start with a web address hands it to the default browser.
                System.Diagnostics.Process.Start("https://www.usgs.gov/software/phreeqc");
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage();
            }
        }

        private void ModelingSettings_Load(object sender, EventArgs e)
        {
            try
            {
                this.textBoxPHREEQCPath.Text = UserSettings.Default.PHREEQCPath;
                this.textBoxPHREEQCIPath.Text = UserSettings.Default.PHREEQCIPath;
                m_loaded = true;
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage();
            }
        }

        private void ButtonPHREEQC_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new OpenFileDialog() { Filter = "PHREEQC executable|*.exe" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    // Only OK changes the box; the stored setting changes when SaveChanges runs.
                    this.textBoxPHREEQCPath.Text = dialog.FileName;
                }
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage();
            }
        }

        private void ButtonPHREEQCI_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new OpenFileDialog() { Filter = "PHREEQCI executable|*.exe" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    this.textBoxPHREEQCIPath.Text = dialog.FileName;
                }
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage();
            }
        }
    }
}

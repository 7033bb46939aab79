using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.ProjectManager.Views.ImportAQC
{
    /// <summary>
    /// Host of the AQC import: once shown it runs the project's AQC import wizard (file choice,
    /// sample conflicts, units, PHREEQC settings, installing) and closes when the wizard ends. The
    /// open project is closed by the caller first.
    /// </summary>
    public class ImportAQCForm : Form
    {
        public ImportAQCForm()
        {
            Text = Resources.ImportAQCProjectTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Opacity = 0;
            ClientSize = new System.Drawing.Size(1, 1);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                CoreServices.Project.ImportAQCClassicProject();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            Close();
        }
    }
}

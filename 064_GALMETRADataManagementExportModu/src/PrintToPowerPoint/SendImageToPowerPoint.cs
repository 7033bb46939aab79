/*
 * A modal dialog lets the user pick a PowerPoint template from a folder and an output path, then
 * passes the image, its description and the current project's name to a presenter that builds the
 * presentation. The constructor checks its arguments before any controls exist, Load fills the
 * template list, and the OK handler validates the path and the selection before calling the
 * presenter. An error provider marks the control at fault, and ControlChanged clears that mark as
 * soon as the user edits the control. Errors in each event handler are logged and shown instead of
 * being rethrown.
 */
using System;
using System.Windows.Forms;
using System.IO;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Core.WinForms.Reporting;
using GALMETRA.DataManagement.ExportModule.Views;
using GALMETRA.DataManagement.ExportModule.Properties;

namespace GALMETRA.DataManagement.ExportModule.PrintToPowerPoint
{
    public partial class SendImageToPowerPoint : Form, ISendImageToPowerPoint
    {
        //private members
        #region Private members

        private string m_templateFolderPath;
        /// <summary>
        /// Image file that the constructor checked exists; it is passed unchanged to the presenter
        /// on OK.
        /// </summary>
        private string m_imagePath;
        private string m_imageDescription;
        private SendImageToPowerPointPresenter m_presenter;

        #endregion
        #region Public members

        /// <summary>
        /// Backed directly by the text box, so a path from Browse and a typed path are the same
        /// value the presenter validates.
        /// </summary>
        public string OutputFilePath
        {
            get { return this.textBoxFilePath.Text; }
            set { this.textBoxFilePath.Text = value; }
        }

        #endregion
        //public funcitions

        public SendImageToPowerPoint(string templateFolderPath, string imageFilePath, string imageDescription = "")
        {
            // Arguments are checked before InitializeComponent, so a bad call throws without
            // creating any controls.
            if (string.IsNullOrWhiteSpace(templateFolderPath))
            {
                throw new ArgumentNullException(string.Format("'{0}' is not a valid path.", templateFolderPath));
            }

            // The image must exist when the form is built; it is not checked again before sending.
            if (string.IsNullOrWhiteSpace(imageFilePath) ||
               !System.IO.File.Exists(imageFilePath))
            {
                throw new FileNotFoundException(string.Format("File '{0}' doesn't exists!", imageFilePath));
            }

            this.InitializeComponent();

            this.m_imagePath = imageFilePath;
            this.m_templateFolderPath = templateFolderPath;
            this.m_imageDescription = imageDescription;
            // The presenter receives this form as its view.
            this.m_presenter = new SendImageToPowerPointPresenter(this);
        }

        //private Functions

        #region Private Functions

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                SaveReportDialog frm = new SaveReportDialog(".pptx");
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    this.OutputFilePath = frm.FilePath;
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears any earlier path error so only the result of this click is shown.
                this.errorProvider1.SetError(this.textBoxFilePath, string.Empty);

                string errorMessage = string.Empty;

                //validate ppt output file
                if (!this.m_presenter.ValidateFilePath(this.OutputFilePath, out errorMessage))
                {
                    this.errorProvider1.SetError(this.textBoxFilePath, errorMessage);
                    return;
                }
                else if (this.comboTemplates.SelectedItem == null)
                {
                    // Reached only when the path is valid, so one click marks at most one control.
                    this.errorProvider1.SetError(this.comboTemplates, Resources.TemplateNotSelected);
                    return;
                }

                //get template file path and output ppt file path
                string templateFilePath = ((ComboBoxItem<string>)this.comboTemplates.SelectedItem).Value;
                // The output takes the template's extension: with output "D:\out\report.pptx" and
                // a template "Blank.pptx", the extension stays ".pptx"; a ".pptm" template would
                // give "D:\out\report.pptm".
                string pptFilePath = Path.ChangeExtension(this.OutputFilePath, Path.GetExtension(templateFilePath));

                this.m_presenter.SendImageToPPT(templateFilePath,
                                                pptFilePath, 
                                                this.m_imagePath, 
                                                this.m_imageDescription, 
                                                CoreServices.Project.CurrentProject.Name,
                                                true);

                // Reached only if SendImageToPPT returns without throwing; setting the result
                // closes the modal dialog.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                Common.Messaging.LogAndShowErrorMessage(exc);
                // None keeps the dialog open after a failure so the user can correct the input and
                // retry.
                this.DialogResult = DialogResult.None;
            }
        }

        private void SendImageToPowerPoint_Load(object sender, EventArgs e)
        {
            try
            {
                // Hidden by default and shown only when the folder yields no templates.
                this.panelWarning.Visible = false;

                //populate combo - templates
                string[] templateFiles = this.GetTemplateFiles();
                this.comboTemplates.DisplayMember = "Text";
                this.comboTemplates.ValueMember = "Value";

                foreach (string templatePath in templateFiles)
                {
                    // Each item shows the file name but carries the full path, which the OK
                    // handler reads back through Value.
                    ComboBoxItem<string> comboItem = new ComboBoxItem<string>(Path.GetFileName(templatePath), templatePath);
                    this.comboTemplates.Items.Add(comboItem);
                }

                if (this.comboTemplates.Items.Count > 0)
                {
                    this.comboTemplates.SelectedIndex = 0;
                }
                else
                {
                    // With an empty list, OK is disabled and the warning is shown, since the
                    // template check would otherwise always fail.
                    this.panelWarning.Visible = true;
                    this.buttonOK.Enabled = false;
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Shared by the text box's TextChanged and the combo's SelectedIndexChanged, so editing
        /// either control clears only its own error mark.
        /// </summary>
        private void ControlChanged(object sender, EventArgs e)
        {
            try
            {
                Control control = sender as Control;

                if (control != null)
                {
                    this.errorProvider1.SetError(control, string.Empty);
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Only an IOException is absorbed here; it is logged and turned into an empty array, which
        /// Load shows as the warning. Any other exception reaches Load's own handler.
        /// </summary>
        private string[] GetTemplateFiles()
        {
            try
            {
                return FilesAndFolders.GetPowerPointTemplates(this.m_templateFolderPath);
            }
            catch (System.IO.IOException exc)
            {
                Logger.LogException(exc);
                return new string[] { };
            }
        }

        #endregion
    }
}

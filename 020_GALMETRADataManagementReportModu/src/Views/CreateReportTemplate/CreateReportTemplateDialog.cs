/*
 * Modal dialog that lets the user name a new PowerPoint template and pick a base template to build
 * it from for a query's results. The constructor builds a presenter from the templates folder,
 * query and result table, then fills the base-template list from it. On OK the dialog checks the
 * inputs and turns the chosen entries into file paths. It then asks the presenter to write the
 * template, opens the new file and closes with an OK result, while any failure keeps the dialog
 * open.
 */
using PrintReady;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ReportModule.Properties;

namespace GALMETRA.DataManagement.ReportModule.Views.CreateReportTemplate
{
    public class CreateReportTemplateDialog : Form
    {
        #region Members

        private CreateReportTemplatePresenter m_presenter;

        private IContainer components;
        private Panel panelButtons;
        private Button buttonHelp;
        private Button buttonOK;
        private Button buttonCancel;
        private ProgressBar progressBar;
        private TextBox textBoxTemplateName;
        private Label labelTemplateName;
        private ComboBox comboTemplates;
        private Label labelSelectBaseTemplate;

        #endregion

        public CreateReportTemplateDialog(string templatesFolder, IQueryRecord queryRecord, DataTable queryResults)
        {
            m_presenter = new CreateReportTemplatePresenter(templatesFolder, queryRecord, queryResults);

            InitializeComponent();

            // InitializeComponent has to run first, because comboTemplates only exists once the
            // designer code has created it.
            InitializeTemplatesCombo();
        }

        /// <summary>
        /// Fills the base templates combo with the available templates.
        /// </summary>
        private void InitializeTemplatesCombo()
        {
            comboTemplates.Items.Clear();

            List<string> templateNames = m_presenter.GetTemplateNames();
            if (templateNames != null && templateNames.Count > 0)
            {
                foreach (string templateName in templateNames)
                {
                    comboTemplates.Items.Add(templateName);
                }
                // Index 0 is the presenter's empty-template placeholder, so the empty base is
                // preselected.
                comboTemplates.SelectedItem = comboTemplates.Items[0];
            }
        }

        #region Form events

        /// <summary>
        /// Event raised when Ok button is clicked
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            progressBar.Visible = true;
            try
            {
                // Keeps the form open on every early return below; only a run that reaches the end
                // sets OK.
                DialogResult = DialogResult.None;

                //validate new template name
                if (String.IsNullOrWhiteSpace(textBoxTemplateName.Text))
                {
                    Messaging.ShowWarningMessage(Resources.EmptyTemplateName);
                    textBoxTemplateName.Focus();
                    return;
                }

                //validate base template selection
                if (comboTemplates.SelectedIndex < 0)
                {
                    Messaging.ShowWarningMessage(Resources.BaseTemplateNotSelected);
                    return;
                }

                // An existing name only stops the dialog if the user answers No to the overwrite
                // question.
                if ((m_presenter.TemplateExists(textBoxTemplateName.Text) == true) &&
                    (Messaging.ShowYesNoMessage(String.Format(Resources.TemplateNameAlreadyExist, textBoxTemplateName.Text), false) == DialogResult.No))
                {
                    return;
                }


                //validation ok

                string baseTemplateFilePath;
                // Index 0 is the placeholder entry, so an empty path tells the presenter to use
                // its built-in blank presentation; every other entry is a file name inside the
                // templates folder.
                if (comboTemplates.SelectedIndex == 0)
                {
                    baseTemplateFilePath = String.Empty; //empty
                }
                else
                {
                    baseTemplateFilePath = Path.Combine(m_presenter.TemplatesFolder, comboTemplates.Text);
                }

                string newTemplateFilePath = Path.Combine(m_presenter.TemplatesFolder, textBoxTemplateName.Text);
                // Forces a .pptx extension: "Report" becomes "Report.pptx" and "Report.ppt"
                // becomes "Report.pptx", while "Q1.Report" also counts as having an extension and
                // becomes "Q1.pptx".
                if (Path.HasExtension(newTemplateFilePath))
                {
                    newTemplateFilePath = Path.ChangeExtension(newTemplateFilePath, ".pptx");
                }
                else
                {
                    newTemplateFilePath += ".pptx";
                }

                m_presenter.CreateTemplateBasedOnQuery(newTemplateFilePath, baseTemplateFilePath);

                // Opens the new file with the program the shell associates with .pptx, so the user
                // can edit it right away.
                Process.Start(newTemplateFilePath);

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (ApplicationException aex)
            {
                // The presenter reports file-in-use problems as an ApplicationException carrying a
                // user-ready message, so these show as a warning without logging; any other
                // exception is logged and shown as an error.
                Messaging.ShowWarningMessage(aex.Message);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // Runs on every path, including the validation returns, so the marquee bar does
                // not stay visible after the click.
                progressBar.Visible = false;
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                ((IHelpProvider)Core.Services.CoreServices.Help).ShowHelpTopic(this, "print-to-office-templates.htm");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region Component designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateReportTemplateDialog));
            this.panelButtons = new Panel();
            this.buttonHelp = new Button();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.progressBar = new ProgressBar();
            this.textBoxTemplateName = new TextBox();
            this.labelTemplateName = new Label();
            this.comboTemplates = new ComboBox();
            this.labelSelectBaseTemplate = new Label();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonHelp);
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.progressBar);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.ButtonHelp_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = ProgressBarStyle.Marquee;
            // 
            // textBoxTemplateName
            // 
            resources.ApplyResources(this.textBoxTemplateName, "textBoxTemplateName");
            this.textBoxTemplateName.Name = "textBoxTemplateName";
            // 
            // labelTemplateName
            // 
            resources.ApplyResources(this.labelTemplateName, "labelTemplateName");
            this.labelTemplateName.Name = "labelTemplateName";
            // 
            // comboTemplates
            // 
            resources.ApplyResources(this.comboTemplates, "comboTemplates");
            this.comboTemplates.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboTemplates.FormattingEnabled = true;
            this.comboTemplates.Name = "comboTemplates";
            // 
            // labelSelectBaseTemplate
            // 
            resources.ApplyResources(this.labelSelectBaseTemplate, "labelSelectBaseTemplate");
            this.labelSelectBaseTemplate.Name = "labelSelectBaseTemplate";
            // 
            // CreateReportTemplateDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textBoxTemplateName);
            this.Controls.Add(this.labelTemplateName);
            this.Controls.Add(this.comboTemplates);
            this.Controls.Add(this.labelSelectBaseTemplate);
            this.Controls.Add(this.panelButtons);
            this.Name = "CreateReportTemplateDialog";
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

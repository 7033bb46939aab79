/*
 * A three-page import wizard. Load gets a connection string, either from the arguments or from an
 * InputBox prompt, and then shows the first page. The Next and Previous buttons ask
 * WizardController for a target step and pass it to UpdateWizard. UpdateWizard finds the current
 * page in panelClient by its numeric Tag and, on Next, validates it. It then hides every page,
 * shows the target one and hands it the results of the page before. UpdateWizard calls CommitStep
 * only after a page is shown, and calls RollBackGOTOStep when validation fails or an exception
 * occurs.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.ImportChemicalData.Properties;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public partial class FormWizardImportChemicalData : Form
    {
        /// <summary>
        /// Name of the help file.
        /// </summary>
        private const string HelpFileName = @"\ZALNEVEXHelp.chm";

        /// <summary>
        /// Help file section
        /// </summary>
        private const string HelpFileSection = "zalnevex_UsingHydroGeoAnalyst17.html";

        /// <summary>
        /// Keeps the value "1" unless a second argument is given.
        /// </summary>
        private string m_ProjectID = "1";
        /// <summary>
        /// Staying empty means no connection string was passed, and the Load handler then prompts
        /// for one.
        /// </summary>
        private string m_ConnectionString = string.Empty;
        /// <summary>
        /// Set only from a third argument; while null, no file is preselected on the first page.
        /// </summary>
        private string m_FileName;
        /// <summary>
        /// Tracks the current and pending step and is sized by the number of pages found in
        /// panelClient.
        /// </summary>
        private WizardController m_wizardController;


        /// <summary>
        ///  The constructor of the form.
        /// </summary>
        public FormWizardImportChemicalData(string[] pars)
        {
            InitializeComponent();

            // Only panelClient children deriving from MyWizardControlTabs count as pages, and this
            // count becomes the controller's number of steps.
            int userControlCount = 0;
            foreach (object item in panelClient.Controls)
            {
                if (item is MyWizardControlTabs)
                {
                    userControlCount++;
                }
            }
            // When arguments are given, the first is the connection string and the second the
            // project ID; otherwise the project ID stays "1". A third is the file to import.
            if (pars.Length > 0)
            {
                m_ConnectionString = pars[0];
                if (pars.Length > 1)
                {
                    m_ProjectID = pars[1];
                }
            }
            // For example, the arguments {"cs", "7", "data.xlsx"} give connection "cs", project
            // "7" and file "data.xlsx".
            if (pars.Length > 2)
            {
                m_FileName = pars[2];
            }

            // Built after the page count is known, because the count is its only input.
            m_wizardController = new WizardController(userControlCount);
        }

        #region Event Handlers 

        /// <summary>
        /// The load event of the form.
        /// </summary>
        private void FormWizardImportChemicalData_Load(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // With a connection string already present, the first page is shown without
                // validation, since no page is current yet.
                if (m_ConnectionString != string.Empty)
                {
                    this.UpdateWizard(m_wizardController.NextStep(), false);
                    // The file is selected only after the first page has been made visible.
                    if (m_FileName != null)
                    {
                        userControlSelectDataSource1.SelectFile(m_FileName);
                    }
                }
                else
                {
                    // The prompt starts with a default connection string that the user can edit or
                    // replace with a chosen file path.
                    InputBox inputBox = new InputBox();
                    inputBox.Input = "Provider=MSOLEDBSQL;Integrated Security=SSPI;Persist Security Info=False;Initial Catalog=olero;Data Source=WORKSTATION01\\SQLEXPRESS;Use Procedure for Prepare=1;Auto Translate=True;Packet Size=4096;Workstation ID=WORKSTATION01;Use Encryption for Data=False;Tag with column collation when possible=False;";

                    if (inputBox.ShowDialog() == DialogResult.OK)
                    {
                        m_ConnectionString = inputBox.Input;
                        this.UpdateWizard(m_wizardController.NextStep(), false);

                    }
                    else
                    {
                        // Declining the prompt closes the wizard before any page is shown.
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The event when the cancel button is clicked.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // buttonCancel carries DialogResult.Cancel until the wizard finishes, when
                // UpdateWizard switches it to OK.
                this.Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        ///  The event when the previous button is clicked.
        /// </summary>
        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Going back skips validation, so the user can leave a page that holds invalid
                // input.
                this.UpdateWizard(m_wizardController.PreviousStep(), false);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The event when the next button is clicked.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // This overload validates the current page before moving.
                this.UpdateWizard(m_wizardController.NextStep());
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// UpdateWizard
        /// </summary>
        private void UpdateWizard(int pageIndex)
        {
            this.UpdateWizard(pageIndex, true);
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        /// <param name="gotoStep">Go to step.</param>
        /// <param name="doValidation">Do validation or not.</param>
        private void UpdateWizard(int gotoStep, bool doValidation)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // The current page is found by comparing its Tag with CurrentStep; a Tag of "2"
                // converts to 2 and matches step 2.
                if (doValidation)
                {
                    foreach (Control item in panelClient.Controls)
                    {
                        if ((item is MyWizardControlTabs) && (item.Tag != null) && (Convert.ToInt32(item.Tag) == m_wizardController.CurrentStep))
                        {
                            // A page that fails validation rolls back the pending step, and the
                            // visible page stays as it was.
                            if (!((MyWizardControlTabs)item).PerformValidation())
                            {
                                this.m_wizardController.RollBackGOTOStep();
                                return;
                            }
                            else if (this.m_wizardController.IsFinish)
                            {
                                buttonCancel.Text = Resources.Close;
                                buttonCancel.DialogResult = DialogResult.OK;
                                buttonPrevious.Enabled = false;
                                buttonNext.Enabled = false;
                                return;
                            }
                            // Only the first page whose Tag matches is validated.
                            break;
                        }
                    }
                }

                // Every page is hidden and docked to fill, so exactly the target page becomes
                // visible below.
                foreach (Control item in panelClient.Controls)
                {
                    if (item is MyWizardControlTabs)
                    {
                        item.Dock = DockStyle.Fill;
                        item.Visible = false;
                    }
                }

                buttonPrevious.Enabled = !this.m_wizardController.IsFirstStep;

                if (m_wizardController.IsLastStep)
                {
                    buttonNext.Text = Resources.buttonFinish;
                }
                else
                {
                    buttonNext.Text = Resources.ButtonNext;
                }

                // Each page receives the outputs of the page before it. Step 2 gets the file
                // format chosen on step 1, and step 3 gets the file data, mapping and error log
                // from step 2. A step number other than 1 to 3 shows no page.
                switch (gotoStep)
                {
                    case 1:
                        userControlSelectDataSource1.Visible = true;
                        break;
                    case 2:
                        userControlDataMapping1.FileData = userControlSelectDataSource1.m_fileFormat;
                        userControlDataMapping1.ProjectID = m_ProjectID;
                        userControlDataMapping1.Template = BaseServices.TemplateService.Template;
                        userControlDataMapping1.Visible = true;
                        break;
                    case 3:
                        userControlValidateData1.ProjectID = m_ProjectID;
                        userControlValidateData1.FileData = userControlDataMapping1.FileData;
                        userControlValidateData1.DataMappingFormat = userControlDataMapping1.DataMappingFormat;
                        userControlValidateData1.LogErrors = userControlDataMapping1.LogErrors;
                        userControlValidateData1.Visible = true;
                        break;
                }
                // Reached only after the page switch succeeds; any exception skips it and rolls
                // back instead.
                m_wizardController.CommitStep();
            }
            catch (Exception ex)
            {
                // Failures here are shown with ShowErrorMessage, unlike the button handlers, which
                // use LogAndShowErrorMessage.
                this.m_wizardController.RollBackGOTOStep();
                Messaging.ShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The event when the help button is clicked.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(this, "import_data.htm");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

    }
}

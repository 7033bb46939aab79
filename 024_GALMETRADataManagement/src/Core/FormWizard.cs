using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// The form historian uses to call activities user controls.
    /// </summary>
    public partial class FormWizard : BaseFormGradient, IFormWizard
    {
        #region Private Fields

        /// <summary>
        /// WizardControler to controll the state of the Wizard.
        /// </summary>
        private WizardController m_wizardController = null;

        /// <summary>
        /// Set true by GoToPreviousStep and false by GoToNextStep, then passed to the current step
        /// before it updates its view.
        /// </summary>
        private bool m_isBackButtonClicked = false;

        /// <summary>
        /// Parameters in this dictionary are shared for the whole wizard.
        /// </summary>
        private Dictionary<string, object> m_sharedParameters = new Dictionary<string, object>();

        #endregion

        #region Public Properties

        /// <summary>
        /// Help topic shown when the user presses the help button.
        /// </summary>
        public string HelpTopic { get; set; }

        /// <summary>
        /// The minimum size wizard can be. 
        /// </summary>
        public Size WizardMinimumSize {      
            get
            {
                return MinimumSize;
            }
            set
            {
                 MinimumSize = value;
            }        
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public FormWizard()
        {
            // This coul be avoided by setting these properites on the designer.
            this.InitializeComponent();
            this.Color2 = System.Drawing.Color.LightSteelBlue;
            this.Color1 = System.Drawing.Color.White;
            this.ColorAngle = 90f;

            // Steps are added later through AddWizardUserControl.
            m_wizardController = new WizardController();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FormWizard(WizardUserControl firstStepControl)
        {
            // This coul be avoided by setting these properites on the designer.
            this.InitializeComponent();
            this.Color2 = System.Drawing.Color.LightSteelBlue;
            this.Color1 = System.Drawing.Color.White;
            this.ColorAngle = 90f;

            // The first step goes into the panel at once. FormWizard_Load then advances the
            // controller and shows the current step.
            m_wizardController = new WizardController(firstStepControl);

            AddControlToMyPanel(firstStepControl);
        }

        /// <summary>
        /// Add a parameter to the dictionary shared for all user controls in the wizard.
        /// </summary>
        /// <param name="key">Parameter key.</param>
        /// <param name="parameter">Parameter value.</param>
        public void AddParameter(string key, object parameter)
        {
            // Keys must be unique and non-null, because Dictionary.Add throws otherwise. Every
            // step holds this same dictionary, so a parameter added after a step was attached is
            // still visible to it.
            m_sharedParameters.Add(key, parameter);
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///  Adds a user control to the wizard panel step.
        /// It also adds a label with the user control title to the navigator panel.
        /// </summary>
        /// <param name="control">User control to add.</param>
        private void AddControlToMyPanel(WizardUserControl control)
        {
            if (control != null)
            {
                control.FormWizard = this;
                control.Dock = DockStyle.Fill;
                control.BringToFront();
                control.BackColor = Color.Transparent;
                // The panel holds only the step being attached. Steps already in it, including
                // those from AddWizardUserControl, are removed, so GetStepOfType can no longer
                // find them.
                panelSteps.Controls.Clear();
                panelSteps.Controls.Add(control);

                //Set the dictionary reference so the user control can access the shared parameters without the wizard existence.
                control.Parameters = m_sharedParameters;

                // To avoid signal multiplexing in the UserControl.ActionFinished event, each added user control remove and add its method to the event. 
                control.ActionFinished -= userControl_ActionFinished;
                control.ActionFinished += userControl_ActionFinished;

                // This gets the title of the control, if it's new creates a label with it.
                if (!LabelAlreadyAdded(control.Title))
                {
                    LinkLabel label = new LinkLabel();
                    label.LinkBehavior = LinkBehavior.NeverUnderline;
                    label.AutoSize = true;
                    label.Text = control.Title;

                    // Label_LinkClicked reads the step back from Tag.
                    label.Tag = control;

                    label.LinkClicked += new LinkLabelLinkClickedEventHandler(Label_LinkClicked);
                    // StepIndex is the zero-based position of the new label, so the third label
                    // gives 2. A step whose title already has a label gets no new label and keeps
                    // its earlier StepIndex.
                    control.StepIndex = flowLayoutPanelStepsList.Controls.Count;
                    flowLayoutPanelStepsList.Controls.Add(label);
                }
            }
        }

        private void Label_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // ResumeLayout sits in finally, so the early returns below still resume layout.
                this.SuspendLayout();
                
                if(!(sender is LinkLabel))
                {
                    return;
                }

                LinkLabel senderLabel = sender as LinkLabel;
                
                if(!(senderLabel.Tag is WizardUserControl))
                {
                    return;
                }

                WizardUserControl control = senderLabel.Tag as WizardUserControl;

                MoveToTargetStep(control);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// The target step can be a 'jump' and not just a simple step after or previous of actual step.
        /// eg: from step1-> step5, step3->step1, step5->step3.
        /// The validation of each step is performed, in case one failed, the navigation of step is stoped and this step is the current step.
        /// </summary>
        /// <param name="targetStep">The step the user selected to navigate to.</param>
        private void MoveToTargetStep(WizardUserControl targetStep)
        {
            // Requires a current step. A null CurrentControl throws here, and Label_LinkClicked
            // shows the error.
            int currentStepIndex = m_wizardController.CurrentControl.StepIndex;
            int targetStepIndex = targetStep.StepIndex;

            // if the taget step is the current nothing changes.
            if (targetStepIndex == currentStepIndex)
            {
                return;
            }

            // Going back never validates, so a backward jump always runs. There is at most one
            // GoToPreviousStep call per index, and it stops once the target index is reached.
            if (currentStepIndex > targetStepIndex)
            {
                //from current step the number of steps between current and target step.
                for (; currentStepIndex > targetStepIndex; currentStepIndex-- )
                {
                    GoToPreviousStep();
                    if (m_wizardController.CurrentControl.StepIndex <= targetStepIndex)
                    {
                        break;
                    }
                }
            }
            else
            {
                //from current step the number of steps between current and target step.
                for (; targetStepIndex > currentStepIndex; currentStepIndex++)
                {
                    // Going forward stops at the first step that fails validation or throws, or
                    // whose action has not moved the wizard on (still running or failed), and
                    // that step stays current.
                    WizardUserControl step = m_wizardController.CurrentControl;
                    if (!GoToNextStep() || m_wizardController.CurrentControl == step)
                    {
                        return;
                    }
                    if (m_wizardController.CurrentControl.StepIndex >= targetStepIndex)
                    {
                        break;
                    }
                }
            }          
        }

        /// <summary>
        /// Checks whether a label with the same title/text is already in the navigator.
        /// </summary>
        /// <param name="title">Text to compare with.</param>
        /// <returns>True - label with this text already in wizard</returns>
        private bool LabelAlreadyAdded(string title)
        {
            // Titles are compared case-sensitively, and two steps with the same title share one
            // navigator label.
            foreach (Control control in flowLayoutPanelStepsList.Controls)
            {
                if (control is Label && control.Text.Equals(title))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Public method to add user control to the wizard.
        /// This method is used by the UI designer to get the steps.
        /// </summary>
        /// <param name="control">User Control.</param>
        public void AddWizardUserControl(Control control)
        {
            // Unlike AddControlToMyPanel, this registers the step with the controller and adds its
            // label without a duplicate title check. A control that is not a WizardUserControl is
            // only placed in the panel, and its label is dropped.
            control.Dock = DockStyle.Fill;
            control.BringToFront();
            control.BackColor = Color.Transparent;
            panelSteps.Controls.Add(control);

            LinkLabel label = new LinkLabel();
            label.LinkBehavior = LinkBehavior.NeverUnderline;
            label.LinkClicked += new LinkLabelLinkClickedEventHandler(Label_LinkClicked);
            label.AutoSize = true;

            if (control is WizardUserControl)
            {
                WizardUserControl wizardControl = control as WizardUserControl;
                label.Text = wizardControl.Title;
                label.Tag = wizardControl;

                wizardControl.Parameters = m_sharedParameters;
                wizardControl.FormWizard = this;
                m_wizardController.AddStep(wizardControl);

                wizardControl.ActionFinished += userControl_ActionFinished;
                flowLayoutPanelStepsList.Controls.Add(label);
            }
        }

        private void userControl_ActionFinished(bool successful)
        {
            // A false result keeps the current step but still refreshes the screen, which
            // re-enables the buttons disabled in GoToNextStep.
            try
            {
                // Returns ta false in case of an exception in wizard control.
                if (successful)
                {
                    // Action finished moves to next step, there is no validation necessary.
                    GoToNextStepNoValidation();
                }

                // If an exception happened inside any wizard control StartAction will returns false.
                UpdateFinished();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonNext_Click(object sender, EventArgs e)
        {
            try
            {
                GoToNextStep();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonPrevious_Click(object sender, EventArgs e)
        {
            try
            {
                GoToPreviousStep();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(this, HelpTopic);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void FormWizard_Load(object sender, EventArgs e)
        {
            try
            {
                // Close form is allowed after user click finish button or cancel button.
                CanClose = true;
                // Advances the controller once before the first UpdateFinished, which adds the
                // current step to the panel if needed and shows it.
                m_wizardController.NextStep();
                UpdateFinished();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Close is called only when the current step agrees or no step is current.
            if (CancelWizard())
            {
                Close();
            }            
        }

        private void UltraExpandableGroupBoxStationList_ExpandedStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Only to change the title value and indicator.
                if (ultraExpandableGroupBoxStationList.Expanded)
                {
                    ultraExpandableGroupBoxStationList.Text = Properties.Resources.Hide;
                }
                else
                {
                    ultraExpandableGroupBoxStationList.Text = Properties.Resources.Show;
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void FormWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Sometimes event FormClosing is dispatch in other events (such as OnDisable).
                // And the form "control" is not avaialble.
                if (!CanClose)
                {
                    // Steps can set CanClose to false through IFormWizard to keep the wizard open.
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// This method validates and commit the step if valid.
        /// It move the the previous step then updates the wizard screen.
        /// </summary>
        private void GoToPreviousStep()
        {
            // Going back performs no validation, and skipped steps are passed over by recursion.
            NextButtonText = Properties.Resources.Next;
            m_isBackButtonClicked = true;
            m_wizardController.PreviousStep();
            m_wizardController.CommitStep();
            UpdateFinished();

            //Avoid the step to be shown when the user clicks back
            if (m_wizardController.CurrentControl.SkipStep && !m_wizardController.IsFirstStep)
            {
                // Recursion ends at the first step even when it is marked to be skipped.
                GoToPreviousStep();
            }
        }

        /// <summary>
        /// Validate the changes in step and move to next step.
        /// </summary>
        /// <returns>True - the step was validated and its action started.</returns>
        private bool GoToNextStep()
        {
            // This validates the step and starts its action but does not advance the controller.
            // In this class only FormWizard_Load and GoToNextStepNoValidation call NextStep, the
            // latter when a step reports ActionFinished with true.
            bool successful = false;

            try
            {
                m_isBackButtonClicked = false;

                // If the user control information is not valid does nothing.
                if (!m_wizardController.PerformValidations())
                {
                    // The buttons are left as they are, so the user can correct the step.
                    return false;
                }
               
                // Disable the buttons, so user can't do anything during Background Action. 
                DisableButtons();
                
                // Start the background action of user control.
                m_wizardController.CurrentControl.StartAction();

                // If the current step is to be skipped, move on to the next one.
                if(m_wizardController.CurrentControl != null &&
                    m_wizardController.CurrentControl.SkipStep &&
                    !m_wizardController.IsLastStep)
                {
                    // Recursion ends at the last step or at a step not marked to be skipped.
                    GoToNextStep();
                }

                // Only enabled if the Wizard Control allow it.
                buttonCancel.Enabled = !m_wizardController.DisableCancelButton;                               
                successful = true;
            }
            catch (Exception ex)
            {
                successful = false;
                // The refresh is guarded, so a second failure is only logged and the first error
                // is still shown.
                try
                {
                    // In case of error re-enable all the control.
                    UpdateFinished();
                }
                catch (Exception e)
                {
                    GALMETRA.Common.Logger.LogException(e);
                }

                Common.Messaging.LogAndShowErrorMessage(ex);
            }

            return successful;
        }

        /// <summary>
        /// Move to next step without validations or start action.
        /// </summary>
        private void GoToNextStepNoValidation()
        {
            // Skipped steps are committed and passed over, except the last step, which stays even
            // when skipped. The caller refreshes the screen.
            m_wizardController.NextStep();
            m_wizardController.CommitStep();

            if (m_wizardController.CurrentControl != null &&
                m_wizardController.CurrentControl.SkipStep &&
                !m_wizardController.IsLastStep)
            {
                GoToNextStepNoValidation();
            }
        }

        /// <summary>
        /// This method is used to adjust the wizard to the current step, including 
        /// buttons, visibility of user control, highlight the step in navigator.
        /// </summary>
        private void UpdateFinished()
        {
            try
            {
                // FormClosing can cancel this Close while CanClose is false. The rest of the
                // method runs either way.
                if (m_wizardController.IsFinish)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }

                // AddControlToMyPanel clears the panel before adding, so this swaps the step on
                // screen.
                if (!panelSteps.Controls.Contains(m_wizardController.CurrentControl))
                {
                    AddControlToMyPanel(m_wizardController.CurrentControl);
                }

                SetButtonsState();
                HighlightStep();
                // Must run before SetCurrentUserControlProperties, which makes the current step
                // visible again. In the other order the current step would stay hidden.
                SetAllUserControlsToInvisible();
                SetCurrentUserControlProperties();
            }
            finally
            {
                //Gets the mouse back to normal per current algorithm.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Keep the user selection that triggered the action
        /// from being disrupted by the Previous/Next buttons.
        /// </summary>
        private void SetCurrentUserControlProperties()
        {
            if (m_wizardController.CurrentControl != null)
            {
                m_wizardController.CurrentControl.Visible = true;
                // Set before UpdateView, so the step can tell whether it was reached by going
                // back.
                m_wizardController.CurrentControl.IsBackButtonClicked = m_isBackButtonClicked;
                m_wizardController.CurrentControl.UpdateView();
                
                panelSteps.Refresh();
            }
        }

        private void DisableButtons()
        {
            buttonNext.Enabled = false;
            buttonPrevious.Enabled = false;
            buttonCancel.Enabled = false;
        }

        private void SetButtonsState()
        {
            // Next shows the Finish text on the last step.
            buttonPrevious.Enabled = !m_wizardController.IsFirstStep;
            buttonNext.Enabled = true;
            buttonCancel.Enabled = true;

            if (m_wizardController.IsLastStep)
            {
                buttonNext.Text = Properties.Resources.buttonFinish;
            }
            else
            {
                buttonNext.Text = Properties.Resources.buttonNext;
            }
        }

        /// <summary>
        /// Avoids the steps in other location of the form.
        /// Only one step is visible(the current one).
        /// </summary>
        private void SetAllUserControlsToInvisible()
        {
            foreach (Control control in panelSteps.Controls)
            {
                if (control is WizardUserControl)
                {
                    control.Visible = false;
                }
            }
        }

        private bool CancelWizard()
        {
            // With no current step, cancelling is always allowed.
            if(m_wizardController.CurrentControl == null)
            {
                return true;
            }

            return m_wizardController.CurrentControl.CanCloseWizard();
        }

        private bool IsCurrentUserControl(WizardUserControl usercontrol)
        {
            return usercontrol == m_wizardController.CurrentControl;
        }

        private void HighlightStep()
        {
            // The step that is being shown changes the format, so the user knows where it is in the sequence of the Wizard.
            foreach (Label label in flowLayoutPanelStepsList.Controls)
            {
                // Clean the format of the labels. 
                label.Font = new Font(label.Font.Name, 9, FontStyle.Regular);

                // Each navigator control is cast to Label, so only labels may go into
                // flowLayoutPanelStepsList. The current step's label is found by Title and drawn
                // at 10 point bold, and all others at 9 point regular.
                if (m_wizardController.CurrentControl != null &&   
                    label.Text.Equals(m_wizardController.CurrentControl.Title))
                {
                    label.Font = new Font(label.Font.Name, 10, FontStyle.Bold);
                }

                if (m_wizardController.CurrentControl != null &&
                    m_wizardController.CurrentControl.SkipStep &&
                    label.Text.Equals(m_wizardController.CurrentControl.Title))
                {
                    // The label of a skipped current step is hidden, and every other label is
                    // shown again.
                    label.Visible = false; 
                }
                else
                {
                    label.Visible = true;
                }
            }
        }

        #endregion

        #region IFormWizard Members

        public bool NextEnabled 
        { 
            get
            {
                return buttonNext.Enabled;
            }
            set
            {
                buttonNext.Enabled = value;
            }
        }

        public bool BackEnabled
        {
            get
            {
                return buttonPrevious.Enabled;
            }
            set
            {
                buttonPrevious.Enabled = value;
            }
        }

        public bool CancelEnabled
        {
            get
            {
                return buttonCancel.Enabled;
            }
            set
            {
                buttonCancel.Enabled = value;
            }
        }

        /// <summary>
        /// Set true on load. FormWizard_FormClosing blocks closing while it is false.
        /// </summary>
        public bool CanClose { get; set; }

        public string NextButtonText
        {
            get
            {
                return buttonNext.Text;
            }
            set
            {
                buttonNext.Text = value;
            }
        }

        /// <summary>
        /// Get Step that matches Type T passed as parameter.
        /// </summary>
        /// <typeparam name="T">Type of the step to look for.</typeparam>
        /// <returns>WizardUserControl that is instance of T</returns>
        public WizardUserControl GetStepOfType<T>()
        {
            // Only controls still in panelSteps are searched. The result is null when none matches
            // or when the match is not a WizardUserControl.
            IEnumerable<T> list = panelSteps.Controls.OfType<T>();
            T result = default(T);
            if (list != null && list.Count() > 0)
            {
                result = list.FirstOrDefault();
            }

            return result as WizardUserControl;
        }

        #endregion
    }
}

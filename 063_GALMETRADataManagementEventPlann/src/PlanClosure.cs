/*
 * Wizard step that shows an event plan's details in read-only boxes and lets the user pick the
 * plan file to close. A PlanClosurePresenter, created on load and disposed with the control, does
 * the browsing, loading and validation. This control only forwards wizard calls to it. It exposes
 * the fields through IPlanClosure properties that read and write the controls directly.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EventPlanningModule.Properties;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public partial class PlanClosure : WizardUserControl, IPlanClosure
    {
        /// <summary>
        /// Null until OnLoad runs, so UpdateView, PerformValidation and the browse handler rely on
        /// the load having happened first.
        /// </summary>
        private PlanClosurePresenter _presenter = null;
    
        public PlanClosure()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called after the controls are created.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The view is assigned before OnViewReady so the presenter can reach the controls
                // during that call. If any step here throws, the error is logged and shown and
                // base.OnLoad is skipped, so Load event handlers do not run.
                _presenter = new PlanClosurePresenter();
                _presenter.View = this;
                _presenter.OnViewReady();
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        /// <summary>
        /// class PlanClosure overrides title, to return the step's heading on the wizard.
        /// </summary>
        public override string Title { get { return labelSteps.Text; } }

        /// <summary>
        /// the WizardForm updates the view by calling this on all the wizardview classes
        /// </summary>
        public override void UpdateView()
        {
            // Unlike the confirm step, nothing here catches a missing "EventPlan" key. A value that
            // is not an EventPlanModel becomes null.
            _presenter.EventPlanModel = this.Parameters["EventPlan"] as EventPlanModel;
            // Focus moves to the read-only name box each time the wizard refreshes this step.
            textBoxName.Focus();
            base.UpdateView();
        }

        #region presenter methods

        /// <summary>
        /// Validate action for the step.
        /// </summary>
        public override bool PerformValidation()
        {
            // The wizard asks this before moving on, and the result comes entirely from the
            // presenter.
            return _presenter.PerformValidation();
        }

        #endregion

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.BrowseEventPlanFileAndLoadIt();
            }
            catch (Exception ex)
            {
                // Any failure while browsing for or loading the file is reported with the
                // invalid-file message alongside the exception.
                Common.Messaging.LogAndShowErrorMessage(ex, Resources.InvalidFileSelected);
            }
        }

        #region IPlanClosure Members

        public string PlanName
        {
            get { return this.textBoxName.Text; }
            set { this.textBoxName.Text = value; }
        }

        public DateTime StartDate
        {
            get { return dateTimePickerStartDate.Value; }
            // DateTimePicker throws ArgumentOutOfRangeException when the value lies outside its
            // MinDate to MaxDate range.
            set { dateTimePickerStartDate.Value = value; }
        }

        public DateTime EndDate
        {
            get { return dateTimePickerEndDate.Value; }
            set { dateTimePickerEndDate.Value = value; }
        }

        public string FieldTechnician
        {
            get { return textBoxFieldTech.Text; }
            set { textBoxFieldTech.Text = value; }
        }

        public string PrimaryLab
        {
            get { return textBoxPrimaryLab.Text; }
            set { textBoxPrimaryLab.Text = value; }
        }

        public string PlanApprover
        {
            get { return textBoxPlanApprover.Text; }
            set { this.textBoxPlanApprover.Text = value; }
        }

        public string Comments
        {
            get { return this.textBoxComments.Text; }
            set { this.textBoxComments.Text = value; }
        }

        /// <summary>
        /// True shows the red already-closed warning. The flag is the label's visibility, so
        /// anything that hides the label also clears it.
        /// </summary>
        public bool IsPlanClosed
        {
            get { return labelPlanAlreadyClosed.Visible; }
            set { labelPlanAlreadyClosed.Visible = value; }
        }

        #endregion
    }
}

/*
 * Wizard step where the user ticks an acknowledgement, enters who closed the plan and adds
 * comments. Like the closure step, it hands work to a presenter created in OnLoad. UpdateView
 * passes the presenter the EventPlan parameter, PerformValidation asks it to validate, StartAction
 * runs its action and the reschedule button asks it to reschedule.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public partial class PlanClosureConfirm : WizardUserControl, IPlanClosureConfirm
    {
        /// <summary>
        /// Set in OnLoad; every wizard override and the click handler below assume it is not null.
        /// </summary>
        private PlanClosureConfirmPresenter _presenter = null;
    
        public PlanClosureConfirm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called after the controls are created.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // There is no try/catch here, so an exception from the presenter's setup propagates
            // out of OnLoad and base.OnLoad is not reached.
            _presenter = new PlanClosureConfirmPresenter();
            _presenter.View = this;
            _presenter.OnViewReady();
            base.OnLoad(e);            
        }

        #region IPlanClosureConfirm Members

        public string AcknowledgedBy
        {
            get { return this.textBoxPlanClosedBy.Text; }
            set { this.textBoxPlanClosedBy.Text = value; }
        }

        public bool Acknowledged
        {
            get { return this.checkBoxAcknowledgement.Checked; }
            set { this.checkBoxAcknowledgement.Checked = value; }
        }

        public string Comments
        {
            get { return this.textBoxComments.Text; }
            set { this.textBoxComments.Text = value; }
        }

        /// <summary>
        /// The value is the reschedule button's enabled state, so setting it true lets the user
        /// start rescheduling.
        /// </summary>
        public bool MissedStations
        {
            get { return buttonRescheduleSample.Enabled; }
            set { buttonRescheduleSample.Enabled = value; }
        }

        #endregion

        public override string Title { get { return labelSteps.Text; } }

        public override bool PerformValidation()
        {
            return _presenter.PerformValidation();
        }

        public override void UpdateView()
        {
            try
            {
                // A missing "EventPlan" key throws and is shown as an error, while a value of
                // another type becomes null.
                _presenter.EventPlanModel = this.Parameters["EventPlan"] as EventPlanModel;
                // The model is handed over first so the presenter refreshes from the plan
                // currently held in the wizard parameters.
                _presenter.UpdateView();
                base.UpdateView();
            }
            catch(Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override void StartAction()
        {
            // FinishAction(true) is reached only after PerformAction returns; an exception from it
            // propagates and the action is never finished.
            _presenter.PerformAction();
            FinishAction(true);
        }

        private void buttonReschedule_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.Reschedule();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

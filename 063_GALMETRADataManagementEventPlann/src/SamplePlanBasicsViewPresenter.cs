/*
 * Presents the basic fields of an event plan. It fills the view from an EventPlanModel, writes
 * edits back into that model, and validates them. When the view becomes ready it starts a new plan
 * whose name comes from EventPlanServices. A plan can also be picked in a dialog and loaded from
 * the data store; a closed plan is either reopened or turned into a renamed copy.
 * PerformValidation only reports problems to the user and leaves the model unchanged.
 */
using System;
using System.Text;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.DataManagement.EventPlanningModule.Properties;
using GALMETRA.DataManagement.EventPlanningModule.Services;
using GALMETRA.DataManagement.EventPlanningModule.Views;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class SamplePlanBasicsViewPresenter :Presenter<ISamplePlanBasicsView>
    {
        private EventPlanModel m_eventPlanModel;


        public EventPlanModel EventPlanModel
        {
            get { return m_eventPlanModel; }
            set { m_eventPlanModel = value; }
        }

        public override void OnViewReady()
        {
            // Runs before base.OnViewReady, so the view already shows the new plan. EventPlanModel
            // must be assigned beforehand, or InitializeProperties is called on null.
            AddNewPlan();
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        public void AddNewPlan()
        {
            string planName = EventPlanServices.Instance.GetValidEventPlanName();
            this.EventPlanModel.InitializeProperties(planName);
            PopulateView();
        }

        public void BrowseEventPlanFileAndLoadIt()
        {
            using (EventPlanPickerForm picker = new EventPlanPickerForm())
            {
                if (picker.ShowDialog() != DialogResult.OK)
                    return;

                EventPlanModel eventPlanModelFromDB = new EventPlanModel();
                // The picked plan is loaded into a fresh model. The current model is replaced only
                // after the closed-plan check allows it.
                DataAccess.GetEventPlan(picker.ID, ref eventPlanModelFromDB);
                if (eventPlanModelFromDB.Closed == true)
                {
                    // Yes reopens the plan in place, and No reopens it as a new copy. Cancel, or
                    // any other answer, returns and leaves the current plan as it was.
                    var result = Messaging.ShowYesNoCancelMessage(Resources.CannotEditClosedPlan, false);
                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        eventPlanModelFromDB.Closed = false;
                    }
                    else if (result == System.Windows.Forms.DialogResult.No)
                    {
                        eventPlanModelFromDB.Closed = false;
                        //for SaveAS purpose
                        eventPlanModelFromDB.ID = -1;
                        // The copy's name is built from the original name plus "-copy", so a plan
                        // called "Spring" is renamed from "Spring-copy".
                        eventPlanModelFromDB.EventPlanName = EventPlanServices.Instance.GetValidEventPlanName(eventPlanModelFromDB.EventPlanName + "-copy");
                    }

                    else
                        return;

                }
                // Only the field is swapped, so the previously held model object is no longer
                // referenced by this presenter.
                m_eventPlanModel = eventPlanModelFromDB;                    
                PopulateView();
            }
        }

        /// <summary>
        /// if returns false then we have an error
        /// </summary>
        public bool PerformValidation()
        {           
            string message;

            // Date order is checked only when the mandatory fields pass. The duplicate-name check
            // below always runs, so its text may be appended to the mandatory-field message.
            bool isValid = ValidateMandatoryFields(out message);
            if (isValid)
            {
                // Only calendar dates are compared, so a start later in the day than the end on
                // the same date still passes.
                if (this.View.StartTime.Date > this.View.EndTime.Date)
                {
                    isValid = false;
                    if (string.IsNullOrWhiteSpace(message))
                        message = Resources.StartDateBiggerThanEndDate;
                    else
                    {
                        message = message + Environment.NewLine + Resources.StartDateBiggerThanEndDate;
                    }
                }
            }
            // The plan's own ID is passed with the name, for example -1 for a copy made from a
            // closed plan.
            if (EventPlanServices.Instance.EventPlanNameAlreadyExists(this.View.SamplePlanName, this.EventPlanModel.ID))
            {
                isValid = false;
                if (string.IsNullOrWhiteSpace(message))
                    message = Resources.PlanNameAlreadyExists;
                else
                {
                    message = message + Environment.NewLine + Resources.PlanNameAlreadyExists;
                }
            }
            // All collected problems appear in one message, each on its own line.
            if (!isValid)
            {
                Messaging.ShowInformationMessage(message);
            }

            return isValid;
        }

        /// <summary>
        /// Copies the view's fields into the model without any validation.
        /// </summary>
        public void UpdatedEventPlan()
        {
            this.EventPlanModel.EventPlanName = View.SamplePlanName;
            this.EventPlanModel.StartDate = View.StartTime;
            this.EventPlanModel.EndDate = View.EndTime;
            this.EventPlanModel.PrimaryLab = View.Lab;
            this.EventPlanModel.FieldTechnician = View.FieldTechnician;
            this.EventPlanModel.PlanApprover = View.Aprover;
            this.EventPlanModel.Comments = View.Comments;
        }

        /// <summary>
        /// Mirrors UpdatedEventPlan: the same seven fields flow from the model to the view.
        /// </summary>
        private void PopulateView()
        {
            this.View.SamplePlanName= this.EventPlanModel.EventPlanName;
            this.View.StartTime=this.EventPlanModel.StartDate;
            this.View.EndTime=this.EventPlanModel.EndDate;
            this.View.Lab=this.EventPlanModel.PrimaryLab;
            this.View.FieldTechnician = this.EventPlanModel.FieldTechnician;
            this.View.Aprover = this.EventPlanModel.PlanApprover;
            this.View.Comments = this.EventPlanModel.Comments;
        }

        private bool ValidateMandatoryFields(out string errorMessage)
        {
            StringBuilder sb = new StringBuilder();
            errorMessage = "";
            // The plan name is the only field checked here. An empty name adds the name's label to
            // the list.
            if (string.IsNullOrEmpty(this.View.SamplePlanName))
            {
                sb.AppendLine(Resources.SamplePlanName);
            }

            var start = this.View.StartTime;
            var end = this.View.EndTime;

            if (sb.Length > 0)
            {
                sb.AppendLine();
                sb.AppendLine(Resources.msgErrFilloutMandatoryFields);
                // The heading is put in front after the list is built. The message then reads:
                // heading, blank lines, missing field labels, a blank line, then the instruction.
                sb.Insert(0, Resources.msgErrTheseAreMandatoryFields + " \n \n");
                errorMessage = sb.ToString();
            }

            // Returns true only when nothing was missing, and errorMessage then stays empty.
            return !(sb.Length > 0);
        }
    }
}

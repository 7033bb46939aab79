/*
 * Lets the user pick an event plan and shows its details before the plan is closed.
 * BrowseEventPlanFileAndLoadIt opens a picker, loads the chosen plan into the backing field and
 * copies its fields to the view. PerformValidation blocks moving on until a plan has been loaded
 * this way. Assigning EventPlanModel through the property does not count as loading.
 */
using System;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.Common;
using System.Windows.Forms;
using GALMETRA.DataManagement.EventPlanningModule.Properties;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.EventPlanningModule.Views;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class PlanClosurePresenter : Presenter<IPlanClosure>
    {
        #region Properties
        /// <summary>
        /// Backing field kept separate so it can be passed by reference to GetEventPlan.
        /// </summary>
        private EventPlanModel m_eventPlanModel;

        /// <summary>
        /// Set only after a successful pick and never cleared in this class.
        /// </summary>
        private bool isPlanLoaded;
        /// <summary>
        /// Gets or sets Event Plan Model to be populated with given data.
        /// </summary>
        /// <value>
        /// The Event Plan Model.
        /// </value>
        public EventPlanModel EventPlanModel
        {
            get { return m_eventPlanModel; }
            set { m_eventPlanModel = value; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes the view.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        /// <summary>
        /// Called when [close view].
        /// </summary>
        public override void OnCloseView()
        {
            CloseView();
        }

        /// <summary>
        /// Performs the validation.
        /// </summary>
        public Boolean PerformValidation()
        {
            if (!isPlanLoaded)
            {
                Messaging.ShowWarningMessage(Resources.SelectEventPlanBeforeToProceed);
                return false;
            }
            return true;
        }

        public void BrowseEventPlanFileAndLoadIt()
        {
            using(EventPlanPickerForm fc=new EventPlanPickerForm())
            { 
                // If the picker is cancelled, the previously loaded model, the flag and the view
                // all stay as they were.
                if (fc.ShowDialog() == DialogResult.OK)
                {
                    // Passed by ref, so the loader may replace the model object itself; the view
                    // fields below are read from the result.
                    DataAccess.GetEventPlan(fc.ID, ref m_eventPlanModel);
                    isPlanLoaded = true;
                    View.PlanName = EventPlanModel.EventPlanName;
                    View.StartDate = EventPlanModel.StartDate;
                    View.EndDate = EventPlanModel.EndDate;
                    View.FieldTechnician = EventPlanModel.FieldTechnician;
                    View.PlanApprover = EventPlanModel.PlanApprover;
                    View.PrimaryLab = EventPlanModel.PrimaryLab;
                    View.Comments = EventPlanModel.Comments;
                    // Shows whether the selected plan is already closed.
                    View.IsPlanClosed =EventPlanModel.Closed;
                }
            }
        }

        #endregion
    }

}

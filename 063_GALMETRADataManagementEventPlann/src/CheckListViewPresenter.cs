/*
 * Holds an event plan model for a checklist view and, when asked, copies the view's checklist
 * items into that plan.
 */
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class CheckListViewPresenter : Presenter<ICheckListView>
    {
        public EventPlanModel EventPlan { get; set; }

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        public void UpdateEventPlan()
        {
            // EventPlan must be assigned before this is called.
            this.EventPlan.Checklist = this.View.ChecklistItems;
        }
    }
}

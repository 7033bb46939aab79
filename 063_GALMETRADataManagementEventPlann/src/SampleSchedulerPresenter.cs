/*
 * Binds a scheduler view to a list of event schedules, taken from the attached event plan when one
 * is set and from the data store otherwise. When no plan is set, insert, update and delete go to
 * the data store. With a plan, only delete has an effect, and it acts on the plan's own schedule
 * list. OnViewReady fills the list before showing the user columns.
 */
using System.Collections.Generic;
using System.ComponentModel;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.EventPlanningModule.Data;
namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class SampleSchedulerPresenter : Presenter<ISampleScheduler>
    {
        public EventPlanModel EventPlan { get; set; }

        public override void OnViewReady()
        {
            base.OnViewReady();
            RefreshListOfSchedules();

            View.ShowUserColumns();
        }

        public void RefreshListOfSchedules()
        {
            // The plan's schedules come before the full stored list, so an attached plan limits
            // the view to its own schedules.
            if (EventPlan != null) View.Schedules =
                new BindingList<EventSchedule>(EventPlan.Schedules);
            else
                View.Schedules = new BindingList<EventSchedule>(DataAccess.GetAllSchedules());
        }


        public override void OnCloseView()
        {
            base.CloseView();
        }

        public void InsertEventSchedule(ref EventSchedule eventSchedule)
        {
            // A null schedule is ignored, so callers need no check of their own.
            if (eventSchedule == null)
                return;
            
            if (EventPlan == null)
                DataAccess.InsertEventSchedule(ref eventSchedule);
        }

        public void UpdateSchedule(ref EventSchedule eventSchedule)
        {
            if (eventSchedule == null)
                return;

            if (EventPlan == null)
                DataAccess.UpdateSchedule(ref eventSchedule);
        }

        public void DeleteEventSchedule(EventSchedule eventSchedule)
        {
            if (eventSchedule==null)
                return;

            // Stored schedules are deleted by ID, while plan schedules are removed from the plan's
            // list without touching the store.
            if (EventPlan == null)
                DataAccess.DeleteSchedule(eventSchedule.ID);
            else
                EventPlan.Schedules.Remove(eventSchedule);
        }
    }
}

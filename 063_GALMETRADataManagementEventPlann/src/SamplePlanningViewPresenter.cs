/*
 * Shows all event schedules while a project is open, and disables and clears the view when the
 * project closes. m_eventSchedules is filled from storage whenever schedules are reloaded or
 * stations are looked up. Both project events catch their own errors.
 */
using System;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.Common;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.EventPlanningModule.Views;
using System.Windows.Forms;
using GALMETRA.DataManagement.EventPlanningModule.Properties;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    /// <summary>
    /// Sample Planning View Presenter class
    /// </summary>
    public class SamplePlanningViewPresenter: Presenter<ISamplePlanningView>
    {
        /// <summary>
        /// Copy of the schedules from the last storage query; nothing else in this class reads it
        /// back.
        /// </summary>
        List<EventSchedule> m_eventSchedules;

        public override void OnViewReady()
        {
            base.OnViewReady();
            // View enablement follows the project state, and schedules load only if a project is
            // open.
            View.Enabled = CoreServices.Project.ProjectIsOpened;
            if (CoreServices.Project.ProjectIsOpened)
            {
                ReloadSchedules();
            }
            
        }

        /// <summary>
        /// Called when [close view].
        /// </summary>
        public override void OnCloseView()
        {
            CloseView();
        }

        public void ReloadSchedules()
        {
            // Pulls every schedule fresh from storage and then hands the new list to the view.
            m_eventSchedules = DataAccess.GetAllSchedules().ToList();
            View.LoadProjectInformation(m_eventSchedules);
        }

        public List<IStation> GetEventStations(Int32 eventID)
        {
            // Queries storage again instead of using the cached list. This also overwrites the
            // cache without refreshing the view.
            m_eventSchedules = DataAccess.GetAllSchedules().ToList();

            // Returns null when no schedule has the ID, e.g. asking for 7 when only 3 and 5 exist;
            // with duplicate IDs the first match wins.
            return m_eventSchedules.Where(oo => oo.ID == eventID).FirstOrDefault()?.Stations;
        }
        protected override void OnProjectOpening()
        {
            // Failures while enabling or reloading are logged and shown rather than passed to the
            // caller.
            try
            {
                View.Enabled = true;
                ReloadSchedules();

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectClosed()
        {
            try
            {
                // Disabled before clearing so the form cannot be used while it is emptied.
                View.Enabled = false;
                View.ClearForm();

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

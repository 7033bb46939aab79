/*
 * Service contract for event plans: printing a plan report, exporting an appointment to a calendar
 * with either a station list or a whole plan, describing an appointment, checking a plan name
 * against a plan ID, and producing valid plan names.
 */
using Infragistics.Win.UltraWinSchedule;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.EventPlanningModule.Services
{
    public interface IEventPlanServices
    {
        bool PrintReport(EventPlanModel eventPlan);

        void ExportToCalendar(Appointment appointment, IList<IStation> stations);

        void ExportToCalendar(Appointment appointment, EventPlanModel eventPlan);

        string GetAppointmentDescription(Appointment appointment, EventPlanModel eventPlan);

        bool EventPlanNameAlreadyExists(string eventPlanName, int eventPlanId);

        string GetValidEventPlanName();

        string GetValidEventPlanName(string baseName);
    }
}

/*
 * View contract exposing selected stations, a bindable schedule list, the selected schedule, and a
 * call that shows user columns.
 */
using System.Collections.Generic;
using System.ComponentModel;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public interface ISampleScheduler
    {
        List<IStation> SelectedStations { get; set; }
        BindingList<EventSchedule> Schedules { get; set; }
        EventSchedule SelectedSchedule { get; set; }
        void ShowUserColumns();
    }
}

/*
 * Declares two view contracts. One loads a list of schedules, clears its form and can be disabled
 * through a write-only property. The other fills a grid with due stations and exposes the selected
 * stations.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public interface ISamplePlanningView
    {
        void LoadProjectInformation(List<EventSchedule> schedules);

        void ClearForm();

        bool Enabled { set; }
    }

    public interface ISampleScheduleDueQuery
    {
        void PopulateGrid(BindingList<StationOnDue> table);

        BindingList<GALMETRA.DataManagement.Core.IStation> SelectedStations { get; set; }
    }
}

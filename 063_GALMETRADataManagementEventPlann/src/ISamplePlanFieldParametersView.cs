/*
 * View contract pairing a bindable station list and its selected index with the selected parameter
 * group and a bindable list of chosen groups.
 */
using System.ComponentModel;
using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public interface ISamplePlanFieldParametersView
    {
        ParameterGroup SelectedParameterGroup { get; }
        BindingList<EventPlanStation> Stations { get; set; }
        int StationSelectedIndex { get; }
        BindingList<ParameterGroup> SelectedParametersCollection { get; set; }
    }
}

/*
 * View contract for choosing parameters per station. It exposes the available groups, the chosen
 * groups, the bindable station list and its selection, a bindable parameter list, and a method
 * that takes an array of parameter strings.
 */
using System.Collections.Generic;
using System.ComponentModel;
using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public interface ISamplePlanParametersView
    {
        ParameterGroup SelectedParameterGroup { get; }
        List<ParameterGroup> ParameterGroupCollection { get; set; }
        BindingList<EventPlanStation> Stations { get; set; }
        int StationSelectedIndex { get; }
        BindingList<ParameterGroup> SelectedParametersCollection { get; set; }
        BindingList<IParameter> ParameterCollection { get; set; }
        void PopulateAllParameters(string[] parameters);
    }
}

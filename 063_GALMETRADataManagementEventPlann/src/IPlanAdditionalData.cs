/*
 * View contract for a grid bound to a DataSet, with a bindable station list and selected index.
 */
using System.ComponentModel;
using System.Data;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public interface IPlanAdditionalData
    {
        void SetGridDataSource(DataSet dataSet, string ignoredDummyColumn);
        DataSet GetGridDataSource();
        BindingList<EventPlanStation> Stations { get; set; }
        int StationSelectedIndex { get; }
    }
}

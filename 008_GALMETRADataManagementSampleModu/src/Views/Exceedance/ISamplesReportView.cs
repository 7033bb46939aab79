/*
 * Contract for the report results view: a table setter, parameter group and standards lists, a
 * title, control toggling and a liveness check.
 */
using System.Data;

namespace GALMETRA.DataManagement.SampleModule.Views.Exceedance
{
    public interface ISamplesReportView
    {
        bool IsAlive { get; }
        void SetData(DataTable results);
        void Clear();
        void EnableDisableControls(bool enabled);
        void PopulateParameterGroupsList();
        void PopulateStandardsList();
        void UpdateViewTitle(string reportName);
    }
}

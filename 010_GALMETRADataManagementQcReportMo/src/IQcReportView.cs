/*
 * Declares the report window's contract: run and parameter-mapping requests, the chosen sample,
 * preview display and enabling of configuration.
 */
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.QcReportModule
{
    public interface IQcReportView
    {
        event System.EventHandler RunRequested;

        event System.EventHandler MapParametersRequested;

        ISample SelectedSample { get; }

        void ShowPreview(QcReportModel model);

        void SetConfigureEnabled(bool enabled);
    }
}

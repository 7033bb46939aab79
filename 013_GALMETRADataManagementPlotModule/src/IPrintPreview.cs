/*
 * Preview contract: UpdatePreview redraws from a report Layout, while both print methods export
 * according to an ExportSettings.
 */
using GALMETRA.DataManagement.Core.Reporting;

namespace GALMETRA.DataManagement.PlotModule {
    public interface IPrintPreview {
        void UpdatePreview(Layout layout);
        void PrintToImage(ExportSettings settings);
        void PrintToPPT(ExportSettings settings);
    }
}

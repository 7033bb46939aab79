/*
 * Closable view that adds a plot of a requested type, returns it, and refreshes plots.
 */
using GALMETRA.DataManagement.PlotModule.Data;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.PlotModule
{
    public interface IPlotView: ICanCloseView
    {
        void Close();

        IPlot AddPlot(PlotType plotType);

        void RefreshPlots();

    }
}

/*
 * Slice label choices: none, series, value or percentage; None is the default.
 */
using GALMETRA.DataManagement.PlotModule;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public enum SliceLabel
    {
        None,
        Series,
        Value,
        Percentage
    }

}

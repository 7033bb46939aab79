/*
 * Names the styles an axis can take, from generic and unitless through forced-range and hidden, to
 * styles named after plot kinds such as Piper.
 */
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.PlotModule.Plots;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public enum AxisStyle
    {
        Generic,
        Unitless,
        Discontinuous,
        UnitlessDiscontinuous,
        Pie,
        Radial,
        Stiff,
        ForcedRange,
        Piper,
        Detection,
        CIndex,
        SIndex,
        Hidden,
        Schoeller,
        Aggregate,
        Parameter,
        Label
    }
}

/*
 * Kinds of axis values, with Unknown as the default zero value.
 */
namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public enum AxisType
    {
        Unknown,
        Numeric,
        String,
        Date
    }
}

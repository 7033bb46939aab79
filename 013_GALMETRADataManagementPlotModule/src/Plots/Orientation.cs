/*
 * Direction choices, with Other for anything neither horizontal nor vertical.
 */
namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public enum Orientation
    {
        Horizontal,
        Vertical,
        Other
    }
}

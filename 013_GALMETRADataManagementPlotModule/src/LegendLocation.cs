/*
 * Legend placement choices: four edge positions, or a floating position.
 */
namespace GALMETRA.DataManagement.PlotModule
{
    public enum LegendLocation
    {
        Left,
        Right,
        Top,
        Bottom,
        Floating
    }
}

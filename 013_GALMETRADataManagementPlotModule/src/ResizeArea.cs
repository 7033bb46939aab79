/*
 * Four corners, the center, and None, which is the default value.
 */
namespace GALMETRA.DataManagement.PlotModule
{
    public enum ResizeArea
    {
        None,
        TopLeft,
        TopRight,
        Center,
        BottomLeft,
        BottomRight
    }
}

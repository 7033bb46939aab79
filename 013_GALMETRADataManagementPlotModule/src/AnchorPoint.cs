/*
 * Names five reference positions, the four corners and the center, used for legend and line-label
 * anchors.
 */
namespace GALMETRA.DataManagement.PlotModule
{
    public enum AnchorPoint
    {
        TopLeft,

        TopRight,

        BottomLeft,

        BottomRight,

        Center
    }
}

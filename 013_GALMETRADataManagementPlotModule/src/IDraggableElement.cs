/*
 * Element that can be highlighted, has settable bounds, and moves to a point.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.PlotModule
{
    public interface IDraggableElement
    {
   
        bool Highlighted { get; set; }
        RectangleF Bounds { get; set; }

        void MoveTo(PointF location);
    }
}

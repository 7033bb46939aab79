using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// The panel hands its columns the mouse event shifted by the scroll position; the columns take
    /// the point, and the drawing code places whole-pixel rectangles.
    /// </summary>
    public static class BHLPColumnMouseExtensions
    {
        public static bool MouseMove(this IBHLPColumn column, MouseEventArgs e) => column.MouseMove(e.Location);

        public static bool MouseDown(this IBHLPColumn column, MouseEventArgs e) => column.MouseDown(e.Location);

        public static bool MouseUp(this IBHLPColumn column, MouseEventArgs e) => column.MouseUp(e.Location);

        public static Point ToPoint(this PointF point) => Point.Truncate(point);
    }
}

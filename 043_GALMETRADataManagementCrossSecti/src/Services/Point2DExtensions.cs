/*
 * Converts a Point2D to a single-precision PointF for System.Drawing, keeping X and Y.
 */
using System.Drawing;
using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.DataManagement.CrossSectionViewer.Services
{
    public static class Point2DExtensions
    {
        public static PointF ToPointF(this Point2D point)
        {
            return new PointF(System.Convert.ToSingle(point.X), System.Convert.ToSingle(point.Y));
        }
    }
}

/*
 * A line on a cross section through a list of 3D points. It has visibility, color, thickness and
 * dash style, plus an optional text label with its own font and color.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    public interface ILayerLine
    {
        List<Point3D> Points { get; }

        bool Visible { get; set; }

        Color Color { get; set; }

        float Thickness { get; set; }

        /// <summary>
        /// The DashStyle of the line drawn for the intersection.
        /// </summary>
        DashStyle Style { get; set; }

        string Label { get; set; }
        bool ShowLabel { get; set; }
        Font LabelFont { get; set; }
        Color LabelColor { get; set; }
    }
}

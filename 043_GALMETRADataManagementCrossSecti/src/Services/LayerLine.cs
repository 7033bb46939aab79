/*
 * Holds the drawing and label options of one layer line plus its 3D points, with categories and
 * display names for editing in a PropertyGrid. Defaults are a visible dark green line of thickness
 * 2 and a black, bold, 10-point Arial label.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.DataManagement.CrossSectionViewer.Services
{
    public class LayerLine : ILayerLine
    {
        [Category("General"), DisplayName("Show")]
        public bool Visible { get; set; } = true;

        [Category("Line")]
        public Color Color { get; set; } = Color.DarkGreen;

        [Category("Line")]
        public float Thickness { get; set; } = 2;

        [Category("Line")]
        public DashStyle Style
        {
            get;
            set;
        }

        [Category("Label")]
        public string Label
        {
            get;
            set;
        }

        [Category("Label"), DisplayName("Show")]
        public bool ShowLabel
        {
            get;
            set;
        }

        [Category("Label"), DisplayName("Color")]
        public Color LabelColor { get; set; } = Color.Black;

        [Category("Label"), DisplayName("Font")]
        public Font LabelFont { get; set; } = new Font("Arial", 10, FontStyle.Bold);

        /// <summary>
        /// Hidden from the grid; only this class can replace the list, though callers can change
        /// its contents.
        /// </summary>
        [Browsable(false)]
        public List<Point3D> Points { get; private set; } = new List<Point3D>();
    }
}

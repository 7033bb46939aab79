using GALMETRA.DataManagement.Core.CrossSections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    #region Edge

    /// <summary>
    /// Edges between nodes in an interpretation.
    /// </summary>
    public class Edge : IEdge
    {
        #region Properties

        /// <summary>
        /// Get or set the starting node.
        /// </summary>
        [Browsable(false)]
        public INode N1 { get; set; }
        
        /// <summary>
        /// Get or set the ending node.
        /// </summary>
        [Browsable(false)]
        public INode N2 { get; set; }

        /// <summary>
        /// Dash style of the pen used to draw the edge as a line on the cross section. Can be changed in the properties window.
        /// </summary>
        [Category("Line"),
         DisplayName("Style")]
        public DashStyle LineStyle { get; set; }

        /// <summary>
        /// Setting the thickness clamps it: negative values become 0.1 and values above 20 become
        /// 20. Zero is kept as is.
        /// </summary>
        private float m_thickness = 1.0f;
        /// <summary>
        /// Thickness of the pen used to draw the edge as a line on the cross section in pixels. Can be changed in the properties window.
        /// </summary>
        [Category("Line"),
         DisplayName("Thickness")]
        public float Thickness
        {
            get => m_thickness;
            set
            {
                m_thickness = value;
                if (m_thickness < 0)
                    m_thickness = 0.1f;
                if (m_thickness > 20)
                    m_thickness = 20;
            }
        }

        /// <summary>
        /// Color of the pen used to draw the edge as a line on the cross section. Can be changed in the properties window.
        /// </summary>
        [Category("Line"),
         DisplayName("Color")]
        public Color Color { get; set; } = Color.DarkGray;

        #endregion Properties

        #region Overrides

        /// <summary>
        /// Returns a string representation of the edge.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Throws if either end node is null.
            return string.Format("({0}, {1}), ({2}, {3})", N1.X, N1.Y, N2.X, N2.Y);
        }
        #endregion Overrides
    }
    #endregion Edge
}

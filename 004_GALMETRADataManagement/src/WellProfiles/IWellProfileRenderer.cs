using System.Drawing;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Interface for well profile renderers.
    /// </summary>
    public interface IWellProfileRenderer
    {
        /// <summary>
        /// Draws a well profile diagram in Graphics g.
        /// </summary>
        /// <param name="g">Reference of instance of Graphics.</param>
        /// <param name="area">Rectangular area to draw on.</param>
        /// <param name="design">The borehole design to draw with.</param>
        /// <param name="station">instance of Station to draw.</param>
        void Draw(Graphics g, RectangleF area, IBHLPDesign design, IStation station);
    }
}

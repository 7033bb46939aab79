using System.Drawing;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// Draws one report section into a given layout area.
    /// </summary>
    public interface IQcSectionRenderer
    {
        /// <summary>
        /// Draw into the given area.
        /// </summary>
        void Draw(Graphics g, RectangleF area);
    }
}

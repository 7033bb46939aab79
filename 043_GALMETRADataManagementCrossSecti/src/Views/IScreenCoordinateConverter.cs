using System.Drawing;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Translates between screen pixels and cross-section (domain) coordinates.
    /// </summary>
    public interface IScreenCoordinateConverter
    {
        PointF ScreenToDomain(int x, int y);
        Point DomainToScreen(float x, float y);
    }
}

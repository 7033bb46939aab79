using System.Drawing;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// A view that zooms to a box given in screen coordinates.
    /// </summary>
    public interface IZoomable
    {
        void ZoomTo(RectangleF screenArea);
    }
}

/*
 * Report element that draws into a rectangle and exposes an underlying object.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IReportComponent
    {
        void Draw(Graphics g, RectangleF area);
        object GetElement();
    }
}

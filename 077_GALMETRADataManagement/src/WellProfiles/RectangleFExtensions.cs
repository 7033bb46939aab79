/*
 * Insets a rectangle by equal padding on every side.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    using System.Drawing;

    public static class RectangleFExtensions
    {
        public static RectangleF GetPaddedRectangle(this RectangleF rectangle, float padding)
        {
            // Each dimension loses twice the padding: width 100 with padding 10 gives width 80.
            return new RectangleF(
                rectangle.Left + padding,
                rectangle.Top + padding,
                rectangle.Width - (2 * padding),
                rectangle.Height - (2 * padding));
        }
    }
}

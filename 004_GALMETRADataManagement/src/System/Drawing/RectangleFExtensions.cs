/*
 * Rectangle helpers that shrink a RectangleF by equal padding on all four sides and convert an
 * integer Rectangle to a RectangleF.
 */
namespace System.Drawing
{
  public static class RectangleFExtensions
  {
    #region Methods

    public static RectangleF GetPaddedRectangle( this RectangleF rectangle, float padding )
    {
      // For example, (0, 0, 100, 50) with padding 5 gives (5, 5, 90, 40).
      return new RectangleF(
        rectangle.Left + padding,
        rectangle.Top + padding,
        rectangle.Width - ( 2f * padding ),
        rectangle.Height - ( 2f * padding ) );
    }

    public static RectangleF ToRectangleF(this Rectangle rectangle)
    {
      return new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
    }

    #endregion
  }
}

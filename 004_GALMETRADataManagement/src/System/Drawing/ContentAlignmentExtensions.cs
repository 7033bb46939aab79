/*
 * Turns a ContentAlignment into a new StringFormat by splitting it into a vertical part
 * (LineAlignment) and a horizontal part (Alignment), each mapped to Near, Center or Far.
 */
using GALMETRA.DataManagement.Data;

namespace System.Drawing
{
  public static class ContentAlignmentExtensions
  {
    #region Methods

    public static StringFormat ToStringFormat(this ContentAlignment alignment )
    {
      StringFormat format = new StringFormat();

      // Top, Middle and Bottom decide the vertical alignment; for example, BottomRight sets
      // LineAlignment to Far.
      switch ( alignment )
      {
        case ContentAlignment.TopLeft:
        case ContentAlignment.TopCenter:
        case ContentAlignment.TopRight:
          format.LineAlignment = StringAlignment.Near;
          break;

        case ContentAlignment.MiddleLeft:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.MiddleRight:
          format.LineAlignment = StringAlignment.Center;
          break;

        case ContentAlignment.BottomLeft:
        case ContentAlignment.BottomCenter:
        case ContentAlignment.BottomRight:
          format.LineAlignment = StringAlignment.Far;
          break;
      }

      // Left, Center and Right decide the horizontal alignment, so BottomRight also gets Alignment
      // Far.
      switch ( alignment )
      {
        case ContentAlignment.TopLeft:
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.BottomLeft:
          format.Alignment = StringAlignment.Near;
          break;

        case ContentAlignment.TopCenter:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.BottomCenter:
          format.Alignment = StringAlignment.Center;
          break;

        case ContentAlignment.TopRight:
        case ContentAlignment.MiddleRight:
        case ContentAlignment.BottomRight:
          format.Alignment = StringAlignment.Far;
          break;
      }

      // The caller owns the returned StringFormat, which is disposable.
      return format;
    }

    #endregion
  }
}

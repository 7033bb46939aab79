/*
 * Draws text anchored at a point by one of nine ContentAlignment positions, optionally rotated,
 * and adds a RectangleF form of DrawRectangle. The DrawText overloads funnel into the full one,
 * with TopLeft and an angle of 0 as defaults. The full overload measures the text and computes the
 * offset from the anchor to where drawing starts. It then draws directly or through
 * DrawAngledText, which rotates the Graphics transform about that start point and undoes it.
 */
using System;
using System.Drawing;

namespace System.Drawing
{
  public static class GraphicsExtensions
  {
    public static void DrawAngledText(this Graphics g, string text, Font font, Brush brush, PointF point, float angle)
    {
      // Translate to the point we are directing to
      g.TranslateTransform(point.X, point.Y);

      // Rotate to the specified angle
      g.RotateTransform(angle);

      // Draw the text onto the Graphics object
      g.DrawString(text, font, brush, 0, 0);

      // Reset the Graphics object to it's original state before this method
      // was called, don't screw with my Graphic Context!!
      g.RotateTransform(-1 * angle);
      // The reverse order matters because transforms compose: untranslating before unrotating
      // would move along the rotated axes.
      g.TranslateTransform(-1 * point.X, -1 *point.Y);
    }

    public static void DrawText(this Graphics g, string text, Font font, Brush brush, float x, float y)
    {
      DrawText(g, text, font, brush, new PointF(x, y), ContentAlignment.TopLeft);
    }

    public static void DrawText(this Graphics g, string text, Font font, Brush brush, PointF point)
    {
      DrawText(g, text, font, brush, point, ContentAlignment.TopLeft);
    }

    public static void DrawText(this Graphics g, string text, Font font, Brush brush, float x, float y, ContentAlignment alignment)
    {
      DrawText(g, text, font, brush, new PointF(x, y), alignment, 0);
    }

    public static void DrawText(this Graphics g, string text, Font font, Brush brush, PointF point, ContentAlignment alignment)
    {
      DrawText(g, text, font, brush, point, alignment, 0);
    }

    public static void DrawText(this Graphics g, string text, Font font, Brush brush, PointF point, ContentAlignment alignment, float angle)
    {
      // Normalizes the angle into 0..360: -90 becomes 270 and 450 becomes 90.
      float a = ((angle % 360) + 360) % 360;
      SizeF bb = g.MeasureString(text, font);
      PointF delta = new PointF(0, 0);
      if (a != 0)
      {
        // Size of the rotated text's bounding box: text measuring 100 by 20 at 90 degrees gives a
        // box 20 wide and 100 high.
        var abbw = Math.Abs(bb.Width * (float)Math.Cos(angle * Math.PI / 180)) + Math.Abs(bb.Height * (float)Math.Sin(angle * Math.PI / 180));
        var abbh = Math.Abs(bb.Width * (float)Math.Sin(angle * Math.PI / 180)) + Math.Abs(bb.Height * (float)Math.Cos(angle * Math.PI / 180));
        // Each quadrant shifts the rotation origin so the rotated box's top-left corner lands on
        // the anchor. At 30 degrees the lower-left corner swings left by height × sin 30, so
        // 20-pixel-high text moves 10 to the right.
        if (a < 90)
        {
          delta.X = bb.Height * (float)Math.Sin(a * Math.PI / 180);
        }
        else if (a < 180)
        {
          delta.X = abbw;
          delta.Y = -1 * bb.Height * (float)Math.Cos(a * Math.PI / 180);
        }
        else if (a < 270)
        {
          delta.X = -1 * bb.Width * (float)Math.Cos(a * Math.PI / 180);
          delta.Y = abbh;
        }
        else
        {
          delta.Y = -1 * bb.Width * (float)Math.Sin(a * Math.PI / 180);
        }
        // The alignment step below then uses the rotated box instead of the measured one.
        bb = new SizeF(abbw, abbh);
      }

      // Offsets pull the anchor back by none, half or all of the box: MiddleCenter on 100 by 20
      // text shifts it by -50, -10.
      switch (alignment)
      {
        case ContentAlignment.BottomCenter:
          delta.X += -bb.Width / 2;
          delta.Y += -bb.Height;
          break;
        case ContentAlignment.BottomLeft:
          delta.X += 0;
          delta.Y += -bb.Height;
          break;
        case ContentAlignment.BottomRight:
          delta.X += -bb.Width;
          delta.Y += -bb.Height;
          break;
        case ContentAlignment.MiddleCenter:
          delta.X += -bb.Width / 2;
          delta.Y += -bb.Height / 2;
          break;
        case ContentAlignment.MiddleLeft:
          delta.X += 0;
          delta.Y += -bb.Height / 2;
          break;
        case ContentAlignment.MiddleRight:
          delta.X += -bb.Width;
          delta.Y += -bb.Height / 2;
          break;
        case ContentAlignment.TopCenter:
          delta.X += -bb.Width / 2;
          delta.Y += 0;
          break;
        case ContentAlignment.TopLeft:
          delta.X += 0;
          delta.Y += 0;
          break;
        case ContentAlignment.TopRight:
          delta.X += -bb.Width;
          delta.Y += 0;
          break;
      }
      // Any multiple of 360, including 0, draws without touching the transform.
      if (angle % 360 != 0)
      {
        DrawAngledText(g, text, font, brush, new PointF(point.X + delta.X, point.Y + delta.Y), angle);
      }
      else
      {
        g.DrawString(text, font, brush, point.X + delta.X, point.Y + delta.Y);
      }
    }

    /// <summary>
    /// Forwards the RectangleF's fields to the float overload.
    /// </summary>
    public static void DrawRectangle(this Graphics g, Pen pen, RectangleF rect)
    {
      g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
    }
  }
}

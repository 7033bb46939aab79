/*
 * Paints a ColorRamp into a rectangle along one of four directions, optionally overlaid with a
 * tick ruler. DrawTo paints a linear gradient for each segment between neighbouring stops, and
 * DrawClassifiedTo paints a solid band for each stop. Each branch walks the ramp's blocks in order
 * and turns a block's end position into a pixel coordinate. The next rectangle starts where the
 * last one ended, so rounding leaves no gaps. Right-to-left and bottom-to-top mirror the
 * coordinate from the far edge and swap the gradient colors.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using GALMETRA.Common;

namespace System.Drawing
{
  public static class ColorRampExtensions
  {
    /// <summary>
    /// Maps a ColorRamp to draw in a certain Graphics area
    /// </summary>
    /// <param name="colorRamp"></param>
    /// <param name="g"></param>
    /// <param name="area"></param>
    /// <param name="fillDirection"></param>
    /// <param name="showRuler"></param>
    public static void DrawTo(this ColorRamp colorRamp, Graphics g, Rectangle area, Direction fillDirection = Direction.LeftToRight, bool showRuler = false)
    {
      if (fillDirection == Direction.LeftToRight)
      {
        int startX = area.X;
        // ColorBlocks counts segments, so a ramp with n stops draws n - 1 gradients.
        for (int i = 0; i < colorRamp.ColorBlocks; i++)
        {
          double startPos;
          double endPos;
          Color c1;
          Color c2;
          colorRamp.GetColorBlock(i, out startPos, out endPos, out c1, out c2);

          // End position to pixel: X 10, width 200 and endPos 0.25 give endX 60, rounded by
          // Convert.ToInt32.
          int endX = (System.Convert.ToInt32(System.Convert.ToDouble(area.Width) * endPos) + area.X);

          Rectangle r = new Rectangle(startX, area.Y, endX - startX, area.Height);
          // LinearGradientBrush rejects a rectangle of zero width or height, so blocks that round
          // to nothing are skipped.
          if (r.Width != 0 && r.Height != 0)
          {
            var palette = new LinearGradientBrush(r, c1, c2, LinearGradientMode.Horizontal);
            // TileFlipX mirrors the gradient beyond its rectangle, so edge pixels repeat the
            // nearer color instead of wrapping to the far one.
            palette.WrapMode = WrapMode.TileFlipX;
            g.FillRectangle(palette, r);
            // Each block's brush is released right after its fill.
            palette.Dispose();
            startX = endX;
          }
        }
      }
      else if (fillDirection == Direction.RightToLeft)
      {
        int startX = area.Width + area.X;
        for (int i = 0; i < colorRamp.ColorBlocks; i++)
        {
          double startPos;
          double endPos;
          Color c1;
          Color c2;
          colorRamp.GetColorBlock(i, out startPos, out endPos, out c1, out c2);

          // Mirrored from the right edge: X 10, width 200 and endPos 0.25 give endX 160, so the
          // first block spans 160 to 210.
          int endX = (area.Width - System.Convert.ToInt32(System.Convert.ToDouble(area.Width) * endPos) + area.X);

          Rectangle r = new Rectangle(endX, area.Y, startX - endX, area.Height);
          if (r.Width != 0 && r.Height != 0)
          {
            // Horizontal gradients run left to right, so the colors are swapped to put the low
            // color on the right.
            var palette = new LinearGradientBrush(r, c2, c1, LinearGradientMode.Horizontal);
            palette.WrapMode = WrapMode.TileFlipX;
            g.FillRectangle(palette, r);
            palette.Dispose();
            startX = endX;
          }
        }
      }
      else if (fillDirection == Direction.TopToBottom)
      {
        int startY = area.Y;
        for (int i = 0; i < colorRamp.ColorBlocks; i++)
        {
          double startPos;
          double endPos;
          Color c1;
          Color c2;
          colorRamp.GetColorBlock(i, out startPos, out endPos, out c1, out c2);

          int endY = (System.Convert.ToInt32(System.Convert.ToDouble(area.Height) * endPos) + area.Y);

          Rectangle r = new Rectangle(area.X, startY, area.Width, endY - startY);
          if (r.Width != 0 && r.Height != 0)
          {
            var palette = new LinearGradientBrush(r, c1, c2, LinearGradientMode.Vertical);
            palette.WrapMode = WrapMode.TileFlipX;
            g.FillRectangle(palette, r);
            palette.Dispose();
            startY = endY;
          }
        }
      }
      else if (fillDirection == Direction.BottomToTop)
      {
        int startY = area.Height + area.Y;
        for (int i = 0; i < colorRamp.ColorBlocks; i++)
        {
          double startPos;
          double endPos;
          Color c1;
          Color c2;
          colorRamp.GetColorBlock(i, out startPos, out endPos, out c1, out c2);

          // Mirrored from the bottom edge, as in the right-to-left branch.
          int endY = (area.Height - System.Convert.ToInt32(System.Convert.ToDouble(area.Height) * endPos) + area.Y);

          Rectangle r = new Rectangle(area.X, endY, area.Width, startY - endY);
          if (r.Width != 0 && r.Height != 0)
          {
            // Swapped colors keep the low color at the bottom.
            var palette = new LinearGradientBrush(r, c2, c1, LinearGradientMode.Vertical);
            palette.WrapMode = WrapMode.TileFlipX;
            g.FillRectangle(palette, r);
            palette.Dispose();
            startY = endY;
          }
        }
      }
      // Drawn after the fill so the ticks sit on top of it.
      if (showRuler)
      {
        DrawRuler(g, area, fillDirection);
      }
    }

    /// <summary>
    /// Maps a classified ColorRamp to the Graphics area
    /// </summary>
    /// <param name="colorRamp"></param>
    /// <param name="g"></param>
    /// <param name="area"></param>
    /// <param name="fillDirection"></param>
    /// <param name="showRuler"></param>
    public static void DrawClassifiedTo(this ColorRamp colorRamp, Graphics g, Rectangle area, Direction fillDirection = Direction.LeftToRight, bool showRuler = false)
    {
      if (fillDirection == Direction.LeftToRight)
      {
        int startX = area.X;
        // Bands are one per stop, so this loop runs ColorBlocks + 1 times, once more than
        // DrawTo's.
        for (int i = 0; i <= colorRamp.ColorBlocks; i++)
        {
          double startPos;
          double endPos;
          Color c;
          // Band ends lie at midpoints between stops: stops at 0, 0.4 and 1 over width 200 end the
          // bands at 40, 140 and 200 pixels past X.
          colorRamp.GetClassifiedColorBlock(i, out startPos, out endPos, out c);

          int endX = (System.Convert.ToInt32(System.Convert.ToDouble(area.Width) * endPos) + area.X);

          Rectangle r = new Rectangle(startX, area.Y, endX - startX, area.Height);
          if (r.Width != 0 && r.Height != 0)
          {
            // A solid fill, since each classified band has a single color.
            var palette = new SolidBrush(c);
            g.FillRectangle(palette, r);
            palette.Dispose();
            startX = endX;
          }
        }
      }
      else if (fillDirection == Direction.RightToLeft)
      {
        int startX = area.Width + area.X;
        for (int i = 0; i <= colorRamp.ColorBlocks; i++)
        {
          double startPos;
          double endPos;
          Color c;
          colorRamp.GetClassifiedColorBlock(i, out startPos, out endPos, out c);


          // Mirrored from the right edge, as in DrawTo.
          int endX = (area.Width - System.Convert.ToInt32(System.Convert.ToDouble(area.Width) * endPos) + area.X);

          Rectangle r = new Rectangle(endX, area.Y, startX - endX, area.Height);
          if (r.Width != 0 && r.Height != 0)
          {
            var palette = new SolidBrush(c);
            g.FillRectangle(palette, r);
            palette.Dispose();
            startX = endX;
          }
        }
      }
      else if (fillDirection == Direction.TopToBottom)
      {
        int startY = area.Y;
        for (int i = 0; i <= colorRamp.ColorBlocks; i++)
        {
          double startPos;
          double endPos;
          Color c;
          colorRamp.GetClassifiedColorBlock(i, out startPos, out endPos, out c);

          int endY = (System.Convert.ToInt32(System.Convert.ToDouble(area.Height) * endPos) + area.Y);

          Rectangle r = new Rectangle(area.X, startY, area.Width, endY - startY);
          if (r.Width != 0 && r.Height != 0)
          {
            var palette = new SolidBrush(c);
            g.FillRectangle(palette, r);
            palette.Dispose();
            startY = endY;
          }
        }
      }
      else if (fillDirection == Direction.BottomToTop)
      {
        int startY = area.Height + area.Y;
        for (int i = 0; i <= colorRamp.ColorBlocks; i++)
        {
          double startPos;
          double endPos;
          Color c1;
          colorRamp.GetClassifiedColorBlock(i, out startPos, out endPos, out c1);

          int endY = (area.Height - System.Convert.ToInt32(System.Convert.ToDouble(area.Height) * endPos) + area.Y);

          Rectangle r = new Rectangle(area.X, endY, area.Width, startY - endY);
          if (r.Width != 0 && r.Height != 0)
          {
            var palette = new SolidBrush(c1);
            g.FillRectangle(palette, r);
            palette.Dispose();
            startY = endY;
          }
        }
      }

      if (showRuler)
      {
        DrawRuler(g, area, fillDirection);
      }
    }

    /// <summary>
    /// Draws a ruler showing the breaks in a color ramp
    /// </summary>
    /// <param name="g"></param>
    /// <param name="area"></param>
    /// <param name="fillDirection"></param>
    private static void DrawRuler(Graphics g, Rectangle area, Direction fillDirection)
    {
      // Vertical fills get horizontal ticks; in both orientations the ruler has 50 segments.
      if (fillDirection == Direction.TopToBottom || fillDirection == Direction.BottomToTop)
      {
        // The area splits into 50 segments with 49 lines between them. Every fifth line, 9 in all
        // at 10% steps, is full-length gray. The others are light gray and half-length from the
        // left edge, and only when the area is over 200 pixels; at 300 pixels high, lines fall
        // every 6 pixels.
        float segmentHeight = area.Height / (float)50;
        float segY = area.Y + segmentHeight;
        for (int i = 1; i < 50; i++)
        {
          if (i % 5 == 0)
          {
            // The end coordinate is area.X + area.Width, so the line ends at the area's right
            // edge.
            g.DrawLine(Pens.Gray, area.X, segY, area.X + area.Width, segY);
          }
          else if (area.Height > 200)
          {
            g.DrawLine(Pens.LightGray, area.X, segY, area.X + area.Width / (float)2, segY);
          }
          segY = segY + segmentHeight;
        }
      }
      else
      {
        float segmentWidth = area.Width / (float)50;
        float segX = area.X + segmentWidth;
        for (int i = 1; i < 50; i++)
        {
          if (i % 5 == 0)
          {
            // The end coordinate is area.Y + area.Height.
            g.DrawLine(Pens.Gray, segX, area.Y, segX, area.Y + area.Height);
          }
          else if (area.Width > 200)
          {
            // Minor ticks reach half the height, starting from the top edge.
            g.DrawLine(Pens.LightGray, segX, area.Y, segX, area.Y + area.Height / (float)2);
          }
          segX = segX + segmentWidth;
        }
      }
    }
  }
}

/*
 * Adds text-drawing helpers to Graphics that place a string relative to an anchor point by a
 * ContentAlignment, optionally rotated. The shorter DrawText overloads supply TopLeft alignment
 * and angle zero, and all of them end in the seven-argument DrawText. That method measures the
 * text and works out the bounding box of the rotated text. It finds the offset that moves that
 * box's top-left corner onto the point, shifts further by the alignment, and then draws either
 * directly or through DrawAngledText. DrawAngledText changes the Graphics transform while it draws
 * and undoes the change before returning.
 */
using System.Drawing.Drawing2D;

namespace System.Drawing
{
    public static class GraphicsExtensions
    {
        /// <summary>
        /// Draws text rotated about its own top-left corner, which is placed at point; angle is in
        /// degrees, clockwise.
        /// </summary>
        public static void DrawAngledText(this Graphics g, string text, Font font, Brush brush, PointF point, float angle)
        {
            // Moving the origin to point first makes the rotation pivot there instead of at the
            // surface origin.
            g.TranslateTransform(point.X, point.Y);
            g.RotateTransform(angle);

            g.DrawString(text, font, brush, 0, 0);

            // The rotation and the translation are undone in reverse order, so the caller's
            // Graphics gets back the transform it had before.
            g.RotateTransform(angle * -1);
            g.TranslateTransform(point.X * -1, point.Y * -1);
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
            DrawText(g, text, font, brush, new PointF(x, y), alignment);
        }
        public static void DrawText(this Graphics g, string text, Font font, Brush brush, PointF point, ContentAlignment alignment)
        {
            DrawText(g, text, font, brush, point, alignment, 0.0f);
        }
        /// <summary>
        /// Extension method for the Graphics library to make it easier to draw text. This is probably the method most applications will use.
        /// </summary>
        /// <param name="g">Graphics to draw on</param>
        /// <param name="text">Text to draw</param>
        /// <param name="font">Font to use to draw</param>
        /// <param name="brush">Brush to use of the font color</param>
        /// <param name="point">Point X and Y coordinates to draw</param>
        /// <param name="alignment">ContentAlignment to set the draw alignment</param>
        /// <param name="angle">Angle to draw the text at (0 starts on the left and increments in a clock-wise direction)</param>
        public static void DrawText(this Graphics g, string text, Font font, Brush brush, PointF point, ContentAlignment alignment, float angle)
        {
            // Brings any angle into the range 0 to under 360. For example, -90 becomes 270 and 450
            // becomes 90.
            float degrees = ((angle % 360) + 360) % 360;
            // The unrotated size of the text. It is replaced by the rotated bounding box when
            // there is an angle.
            SizeF textSize = g.MeasureString(text, font);

            PointF offset = new PointF(0.0f, 0.0f);

            if (degrees != 0)
            {
                // For text W wide and H high turned by angle, the box around it is |W cos| + |H
                // sin| wide and |W sin| + |H cos| high. newHeight holds the first value and
                // newWidth the second. Example: text 100 by 20 at 90 degrees gives newHeight 20
                // and newWidth 100.
                float newHeight = Math.Abs(textSize.Width * (float)Math.Cos((angle * Math.PI) / 180.0)) + Math.Abs(textSize.Height * (float)Math.Sin((angle * Math.PI) / 180.0));
                float newWidth = Math.Abs(textSize.Width * (float)Math.Sin((angle * Math.PI) / 180.0)) + Math.Abs(textSize.Height * (float)Math.Cos((angle * Math.PI) / 180.0));

                // Each quarter turn puts a different corner of the rotated text furthest left or
                // top, so the offset from the pivot to the box's top-left corner is worked out per
                // quadrant. Example at 90 degrees: offset.X is newHeight, 20 for the text above,
                // because the text's height now lies left of the pivot; offset.Y stays 0.
                if (degrees < 90)
                    offset.X = textSize.Height * (float)Math.Sin((degrees * Math.PI) / 180.0);
                else if (degrees < 180)
                {
                    offset.X = newHeight;
                    offset.Y = -1 * textSize.Height * (float)Math.Cos((degrees * Math.PI) / 180.0);
                }
                else if (degrees < 270)
                {
                    offset.X = -1 * textSize.Width * (float)Math.Cos((degrees * Math.PI) / 180.0);
                    offset.Y = newWidth;
                }
                else
                {
                    offset.Y = -1 * textSize.Width * (float)Math.Sin((degrees * Math.PI) / 180.0);
                }

                // From here on textSize is the rotated box, width first, so the alignment step
                // below works on what is actually drawn.
                textSize = new SizeF(newHeight, newWidth);
            }

            //Adjust the text position according to the alignment
            switch (alignment)
            {
                // Each case moves the anchor to the matching side of the box. Center shifts by
                // half the width and Right by the full width. Middle shifts by half the height and
                // Bottom by the full height. Example: MiddleCenter for unrotated 100 by 20 text
                // adds (-50, -10).
                case ContentAlignment.BottomCenter:
                    offset.X += -textSize.Width / 2.0f;
                    offset.Y += -textSize.Height;
                    break;
                case ContentAlignment.BottomLeft:
                    offset.X += 0;
                    offset.Y += -textSize.Height;
                    break;
                case ContentAlignment.BottomRight:
                    offset.X += -textSize.Width;
                    offset.Y += -textSize.Height;
                    break;
                case ContentAlignment.MiddleCenter:
                    offset.X += -textSize.Width / 2.0f;
                    offset.Y += -textSize.Height / 2.0f;
                    break;
                case ContentAlignment.MiddleLeft:
                    offset.X += 0;
                    offset.Y += -textSize.Height / 2.0f;
                    break;
                case ContentAlignment.MiddleRight:
                    offset.X += -textSize.Width;
                    offset.Y += -textSize.Height / 2.0f;
                    break;
                case ContentAlignment.TopCenter:
                    offset.X += -textSize.Width / 2.0f;
                    offset.Y += 0;
                    break;
                case ContentAlignment.TopLeft:
                    offset.X += 0.0f;
                    offset.Y += 0.0f;
                    break;
                case ContentAlignment.TopRight:
                    offset.X += -textSize.Width;
                    offset.Y += 0.0f;
                    break;
            }
            // This tests the raw angle, so a multiple of 360 such as 360 or -720 takes the plain
            // DrawString path, just as degrees is 0 above.
            if ((angle % 360) != 0)
                DrawAngledText(g, text, font, brush, new PointF(point.X + offset.X, point.Y + offset.Y), angle);
            else
                g.DrawString(text, font, brush, point.X + offset.X, point.Y + offset.Y);
        }
        public static void DrawRectangle(this Graphics g, Pen pen, RectangleF rect)
        {
            // Lets a RectangleF be drawn by passing its four float fields to the float overload of
            // DrawRectangle.
            g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}

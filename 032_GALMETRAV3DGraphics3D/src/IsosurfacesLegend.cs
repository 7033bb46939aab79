/*
 * Renders a color legend for isosurfaces as a flat image pinned to a spot on the screen. The
 * constructor draws a header and then one filled swatch plus label per key onto a scratch bitmap.
 * It measures what it drew and copies the top-left part into a tightly sized bitmap that is kept
 * for the object's life. Each frame, Draw turns the stored fractional screen position into a world
 * point and blits that bitmap with OpenGL pixel calls, so the legend keeps its screen place and
 * pixel size whatever the camera does.
 */
using OpenGL;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Description of Legend.
    /// </summary>
    internal class IsosurfacesLegend : Generic3D
    {
        private Point3D m_minPosition;
        private Point3D m_maxPosition;
        // template for color
        private readonly ColorTemplate m_template;
        private double m_minValue;
        private double m_maxValue;

        public string Text //property text to show
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
            }
        }

        private float m_size = 1;
        private float m_headerSize = 1;
        private string m_text = "";

        // 3d position for the static text that will be draw
        private Point3D m_position = new Point3D();
        private double m_xpos;           //2d position to show text (x from left)
        private double m_ypos;           //2d position to show text (y from top)
        private int m_width;       //width of legend with symbols
        private int m_height;      // height of legend with symbols
        private int m_numValues;   //number of variants (legend string number)
        private int m_decimals;    //decimal digits number in text
        private Color m_fontColor;    //font color to draw
        private Color m_headerFontColor;
        private Color[] m_colors;     //colors to draw
        private string[] m_keys;      //displayed text

        private Bitmap m_bmp = null;   //bitmap with legend

        public Point3D Position
        {
            get
            {
                return m_position;
            }
            set
            {
                m_position = value;
            }
        }

        public Point3D MinPosition
        {
            get
            {
                return m_minPosition;
            }
            set
            {
                m_minPosition = value;
            }
        }


        public Point3D MaxPosition
        {
            get
            {
                return m_maxPosition;
            }
            set
            {
                m_maxPosition = value;
            }
        }

        /// <summary>
        /// Fraction of the viewport width, measured from the left, at which Draw places the
        /// legend's left edge.
        /// </summary>
        public double XPosition
        {
            get
            {
                return m_xpos;
            }
            set
            {
                m_xpos = value;
            }
        }

        /// <summary>
        /// Fraction of the viewport height measured from the top. m_ypos stores its complement
        /// because glu.UnProject takes window y from the bottom, so the default m_ypos of 0.9 reads
        /// back here as 0.1.
        /// </summary>
        public double YPosition
        {
            get
            {
                return 1.0 - m_ypos;
            }
            set
            {
                m_ypos = 1.0 - value;
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public IsosurfacesLegend(float asize, float ahsize, System.Guid viewerId, string[] keys, Color[] colors, Color clr, Color hclr, int numClasses, int decimals)
        {
            #region for static text
            m_headerSize = ahsize;
            m_headerFontColor = hclr;
            m_size = asize;
            ViewerId = viewerId;
            m_xpos = 0.05;
            m_ypos = 0.9;
            m_width = 700;//begin size
            m_height = 500;
            m_numValues = numClasses;
            m_decimals = decimals;
            m_fontColor = clr;
            m_keys = keys;
            m_colors = colors;
            // Fixed 700x500 scratch surface, so anything drawn beyond it is clipped before the
            // copy into m_bmp.
            Bitmap bitmap = new Bitmap(m_width, m_height);
            Graphics graphics = Graphics.FromImage(bitmap);
            Font font = new Font("Arial", m_headerSize);
            Font font2 = new Font("Arial", m_size);
            Brush headerBrush = new SolidBrush(m_headerFontColor);
            Brush b2 = new SolidBrush(m_fontColor);
            graphics.DrawString("IsoSurfaces", font, headerBrush, 10, 2);
            float maxstrsize = 0;
            float textHeight = 0;
            // textHeight is the row height of the label font and strsize the line height of the
            // header font. The width of "ww" in the header font is used as the swatch width.
            textHeight = graphics.MeasureString("()", font2).Height;
            var strsize = graphics.MeasureString("()", font).Height;
            float size = graphics.MeasureString("ww", font).Width;
            for (int i = 0; i < keys.Length; i++)
            {
                // The header takes 1.2 header-line heights and the rows are spaced 1.1 label
                // heights apart. With strsize 20 and textHeight 15, row 0 starts at y 24 and row 1
                // at y 40.5.
                float pos = 1.2f * strsize + 1.1f * i * textHeight;
                // m_colors is indexed by the key index, so it needs at least keys.Length entries.
                var b = new SolidBrush(m_colors[i]);
                var pen = new Pen(System.Drawing.Color.White);
                // Each swatch sits at x 10, is offset 0.2 row heights down and is half a row tall;
                // its label starts 10 pixels to the right of the swatch.
                graphics.FillRectangle(b, 10, pos + textHeight * 0.2f, size, textHeight / 2);
                graphics.DrawRectangle(pen, 10, pos + textHeight * 0.2f, size, textHeight / 2);
                graphics.DrawString(m_keys[i], font2, b2, size + 20, pos);
                var tsize = graphics.MeasureString(m_keys[i], font2);
                if (tsize.Width > maxstrsize) maxstrsize = tsize.Width;
                b.Dispose();
                pen.Dispose();
            }
            var headerWidth = graphics.MeasureString("IsoSurfaces", font).Width;
            // The final height is taken from m_numValues (numClasses) rather than keys.Length,
            // plus a 20-pixel bottom margin.
            var hmax = 1.2f * strsize + 1.1f * m_numValues * textHeight + 20;
            // The width is the larger of two spans: the swatch-and-label span (30 plus swatch
            // width plus widest label) or the header width plus 15.
            var wmax = 30 + size + maxstrsize > headerWidth + 15 ? 30 + size + maxstrsize : headerWidth + 15;
            // Casting to int truncates the measured size; the copy below keeps only the top-left
            // part of the scratch bitmap.
            m_bmp = new Bitmap((int)wmax, (int)hmax);
            Graphics ORB = Graphics.FromImage(m_bmp);
            ORB.DrawImage(bitmap, 0, 0);
            ORB.Dispose();
            graphics.Dispose();
            bitmap.Dispose();
            font.Dispose();
            font2.Dispose();
            headerBrush.Dispose();
            b2.Dispose();
            #endregion
        }

        public override void Draw()
        {
            if (!Visible) return;// prohibit to draw if not visible
            gl.PushAttrib();
            gl.Disable(gl.GL_LIGHTING);
            double[] modelmatrix = new double[16];
            double[] projmatrix = new double[16];
            int[] viewport = new int[4];
            gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, modelmatrix);
            gl.GetDoublev(gl.GL_PROJECTION_MATRIX, projmatrix);
            gl.GetIntegerv(gl.GL_VIEWPORT, viewport);
            double ax1, ay1, az1;
            // Window depth 0.1 lies near the front of the depth range, so the raster position
            // lands just in front of most scene geometry at the requested screen spot.
            glu.UnProject(m_xpos * viewport[2], m_ypos * viewport[3], 0.1, modelmatrix, projmatrix, viewport, out ax1, out ay1, out az1);
            m_position.X = ax1;
            m_position.Y = ay1;
            m_position.Z = az1;
            gl.RasterPos3d(m_position.X, m_position.Y, m_position.Z);
            // A negative y zoom makes the GDI rows, which are stored top row first, run downward
            // from the raster position, so that position becomes the legend's top-left corner.
            gl.PixelZoom(1.0f, -1.0f);
            // On little-endian machines, Format32bppArgb stores each pixel's bytes in B, G, R, A
            // order, which matches GL_BGRA with unsigned bytes. Rows of 32-bit pixels need no
            // padding.
            System.Drawing.Imaging.BitmapData data = m_bmp.LockBits(new Rectangle(0, 0, m_bmp.Size.Width, m_bmp.Size.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            gl.DrawPixels(m_bmp.Size.Width, m_bmp.Size.Height, gl.GL_BGRA, gl.GL_UNSIGNED_BYTE, data.Scan0);
            m_bmp.UnlockBits(data);
            // Puts the zoom back to normal so that later pixel drawing is not flipped.
            gl.PixelZoom(1.0f, 1.0f);
            gl.PopAttrib();
        }

    }   // end of IsosurfacesLegend

}

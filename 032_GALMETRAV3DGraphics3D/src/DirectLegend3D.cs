/*
 * Draws a colour legend by building a bitmap with System.Drawing and copying it to the GL window.
 * Repaint draws the header and one swatch and value label per template class, laid out in Columns
 * columns. It sizes the image to fit, then swaps the finished bitmap into m_bmp under m_bmpLock.
 * Draw unprojects a screen fraction into a raster position and copies m_bmp with DrawPixels under
 * the same lock, so a swap cannot dispose the bitmap while it is being copied. Most setters call
 * Repaint; AllowRepaint lets several changes be made before one repaint.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using OpenGL;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// A 3D legend
    /// </summary>
    internal class DirectLegend3D : Generic3D
    {
        private float m_entrySize = 1.0f;
        private float m_headerSize = 1.0f;
        private string m_text = "";
        private Point3D m_position = new Point3D();
        private Point3D m_minPosition;

        /// <summary>
        /// Supplies the stops and colours; NumberOfClasses reads it, so Repaint, which the
        /// constructor calls, needs it to be non-null.
        /// </summary>
        private Backbone.ColorTemplate m_template;
        private double m_minValue;
        private double m_maxValue;

        /// <summary>
        /// Width and height start at 700x500 only for the first measuring bitmap; Repaint then
        /// recomputes both from the text and the class count.
        /// </summary>
        private int m_width;
        private int m_height;
        /// <summary>
        /// Written only inside m_bmpLock in Repaint and read only inside it in Draw.
        /// </summary>
        private Bitmap m_bmp = null;
        private readonly object m_bmpLock = new object();

        private Color m_backgroundColor = System.Drawing.Color.Black;
        private int m_outlineThickness;
        private int m_decimals;
        private double m_xpos; // horizontal position of the legend on screen, as a fraction of the window width
        private double m_ypos; // position of the text on screen, 0.9 = near top of window
        private int m_columns = 1;

        private Color m_fontColor;
        private Color m_headerFontColor;
        private Color m_outlineColor;

        /// <summary>
        /// While false, the setters still store their values but the image is not rebuilt; set it
        /// back to true and call Repaint to apply the changes.
        /// </summary>
        public bool AllowRepaint { get; set; }

        public Color HeaderColor
        {
            get { return m_headerFontColor; }
            set { m_headerFontColor = value; Repaint(); }
        }

        public Color FontColor
        {
            get { return m_fontColor; }
            set { m_fontColor = value; Repaint(); }
        }

        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { m_backgroundColor = value; Repaint(); }
        }

        public Color OutlineColor
        {
            get { return m_outlineColor; }
            set { m_outlineColor = value; Repaint(); }
        }

        public float HeaderSize
        {
            get { return m_headerSize; }
            set { m_headerSize = value; Repaint(); }
        }

        public float FontSize
        {
            get { return m_entrySize; }
            set { m_entrySize = value; Repaint(); }
        }

        public int Columns
        {
            get { return m_columns; }
            set { m_columns = value; Repaint(); }
        }
        public int DecimalPlaces
        {
            get { return m_decimals; }
            set { m_decimals = value; Repaint(); }
        }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; Repaint(); }
        }

        /// <summary>
        /// Draw overwrites this with the unprojected point on each visible draw.
        /// </summary>
        public Point3D Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        public Point3D MinPosition
        {
            get { return m_minPosition; }
            set { m_minPosition = value; }
        }

        public Point3D MaxPosition
        {
            get { return m_minPosition; }
            set { m_minPosition = value; }
        }

        public double XPosition
        {
            get { return m_xpos; }
            set { m_xpos = value; }
        }

        /// <summary>
        /// The public value is measured from the top of the window and is stored from the bottom to
        /// match GL window coordinates, so YPosition 0.1 is stored as 0.9.
        /// </summary>
        public double YPosition
        {
            get { return 1.0 - m_ypos; }
            set { m_ypos = 1.0 - value; }
        }

        public int Width
        {
            get { return m_width; }
        }

        public int Height
        {
            get { return m_height; }
        }

        public int OutlineThickness
        {
            get { return m_outlineThickness; }
            set { m_outlineThickness = value; Repaint(); }
        }

        /// <summary>
        /// The setter does not call Repaint, so after changing the template the caller must repaint
        /// to rebuild the image.
        /// </summary>
        public Backbone.ColorTemplate ColorTemplate
        {
            get { return m_template; }
            set { m_template = value; }
        }

        public int NumberOfClasses
        {
            get { return m_template.NumberOfClass; }
        }
        public double ValueMin
        {
            get { return m_minValue; }
            set { m_minValue = value; Repaint(); }
        }
        public double ValueMax
        {
            get { return m_maxValue; }
            set { m_maxValue = value; Repaint(); }
        }

        /// <summary>
        /// AllowRepaint is set before the final Repaint so that the image exists once construction
        /// ends. Background stays black, outline thickness 0 and columns 1 unless they are set
        /// later.
        /// </summary>
        public DirectLegend3D(float asize, float ahsize, Guid viewerId, Backbone.ColorTemplate template, string name,
            double minvalue, double maxvalue, Color clr, Color hclr, int decimals)
        {
            AllowRepaint = true;
            m_headerSize = ahsize;
            m_headerFontColor = hclr;
            m_entrySize = asize;
            ViewerId = viewerId;
            m_xpos=0.05;
            m_ypos=0.9;
            m_width = 700;
            m_height = 500;
            m_template = template;
            m_minValue = minvalue;
            m_maxValue = maxvalue;
            m_text = name;
            m_decimals = decimals;
            m_fontColor = clr;
            Repaint();
        }

        public void Repaint()
        {
            if (!AllowRepaint)
                return;

            // check if it is a ZONE attribute.
            bool isZoneAttribute;
            // A header that starts with ZONE, in any case, selects the zone branch below instead
            // of the per-class layout.
            isZoneAttribute = this.m_text.StartsWith("ZONE", StringComparison.InvariantCultureIgnoreCase);

            Backbone.ColorFunction colorFunction = null;

            Font f = new Font("Arial", m_headerSize);
            Font f2 = new Font("Arial", m_entrySize);

            // This first bitmap is used only to measure text at the current size; it is discarded
            // once the real size is known.
            Bitmap bmp = new Bitmap(this.m_width, this.m_height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(m_backgroundColor);

            Brush bush1 = new SolidBrush(m_headerFontColor);
            Brush bush = new SolidBrush(m_fontColor);

            g.DrawString(this.m_text, f, bush1, 10, 2);
            float maxTextWidth = 0;
            float fh1 = g.MeasureString("()", f2).Height;
            float fh2 = g.MeasureString("()", f).Height;
            float w1 = g.MeasureString(this.m_text, f).Width;
            // Rows per column are rounded up, so 7 classes in 3 columns give 3 rows.
            int numRows = (int)Math.Ceiling(this.NumberOfClasses / (double)Columns);

            // This step is used only when the class count differs from the template's stop count.
            // For example, with range 0 to 100 and 5 classes the labels are 0, 25, 50, 75 and 100.
            double increment = (this.m_maxValue - this.m_minValue) / (this.NumberOfClasses - 1);
            // Keys and values are reversed together, so entry i pairs the same stop and colour in
            // reverse of the table's order. A stop at position p is labelled min + p*(max-min).
            float[] positions = m_template.ColorTable.Keys.Reverse().ToArray();
            Color[] colors = m_template.ColorTable.Values.Reverse().ToArray();

            // find the maximum text-width of the classes
            for (int i = 0; i < NumberOfClasses; i++)
            {
                double val;
                // When the class count matches the stop count, each class uses its own stop.
                // Otherwise values are spaced evenly and colours are sampled from the template at
                // i/(n-1).
                if (this.NumberOfClasses == colors.Length)
                {
                    val = this.m_minValue + (positions[i]) * (this.m_maxValue - this.m_minValue);
                }
                else
                {
                    double pos = i / (double)(NumberOfClasses - 1);
                    val = this.m_minValue + i * increment;
                }
                string s = Utilities.Value2String(val,m_decimals);
                SizeF sz = g.MeasureString(s, f2);
                if( sz.Width > maxTextWidth)
                    maxTextWidth = sz.Width;
            }

            // Each column is as wide as the swatch (2*fh1), plus the widest label, plus 20, and
            // the whole image adds a 10 pixel left margin. With fh1 15, labels 40 wide and 2
            // columns, the width is 10+90*2=190. The width grows if the header plus 20 is wider.
            m_width=10+(int)(fh1*2.0f+maxTextWidth+20.0f)*Columns;
            if(m_width<w1+20.0f)
                m_width=(int)w1+20;
            // Height is the header (1.2*fh2), plus 1.1*fh1 per row, plus a 20 pixel margin.
            m_height = (int)(1.2f*fh2 + 1.1f * numRows * fh1 + 20);
 
            g.Dispose();
            bmp.Dispose();
            bmp = new Bitmap(this.m_width, this.m_height);
            g = Graphics.FromImage(bmp);
            g.Clear(m_backgroundColor);
            g.DrawString(this.m_text, f,bush1,10, 10);

            // This is the number of columns that keep the full row count; the later columns get
            // one row fewer. When the classes divide evenly it is -1, so the row count never
            // drops. For 7 classes in 3 columns, column 0 gets 3 rows and columns 1 and 2 get 2
            // each.
            int nrExtraColumns = NumberOfClasses % Columns;
            if (nrExtraColumns == 0) nrExtraColumns = -1;

            int counter = 0;
            int extracounter = 0;
            if (isZoneAttribute)
            {
                // zone attribute, generate automatically
                increment = 1.0;
                // generate colors
                for (int i = 0; i < (int)this.m_maxValue; i++)
                {
                    if (colorFunction == null)
                        break;
                    double pos = i / this.m_maxValue;
                    double val = this.m_minValue + i * increment;
                    float y = 1.2f * fh2 + 1.1f * i * fh1;
                    Color c = colorFunction.GetColor(val, null);
                    SolidBrush br = new SolidBrush(c);
                    Pen p = new Pen(System.Drawing.Color.White);

                    g.FillRectangle(br, 10, y + 0.2f * fh1, w1, fh1 / 2);
                    g.DrawRectangle(p, 10, y + 0.2f * fh1, w1, fh1 / 2);

                    string txt = Utilities.Value2String(val,m_decimals);
                    g.DrawString(txt, f2, bush, w1 + 20, y);

                    SizeF sz = g.MeasureString(txt, f2);
                    if(sz.Width>maxTextWidth)
                        maxTextWidth =sz.Width;
                    br.Dispose();
                    p.Dispose();
                }
            }
            else
            {
                // standard attribute
                for (int i = 0; i < this.NumberOfClasses; i++)
                {
                    // A full column moves drawing to the next column; once the columns that keep
                    // the full count are done, numRows drops by one for the rest.
                    if (counter == numRows)
                    {
                        counter = 0;
                        if (extracounter + 1 == nrExtraColumns) numRows--;
                        extracounter++;
                    }

                    SolidBrush br = null;
                    
                    double val;
                    if (this.NumberOfClasses == colors.Length)
                    {
                        val = m_minValue + (positions[i]) * (m_maxValue - m_minValue);
                        br = new SolidBrush(colors[i]);
                    }
                    else
                    {
                        double pos = i / (double)(NumberOfClasses - 1);
                        val = this.m_minValue + i * increment;
                        Color c = m_template.GetColor(pos);
                        br = new SolidBrush(c);
                    }

                    // The column step equals the per-column width used in the width formula, and y
                    // starts below the header, so the entries fit inside the computed image.
                    float x = 10f + (fh1 * 2.0f + maxTextWidth + 20.0f) * extracounter;
                    float y = 1.2f * (fh2 + 10f) + 1.1f * (counter * fh1);

                    Pen p = new Pen(System.Drawing.Color.Black);

                    g.FillRectangle(br, x, y + 0.1f * fh1, fh1 * 2.0f, fh1 * 0.8f);
                    g.DrawRectangle(p, x, y + 0.1f * fh1, fh1 * 2.0f, fh1 * 0.8f);


                    string txt = Utilities.Value2String(val,m_decimals);
                    g.DrawString(txt, f2, bush, fh1 * 2.0f + x + 10f, y);
                    br.Dispose();
                    p.Dispose();

                    counter++;
                }
            }
            // A pen of thickness t is centred on the rectangle path, so offsetting by t/2 keeps
            // the outline inside the bitmap. With t=4 the rectangle starts at (2,2) and is w-4 by
            // h-4.
            int ot2 = m_outlineThickness / 2;
            using (Pen outline = new Pen(m_outlineColor, m_outlineThickness))
                g.DrawRectangle(outline, ot2, ot2, m_width - m_outlineThickness,
                    m_height - m_outlineThickness);
            Bitmap newBmp = new Bitmap(m_width, m_height); // necesarry to allow to draw in a thread
            Graphics g2 = Graphics.FromImage(newBmp);

            g2.DrawImage(bmp, 0, 0);
            g2.Dispose();
            g.Dispose();
            bmp.Dispose();
            f.Dispose();
            f2.Dispose();
            bush.Dispose();
            bush1.Dispose();
            // The swap is the only step under the lock; the old bitmap is disposed only when Draw
            // is not copying from it.
            lock (m_bmpLock)
            {
                if (m_bmp != null)
                    m_bmp.Dispose();
                m_bmp = newBmp;
            }
        }

        public override void Draw()
        {
            View3D v = View3D.GetByGuid(ViewerId);

            if (!Visible)
                return;
            // There is nothing to draw until a template is set.
            if (m_template == null)
                return;

            // The current matrix is replaced by identity for this draw and restored by PopMatrix
            // at the end.
            gl.PushMatrix();
            gl.LoadIdentity();
            gl.PushAttrib((int)Gl.GL_ALL_ATTRIB_BITS);
            gl.Disable(Gl.GL_LIGHTING);
            // Alpha blending lets transparent pixels in the bitmap show the scene behind them.
            gl.Enable(Gl.GL_BLEND);
            gl.BlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);

            //unproject
            double[] model_view = new double[16];
            double[] projection = new double[16];
            int[] viewport = new int[4];
            gl.GetDoublev(Gl.GL_MODELVIEW_MATRIX, model_view);
            gl.GetDoublev(Gl.GL_PROJECTION_MATRIX, projection);
            gl.GetIntegerv(Gl.GL_VIEWPORT, viewport);
            double x, y, z;
            // The fractions use viewport width and height. m_ypos is measured from the bottom, so
            // the default 0.9 puts the raster point near the top, with the legend's top-left
            // corner there.
            glu.UnProject(m_xpos*viewport[2], m_ypos*viewport[3], 0.1,
                            model_view, projection, viewport,
                            out x, out y, out z);
            m_position.X = x;
            m_position.Y = y;
            m_position.Z = z;

            gl.RasterPos3d(m_position.X, m_position.Y, m_position.Z);
            // Bitmap rows are stored top row first, while DrawPixels fills upward from the raster
            // point. A negative y zoom draws downward instead, so the image appears upright below
            // the raster position.
            gl.PixelZoom(1.0f, -1.0f); // correct: -1.0
            lock (m_bmpLock)
            {
            // In memory, 32bpp ARGB bitmap data is laid out B, G, R, A per pixel on little-endian
            // machines, which matches GL_BGRA with unsigned bytes.
            BitmapData bdata = m_bmp.LockBits(new Rectangle(0, 0, m_bmp.Size.Width, m_bmp.Size.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            gl.DrawPixels(m_bmp.Size.Width, m_bmp.Size.Height, Gl.GL_BGRA, Gl.GL_UNSIGNED_BYTE, bdata.Scan0);
            m_bmp.UnlockBits(bdata);
            }
            // The zoom is put back to 1 so that later pixel drawing is not flipped.
            gl.PixelZoom(1.0f, 1.0f);

            gl.PopAttrib();
            gl.PopMatrix();

        }
    }
}

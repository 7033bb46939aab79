/*
 * Draws a screen-anchored text box: text in a chosen size and color on a filled background with a
 * rectangular outline, placed at a fraction of the viewport. UpdateSettings reads the text,
 * visibility, percentage position, font size and colors from this viewer's
 * "/Style/StandaloneLabel/General" table. It then measures the text and writes the box size back.
 * Draw rebuilds the box as a GDI+ bitmap on each frame and copies it to the framebuffer with
 * DrawPixels at a point unprojected near the near plane. UpdateSettings must run before Draw,
 * because Draw needs m_table and the measured width and height.
 */
using System;
using System.Drawing;
using Utilities = GALMETRA.V3D.Backbone.Utility;
using Services = GALMETRA.V3D.Backbone.Services;
using System.Drawing.Imaging;
using System.Windows.Forms;
using GALMETRA.V3D.Backbone;

using Backbone = GALMETRA.V3D.Backbone;
using Interface = GALMETRA.V3D.Interface;
using Settings = GALMETRA.V3D.Settings;

using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Every setting is reloaded from the table by UpdateSettings, which overwrites anything set
    /// through the public setters in between.
    /// </summary>
    internal class StandaloneLabel3D : Generic3D
    {

        /// <summary>
        /// Point size used both by the DirectFont3D and by the GDI+ font that Draw renders with.
        /// </summary>
        private int m_size = 1;
        private System.Drawing.Color m_color;
        private string m_text = "Label";
        private Point3D m_position = new Point3D();
        private double m_scale;
        private Point3D m_minPosition;
        private Point3D m_maxPosition;
        private DirectFont3D m_font;
        /// <summary>
        /// Viewport fraction from 0 to 1 measured from the left, multiplied by the viewport width
        /// in Draw.
        /// </summary>
        private double m_xpos;
        private double m_ypos;

        /// <summary>
        /// Fetched on the first UpdateSettings and reused afterwards; both UpdateSettings and Draw
        /// write the box size into it.
        /// </summary>
        private PropertyTable m_table;
        private string m_labelKey;

        private System.Drawing.Color m_background = System.Drawing.Color.Black;
        /// <summary>
        /// Transparent by default, so the outline leaves the background unchanged until the
        /// settings supply a color.
        /// </summary>
        private System.Drawing.Color m_outlineColor = System.Drawing.Color.Transparent;
        private int m_outlineThickness = 1;

        /// <summary>
        /// Box size in pixels, equal to the measured text plus 20, which gives a 10 pixel margin on
        /// each side. Only UpdateSettings sets it.
        /// </summary>
        private int m_width;
        private int m_height;

        /// <summary>
        /// Also resizes m_font, so m_font must be non-null when this is set; the constructor
        /// creates it.
        /// </summary>
        public int Size
        {
            get
            {
                return m_size;
            }
            set
            {
                m_size = value;
                m_font.Size = m_size;
            }
        }

        public string Text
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

        public System.Drawing.Color FontColor
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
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

        public double Scale
        {
            get
            {
                return m_scale;
            }

            set
            {
                m_scale = value;
            }
        }

        public DirectFont3D Font
        {
            get { return m_font; }
            set { m_font = value; }
        }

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
        /// m_ypos is stored as 1 minus this value because window coordinates count from the bottom,
        /// so YPosition counts from the top. A 20 percent setting gives YPosition 0.2 and m_ypos
        /// 0.8.
        /// </summary>
        public double YPosition
        {
            get
            {
                return 1 - m_ypos;
            }
            set
            {
                m_ypos = 1 - value;
            }
        }

        public System.Drawing.Color BackgroundColor
        {
            get
            {
                return m_background;
            }
            set
            {
                m_background = value;
            }
        }

        public int OutlineThickness
        {
            get
            {
                return m_outlineThickness;
            }
            set
            {
                m_outlineThickness = value;
            }
        }

        public System.Drawing.Color OutlineColor
        {
            get
            {
                return m_outlineColor;
            }
            set
            {
                m_outlineColor = value;
            }
        }


        public int Width
        {
            get
            {
                return m_width;
            }
        }

        public int Height
        {
            get
            {
                return m_height;
            }
        }

        /// <summary>
        /// Defaults are white 28-point "Label" text, 10 percent from the left and 10 percent from
        /// the top. Width and height stay 0 until UpdateSettings measures the text.
        /// </summary>
        public StandaloneLabel3D(object plugin, Guid viewerId)
        {
            m_refObject = plugin;

            m_font = new DirectFont3D("Arial", 28, System.Drawing.FontStyle.Regular);
            m_size = 28;
            m_color = System.Drawing.Color.White;
            m_scale = 1.0;
            this.ViewerId = viewerId;

            m_xpos = 0.1;
            m_ypos = 0.9;

        }

        /// <summary>
        /// There is no Updated flag here; every Update re-reads the settings and measures the text
        /// again.
        /// </summary>
        public override void Update()
        {
            UpdateSettings();
        }

        /// <summary>
        /// When this viewer has no ExternalSettings entry, an empty one is created and registered,
        /// and the "/Style" value is then read from it.
        /// </summary>
        public override void UpdateSettings()
        {

            GALMETRA.V3D.Backbone.Services.SettingsServices.ObjectSettings entity = Services.ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as GALMETRA.V3D.Interface.IIdentifiable).Id);
            if (entity == null) throw new ArgumentNullException("StoreUserInputToSettings error");

            var view = entity.GetExternalSettings(this.ViewerId);
            if (view == null)
            {
                view = new Services.SettingsServices.ExternalSettings();
                entity.SetViewer(this.ViewerId, "View3D", view);
            }

            if (m_table == null)
            {
                Settings.Settings4Viewer stn = (Settings.Settings4Viewer)view.Value["/Style"];

                m_table = (PropertyTable)((PropertyTable)stn)["/Style/StandaloneLabel/General"];
            }

            this.Visible = (bool)m_table[GALMETRA.V3D.Backbone.Utility.StringKey.Visible];
            this.Text = (string)m_table[GALMETRA.V3D.Backbone.Utility.StringKey.Value];
            // Stored X and Y values are integer percentages, so 25 becomes 0.25; Y goes through
            // YPosition and is counted from the top.
            this.XPosition = Convert.ToDouble((int)m_table[GALMETRA.V3D.Backbone.Utility.StringKey.X]) / 100.0;
            this.YPosition = Convert.ToDouble((int)m_table[GALMETRA.V3D.Backbone.Utility.StringKey.Y]) / 100.0;
            this.Size = Convert.ToInt32(m_table[GALMETRA.V3D.Backbone.Utility.StringKey.FontSize]);
            this.m_outlineThickness = (int)m_table[GALMETRA.V3D.Backbone.Utility.StringKey.OutlineThickness];
            this.m_color = (Color)m_table[GALMETRA.V3D.Backbone.Utility.StringKey.FontColor];
            this.m_background = (Color)m_table[GALMETRA.V3D.Backbone.Utility.StringKey.BackgroundColor];
            this.m_outlineColor = (Color)m_table[GALMETRA.V3D.Backbone.Utility.StringKey.OutlineColor];

            // Empty or whitespace text skips measuring, so Width and Height keep their previous
            // values; Draw skips such text as well.
            if (String.IsNullOrWhiteSpace(m_text)) return;
            var font = new Font("Arial", (float)m_size);
            Size sz = TextRenderer.MeasureText(m_text, font);
            font.Dispose();
            // For example, text measuring 120×33 gives a 140×53 box, and the 10 pixel margin
            // matches where Draw places the text.
            m_width = sz.Width + 20;
            m_height = sz.Height + 20;

            m_table[GALMETRA.V3D.Backbone.Utility.StringKey.Width] = m_width;
            m_table[GALMETRA.V3D.Backbone.Utility.StringKey.Height] = m_height;
        }

        /// <summary>
        /// Rebuilds the bitmap on every frame from the current text and colors and draws it as raw
        /// pixels; nothing is cached between frames.
        /// </summary>
        public override void Draw()
        {

            if (Visible == false || String.IsNullOrWhiteSpace(m_text))
                return;

            var font = new Font("Arial", (float)m_size);

            Size sz = TextRenderer.MeasureText(m_text, font);

            System.Drawing.Brush fontBrush = new SolidBrush(m_color);
            Bitmap bmp = new Bitmap(m_width, m_height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(m_background);
            g.DrawString(m_text, font, fontBrush, 10, 10);

            // A pen draws centered on its path, so insetting by half the thickness keeps the whole
            // outline inside the bitmap. For example, thickness 4 on a 140×53 box draws a 136×49
            // rectangle at (2, 2).
            int halfThickness = m_outlineThickness / 2;
            using (var pen = new System.Drawing.Pen(m_outlineColor, m_outlineThickness))
                g.DrawRectangle(pen, halfThickness, halfThickness, m_width - m_outlineThickness, m_height - m_outlineThickness);

            // The finished box is copied into this second bitmap, and DrawPixels reads from the
            // copy.
            var rotateImage = new Bitmap(m_width, m_height);

            m_table[GALMETRA.V3D.Backbone.Utility.StringKey.Width] = m_width;
            m_table[GALMETRA.V3D.Backbone.Utility.StringKey.Height] = m_height;

            var graphics = Graphics.FromImage(rotateImage);
  
            graphics.DrawImage(bmp, 0, 0);
            graphics.Dispose();
            g.Dispose();
            bmp.Dispose();
            fontBrush.Dispose();
            font.Dispose();

            // The current matrix is pushed and then reset, and the PopMatrix at the end restores
            // it for the caller.
            gl.PushMatrix();
            gl.PushAttrib(gl.GL_ALL_ATTRIB_BITS);

            gl.Disable(gl.GL_LIGHTING);
            gl.Enable(gl.GL_BLEND);
            gl.BlendFunc(gl.GL_SRC_ALPHA, gl.GL_ONE_MINUS_SRC_ALPHA);

            gl.LoadIdentity();

            double[] modelview = new double[16];
            double[] projection = new double[16];
            int[] viewport = new int[4];

            gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, modelview);
            gl.GetDoublev(gl.GL_PROJECTION_MATRIX, projection);
            gl.GetIntegerv(gl.GL_VIEWPORT, viewport);
            double gx, gy, gz;

            // A window depth of 0.01 lies close to the near plane, so the anchor sits in front of
            // the scene. X and Y are viewport fractions times the viewport size; a fraction of 0.1
            // on an 800 pixel wide viewport gives x 80.
            glu.UnProject(m_xpos * viewport[2], m_ypos * viewport[3], 0.01, modelview, projection, viewport, out gx, out gy, out gz);

            m_position.X = gx;
            m_position.Y = gy;
            m_position.Z = gz;

            gl.RasterPos3d(m_position.X, m_position.Y, m_position.Z);

            // GDI+ bitmaps store rows top to bottom, while DrawPixels builds upward from the
            // raster position. A vertical zoom of -1 draws the rows downward, so the box appears
            // upright with its top-left corner at the anchor.
            gl.PixelZoom(1, -1);

            // Format32bppArgb is laid out in memory as B, G, R, A bytes on little-endian machines,
            // which matches GL_BGRA with unsigned bytes. The blending enabled above uses that
            // alpha.
            BitmapData data = rotateImage.LockBits(new Rectangle(0, 0, rotateImage.Size.Width, rotateImage.Size.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            
            gl.DrawPixels(rotateImage.Size.Width, rotateImage.Size.Height, gl.GL_BGRA, gl.GL_UNSIGNED_BYTE, data.Scan0);
            rotateImage.UnlockBits(data);
            rotateImage.Dispose();

            gl.PixelZoom(1, 1);
            gl.PopAttrib();

            gl.PopMatrix();
        }

    }
}

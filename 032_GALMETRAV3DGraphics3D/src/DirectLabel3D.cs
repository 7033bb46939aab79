/*
 * Draws one line of text at a fixed fraction of the window instead of at a world position. Each
 * Draw reads the current modelview, projection and viewport, unprojects the screen point (m_xpos,
 * m_ypos) into world coordinates, stores it in Position and sets the raster position there before
 * the font writes the text. All attributes are pushed and popped around the drawing, so disabling
 * lighting and setting the colour do not carry over to objects drawn afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using OpenGL;
using System.Runtime.InteropServices;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// A 3D text
    /// </summary>
    class DirectLabel3D : Generic3D
    {
        private float m_size = 1.0f;
        private string m_text = "";
        private Point3D m_position = new Point3D();
        private ColorGL m_color;
        private double m_scale;
        private Point3D m_minPosition;
        private Point3D m_maxPosition;
        private DirectFont3D m_font;
        private double m_xpos; // horizontal position of the text on screen, as a fraction of the window width
        private double m_ypos; // position of the text on screen, 0.9 = near top of window

        public float Size
        {
            get { return m_size; }
            // The font must be set before Size is assigned, because the setter writes through to
            // it; fractional sizes are truncated, so 12.7 gives a font size of 12.
            set { m_size = value; m_font.Size = (int)value; }
        }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public Point3D Position
        {
            get { return m_position; }
            // Draw overwrites this value on every visible draw, so a position set here lasts only
            // until the next draw.
            set { m_position = value; }
        }

        public ColorGL Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public Point3D MinPosition
        {
            get { return m_minPosition; }
            set { m_minPosition = value; }
        }

        public Point3D MaxPosition
        {
            get { return m_maxPosition; }
            set { m_maxPosition = value; }
        }

        public double Scale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }

        public DirectFont3D Font
        {
            get { return m_font; }
            set { m_font = value; }
        }

        /// <summary>
        /// The default colour is opaque white, and the text sits at 70% of the viewport width and
        /// 90% of its height. asize is stored only in m_size and is not passed to the font; only
        /// the Size setter does that.
        /// </summary>
        public DirectLabel3D(DirectFont3D afont,float asize, Guid viewerId)
        {
            m_font = afont;
            m_size = asize;
            m_color = new ColorGL(1.0, 1.0, 1.0, 1.0);
            m_scale = 1.0;
            ViewerId = viewerId;
            m_xpos=0.7;
            m_ypos=0.9;
        }

        public override void Draw()
        {
            if (!Visible)
                return;
            gl.PushAttrib((int)Gl.GL_ALL_ATTRIB_BITS);
            gl.Disable(Gl.GL_LIGHTING);

            //unproject
            double[] model_view = new double[16];
            double[] projection = new double[16];
            int[] viewport = new int[4];
            gl.GetDoublev(Gl.GL_MODELVIEW_MATRIX, model_view);
            gl.GetDoublev(Gl.GL_PROJECTION_MATRIX, projection);
            gl.GetIntegerv(Gl.GL_VIEWPORT, viewport);
            double x, y, z;
            // The fractions are multiplied by viewport width and height; window y starts at the
            // bottom, so 0.9 is near the top. For a 1000x800 viewport the point is (700, 720), at
            // depth 0.1, close to the near plane.
            glu.UnProject(m_xpos*viewport[2], m_ypos*viewport[3], 0.1,
                            model_view, projection, viewport,
                            out x, out y, out z);
            m_position.X = x;
            m_position.Y = y;
            m_position.Z = z;

            // The colour is set before RasterPos3d because OpenGL takes the raster colour from the
            // current colour at the moment the raster position is set.
            gl.Color3dv(m_color.Colors);
            gl.RasterPos3d(m_position.X, m_position.Y, m_position.Z);
            m_font.TextOut(m_text);
            gl.PopAttrib();
        }
    }
}

using System;
using OpenGL;
using System.Drawing;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// A direct 3D text
    /// </summary>
    public class DirectText3D : Generic3D
    {
        /// <summary>
        /// The enum values follow this order, Left = 0, Center = 1 and Right = 2; Draw does not
        /// read the alignment.
        /// </summary>
        private TextAlignHor m_alignHor; // alignment of text. 0= Left aligned, 1= center aligned, 2=right aligned
        private TextAlignVert m_alignVert; // alignment of text. 0=top aligned, 1=center aligned, 2=bottom aligned
        private string m_text = "";
        private Point3D m_position = new Point3D();
        private Point3D m_color;
        private double m_scale;
        private Point3D m_minPosition;
        private Point3D m_maxPosition;
        private DirectFont3D m_font;
        private int m_shiftX;
        private int m_shiftY;

        /// <summary>
        /// Text of the string
        /// </summary>
        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>
        /// Position of the text
        /// </summary>
        public Point3D Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        /// <summary>
        /// Color of the text
        /// </summary>
        public Point3D Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        /// <summary>
        /// Horizontal alignment of the text. 0= Left aligned, 1= center aligned, 2=right aligned
        /// </summary>
        public TextAlignHor AlignHor
        {
            get { return m_alignHor; }
            set { m_alignHor = value; }
        }

        /// <summary>
        /// Vertical alignment of the text. 0=top aligned, 1=center aligned, 2=bottom aligned
        /// </summary>
        public TextAlignVert AlignVert
        {
            get { return m_alignVert; }
            set { m_alignVert = value; }
        }

        /// <summary>
        /// Minimum value of the position parameter.
        /// </summary>
        public Point3D MinPosition
        {
            get { return m_minPosition; }
            set { m_minPosition = value; }
        }

        /// <summary>
        /// Maximum value of the position parameter
        /// </summary>
        public Point3D MaxPosition
        {
            get { return m_maxPosition; }
            set { m_maxPosition = value; }
        }

        /// <summary>
        /// Scaling parameter of the text
        /// </summary>
        public double Scale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }

        /// <summary>
        /// Font used for displaying the text
        /// </summary>
        public DirectFont3D Font
        {
            get { return m_font; }
            set { m_font = value; }
        }

        public int ShiftX
        {
            get { return m_shiftX; }
            set { m_shiftX = value; }
        }

        public int ShiftY
        {
            get { return m_shiftY; }
            set { m_shiftY = value; }
        }

        public DirectText3D(DirectFont3D afont, Guid viewerId)
        {
            m_font = afont;
            m_alignHor = TextAlignHor.Left;
            m_alignVert = TextAlignVert.Center;
            m_color = new Point3D(1.0, 1.0, 1.0);
            m_scale = 1.0;
            ViewerId = viewerId;
        }

        public override void Draw()
        {
            // Positions are drawn relative to WorldMinPoint, so nothing is drawn until it has been
            // set.
            if (WorldMinPoint == null)
                return;
            if (!Visible)
                return;
            View3D v = View3D.GetByGuid(ViewerId);
            gl.PushAttrib((int)Gl.GL_ALL_ATTRIB_BITS);
            gl.Disable(Gl.GL_LIGHTING);
            gl.Color3dv(m_color.Coords);
            double x, y, z;
            // A vertical exaggeration of exactly zero is passed on to ShiftPointPosition as its
            // own case.
            bool vertExagZero = (v.VerticalExaggeration == 0.0);
            // Subtracting WorldMinPoint keeps the coordinates small in the shifted world frame.
            Utilities.ShiftPointPosition(m_position.X - WorldMinPoint.X, m_position.Y - WorldMinPoint.Y, m_position.Z - WorldMinPoint.Z,
                ShiftX, ShiftY, out x, out y,out z,vertExagZero);
            gl.RasterPos3d(x,y,z);
            m_font.TextOut(m_text);
            // Lighting is turned on here, but PopAttrib then restores whatever lighting state was
            // saved.
            gl.Enable(Gl.GL_LIGHTING);
            gl.PopAttrib();
           
        }
        public override void ViewRenderingContextReset()
        {
            // The font's rendering context data must be rebuilt when the GL context is reset.
            if (m_font != null) m_font.ViewRenderingContextReset();
        }
        /// <summary>
        /// Half of the measured text width; the 30 by 30 bitmap is there only to get a Graphics
        /// object for measuring.
        /// </summary>
        private float GetWidth()
        {
            Font f = new Font(m_font.FontName, m_font.Size);
            Bitmap b = new Bitmap(30, 30);
            Graphics g = Graphics.FromImage(b);
            float w = 0.5f * g.MeasureString(this.m_text, f).Width;
            b.Dispose();
            return w;
        }

        /// <summary>
        /// The full text height measured with the font name and size of m_font.
        /// </summary>
        private float GetHeight()
        {
            Font f = new Font(m_font.FontName, m_font.Size);
            Bitmap b = new Bitmap(30, 30);
            Graphics g = Graphics.FromImage(b);
            float h = g.MeasureString(this.m_text, f).Height;
            b.Dispose();
            return h;
        }
    }
}

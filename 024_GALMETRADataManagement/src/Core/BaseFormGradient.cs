using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// A form whose background is a linear gradient from <see cref="Color1"/> to
    /// <see cref="Color2"/> at <see cref="ColorAngle"/> degrees.
    /// </summary>
    public class BaseFormGradient : BaseForm
    {
        private Color m_color1 = SystemColors.Control;
        private Color m_color2 = SystemColors.Control;
        private float m_colorAngle;

        public BaseFormGradient()
        {
            // The whole background is repainted on resize, as the gradient stretches over it.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// The colour the gradient starts with.
        /// </summary>
        public Color Color1
        {
            get { return m_color1; }
            set { m_color1 = value; Invalidate(); }
        }

        /// <summary>
        /// The colour the gradient ends with.
        /// </summary>
        public Color Color2
        {
            get { return m_color2; }
            set { m_color2 = value; Invalidate(); }
        }

        /// <summary>
        /// The direction of the gradient, in degrees clockwise from the x axis (90 is top to bottom).
        /// </summary>
        public float ColorAngle
        {
            get { return m_colorAngle; }
            set { m_colorAngle = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
            {
                base.OnPaintBackground(e);
                return;
            }

            using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, m_color1, m_color2, m_colorAngle))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.Common.Controls
{
    /// <summary>
    /// A poster: its image scaled to fit and centred, with its text below.
    /// </summary>
    public class KittyPoster : Control
    {
        private Image m_image;

        public KittyPoster()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; Invalidate(); }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Size text = string.IsNullOrEmpty(Text) ? Size.Empty : TextRenderer.MeasureText(Text, Font);
            if (m_image != null && m_image.Width > 0 && m_image.Height > 0)
            {
                int height = ClientSize.Height - text.Height;
                float scale = System.Math.Min(1f, System.Math.Min((float)ClientSize.Width / m_image.Width, (float)height / m_image.Height));
                var size = new Size((int)(m_image.Width * scale), (int)(m_image.Height * scale));
                e.Graphics.DrawImage(m_image, new Rectangle((ClientSize.Width - size.Width) / 2, (height - size.Height) / 2, size.Width, size.Height));
            }
            if (text.Height > 0)
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(0, ClientSize.Height - text.Height, ClientSize.Width, text.Height), ForeColor, TextFormatFlags.HorizontalCenter);
            }
        }
    }
}

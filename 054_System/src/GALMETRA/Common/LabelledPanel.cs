using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.Common
{
    /// <summary>
    /// A panel headed by its Text, drawn in bold with a rule under it; the children sit below
    /// the heading.
    /// </summary>
    public class LabelledPanel : Panel
    {
        public LabelledPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            UpdatePadding();
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; Invalidate(); }
        }

        private int HeadingHeight
        {
            get { return Font.Height + 6; }
        }

        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            UpdatePadding();
        }

        private void UpdatePadding()
        {
            Padding = new Padding(Padding.Left, HeadingHeight, Padding.Right, Padding.Bottom);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                TextRenderer.DrawText(e.Graphics, Text, bold, new Point(0, 1), ForeColor);
            }
            int y = HeadingHeight - 3;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, ClientSize.Width, y);
        }
    }
}

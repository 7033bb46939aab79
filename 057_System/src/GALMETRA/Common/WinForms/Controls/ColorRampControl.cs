using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.Common.WinForms.Controls
{
    /// <summary>
    /// Draws its ColorRamp (classified or continuous) and redraws when the ramp's colours
    /// change.
    /// </summary>
    public class ColorRampControl : Control
    {
        private ColorRamp m_colorRamp;
        private Direction m_fillDirection = Direction.LeftToRight;

        public ColorRampControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            ColorRamp = new ColorRamp(Color.Blue, Color.Red);
        }

        /// <summary>
        /// Gets or sets the ramp shown; it is never null.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorRamp ColorRamp
        {
            get { return m_colorRamp; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                if (m_colorRamp != null)
                    m_colorRamp.ColorsChanged -= ColorRamp_ColorsChanged;
                m_colorRamp = value;
                m_colorRamp.ColorsChanged += ColorRamp_ColorsChanged;
                Invalidate();
            }
        }

        public Direction FillDirection
        {
            get { return m_fillDirection; }
            set { m_fillDirection = value; Invalidate(); }
        }

        /// <summary>
        /// When true, a ruler of the positions 0 to 1 is drawn over the ramp.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowRuler { get; set; }

        /// <summary>
        /// When true, the ramp is drawn as its classified colour blocks.
        /// </summary>
        [DefaultValue(false)]
        public bool Classified { get; set; }

        private void ColorRamp_ColorsChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle area = new Rectangle(0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            if (area.Width <= 0 || area.Height <= 0)
                return;
            if (Classified)
                m_colorRamp.DrawClassifiedTo(e.Graphics, area, m_fillDirection, ShowRuler);
            else
                m_colorRamp.DrawTo(e.Graphics, area, m_fillDirection, ShowRuler);
        }
    }
}

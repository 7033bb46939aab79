using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GALMETRA.Common.Controls
{
    /// <summary>
    /// A TrackBar hosted on a ToolStrip.
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripTrackBarItem : ToolStripControlHost
    {
        public event EventHandler ValueChanged;

        public ToolStripTrackBarItem()
            : base(new TrackBar { AutoSize = false, TickStyle = TickStyle.None, Height = 22 })
        {
            TrackBar.ValueChanged += (s, e) => OnValueChanged(e);
        }

        [Browsable(false)]
        public TrackBar TrackBar
        {
            get { return (TrackBar)Control; }
        }

        public int MinValue
        {
            get { return TrackBar.Minimum; }
            set { TrackBar.Minimum = value; }
        }

        public int MaxValue
        {
            get { return TrackBar.Maximum; }
            set { TrackBar.Maximum = value; }
        }

        /// <summary>
        /// Gets or sets the position; values outside MinValue..MaxValue are clamped.
        /// </summary>
        public int Value
        {
            get { return TrackBar.Value; }
            set { TrackBar.Value = Math.Max(TrackBar.Minimum, Math.Min(TrackBar.Maximum, value)); }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }
    }
}

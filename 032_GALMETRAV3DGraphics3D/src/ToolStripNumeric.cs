/*
 * Hosts a NumericUpDown inside a tool strip and exposes its value, minimum and maximum as
 * integers. It re-raises the control's ValueChanged event with this host as the sender.
 */
using System;
using System.Windows.Forms;

namespace GALMETRA.V3D.Graphics3D
{
    public class ToolStripNumeric : ToolStripControlHost
    {
        public ToolStripNumeric()
            : base(new NumericUpDown())
        { }
        public NumericUpDown ToolStripNumericControl
        {
            get { return Control as NumericUpDown; }
        }
        public new int Value 
        {
            // The decimal value is cut to an int, so 2.7 reads as 2.
            get { return (int)ToolStripNumericControl.Value; }
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside Minimum and
            // Maximum.
            set { ToolStripNumericControl.Value = value; }
        }

        public int Minimum
        {
            get { return (int)ToolStripNumericControl.Minimum;  }
            set { ToolStripNumericControl.Minimum = value; }
        }

        public int Maximum
        {
            get { return (int)ToolStripNumericControl.Maximum; }
            set { ToolStripNumericControl.Maximum = value; }
        }

        /// <summary>
        /// The handler is attached here and removed in OnUnsubscribeControlEvents, so it follows
        /// the hosted control's lifetime.
        /// </summary>
        protected override void OnSubscribeControlEvents(Control c)
        {
            base.OnSubscribeControlEvents(c);

            NumericUpDown numericUpDown = (NumericUpDown)c;

            numericUpDown.ValueChanged += OnValueChanged;

        }

        protected override void OnUnsubscribeControlEvents(Control c)
        {
            base.OnUnsubscribeControlEvents(c);

            NumericUpDown numericUpDown = (NumericUpDown)c;

            numericUpDown.ValueChanged -= OnValueChanged;
        }

        public event EventHandler ValueChanged;

        private void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }
    }
}

/*
 * Dialog with two numeric boxes for the top and bottom depth of the view. Callers set ViewTop and
 * ViewBottom before showing it and read them back after OK. The OK handler closes the dialog only
 * when the bottom is greater than the top.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfileModule.Views.WellProfile
{
    /// <summary>
    /// Asks for the top and bottom depths of the part of the profile to show; the bottom must lie
    /// below the top.
    /// </summary>
    public class FormZoomTo : Form
    {
        /// <summary>
        /// Both boxes take values from -100000 to 100000 with two decimals.
        /// </summary>
        private readonly NumericUpDown upDownTop = new NumericUpDown() { Name = "upDownTop", DecimalPlaces = 2, Minimum = -100000, Maximum = 100000, Dock = DockStyle.Top };
        private readonly NumericUpDown upDownBottom = new NumericUpDown() { Name = "upDownBottom", DecimalPlaces = 2, Minimum = -100000, Maximum = 100000, Dock = DockStyle.Top };

        public FormZoomTo(IBHLPDesign design)
        {
            Text = "Zoom To";
            Width = 260;
            Height = 170;
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button() { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button() { Name = "buttonOK", Text = "OK" };
            ok.Click += (s, e) =>
            {
                // Equal values are refused too: a top of 10 and a bottom of 10 keep the dialog
                // open with a message.
                if (upDownBottom.Value <= upDownTop.Value)
                {
                    MessageBox.Show(this, "The bottom must lie below the top.", Text);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // Top-docked controls added later sit higher, so this reverse order shows the Top
            // label, the top box, the Bottom label and the bottom box from the top down.
            Controls.Add(upDownBottom);
            Controls.Add(new Label() { Text = "Bottom", Dock = DockStyle.Top, Height = 18 });
            Controls.Add(upDownTop);
            Controls.Add(new Label() { Text = "Top", Dock = DockStyle.Top, Height = 18 });
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        public double ViewTop
        {
            get { return Convert.ToDouble(upDownTop.Value); }
            // Values outside the range are clamped before assignment, so 250000 becomes 100000
            // instead of raising an exception; NaN or infinity fail in Convert.ToDecimal.
            set { upDownTop.Value = Math.Max(upDownTop.Minimum, Math.Min(upDownTop.Maximum, Convert.ToDecimal(value))); }
        }

        public double ViewBottom
        {
            get { return Convert.ToDouble(upDownBottom.Value); }
            set { upDownBottom.Value = Math.Max(upDownBottom.Minimum, Math.Min(upDownBottom.Maximum, Convert.ToDecimal(value))); }
        }
    }
}

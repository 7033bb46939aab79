/*
 * Edits a DurovSettings object in place. LoadSettings copies its two show flags and two
 * percentages into the check boxes and up-down boxes, and ApplySettings writes the controls back
 * into the same object. Each up-down box is enabled only while its check box is ticked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// The Durov page of the plot settings: whether the right (conductivity) and bottom (pH) plots
    /// are drawn, and their size in percent.
    /// </summary>
    public class DurovSettingsControl : CustomSettingsControl
    {
        /// <summary>
        /// This is the settings object passed to the constructor. It is the source for
        /// LoadSettings, the target of ApplySettings, and what the Settings override hands to the
        /// base class.
        /// </summary>
        private readonly DurovSettings m_settings;
        private readonly CheckBox checkBoxRight = new CheckBox { Text = "Show right plot", Location = new Point(12, 12), AutoSize = true };
        /// <summary>
        /// Both percentages are limited to 10..200 here, which is why stored values are clamped
        /// before they are shown.
        /// </summary>
        private readonly NumericUpDown upDownRight = new NumericUpDown { Location = new Point(200, 10), Width = 60, Minimum = 10, Maximum = 200 };
        private readonly CheckBox checkBoxBottom = new CheckBox { Text = "Show bottom plot", Location = new Point(12, 42), AutoSize = true };
        private readonly NumericUpDown upDownBottom = new NumericUpDown { Location = new Point(200, 40), Width = 60, Minimum = 10, Maximum = 200 };

        protected override CustomPlotSettings Settings => m_settings;

        public DurovSettingsControl(DurovSettings settings)
        {
            m_settings = settings;
            Controls.AddRange(new Control[]
            {
                checkBoxRight, new Label { Text = "Width (%)", Location = new Point(135, 13), AutoSize = true }, upDownRight,
                checkBoxBottom, new Label { Text = "Height (%)", Location = new Point(135, 43), AutoSize = true }, upDownBottom
            });
            // Keeps each size box usable only while its plot is shown.
            checkBoxRight.CheckedChanged += (s, e) => upDownRight.Enabled = checkBoxRight.Checked;
            checkBoxBottom.CheckedChanged += (s, e) => upDownBottom.Enabled = checkBoxBottom.Checked;
        }

        public override void LoadSettings(IPlotDataSettings data)
        {
            checkBoxRight.Checked = m_settings.ShowRightPlot;
            // Value throws when set outside Minimum..Maximum, so a stored 250 is shown as 200 and
            // a stored 5 as 10.
            upDownRight.Value = Clamp(upDownRight, m_settings.RightWidthPercent);
            checkBoxBottom.Checked = m_settings.ShowBottomPlot;
            upDownBottom.Value = Clamp(upDownBottom, m_settings.BottomHeightPercent);
            // Set directly because CheckedChanged fires only when Checked actually changes.
            // Loading false into an already unticked box would otherwise leave its size box
            // enabled.
            upDownRight.Enabled = checkBoxRight.Checked;
            upDownBottom.Enabled = checkBoxBottom.Checked;
        }

        protected override void ApplySettings()
        {
            m_settings.ShowRightPlot = checkBoxRight.Checked;
            // The decimal box value is stored as a float, so on apply a clamped value replaces the
            // original out-of-range one.
            m_settings.RightWidthPercent = Convert.ToSingle(upDownRight.Value);
            m_settings.ShowBottomPlot = checkBoxBottom.Checked;
            m_settings.BottomHeightPercent = Convert.ToSingle(upDownBottom.Value);
        }

        private static decimal Clamp(NumericUpDown box, float value)
        {
            // Converts to decimal and pins the value between the box's limits; values already in
            // range pass unchanged.
            return Math.Max(box.Minimum, Math.Min(box.Maximum, Convert.ToDecimal(value)));
        }
    }
}

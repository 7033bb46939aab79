/*
 * Edits a Piper plot's proportional-symbol options: the stored parameter, symbol-size range and
 * value limits. LoadSettings copies the PiperSettings object into the controls, and ApplySettings
 * writes them back. Event handlers keep each minimum below its maximum and enable or disable
 * dependent inputs. The selected parameter is held in a field between the picker dialog and
 * ApplySettings.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public partial class PiperSettingsControl : CustomSettingsControl
    {
        /// <summary>
        /// The settings object passed to the constructor; LoadSettings reads it and ApplySettings
        /// writes to it.
        /// </summary>
        private PiperSettings m_settings;
        /// <summary>
        /// Set by LoadSettings or the picker dialog; it may stay null if neither sets it.
        /// </summary>
        private IParameter  m_selectedParameter;

        protected override CustomPlotSettings Settings
        {
            get { return m_settings; }
        }

        /// <summary>
        /// The settings are only stored here; the controls keep their designer values until
        /// LoadSettings runs.
        /// </summary>
        public PiperSettingsControl(PiperSettings settings)
        {
            InitializeComponent();

            m_settings = settings;
        }

        public override void LoadSettings(IPlotDataSettings data)
        {
            // Checking the box fires CheckedChanged, which enables panelControls.
            checkBoxProportional.Checked = m_settings.ProportionalParameterId > 0;

            // When the box stays unchecked, no change event fires, so the panel is disabled here
            // instead.
            if (!checkBoxProportional.Checked)
                panelControls.Enabled = false;

            if (m_settings.ProportionalParameterId > 0)
            {
                // A stored type of 4 makes the id be cast to FunctionId for lookup; any other type
                // uses the plain id overload.
                if (m_settings.ProportionalParameterType == 4)
                {
                    m_selectedParameter = KnownParameters.GetParameter((GALMETRA.DataManagement.Chemistry.Services.FunctionId)m_settings.ProportionalParameterId);
                }
                else
                {
                    m_selectedParameter = KnownParameters.GetParameter(m_settings.ProportionalParameterId);
                }

                UpdateParameterLabel();
            }

            if ((decimal)m_settings.MinSymbolSize > upDownMinSize.Value && (decimal)m_settings.MinSymbolSize < upDownMinSize.Value)
                upDownMinSize.Value = m_settings.MinSymbolSize;

            if ((decimal)m_settings.MaxSymbolSize > upDownMaxSize.Value && (decimal)m_settings.MaxSymbolSize < upDownMaxSize.Value)
                upDownMaxSize.Value = m_settings.MaxSymbolSize;

            // The designer range is 1 to 10, and assigning a stored limit outside it would throw.
            // Lower stops one below decimal.MaxValue and upper one above MinValue, so the
            // handlers' +1 and -1 stay in range.
            upDownLowerLimit.Minimum = decimal.MinValue;
            upDownLowerLimit.Maximum = decimal.MaxValue - 1;

            upDownUpperLimit.Minimum = decimal.MinValue + 1;
            upDownUpperLimit.Maximum = decimal.MaxValue;

            upDownLowerLimit.Value = Convert.ToDecimal(m_settings.LowerLimit);
            upDownUpperLimit.Value = Convert.ToDecimal(m_settings.UpperLimit);

            // The minimum is set before the maximum. Stored 12 and 20 against defaults 5 and 10:
            // min 12 raises max to 13, then max becomes 20 with no further change.
            upDownMinSize.Value = m_settings.MinSymbolSize;
            upDownMaxSize.Value = m_settings.MaxSymbolSize;

            checkBoxAutoRange.Checked = m_settings.AutoLimits;
        }

        protected override void ApplySettings()
        {
            // The setter gets the selected parameter even when the box is unchecked or it is null.
            m_settings.ParameterSetter.SetParameter(m_selectedParameter);

            // When the feature is off, only the id is reset to -1; sizes, limits and auto-range
            // keep their earlier values.
            if (!checkBoxProportional.Checked || null == m_selectedParameter)
            {
                m_settings.ProportionalParameterId = -1;
                return;
            }

            // Past this point the box is checked and a parameter is selected.
            m_settings.ProportionalParameterId = m_selectedParameter.Id;
            m_settings.ProportionalParameterType = (int)m_selectedParameter.Type;
            m_settings.MinSymbolSize = Convert.ToInt32(upDownMinSize.Value);
            m_settings.MaxSymbolSize = Convert.ToInt32(upDownMaxSize.Value);
            m_settings.LowerLimit = Convert.ToDouble(upDownLowerLimit.Value);
            m_settings.UpperLimit = Convert.ToDouble(upDownUpperLimit.Value);
            m_settings.AutoLimits = checkBoxAutoRange.Checked;
        }

        private void ButtonParameter_Click(object sender, EventArgs e)
        {
            try
            {
                using (ParameterPickerForm picker = new ParameterPickerForm())
                {
                    picker.AllowMultiSelect = false;
                    if (picker.ShowDialog() == DialogResult.OK)
                    {
                        // AllowMultiSelect is false, so only the first selection is used. An empty
                        // result makes First throw, which the catch below reports.
                        m_selectedParameter = picker.GetSelectedParameters().First();
                        UpdateParameterLabel();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UpdateParameterLabel()
        {
            if (null == m_selectedParameter)
            {
                labelParameter.Text = Resources.NoParameterSelected;
                return;
            }

            labelParameter.Text = m_selectedParameter.Name;

            // With a unit, the label reads as the name followed by the unit's short name in
            // parentheses.
            if (null != m_selectedParameter.Unit)
                labelParameter.Text = m_selectedParameter.Name + " (" + m_selectedParameter.Unit.ShortName + ")";
        }

        private void CheckBoxProportional_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                panelControls.Enabled = checkBoxProportional.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxAutoRange_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Auto range disables both manual limit inputs.
                upDownLowerLimit.Enabled = !checkBoxAutoRange.Checked;
                upDownUpperLimit.Enabled = !checkBoxAutoRange.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UpDownMinSize_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The max control's range (3 to 30) sits one above the min's (1 to 29), so min 29
                // can raise max to 30.
                if (upDownMinSize.Value >= upDownMaxSize.Value)
                    upDownMaxSize.Value = upDownMinSize.Value + 1;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UpDownMaxSize_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Lowering max to 3 while min is 5 sets min to 2.
                if (upDownMaxSize.Value <= upDownMinSize.Value)
                    upDownMinSize.Value = upDownMaxSize.Value - 1;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UpDownLowerLimit_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Raising lower to meet upper pushes upper one above it, so lower always stays
                // strictly below upper.
                if (upDownLowerLimit.Value >= upDownUpperLimit.Value)
                    upDownUpperLimit.Value = upDownLowerLimit.Value + 1;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UpDownUpperLimit_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Dropping upper to or below lower pulls lower down to one less than upper.
                if (upDownUpperLimit.Value <= upDownLowerLimit.Value)
                    upDownLowerLimit.Value = upDownUpperLimit.Value - 1;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

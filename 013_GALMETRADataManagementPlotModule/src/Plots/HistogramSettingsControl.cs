/*
 * Binds a HistogramSettings object to the control's inputs: LoadSettings copies stored values into
 * the controls, the user edits them, and ApplySettings writes them back into the same object.
 * Chosen colors are held between those two calls as the BackColor of the two swatch panels, which
 * the color buttons update through a color dialog. The outline color button and thickness spinner
 * follow the outline check box.
 */
using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public partial class HistogramSettingsControl : CustomSettingsControl
    {
        /// <summary>
        /// Held by reference from the constructor, so ApplySettings changes the caller's object.
        /// </summary>
        private HistogramSettings m_settings;

        protected override CustomPlotSettings Settings
        {
            get
            {
                return m_settings;
            }
        }

        public HistogramSettingsControl(HistogramSettings settings)
        {
            InitializeComponent();
            m_settings = settings;
        }

        protected override void ApplySettings()
        {
            // ShowCount comes only from the Count radio button; false means the Percent option is
            // in use.
            m_settings.BarWidth = Convert.ToInt32(upDownWidth.Value);
            m_settings.BarColor = panelBarColor.BackColor;
            m_settings.ShowCount = radioButtonCount.Checked;
            m_settings.ShowOutline = checkBoxShowOutline.Checked;
            m_settings.OutlineColor = panelOutlineColor.BackColor;
            m_settings.OutlineThickness = Convert.ToSingle(upDownLineThickness.Value);
        }

        public override void LoadSettings(IPlotDataSettings data)
        {
            // Assigning a NumericUpDown Value outside its Minimum and Maximum throws; the designer
            // sets a width minimum of 10 and a thickness range of 1 to 10.
            upDownWidth.Value = m_settings.BarWidth;
            panelBarColor.BackColor = m_settings.BarColor;
            checkBoxShowOutline.Checked = m_settings.ShowOutline;
            // CheckedChanged fires only when Checked actually changes, so the handler is called
            // directly to sync the enabled state even when the value was already the same.
            CheckBoxShowOutline_CheckedChanged(this, null);
            panelOutlineColor.BackColor = m_settings.OutlineColor;
            upDownLineThickness.Value = Convert.ToDecimal(m_settings.OutlineThickness);
            if (m_settings.ShowCount)
                radioButtonCount.Checked = true;
            else
                radioButtonPercent.Checked = true;
        }

        private void ButtonBarColor_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog opens on the current swatch color; cancelling leaves the swatch
                // untouched.
                using (var dlg = new Infragistics.UltraColorDialog
                {
                    Color = panelBarColor.BackColor,
                    StartPosition = FormStartPosition.CenterParent
                })
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        panelBarColor.BackColor = dlg.Color;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown rather than escaping the UI event handler.
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonOutlineColor_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new Infragistics.UltraColorDialog
                {
                    Color = panelOutlineColor.BackColor,
                    StartPosition = FormStartPosition.CenterParent
                })
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        panelOutlineColor.BackColor = dlg.Color;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShowOutline_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                buttonOutlineColor.Enabled = checkBoxShowOutline.Checked;
                upDownLineThickness.Enabled = checkBoxShowOutline.Checked;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

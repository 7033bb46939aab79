/*
 * Edits a CalloutSettings object: SetValues loads its fields into the controls and ApplySettings
 * writes them back. The screen and map radio buttons choose the offset mode, and their change
 * handler enables only the matching panel, offsets for screen and leader options for map.
 */
using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.MapManager.Views.MapManager
{
    public partial class CalloutSettingsControl : UserControl
    {
        #region Constructors

        public CalloutSettingsControl()
        {
            InitializeComponent();

            #region Line Style Combo

            // Custom is left out, so list positions match DashStyle values from Solid (0) to
            // DashDotDot (4), which ApplySettings relies on.
            foreach (System.Drawing.Drawing2D.DashStyle dashStyle in Enum.GetValues(typeof(System.Drawing.Drawing2D.DashStyle)))
            {
                if (dashStyle != System.Drawing.Drawing2D.DashStyle.Custom)
                {
                    comboBoxLeaderStyle.Items.Add(dashStyle);
                }
            }

            // A freshly filled list has no selection, so Solid is preselected.
            if (comboBoxLeaderStyle.SelectedIndex < 0)
            {
                comboBoxLeaderStyle.SelectedIndex = 0;
            }

            #endregion
        }

        #endregion

        #region Methods

        public void SetValues(CalloutSettings calloutSettings)
        {
            if (calloutSettings.UseScreenOffset)
            {
                radioButtonScreen.Checked = true;
            }
            else
            {
                radioButtonMap.Checked = true;
            }

            // NumericUpDown throws if a value lies outside its range, here -1000 to 1000 for
            // offsets and 1 to 20 for leader width.
            upDownXOffset.Value = calloutSettings.XOffset;
            upDownYOffset.Value = calloutSettings.YOffset;
            checkBoxShowLeader.Checked = calloutSettings.ShowLeader;
            panelLeaderColor.BackColor = System.Drawing.Color.FromArgb(calloutSettings.LeaderColor);
            comboBoxLeaderStyle.SelectedItem = calloutSettings.LeaderStyle;
            upDownLeaderWidth.Value = calloutSettings.LeaderThickness;
        }

        public void ApplySettings(CalloutSettings calloutSettings)
        {
            calloutSettings.UseScreenOffset = radioButtonScreen.Checked;
            calloutSettings.XOffset = Convert.ToInt32(upDownXOffset.Value);
            calloutSettings.YOffset = Convert.ToInt32(upDownYOffset.Value);
            calloutSettings.ShowLeader = checkBoxShowLeader.Checked;
            calloutSettings.LeaderColor = panelLeaderColor.BackColor.ToArgb();
            // The cast works because combo positions equal DashStyle values; selecting DashDot at
            // index 3 stores DashStyle 3.
            calloutSettings.LeaderStyle =
                (System.Drawing.Drawing2D.DashStyle)comboBoxLeaderStyle.SelectedIndex;
            calloutSettings.LeaderThickness = Convert.ToInt32(upDownLeaderWidth.Value);
        }
        #endregion

        /// <summary>
        /// Only the screen button is wired; both radio buttons share one container, so checking map
        /// unchecks screen and raises this handler too.
        /// </summary>
        private void RadioButtonScreen_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                panelOffset.Enabled = radioButtonScreen.Checked;
                panelLeader.Enabled = radioButtonMap.Checked;
            }
            catch (Exception exception)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }
        private void PanelLeaderColor_Click(object sender, EventArgs e)
        {
            try
            {
                PanelExtensions.ChangeColor(panelLeaderColor);
            }
            catch (Exception exception)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }
    }
}

/*
 * Edits one user setting, the R folder, in a text box under its label; the box starts with the
 * stored value, and SaveChanges writes the text back and persists the settings at once.
 */
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Controls.UserControls;

namespace GALMETRA.DataManagement.StatisticsModule.Statistics.Views
{
    /// <summary>
    /// Program settings page for the Statistics module: the folder holding R.exe.
    /// </summary>
    public class StatisticsSettingsControl : SettingsControl
    {
        private readonly TextBox m_rLocation = new TextBox { Dock = DockStyle.Top };

        public StatisticsSettingsControl()
        {
            Text = Properties.Resources.StatisticsViewName;
            // Both controls dock to the top, and the one added later sits above, so the label
            // shows over the text box.
            Controls.Add(m_rLocation);
            Controls.Add(new Label { Text = Properties.Resources.RLocation, Dock = DockStyle.Top });
            m_rLocation.Text = Properties.Settings.Default.RLocation;
        }

        public override string Key => Constants.SettingsKey;

        public override bool SaveChanges()
        {
            // The text is stored as typed, even when empty.
            Properties.Settings.Default.RLocation = m_rLocation.Text;
            Properties.Settings.Default.Save();
            return true;
        }
    }
}

using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.SampleModule.Views.SampleSetSettings
{
    /// <summary>
    /// Program settings page of the sample sets: what activating a sample set does with the
    /// station list, and whether making a set from stations warns first.
    /// </summary>
    public class SampleSetSettings : SettingsControl
    {
        private readonly RadioButton m_showStationList = new RadioButton { Text = "Show the stations of the sample set in the station list", Left = 12, Top = 12, Width = 420 };
        private readonly RadioButton m_newStationList = new RadioButton { Text = "Open a new station list with the stations of the sample set", Left = 12, Top = 38, Width = 420 };
        private readonly CheckBox m_warning = new CheckBox { Text = "Warn before a sample set is made from stations", Left = 12, Top = 72, Width = 420 };
        private readonly bool m_warningRead;

        public SampleSetSettings()
        {
            Text = "Sample sets";
            Controls.AddRange(new Control[] { m_showStationList, m_newStationList, m_warning });
            m_showStationList.Checked = UserSettings.Default.SampleSetActivationMode == SampleSetActivationMode.ShowStationListView;
            m_newStationList.Checked = !m_showStationList.Checked;
            m_warning.Checked = m_warningRead = UserSettings.Default.ShowSampleSetStationCreationWarning;
        }

        public override string Key => "SampleSetSettings";

        public override void ResetToDefault()
        {
            m_showStationList.Checked = true;
            m_warning.Checked = true;
        }

        public override bool SaveChanges()
        {
            UserSettings.Default.SampleSetActivationMode = m_showStationList.Checked ? SampleSetActivationMode.ShowStationListView : SampleSetActivationMode.NewStationList;
            // The General page writes the same setting: this page writes it only when its own box was changed.
            if (m_warning.Checked != m_warningRead)
                UserSettings.Default.ShowSampleSetStationCreationWarning = m_warning.Checked;
            return true;
        }
    }
}

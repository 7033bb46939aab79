/*
 * Event data that gives handlers the settings host, fixed at construction, so each handler can add
 * its own settings control through AddSettingsControl.
 */
using System;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    public class SettingsLaunchingEventArgs : EventArgs
    {
        private ISettingsHost m_settingsHost;

        public ISettingsHost SettingsHost
        {
            get { return m_settingsHost; }
        }

        public SettingsLaunchingEventArgs(ISettingsHost settingsHost)
        {
            m_settingsHost = settingsHost;
        }
    }
}

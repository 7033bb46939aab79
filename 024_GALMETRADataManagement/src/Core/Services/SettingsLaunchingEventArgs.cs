using System;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Provides data for the event raised when the program settings are about to be shown.
    /// </summary>
    public class SettingsLaunchingEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor; the class exposes no setter.
        /// </summary>
        private ISettingsHost m_settingsHost;

        /// <summary>
        /// Gets the host of the settings pages.
        /// </summary>
        public ISettingsHost SettingsHost
        {
            get
            {
                return m_settingsHost;
            }
        }

        public SettingsLaunchingEventArgs(ISettingsHost settingsHost)
        {
            m_settingsHost = settingsHost;
        }
    }
}

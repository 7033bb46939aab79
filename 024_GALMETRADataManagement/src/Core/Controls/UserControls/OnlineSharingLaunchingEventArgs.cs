/*
 * Event data that hands handlers an IOnlineSharingHost, set once in the constructor with no null
 * check and read-only afterward.
 */
using System;

using System.Windows.Forms;
using GALMETRA.DataManagement.Core.OnlineSharing;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    public class OnlineSharingLaunchingEventArgs : EventArgs
    {
        public IOnlineSharingHost SettingsHost { get; }

        public OnlineSharingLaunchingEventArgs(IOnlineSharingHost settingsHost)
        {
            SettingsHost = settingsHost;
        }
    }
}

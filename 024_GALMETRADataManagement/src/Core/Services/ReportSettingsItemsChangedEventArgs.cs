/*
 * Event data whose ReportSettingsType has a private setter, so the parameterless constructor
 * leaves it at 0.
 */
using System;

namespace GALMETRA.DataManagement.Core.Services
{
    public class ReportSettingsItemsChangedEventArgs : EventArgs
    {
        public int ReportSettingsType { get; private set; }

        public ReportSettingsItemsChangedEventArgs()
        {

        }
    }
}

/*
 * Event arguments carrying a selected station, with a Cancel flag that starts false and handlers
 * may set.
 */
using System;
using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.Core.Services
{
    public class StationSelectedEventArgs : EventArgs
    {
        public bool Cancel { get; set; }

        public IStation Station { get; private set; }

        public StationSelectedEventArgs(IStation station)
        {
            Cancel = false;
            Station = station;
        }
    }
}

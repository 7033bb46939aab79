/*
 * Event data with a current and a maximum progress count; both stay settable after construction,
 * and no range check applies.
 */
using System;

namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public class ImportProgressEvent : EventArgs
    {
        public ImportProgressEvent(int currentValue, int maxValue)
        {
            CurrentValue = currentValue;
            MaxValue = maxValue;
        }

        public int CurrentValue { get; set; }
        public int MaxValue { get; set; }
    }
}

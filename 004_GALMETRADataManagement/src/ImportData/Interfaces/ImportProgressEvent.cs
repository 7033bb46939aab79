using System;

namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    /// <summary>
    /// Represents an event argument accompanied with the ImportRecordProgress
    /// </summary>
    public class ImportProgressEvent : EventArgs
    {
        /// <summary>
        /// The values are stored as given; nothing checks that currentValue stays within 0 and
        /// maxValue.
        /// </summary>
        public ImportProgressEvent(int currentValue, int maxValue)
        {
            CurrentValue = currentValue;
            MaxValue = maxValue;
        }

        /// <summary>
        /// Current progress
        /// </summary>
        public int CurrentValue { get; set; }

        /// <summary>
        /// Maximum progress
        /// </summary>
        public int MaxValue { get; set; }
    }
}

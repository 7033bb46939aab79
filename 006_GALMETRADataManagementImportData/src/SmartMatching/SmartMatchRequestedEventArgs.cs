using System;

namespace GALMETRA.DataManagement.ImportData.SmartMatching
{
    /// <summary>
    /// Event arguments for <see cref="SmartMatchToolbar.MatchRequested"/>.
    /// </summary>
    public sealed class SmartMatchRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// Only the toolbar's button raises this, and it always passes true.
        /// </summary>
        public SmartMatchRequestedEventArgs(bool isExplicit)
        {
            IsExplicit = isExplicit;
        }

        /// <summary>
        /// <c>true</c> when the user clicked "Smart Match".
        /// </summary>
        public bool IsExplicit { get; }
    }
}

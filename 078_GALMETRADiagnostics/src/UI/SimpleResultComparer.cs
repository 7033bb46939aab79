using System.Collections;
using GALMETRA.Diagnostics.Constants;
using Infragistics.Win.UltraWinGrid;

namespace GALMETRA.Diagnostics.UI
{
    /// <summary>
    /// Sorts status cells by importance (the status value: Error, Warning, Pass, Skipped) rather
    /// than alphabetically. Blank or unknown statuses come last.
    /// </summary>
    public class SimpleResultComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return Rank(x).CompareTo(Rank(y));
        }

        private static int Rank(object value)
        {
            // The grid hands over its cells; plain values are accepted too.
            if (value is UltraGridCell cell)
            {
                value = cell.Value;
            }

            string name = value?.ToString().Trim();
            return !string.IsNullOrEmpty(name) && SmartDiagnosticStatusEnum.TryFromName(name, out SmartDiagnosticStatusEnum status)
                ? status.Value
                : int.MaxValue;
        }
    }
}

/*
 * Contract for a closable view that edits water quality standards, raises an event when the
 * selected standard changes, and asks how import columns map.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.SampleModule
{
    public interface IWaterQualityStandardsView : ICanCloseView
    {
        event SelectedStandardChangedHandler SelectedStandardChanged;
        /// <summary>
        /// Takes each required column name with a flag, plus the available columns, and returns a
        /// string-to-string mapping.
        /// </summary>
        Dictionary<string, string> MapImportColumns(Dictionary<string, bool> requiredColumns, List<string> availableColumns);
        void UpdateControls(int selectedStandardId, bool refreshStandard);
        void AddNewRow();
        void Clear();
    }

    /// <summary>
    /// Event signature carrying the newly selected standard.
    /// </summary>
    public delegate void SelectedStandardChangedHandler(IWaterQualityStandard standard);
}

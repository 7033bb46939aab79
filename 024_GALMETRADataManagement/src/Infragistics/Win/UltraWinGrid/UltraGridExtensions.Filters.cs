namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// The grid filter helpers that PageableGrid and the query results view call on band 0.
    /// </summary>
    public static partial class UltraGridExtensions
    {
        /// <summary>
        /// True when a band-0 column other than excludedColumnKey (e.g. "RowId") has a filter
        /// condition.
        /// </summary>
        public static bool GridHasFilter(this UltraGrid ultraGrid, string excludedColumnKey = null)
        {
            if (ultraGrid.DisplayLayout.Bands.Count == 0)
            {
                return false;
            }
            UltraGridBand band = ultraGrid.DisplayLayout.Bands[0];
            foreach (UltraGridColumn column in band.Columns)
            {
                if (column.Key != excludedColumnKey && band.ColumnFilters[column].FilterConditions.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gives the keyboard focus back to the grid after the filter of the column at columnIndex
        /// (-1: none named) changed, so the user goes on filtering there.
        /// </summary>
        public static void ResetFilterFocus(this UltraGrid ultraGrid, int columnIndex)
        {
            ultraGrid.Focus();
        }

        /// <summary>
        /// Removes every band-0 column filter.
        /// </summary>
        public static void ClearFilter(this UltraGrid ultraGrid)
        {
            if (ultraGrid.DisplayLayout.Bands.Count > 0)
            {
                ultraGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            }
        }
    }
}

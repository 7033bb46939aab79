/*
 * Declares a sample picker that refreshes its list and receives grid sort columns.
 */
using Infragistics.Win.UltraWinGrid;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    public interface ISamplePicker
    {
        void RefreshList();

        void UpdateGridSortedColumns(SortedColumnsCollection sortedColumns);
    }
}

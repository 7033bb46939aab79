/*
 * Contract for a sample picker that can reload its list and take over a grid's sorted columns.
 */
namespace GALMETRA.DataManagement.Chemistry.Design
{
    using Infragistics.Win.UltraWinGrid;

    public interface ISamplePicker
    {
        void RefreshList();

        void UpdateGridSortedColumns(SortedColumnsCollection sortedColumns);
    }
}

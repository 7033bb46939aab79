/*
 * Station picker contract: refresh its list, take a sorted-columns collection for its grid, and
 * select a station by id.
 */
using Infragistics.Win.UltraWinGrid;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    public interface IStationPicker
    {
        void RefreshList();

        void UpdateGridSortedColumns(SortedColumnsCollection sortedColumns);

        void SelectStation(int stationId);
    }
}

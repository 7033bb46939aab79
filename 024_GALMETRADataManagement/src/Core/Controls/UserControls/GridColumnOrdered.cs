/*
 * Callback type that receives an Infragistics grid's sorted-columns collection.
 */
using Infragistics.Win.UltraWinGrid;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    public delegate void GridColumnOrderedHandler(SortedColumnsCollection sortedColumns);
}

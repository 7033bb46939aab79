/*
 * Placement choices for ticks: none, centered, inside or outside.
 */
namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    public enum TickLocation
    {
        None,
        Center,
        Inside,
        Outside
    }
}

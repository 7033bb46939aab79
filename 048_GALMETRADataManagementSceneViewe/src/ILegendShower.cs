/*
 * Exposes a read-only flag telling whether a legend is shown.
 */
namespace GALMETRA.DataManagement.SceneViewerModule
{
    public interface ILegendShower
    {
        bool ShowLegend { get; }
    }
}

/*
 * A plain stored legend-visibility flag, false unless it is set.
 */
namespace GALMETRA.DataManagement.SceneViewerModule
{
    internal class StationLegendShower : ILegendShower
    {
        #region ILegendShower Members
        public bool ShowLegend { get; set; }
        #endregion
    }
}

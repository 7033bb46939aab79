using DotSpatial.Controls;

namespace DotSpatial.Plugins.ShapeEditor
{
    /// <summary>
    /// Defines parent class for the snapping tools
    /// </summary>
    public abstract class SnapTool : SnappableMapFunction
    {
        /// <summary>
        /// Creates a new snapping tool for the given map.
        /// </summary>
        public SnapTool(IMap map)
            : base(map)
        {
        }
        /// <summary>
        /// Clears the snap layers.
        /// </summary>
        public void ClearSnapLayers()
        {
            // Removes every snap layer, so snapping stops until layers are added again.
            SnapLayers.Clear();
        }
    }
}

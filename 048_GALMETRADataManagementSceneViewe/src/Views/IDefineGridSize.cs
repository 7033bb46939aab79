/*
 * Declares a contract for a grid's shape: row, column and layer counts, rotation, cell sizes and
 * X/Y bounds.
 */
namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    public interface IDefineGridSize
    {
        bool IsNumericalGrid { get; }
        int NumberOfColumns { get; }
        int NumberOfRows { get; }
        double Rotation { get; }
        /// <summary>
        /// Only the four bounds and the layer count have setters; every other member, including
        /// both original maxima, is read-only.
        /// </summary>
        double MinX { get; set; }
        double MaxX { get; set; }
        double OriginalMaxX { get; }
        double MinY { get; set; }
        double MaxY { get; set; }
        double OriginalMaxY { get; }
        double CellHeight { get; }
        double CellWidth { get; }

        int NumberOfLayers { get; set; }
    }
}

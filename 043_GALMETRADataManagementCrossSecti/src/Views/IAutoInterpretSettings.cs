/*
 * Read-only options for automatic interpretation: merging, intersections, ground surface, bottom
 * smoothing distance and height, and clear-only.
 */
namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    public interface IAutoInterpretSettings
    {
        bool AutoMerge { get; }
        bool IncludeIntersections { get; }
        bool UseGroundSurface { get; }
        bool SmoothBottom { get; }
        double SmoothDistance { get; }
        double SmoothHeight { get; }
        bool ClearOnly { get; }
    }
}

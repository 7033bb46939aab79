/*
 * Exposes two points, GraphMin and GraphMax, as the bounds of a graph.
 */
namespace GALMETRA.V3D.Interface
{
    public interface IGraphMinMaxProvider
    {
        IPoint GraphMin { get; }

        IPoint GraphMax { get; }
    }
}

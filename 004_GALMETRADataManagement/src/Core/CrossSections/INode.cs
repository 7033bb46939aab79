/*
 * A 2D point with float X and Y, used by edges and polygons.
 */
namespace GALMETRA.DataManagement.Core.CrossSections
{
    public interface INode
    {
        float X { get; set; }
        float Y { get; set; }
    }
}

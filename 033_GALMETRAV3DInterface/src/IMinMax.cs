/*
 * Reports minimum and maximum values along the X, Y and Z axes, one getter per bound.
 */
namespace GALMETRA.V3D.Interface
{
    public interface IMinMax
    {
        double GetMinX();
        double GetMaxX();
        double GetMinY();
        double GetMaxY();
        double GetMinZ();
        double GetMaxZ();
    }
}

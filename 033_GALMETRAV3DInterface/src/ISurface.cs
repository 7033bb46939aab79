/*
 * Samples a surface value at an x, y location, with a variant named NoThrow.
 */
namespace GALMETRA.V3D.Interface
{
    public interface ISurface : IMinMax
    {
        double GetValue(double x, double y);
        double GetValueNoThrow(double x, double y);
    }
}

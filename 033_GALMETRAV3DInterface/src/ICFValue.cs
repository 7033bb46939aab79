/*
 * Declares a read-only indexer that returns a double for the coordinates x, y and z.
 */
namespace GALMETRA.V3D.Interface
{
    public interface ICFValue
    {
        double this[double x, double y, double z] { get; }
    }
}

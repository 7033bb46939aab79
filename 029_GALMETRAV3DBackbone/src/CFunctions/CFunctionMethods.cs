/*
 * Delegate type for a function yielding a double at a point (x, y, z).
 */
namespace GALMETRA.V3D.Backbone.CFunctions
{
    public delegate double GetDoubleFunction(double x, double y, double z);
}

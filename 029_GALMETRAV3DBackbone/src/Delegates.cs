/*
 * Declares delegate types for property-spec events and for registering into a PropertyTable.
 */
namespace GALMETRA.V3D.Backbone
{
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
namespace GALMETRA.V3D.Backbone
{
    public delegate void Registrar(PropertyTable pt);
}

/*
 * Callback invoked per node of a depth-first walk: the instance, its parent and a shared context.
 */
namespace GALMETRA.V3D.Backbone.Services.SettingsServices.Templates
{
    public delegate void DepthFirstTraversalDelegate(object instance, object parent, object context);
}

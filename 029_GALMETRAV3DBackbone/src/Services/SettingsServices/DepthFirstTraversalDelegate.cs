/*
 * Callback invoked during a depth-first walk with each instance, its parent and a shared context.
 */
namespace GALMETRA.V3D.Backbone.Services.SettingsServices
{
    public delegate void DepthFirstTraversalDelegate(object instance, object parent, object context);
}

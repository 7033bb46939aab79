/*
 * Signature of the handlers each DepthFirstTraversal raises for a visited node.
 */
namespace GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters.CrossSection
{
    public delegate void DepthFirstTraversalDelegate(object instance, object parent, object context);
}

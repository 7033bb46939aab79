/*
 * Lets a container drop a given child object and answer with a bool.
 */
namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public interface IRemoveChild
    {
        bool Remove(object childToRemove);
    }
}

/*
 * Read-only integer width and height; ISceneViewer inherits this.
 */
namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public interface ISize
    {
        int Width { get; }
        int Height { get; }
    }
}

/*
 * A settable visibility flag; ISceneObject inherits it.
 */
namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public interface IVisible
    {
        bool Visible { get; set; }
    }
}

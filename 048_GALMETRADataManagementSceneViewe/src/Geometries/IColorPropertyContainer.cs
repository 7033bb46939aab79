/*
 * A view-updatable object that also exposes a read-only PropertyTable of color properties.
 */
using GALMETRA.V3D.Backbone;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public interface IColorPropertyContainer : IViewUpdater
    {
        PropertyTable ColorProperties
        {
            get;
        }
    }
}

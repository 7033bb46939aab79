/*
 * Returns a System.Drawing image for a given GeometryType value.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    public interface IGeometryImageProvider
    {
        Image GetImage(GALMETRA.DataManagement.SceneViewerModule.Geometries.GeometryType geometryType);
    }
}

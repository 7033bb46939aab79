/*
 * Enumerates the forms geometry can be converted into: points, polygons, polylines or gridded.
 */
using GALMETRA.V3D.GeoCalc;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.GeometrySupport
{
    public enum ConvertAs
    {
        PlainPoints,
        GriddedPolygon,
        GriddedGeometry,
        Polygon,
        Polyline
    }
}

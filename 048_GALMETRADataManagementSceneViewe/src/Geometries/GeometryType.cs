/*
 * Names the kinds of scene geometry, returned by ISceneObject.GeometryType and passed to
 * IGeometryImageProvider.GetImage.
 */
using System.Xml.Serialization;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public enum GeometryType
    {
        AllStationsGroup,
        DynamicStationGroup,
        StaticStationGroup,
        CrossSection,
        SiteMap, 
        DxfFile, 
        Image, 
        ShapeFile, 
        Plume,
        Surface,
        Folder,
        Label, 
        Query,
        Unknown
    }
}

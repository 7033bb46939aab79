/*
 * Declares the viewer operations that create map layers, each returning the layer it added. The
 * overloads that take only a layer record are the ones LayerData.AddLayer calls when a saved map
 * is restored. The other overloads take a project object, or nothing at all, with the record
 * optional, so a layer can also be created without stored settings.
 */
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.MapManager.Data;
using GALMETRA.DataManagement.MapManager.Layers;

namespace GALMETRA.DataManagement.MapManager
{
    public interface IMapViewer
    {
		IMapLayer AddStationGroup(StationLayerData stationLayerData);
		IMapLayer AddQuery(QueryLayerData queryLayerData);
		IMapLayer AddImageLayer(ImageLayerData imageLayerData);
		IMapLayer AddShapeFileLayer(ShapeFileLayerData imageLayerData);


		IMapLayer AddStationGroup(IStationGroup stationGroup, StationLayerData layerData = null);
        IMapLayer AddQuery(IQueryRecord query, QueryLayerData queryLayerData = null);
        IMapLayer AddColorShadeLayer(ColorShadeLayerData colorShadeLayerData = null);
        IMapLayer AddCrossSection(CrossSectionLayerData crossSectionLayerData = null);
        IMapLayer AddFeatureLayer();
        IMapLayer AddImageLayer();
        IMapLayer AddTileLayer(string tileServer, BaseMapData baseMapData = null);
	}
}

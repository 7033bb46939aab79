using System;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using GALMETRA.Common;
using GALMETRA.DataManagement.MapManager.Data;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// The restoring of a station or query layer from its saved settings, and the image layer
    /// that shows a base map's tiles.
    /// </summary>
    public partial class MapViewer
    {
        /// <summary>
        /// Gives a station or query layer its saved settings: legend text, visibility, symbols,
        /// labels and callouts. Without saved settings the layer keeps its defaults and is shown.
        /// </summary>
        private void ApplyProjectLocationLayerData(ProjectLocationLayer layer, ProjectLayerData layerData)
        {
            layer.AllowStationHighlight = HighlightStations;
            layer.AllowSampleHighlight = HighlightSamples;
            if (layerData == null)
            {
                return;
            }

            layer.FeatureLayer.LegendText = layerData.Name;
            layer.Visible = layerData.Visible;
            layer.SymbolType = layerData.SymbolType;
            layer.UniformSymbols = layerData.UniformSymbols;
            if (ApplyProjectLayerData(layer, layerData))
            {
                ((IProblemReporter)this).ReportError(layerData.Name + ": " + Properties.Resources.FailedToLoadLayerSettings);
            }

            foreach (CalloutTableSettings settings in layerData.TableCalloutLayers)
            {
                var calloutLayer = new TableCalloutLayer(map, layer);
                settings.Apply(calloutLayer);
                layer.CalloutLayers.Add(calloutLayer);
            }
            foreach (CalloutPlotSettings settings in layerData.PlotCalloutLayers)
            {
                var calloutLayer = new PlotCalloutLayer(map, layer, this);
                settings.Apply(calloutLayer);
                layer.CalloutLayers.Add(calloutLayer);
            }
        }

        /// <summary>
        /// Makes the image layer that shows the base map's stitched tiles, in Web Mercator, and
        /// puts it below the point and line layers.
        /// </summary>
        private void EnableBasemapLayer(BaseMapLayer baseMap)
        {
            baseMap._baseMapLayer = new MapImageLayer
            {
                LegendText = baseMap.Name,
                Projection = _webMercProj
            };
            AddBasemapLayerToMap(baseMap._baseMapLayer);
            map.MapFrame.ViewExtentsChanged -= MapFrameExtentsChanged;
            map.MapFrame.ViewExtentsChanged += MapFrameExtentsChanged;
        }
    }
}

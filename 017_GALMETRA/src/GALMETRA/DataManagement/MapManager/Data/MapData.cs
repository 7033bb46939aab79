/*
 * Builds a serializable snapshot of a map and restores it. Each Add*Layer call turns one live
 * layer into a record in a per-type list and stamps it with the next LegendIndex from
 * m_layerCount, so the order of the calls sets the legend order. ToJson and FromJson persist the
 * snapshot, and GetSortedLayers merges all the lists back into legend order. On save, file paths
 * replace the current project folder with a [PROJ_DIR] token, and on load the token is expanded
 * again, so a current project must exist in both directions. FromJson also rejects sample-set
 * layers without the chemistry feature and validates stored plot settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DotSpatial.Controls;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using Newtonsoft.Json;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.MapManager.Layers;

namespace GALMETRA.DataManagement.MapManager.Data
{
    public class MapData
    {
        /// <summary>
        /// Writes symbology to XML strings. Newtonsoft serializes public members by default, so
        /// this private field does not appear in the JSON.
        /// </summary>
        private XmlSerializer m_serializer = new XmlSerializer();
        public List<BaseMapData> BaseMapLayers { get; set; } = new List<BaseMapData>();
        public List<StationLayerData> StationGroupLayers { get; set; } = new List<StationLayerData>();
        public List<QueryLayerData> QueryLayers { get; set; } = new List<QueryLayerData>();
        public List<ShapeFileLayerData> ShapeFileLayers { get; set; } = new List<ShapeFileLayerData>();
        public List<ImageLayerData> ImageLayers { get; set; } = new List<ImageLayerData>();
        public List<ColorShadeLayerData> ColorShadeLayers { get; set; } = new List<ColorShadeLayerData>();
        public List<CrossSectionLayerData> CrossSectionLayers { get; set; } = new List<CrossSectionLayerData>();
        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MaxX { get; set; }
        public double MaxY { get; set; }

        #region AddLayers

        public void AddStationLayer(StationGroupLayer layer, string[] path)
        {
            StationLayerData data = new StationLayerData
            {
                StationGroupId = layer.StationGroup.Id,
                IsSampleSet = !layer.StationGroup.IsStationGroup,
                Name = layer.Layer.LegendText,
                Visible = layer.Layer.IsVisible,
                LegendIndex = m_layerCount++,
                SymbolSettings = layer.SymbolType == SymbolType.Simple ? m_serializer.Serialize(layer.FeatureLayer.Symbology) : null,
                SymbolEditorSettings = layer.SymbolType == SymbolType.Simple ? m_serializer.Serialize(layer.FeatureLayer.Symbology.EditorSettings) : null,
                AggregationMethod = layer.AggregateMethod,
                AggregationParameterId = layer.AggregateParameter == null ? -1 : layer.AggregateParameter.Id,
                SymbolType = layer.SymbolType,
                UniformSymbols = layer.UniformSymbols,
                Folders = path
            };

            // Callouts are sorted by their runtime type. A callout layer that is neither a table
            // nor a plot callout is not saved.
            foreach (CalloutLayer criteria in layer.CalloutLayers)
            {
                if (criteria is TableCalloutLayer tcl)
                {
                    data.TableCalloutLayers.Add(new CalloutTableSettings(tcl));
                }
                else if (criteria is PlotCalloutLayer pcl)
                {
                    data.PlotCalloutLayers.Add(new CalloutPlotSettings(pcl));
                }
            }

            // A parameter with no unit is stored as -1. Dictionary.Add throws if two parameters
            // share an Id.
            foreach (var parameter in layer.AdditionalParameters.Keys)
            {
				if (layer.AdditionalParameters[parameter] == null)
				{
					data.AdditionalParameterUnits.Add(parameter.Id, -1);
				}
				else
				{
					data.AdditionalParameterUnits.Add(parameter.Id, layer.AdditionalParameters[parameter].UnitId);
				}
			}

            // Label settings are saved only when the layer is a feature layer whose label layer
            // has symbology.
            if (((layer.Layer as IFeatureLayer)?.LabelLayer)?.Symbology != null)
            {
                data.LabelSettings = m_serializer.Serialize((layer.Layer as IFeatureLayer).LabelLayer.Symbology);
            }

            StationGroupLayers.Add(data);
        }

        public void AddQueryLayer(QueryLayer layer, string[] path)
        {
            QueryLayerData data = new QueryLayerData
            {
                QueryId = layer.SourceQuery.Id,
                Name = layer.Layer.LegendText,
                Visible = layer.Layer.IsVisible,
                LegendIndex = m_layerCount++,
                SymbolSettings = m_serializer.Serialize(layer.FeatureLayer.Symbology),
                SymbolEditorSettings = m_serializer.Serialize(layer.FeatureLayer.Symbology.EditorSettings),
                SymbolType = layer.SymbolType,
                Folders = path
            };

            foreach (CalloutLayer criteria in layer.CalloutLayers)
            {
                if (criteria is TableCalloutLayer tcl)
                {
                    data.TableCalloutLayers.Add(new CalloutTableSettings(tcl));
                }
                else if (criteria is PlotCalloutLayer pcl)
                {
                    data.PlotCalloutLayers.Add(new CalloutPlotSettings(pcl));
                }
            }

            if (((layer.Layer as IFeatureLayer)?.LabelLayer)?.Symbology != null)
            {
                data.LabelSettings = m_serializer.Serialize((layer.Layer as IFeatureLayer).LabelLayer.Symbology);
            }

            QueryLayers.Add(data);
        }
        
        public void AddCrossSectionLayer(Layers.CrossSectionLayer layer, string[] path)
        {
            CrossSectionLayerData data = new CrossSectionLayerData
            {
                Name = layer.Layer.LegendText,
                Visible = layer.Layer.IsVisible,
                LegendIndex = m_layerCount++,
                SymbolSettings = m_serializer.Serialize(layer.FeatureLayer.Symbology),
                SymbolEditorSettings = m_serializer.Serialize(layer.FeatureLayer.Symbology.EditorSettings),
                Folders = path
            };

            if (((layer.Layer as IFeatureLayer)?.LabelLayer)?.Symbology != null)
            {
                data.LabelSettings = m_serializer.Serialize((layer.Layer as IFeatureLayer).LabelLayer.Symbology);
            }
            CrossSectionLayers.Add(data);
        }

        public void AddColorShadeLayer(ColorShadeLayer layer, string[] path)
        {
            // Example: with project folder C:\Proj, the path C:\Proj\grids\a.grd is stored as
            // [PROJ_DIR]\grids\a.grd. A path outside the folder is stored unchanged, because
            // string.Replace matches case-sensitively.
            string source = layer.SourceFile.Replace(Core.Services.CoreServices.Project.CurrentProject.ProjectFolderPath, "[PROJ_DIR]");

            ColorShadeLayerData data = new ColorShadeLayerData
            {
                Name = layer.Layer.LegendText,
                Visible = layer.Layer.IsVisible,
                LogScale = layer.Logarithmic,
                Opacity = layer.Opacity,
                ColorRampCLR = layer.ColorRamp.ToCLR(),
                FilePath = source,
                LegendIndex = m_layerCount++,
                Columns = layer.Columns,
                Rows = layer.Rows,
                Min = layer.ColorMinValue,
                Max = layer.ColorMaxValue,
                Folders = path
            };
            // Both contour sets must be non-null, because the ContourSettings constructor reads
            // their members directly.
            data.MajorContours = new ContourSettings(layer.MajorContours, m_serializer);
            data.MinorContours = new ContourSettings(layer.MinorContours, m_serializer);

            ColorShadeLayers.Add(data);
        }

        public void AddBaseMapLayer(MapViewer.BaseMapLayer layer, string[] path)
        {
            BaseMapLayers.Add(new BaseMapData
            {
                Name = layer._baseMapLayer.LegendText,
                LegendIndex = m_layerCount++,
                TileServer = layer.Source,
                Visible = layer._baseMapLayer.IsVisible,
                Opacity = layer._baseMapLayer.Symbolizer.Opacity,
                Folders = path
            });
        }

        public void AddShapeFileLayer(IFeatureLayer layer, string[] path)
        {
            // Relative to the project folder in the same way as the color shade path above.
            string source = layer.DataSet.Filename.Replace(Core.Services.CoreServices.Project.CurrentProject.ProjectFolderPath, "[PROJ_DIR]");

            // Categories whose legend item is hidden are removed from the live layer's symbology,
            // not only from the snapshot. They are gathered into a list first so that removal
            // happens after the category enumeration has finished.
            List<ICategory> invalidCategories = new List<ICategory>();
            foreach (IFeatureCategory category in layer.Symbology.GetCategories())
			{
                if (!category.LegendItemVisible)
                {
                    invalidCategories.Add(category);
                }
			}

            foreach (var category in invalidCategories)
            {
                layer.Symbology.RemoveCategory(category);
            }

            ShapeFileLayers.Add(new ShapeFileLayerData
            {
                Name = layer.LegendText,
                Visible = layer.IsVisible,
                LegendIndex = m_layerCount++,
                FilePath = source,
                SymbolSettings = m_serializer.Serialize(layer.Symbology),
                Folders = path
            });
        }

        public void AddImageLayer(IMapImageLayer layer, string[] path)
        {
            // The layer is cast to IImageLayer to reach its data set file name and its symbolizer
            // opacity.
            string source = ((DotSpatial.Symbology.IImageLayer)layer).DataSet.Filename.Replace(Core.Services.CoreServices.Project.CurrentProject.ProjectFolderPath, "[PROJ_DIR]");

            ImageLayers.Add(new ImageLayerData
            {
                Name = layer.LegendText,
                Visible = layer.IsVisible,
                LegendIndex = m_layerCount++,
                FilePath = source,
                Opacity = ((DotSpatial.Symbology.IImageLayer)layer).Symbolizer.Opacity,
                Folders = path
            });
        }
        #endregion


        /// <summary>
        /// Serializes the public layer lists and the extent. The constant and the private counter
        /// are not part of the JSON.
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Must be called while a current project is open, because [PROJ_DIR] is expanded to that
        /// project's folder.
        /// </summary>
        public static MapData FromJson(string data)
        {
            MapData mapData = JsonConvert.DeserializeObject<MapData>(data);

            foreach (var shapeFileLayerData in mapData.ShapeFileLayers)
            {
                shapeFileLayerData.FilePath = shapeFileLayerData.FilePath
                    .Replace("[PROJ_DIR]", CoreServices.Project.CurrentProject.ProjectFolderPath);
            }
            foreach (var imageLayerData in mapData.ImageLayers)
            {
                imageLayerData.FilePath = imageLayerData.FilePath
                    .Replace("[PROJ_DIR]", CoreServices.Project.CurrentProject.ProjectFolderPath);
            }
            foreach (var imageLayerData in mapData.ColorShadeLayers)
            {
                imageLayerData.FilePath = imageLayerData.FilePath
                    .Replace("[PROJ_DIR]", CoreServices.Project.CurrentProject.ProjectFolderPath);
            }
            foreach (var stationLayerData in mapData.StationGroupLayers)
            {
                // A map holding a sample-set layer fails to load with InvalidEditionException when
                // the chemistry feature is not available.
                if (stationLayerData.IsSampleSet)
                {
                    if (!Core.Licensing.Instance.ChemistryFeatureAvailable())
                    {
                        throw new InvalidEditionException("Map contains sample set.");
                    }
				}
                // Every stored plot string is parsed and passed to ValidatePlotSettings before the
                // map is returned, for station layers here and for query layers below.
                foreach (var plotCalloutLayer in stationLayerData.PlotCalloutLayers)
                {
                    PlotModule.Plot.ValidatePlotSettings(PlotModule.Plot.FromSettingsString(plotCalloutLayer.Settings));
                }
            }
            foreach (var stationLayerData in mapData.QueryLayers)
            {
                foreach (var plotCalloutLayer in stationLayerData.PlotCalloutLayers)
                {
                    PlotModule.Plot.ValidatePlotSettings(PlotModule.Plot.FromSettingsString(plotCalloutLayer.Settings));
                }
            }

            return mapData;
        }

        public const int CurrentVersion = 1;
        /// <summary>
        /// Not serialized, so a map loaded from JSON starts counting at 0 again.
        /// </summary>
        private int m_layerCount = 0;

        /// <summary>
        /// Merges all records into a SortedList keyed by LegendIndex and returns the values in
        /// ascending index order. For example, a base map at 0 and a station layer at 1 come back
        /// base map first, whichever list each sits in. SortedList.Add throws ArgumentException if
        /// two records share an index.
        /// </summary>
        public IList GetSortedLayers()
        {
            SortedList list = new SortedList();
            foreach (BaseMapData layer in BaseMapLayers)
                list.Add(layer.LegendIndex, layer);
            foreach (StationLayerData layer in StationGroupLayers)
                list.Add(layer.LegendIndex, layer);
            foreach (ShapeFileLayerData layer in ShapeFileLayers)
                list.Add(layer.LegendIndex, layer);
            foreach (ImageLayerData layer in ImageLayers)
                list.Add(layer.LegendIndex, layer);
            foreach (QueryLayerData layer in QueryLayers)
                list.Add(layer.LegendIndex, layer);
            foreach (ColorShadeLayerData layer in ColorShadeLayers)
                list.Add(layer.LegendIndex, layer);
            foreach (CrossSectionLayerData layer in CrossSectionLayers)
                list.Add(layer.LegendIndex, layer);

            return list.GetValueList();
        }
	}
}

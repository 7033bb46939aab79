/*
 * Reads an XML map file and turns it into one of two in-memory forms: a MapProject holding basic
 * layer descriptions, or a MapData holding typed layer records for station groups, queries,
 * images, colour-shade grids and shape files. The static ParseFile and ParseFileToMapData load the
 * XML, hand it to a private instance, and call Parse or ToMapData on it. Both passes read the same
 * root attributes and Layer elements, swap the "$(cur_map)" token in each layer path for the map
 * file's own directory, and decode colours through GetColorAttribute. No instance is kept after
 * the static call returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MapManager.Data;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Built only through its private constructor, so a caller gets a parser only by way of the two
    /// static entry points.
    /// </summary>
    class MapFileParser
    {
        public static MapProject ParseFile(string xmlFilePath)
        {
            XDocument document = XDocument.Load(xmlFilePath);
            MapFileParser parser = new MapFileParser(document, xmlFilePath);
            return parser.Parse();
        }

        public static MapData ParseFileToMapData(string filePath)
        {
            XDocument document = XDocument.Load(filePath); ;
            MapFileParser parser = new MapFileParser(document, filePath);
            return parser.ToMapData();


        }

        public MapData ToMapData()
        {
            MapData mapData = new MapData();
            // The document must have a "root" element with the Extent_X1..Y2 attributes, or the
            // reads below throw.
            XElement root = m_sourceXML.Element("root");
            Convert.ToInt32(root.Attribute("Coordinate").Value);
            mapData.MinX = Convert.ToDouble(root.Attribute("Extent_X1").Value);
            mapData.MaxX = Convert.ToDouble(root.Attribute("Extent_X2").Value);
            mapData.MinY = Convert.ToDouble(root.Attribute("Extent_Y1").Value);
            mapData.MaxY = Convert.ToDouble(root.Attribute("Extent_Y2").Value);

            // Layer paths in the file may use "$(cur_map)" to mean this directory, so a map folder
            // can be moved without rewriting them.
            string mapDirectory = Path.GetDirectoryName(m_mapProjectFilePath);

            var layers = root.Element("Layers").Elements("Layer");
            var layouts = root.Element("Layouts").Elements("Layout");

            // Legend indices count down from the layer count, so with three layers the first gets
            // 3, the second 2 and the last 1.
            int legendIndex = layers.Count();

            foreach (var layer in layers)
            {
                var layerFilePath = layer.Attribute("Path").Value;
                layerFilePath = layerFilePath.Replace("$(cur_map)", mapDirectory);
                var layerType = (LayerType)Convert.ToInt32(layer.Attribute("LayerType").Value);
                var mapLayer = new MapLayer(layer.Attribute("Name").Value, layerFilePath, layerType);
                mapLayer.Visible = Convert.ToBoolean(layer.Attribute("Visible").Value);
                mapLayer.Color = GetColorAttribute(layer, "SymbolColor");
                var outlineColor = GetColorAttribute(layer, "OutlineColor");

                // A station layer's name is looked up first as a station group and then as a
                // query, and a group match wins. If neither matches, the layer adds nothing to
                // mapData, though it still uses up a legend index.
                if(layerType == LayerType.Station)
                {
                    //find the station group
                    IStationGroup sg = BaseServices.Stations.GetStationGroupByName(mapLayer.Name, false);
                    IQueryRecord query = BaseServices.Queries.GetQuery(mapLayer.Name);
                    if (sg != null)
                    {
                        StationLayerData stationLayerData = new StationLayerData()
                        {
                            StationGroupId = sg.Id,
                            Visible = mapLayer.Visible,
                            LegendIndex = legendIndex
                        };
                        stationLayerData.LegendIndex = legendIndex;
                        mapData.StationGroupLayers.Add(stationLayerData);
                        AddLegacySettings(layer, stationLayerData.LegacySettings);
                    }
                    else if(query != null)
                    {
                        QueryLayerData queryLayerData = new QueryLayerData()
                        {
                            QueryId = query.Id,
                            Visible = mapLayer.Visible,
                            LegendIndex = legendIndex
                        };
                        AddLegacySettings(layer, queryLayerData.LegacySettings);
                        mapData.QueryLayers.Add(queryLayerData);
                    }


                }
                
                 // These type checks are separate ifs rather than an else chain. A layer type none
                 // of them covers produces no record.
                 if(layerType == LayerType.Image)
                {
                    mapData.ImageLayers.Add(new ImageLayerData
                    {
                        FilePath = layerFilePath,
                        Visible = mapLayer.Visible,
                        LegendIndex = legendIndex
                    });
                }
                 if (layerType == LayerType.ColorShadeSmooth || layerType == LayerType.ColorShadeClassified)
                {
                    // First() throws if the layer has no ColorShadeSettings element.
                    var csSettings = layer.Elements("ColorShadeSettings").First();
                    int rows = int.Parse(csSettings.Attribute("Rows").Value);
                    int cols = int.Parse(csSettings.Attribute("Cols").Value);
                    // The file stores transparency as a percentage, so opacity is (100 − T) / 100.
                    // For example, T = 30 gives 0.7.
                    int transparency = 100 - int.Parse(csSettings.Attribute("Transparency").Value);

                    
                    
                    var csLayer = new ColorShadeLayerData
                    {
                        FilePath = layerFilePath,
                        Visible = mapLayer.Visible,
                        LegendIndex = legendIndex,
                        Rows = rows,
                        Columns = cols,
                        Opacity = (float)transparency/100
                    };
                    var isSmoothColorRamp = layerType == LayerType.ColorShadeSmooth;
                    mapData.ColorShadeLayers.Add(csLayer);
                    // Min and Max start at opposite extremes so that the first value overwrites
                    // both. If there are no ValueColor elements, they stay at these extremes.
                    csLayer.Min = Double.MaxValue;
                    csLayer.Max = Double.MinValue;
                    var colorAssignments = csSettings.Elements("ValueColors").First().Elements("ValueColor");
                    foreach (var colorElement in colorAssignments)
                    {
                        var value = Convert.ToDouble(colorElement.Attribute("Value").Value);
                        csLayer.Min = Math.Min(csLayer.Min, value);
                        csLayer.Max = Math.Max(csLayer.Max, value);
                    }

                    // Each stop is placed at (value − min) / range, which maps the values onto
                    // 0..1. For values 0, 50 and 100, the positions are 0, 0.5 and 1. If every
                    // value is equal, range is 0 and the division gives NaN.
                    var min = csLayer.Min;
                    var range = csLayer.Max - csLayer.Min;
                    ColorRamp cr = new ColorRamp(Color.Black, Color.White);
                    Color lastColor = Color.Black;
                    foreach (var color in  colorAssignments)
                    {
                        var value = Convert.ToDouble(color.Attribute("Value").Value);
                        var nextColor = GetColorAttribute(color, "Color");
                        var position = (value - min) / range;
                        // A smooth ramp sets a single colour at each position. A classified ramp
                        // also passes the previous stop's colour, which is black for the first
                        // stop.
                        if(isSmoothColorRamp)
                        {
                            cr.SetColorAt(nextColor, position);
                        }
                        else
                        {
                            cr.SetColorAt(lastColor, nextColor, position);
                        }

                        lastColor = nextColor;
                    }

                    csLayer.ColorRampCLR = cr.ToCLR();
                }
                 if(layerType == LayerType.ShapeFile)
                {
                    var shapeLayer = new ShapeFileLayerData
                    {
                        FilePath = layerFilePath,
                        Visible = mapLayer.Visible,
                        LegendIndex = legendIndex
                    };
                    mapData.ShapeFileLayers.Add(shapeLayer);
                    AddLegacySettings(layer, shapeLayer.LegacySettings);
                }

                // Decremented for every layer, including ones that produced no record, so indices
                // stay tied to the layer's position in the file.
                legendIndex--;
            }


            return mapData;
        }

        /// <summary>
        /// Copies the symbol attributes into the layer's settings bag. Dictionary.Add throws on a
        /// key that is already present, so this runs once per settings dictionary.
        /// </summary>
        private void AddLegacySettings(XElement element, Dictionary<string, object> settings)
        {
            settings.Add("SymbolColor", GetColorAttribute(element, "SymbolColor"));
            settings.Add("OutlineColor", GetColorAttribute(element, "OutlineColor"));
            settings.Add("Outline", bool.Parse(element.Attribute("Outline").Value));
            settings.Add("SymbolSize", int.Parse(element.Attribute("SymbolSize").Value));
            settings.Add("SymbolStyle", int.Parse(element.Attribute("SymbolStyle").Value));
            settings.Add("SymbolChar", int.Parse(element.Attribute("SymbolChar")?.Value));
            // SymbolFont may be missing, in which case null is stored.
            settings.Add("SymbolFont", element.Attribute("SymbolFont")?.Value);
        }

        #region Parse Phase

        /// <summary>
        /// Builds a MapProject that carries the project name and the resolved coordinate system.
        /// Each layer becomes a plain MapLayer, with no type-specific settings.
        /// </summary>
        public MapProject Parse()
        {

            m_mapProject = new MapProject();
            XElement root = m_sourceXML.Element("root");

            m_mapProject.Name = root.Attribute("Name").Value;
            int coordinate = Convert.ToInt32(root.Attribute("Coordinate").Value);
            // The numeric Coordinate attribute is resolved to a coordinate-system object through
            // the projection service.
            m_mapProject.CoordinateSystem = CoreServices.Projection.GetCoordinateSystem(coordinate);

            m_mapProject.Extents = new MapExtent()
            {
                Left = Convert.ToDouble(root.Attribute("Extent_X1").Value),
                Right = Convert.ToDouble(root.Attribute("Extent_X2").Value),
                Top = Convert.ToDouble(root.Attribute("Extent_Y1").Value),
                Bottom = Convert.ToDouble(root.Attribute("Extent_Y2").Value),
            };

            string mapDirectory = Path.GetDirectoryName(m_mapProjectFilePath);

            var layers = root.Element("Layers").Elements("Layer");
            foreach (var layer in layers)
            {
                var layerFilePath = layer.Attribute("Path").Value;
                layerFilePath = layerFilePath.Replace("$(cur_map)", mapDirectory);
                var layerType = (LayerType)Convert.ToInt32(layer.Attribute("LayerType").Value);
                var mapLayer = new MapLayer(layer.Attribute("Name").Value, layerFilePath, layerType);
                mapLayer.Visible = Convert.ToBoolean(layer.Attribute("Visible").Value);
                mapLayer.Color = GetColorAttribute(layer, "SymbolColor");
                m_mapProject.Layers.Add(mapLayer);
            }

            return m_mapProject;
        }

        /// <summary>
        /// The stored integer has its colour bytes in blue-green-red order, so red and blue are
        /// swapped and the alpha is forced to 255. For example, 255 (0x0000FF) reads as B = 255,
        /// and the result is pure red.
        /// </summary>
        private Color GetColorAttribute(XElement element, string attributeName)
        {
            var holdColor = Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(element.Attribute(attributeName).Value)));
            return Color.FromArgb(holdColor.B, holdColor.G, holdColor.R);
        }
        #endregion

        private MapFileParser(XDocument document, string filePath)
        {
            // A null document is rejected here, so both parse methods can assume m_sourceXML is
            // set.
            m_sourceXML = document ?? throw new ArgumentNullException(nameof(document));
            m_mapProjectFilePath = filePath;
        }

        private XDocument m_sourceXML;
        /// <summary>
        /// Set only by Parse, and null until it runs.
        /// </summary>
        private MapProject m_mapProject;
        private readonly string m_mapProjectFilePath = string.Empty;

    }
}

/*
 * Holds serializable records for each kind of map layer, and the settings classes their callouts
 * and contours need. Each record overrides AddLayer and passes itself to one matching IMapViewer
 * method, so restoring a map is one AddLayer call per record. The settings classes turn live
 * callout and contour objects into plain values: colors become ARGB ints, plots become settings
 * strings and symbology becomes XML strings. Their capture constructors read a live object, and
 * Apply or ToObject write the values back onto a live object.
 */
using System.Collections.Generic;
using DotSpatial.Controls;
using DotSpatial.Serialization;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.MapManager.Layers;
using GALMETRA.DataManagement.PlotModule;

namespace GALMETRA.DataManagement.MapManager.Data
{
    /// <summary>
    /// Shared fields for every layer record. MapData fills SymbolSettings, SymbolEditorSettings and
    /// LabelSettings with XML produced by its serializer. LegendIndex is the sort key
    /// GetSortedLayers uses, so it must be unique across all lists of one map.
    /// </summary>
    public abstract class LayerData
    {
        public string Name { get; set; }
        public bool Visible { get; set; }
        public int LegendIndex { get; set; }
        public string LabelSettings { get; set; }
        public string SymbolSettings { get; set; }
        public string SymbolEditorSettings { get; set; }
        public Dictionary<string, object> LegacySettings { get; private set; } = new Dictionary<string, object>();
        /// <summary>
        /// Legend folder path that the MapData Add*Layer methods receive as their path argument.
        /// </summary>
        public string[] Folders { get; set; }

        /// <summary>
        /// Each override calls one viewer method and passes the record, so the viewer can read the
        /// stored settings while it builds the layer.
        /// </summary>
        public abstract IMapLayer AddLayer(IMapViewer mapView);
    }


    public enum TileServerSource
    {
        Custom = 1,
        BingStreet = 2,
        BingAerial = 3,
        OpenStreet = 4,
        OpenStreetBW = 5,
        OpenStreetNoLabels = 6,
        OpenStreetToner = 7,
        OpenStreetTopoMap = 8,
        OpenStreetHumanitarian = 9
    }
    public static class TileServerSourceExtensions
    {
        /// <summary>
        /// Maps each listed source to its resource string. Custom, and any value outside the enum,
        /// reach the literal "Custom". For example, (TileServerSource)0 returns "Custom".
        /// </summary>
        public static string GetName(this TileServerSource source)
        {
            switch (source)
            {
                case TileServerSource.BingStreet:
                    return Properties.Resources.TileServerBingStreet;
                case TileServerSource.BingAerial:
                    return Properties.Resources.TileServerBingAerial;
                case TileServerSource.OpenStreet:
                    return Properties.Resources.TileServerOpenStreet;
                case TileServerSource.OpenStreetBW:
                    return Properties.Resources.TileServerOpenStreetBlackWhite;
                case TileServerSource.OpenStreetNoLabels:
                    return Properties.Resources.TileServerOpenStreetNoLabels;
                case TileServerSource.OpenStreetToner:
                    return Properties.Resources.TileServerOpenStreetToner;
                case TileServerSource.OpenStreetTopoMap:
                    return Properties.Resources.TileServerOpenStreetTopoMap;
                case TileServerSource.OpenStreetHumanitarian:
                    return Properties.Resources.TileServerOpenStreetHumanitarian;
            }
            return "Custom";
        }
    }
    public class BaseMapData : LayerData
    {
        public TileServerSource TileServer { get; set; }
        public float Opacity { get; set; }
        public override IMapLayer AddLayer(IMapViewer mapView)
        {
            // The viewer receives the source's display name from GetName together with this
            // record.
            return mapView.AddTileLayer(TileServerSourceExtensions.GetName(TileServer), this);
        }
    }

    public class ShapeFileLayerData : LayerData
    {
        public string FilePath { get; set; }
        public override IMapLayer AddLayer(IMapViewer mapView)
        {
            return mapView.AddShapeFileLayer(this);
        }
    }

    public class ImageLayerData : LayerData
    {
        public string FilePath { get; set; }
        /// <summary>
        /// Defaults to 1f (fully opaque), so a record built without an opacity value still draws
        /// solid.
        /// </summary>
        public float Opacity { get; set; } = 1f;
        public override IMapLayer AddLayer(IMapViewer mapView)
        {
            return mapView.AddImageLayer(this);
        }
    }

    public class ColorShadeLayerData : LayerData
    {
        public string FilePath { get; set; }
        /// <summary>
        /// The grid size defaults to 10 by 10 when no value is stored.
        /// </summary>
        public int Rows { get; set; } = 10;
        public int Columns { get; set; } = 10;
        public double Max { get; set; }
        public double Min { get; set; }
        public float Opacity { get; set; } = 1f;
        public bool LogScale { get; set; }
        public string ColorRampCLR { get; set; }
        public string SourceProjectionString { get; set; }

        public ContourSettings MajorContours { get; set; }
        public ContourSettings MinorContours { get; set; }

        public override IMapLayer AddLayer(IMapViewer mapView)
        {
            return mapView.AddColorShadeLayer(this);
        }
    }
    public class CrossSectionLayerData : LayerData
    {
        public override IMapLayer AddLayer(IMapViewer mapView)
        {
            return mapView.AddCrossSection(this);
        }
    }

    /// <summary>
    /// Base for station and query records. The callout lists start empty so MapData can add to them
    /// straight away.
    /// </summary>
    public abstract class ProjectLayerData : LayerData
    {
        public CalloutPlotSettings PlotSettings { get; set; }
        /// <summary>
        /// Defaults to true when no value is stored.
        /// </summary>
        public bool UniformSymbols { get; set; } = true;
        public SymbolType SymbolType { get; set; }
        public List<CalloutTableSettings> TableCalloutLayers { get; set; } = new List<CalloutTableSettings>();
        public List<CalloutPlotSettings> PlotCalloutLayers { get; set; } = new List<CalloutPlotSettings>();
	}
    public class StationLayerData : ProjectLayerData
    {
        public int StationGroupId { get; set; }
        public bool IsSampleSet { get; set; }
        /// <summary>
        /// Maps parameter id to unit id. MapData stores -1 when a parameter has no unit.
        /// </summary>
        public Dictionary<int, int> AdditionalParameterUnits { get; private set; } = new Dictionary<int, int>();
        public SampleAggregation AggregationMethod { get; set; }
        /// <summary>
        /// MapData stores -1 here when the layer has no aggregation parameter.
        /// </summary>
        public int AggregationParameterId { get; set; }

        public override IMapLayer AddLayer(IMapViewer mapView)
        {
            return mapView.AddStationGroup(this);
        }
    }

    public class QueryLayerData : ProjectLayerData
    {
        public int QueryId { get; set; }
        public override IMapLayer AddLayer(IMapViewer mapView)
        {
            return mapView.AddQuery(this);
        }
    }

    /// <summary>
    /// Snapshot of a table callout. Colors are kept as ARGB ints so they serialize as plain
    /// numbers.
    /// </summary>
    public class CalloutTableSettings
    {
        public HashSet<string> VisibleColumns { get; private set; } = new HashSet<string>();
        public System.Drawing.Font HeaderFont { get; set; } = System.Drawing.SystemFonts.DefaultFont;
        public System.Drawing.Font TextFont { get; set; } = System.Drawing.SystemFonts.DefaultFont;
        public int LineWidth { get; set; } = 1;
        public int CellPadding { get; set; } = 2;
        public int HeaderColor { get; set; }
        public int HeaderTextColor { get; set; }
        public int TextColor { get; set; }
        public int TableColor { get; set; }
        public int LineColor { get; set; }
        public List<CalloutTableHighlight> TableHighlights { get; private set; } = new List<CalloutTableHighlight>();

        public CalloutSettings CalloutSettings { get; set; }

        /// <summary>
        /// Leaves the defaults in place: the system default font, a line width of 1, a padding of
        /// 2, and color ints of 0. Color.FromArgb(0) gives alpha 0, which is fully transparent.
        /// </summary>
        public CalloutTableSettings()
        {
        }
        public CalloutTableSettings(TableCalloutLayer sourceLayout)
        {
            // Stores the set object returned by the layer's getter, not a copy of it.
            VisibleColumns = sourceLayout.VisibleColumns;
            // ToArgb packs alpha, red, green and blue into one int, and Apply reverses this with
            // FromArgb. For example, opaque red becomes 0xFFFF0000, which is -65536 as an int.
            HeaderColor = sourceLayout.HeaderColor.ToArgb();
            HeaderTextColor = sourceLayout.HeaderTextColor.ToArgb();
            TextColor = sourceLayout.TextColor.ToArgb();
            TableColor = sourceLayout.TableColor.ToArgb();
            LineColor = sourceLayout.LineColor.ToArgb();
            HeaderFont = sourceLayout.HeaderFont;
            TextFont = sourceLayout.TextFont;
            LineWidth = sourceLayout.LineWidth;
            CellPadding = sourceLayout.CellPadding;
            CalloutSettings = sourceLayout.CalloutSettings;

            foreach (Layers.TableHighlight highlight in sourceLayout.TableHighlights)
            {
                TableHighlights.Add(new CalloutTableHighlight(highlight));
            }
        }

        /// <summary>
        /// Appends to the layer's VisibleColumns and TableHighlights without clearing them, so
        /// applying to a layer that already has entries keeps those entries. Scalar values and
        /// fonts are overwritten.
        /// </summary>
        public void Apply(TableCalloutLayer sourceLayout)
        {
            sourceLayout.CalloutSettings = CalloutSettings;
            foreach (string column in VisibleColumns)
                sourceLayout.VisibleColumns.Add(column);
            sourceLayout.HeaderColor = System.Drawing.Color.FromArgb(HeaderColor);
            sourceLayout.HeaderTextColor = System.Drawing.Color.FromArgb(HeaderTextColor);
            sourceLayout.TextColor = System.Drawing.Color.FromArgb(TextColor);
            sourceLayout.TableColor = System.Drawing.Color.FromArgb(TableColor);
            sourceLayout.LineColor = System.Drawing.Color.FromArgb(LineColor);
            sourceLayout.HeaderFont = HeaderFont;
            sourceLayout.TextFont = TextFont;
            sourceLayout.LineWidth = LineWidth;
            sourceLayout.CellPadding = CellPadding;
            foreach (var settings in TableHighlights)
            {
                // Each stored highlight becomes a new TableHighlight object through ToObject.
                sourceLayout.TableHighlights.Add(settings.ToObject());
            }
        }
    }

    public class CalloutTableHighlight
    {
        public string Field { get; set; }
        public string Operator { get; set; }
        public double Value { get; set; }
        public string Field2 { get; set; }
        public int Color { get; set; }

        public CalloutTableHighlight()
        {
        }
        /// <summary>
        /// Copies a highlight rule as plain values, with its color packed to ARGB the same way the
        /// table colors are.
        /// </summary>
        public CalloutTableHighlight(TableHighlight tableHighlight)
        {
            Field = tableHighlight.Field;
            Field2 = tableHighlight.Field2;
            Operator = tableHighlight.Operator;
            Value = tableHighlight.Value;
            Color = tableHighlight.Color.ToArgb();
        }

        public TableHighlight ToObject()
        {
            return new TableHighlight
            {
                Field = Field,
                Field2 = Field2,
                Operator = Operator,
                Value = Value,
                Color = System.Drawing.Color.FromArgb(Color)
            };
        }
    }

    /// <summary>
    /// Stores the plot as a settings string from GetSettingsString. MapData.FromJson parses and
    /// validates these strings when a map is loaded.
    /// </summary>
    public class CalloutPlotSettings
    {
        public bool GlobalAxis { get; set; }
        public int Size { get; set; }
        public string Settings { get; set; }
        public CalloutSettings CalloutSettings { get; set; }

        public CalloutPlotSettings()
        {
        }
        public CalloutPlotSettings(PlotCalloutLayer plotCalloutLayer)
        {
            GlobalAxis = plotCalloutLayer.ApplyGlobalPlotExtents;
            Size = plotCalloutLayer.PlotSize;
            CalloutSettings = plotCalloutLayer.CalloutSettings;

            Settings = plotCalloutLayer.Plot.GetSettingsString();
        }

        public void Apply(PlotCalloutLayer plotCalloutLayer)
        {
            // Builds a new Plot from the stored string on each call, rather than reusing an
            // existing instance.
            plotCalloutLayer.Plot = Plot.FromSettingsString(Settings);
            plotCalloutLayer.ApplyGlobalPlotExtents = GlobalAxis;
            plotCalloutLayer.PlotSize = Size;
            plotCalloutLayer.CalloutSettings = CalloutSettings;
        }
    }

    public class ContourSettings
    {
        public List<double> Values { get; set; } = new List<double>();
        public string SymbologySettings { get; set; }
        public string LabelSettings { get; set; }
        public bool Show { get; set; } = true;

        public ContourSettings()
        {
        }
        /// <summary>
        /// MapData passes in its own serializer, so contour symbology is written the same way as
        /// layer symbology.
        /// </summary>
        public ContourSettings(Contours source, XmlSerializer serializer)
        {
            Show = source.Show;
            Values.AddRange(source.Values);
            // Symbology is always serialized, so source.Layer must not be null here.
            SymbologySettings = serializer.Serialize(source.Layer.Symbology);
            // If there is no label layer or no label symbology, LabelSettings stays null.
            if (((source.Layer)?.LabelLayer)?.Symbology != null)
            {
                LabelSettings = serializer.Serialize((source.Layer).LabelLayer.Symbology);
            }
        }
    }
}

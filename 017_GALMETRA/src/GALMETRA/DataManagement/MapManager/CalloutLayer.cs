using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using GALMETRA.DataManagement.Core.Geometry;
using NetTopologySuite.Geometries;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Shows a picture (a callout) beside each station of a source layer: a point layer whose
    /// features carry the pictures, at a screen offset from their stations or at map positions of
    /// their own with leader lines back to the stations (CalloutSettings).
    /// </summary>
    public abstract class CalloutLayer
    {
        private static readonly GeometryFactory s_factory = new GeometryFactory();

        protected IMap m_map;

        protected ICalloutSource m_sourceLayer;

        private FeatureSet m_callouts;

        private IMapFeatureLayer m_layer;

        private FeatureSet m_leaders;

        private IMapFeatureLayer m_leaderLayer;

        private readonly Dictionary<int, Callout> m_lastCallouts = new Dictionary<int, Callout>();

        protected CalloutLayer(IMap map, ICalloutSource sourceLayer)
        {
            m_map = map;
            m_sourceLayer = sourceLayer;
            Name = sourceLayer?.FeatureLayer?.LegendText;
        }

        public string Name { get; set; }

        /// <summary>Whether the callouts are drawn.</summary>
        public bool Show { get; set; } = true;

        public CalloutSettings CalloutSettings { get; set; } = new CalloutSettings();

        /// <summary>The layer of the callout pictures (null until the first Update).</summary>
        public IFeatureLayer Layer => m_layer;

        /// <summary>The attributes of the source layer's stations.</summary>
        public DataTable Data => m_sourceLayer.Attributes;

        /// <summary>Opens the settings of the callouts.</summary>
        public abstract void ShowEditor();

        /// <summary>Prepares what all the callouts share before they are made again.</summary>
        protected abstract void ResetCallouts();

        /// <summary>The callout of one station, or null for none.</summary>
        protected abstract Callout GetCallout(IFeature feature, int stationId, PointScheme symbology);

        /// <summary>
        /// Gives the stations an entry of their own so that only they show callouts when not every
        /// location does; stations no longer listed lose theirs. The entry is the callout's map
        /// position (at first the station's location) or, at a screen offset, the offset of the
        /// callout's centre in pixels (at first unset: the settings' offset).
        /// </summary>
        public void UpdateVisibleStations(IEnumerable<int> stationIds)
        {
            HashSet<int> ids = new HashSet<int>(stationIds);
            Dictionary<int, Coordinate> locations = StationLocations();
            foreach (int id in CalloutSettings.VisibleStations.Keys.Where(k => !ids.Contains(k)).ToList())
            {
                CalloutSettings.VisibleStations.Remove(id);
            }
            foreach (int id in ids.Where(locations.ContainsKey))
            {
                if (!CalloutSettings.VisibleStations.ContainsKey(id))
                {
                    CalloutSettings.VisibleStations.Add(id, CalloutSettings.UseScreenOffset
                        ? new Point2D(double.NaN, double.NaN)
                        : new Point2D(locations[id].X, locations[id].Y));
                }
            }
        }

        /// <summary>The stations selected in the source layer.</summary>
        public HashSet<int> GetSelectedStations()
        {
            var ids = new HashSet<int>();
            IFeatureLayer source = m_sourceLayer.FeatureLayer;
            if (source == null)
            {
                return ids;
            }
            foreach (IFeature feature in source.Selection.ToFeatureList())
            {
                ids.Add(Convert.ToInt32(feature.DataRow["ID"]));
            }
            return ids;
        }

        /// <summary>
        /// Places the callouts again from the source layer's current data; with resetCallouts
        /// false the pictures already made are kept (after a callout was moved).
        /// </summary>
        public void Update(bool resetCallouts = true)
        {
            EnsureLayers();
            m_callouts.Features.Clear();
            m_leaders.Features.Clear();
            m_layer.IsVisible = Show;
            m_leaderLayer.IsVisible = Show && !CalloutSettings.UseScreenOffset && CalloutSettings.ShowLeader;
            if (!Show || m_sourceLayer.Features == null)
            {
                m_map.Invalidate();
                return;
            }

            if (resetCallouts)
            {
                ResetCallouts();
                m_lastCallouts.Clear();
            }
            var scheme = new PointScheme();
            scheme.ClearCategories();
            var done = new HashSet<int>();
            foreach (IFeature station in m_sourceLayer.Features.Features)
            {
                if (station.Geometry == null || station.DataRow == null || station.DataRow["ID"] == DBNull.Value)
                {
                    continue;
                }
                int id = Convert.ToInt32(station.DataRow["ID"]);
                if (!done.Add(id) || (!CalloutSettings.ShowAllLocations && !CalloutSettings.VisibleStations.ContainsKey(id)))
                {
                    continue;
                }
                Callout callout;
                if (!m_lastCallouts.TryGetValue(id, out callout))
                {
                    callout = GetCallout(station, id, scheme);
                    m_lastCallouts[id] = callout;
                }
                if (callout == null)
                {
                    continue;
                }
                Bitmap image = callout.GetImage(out int width, out int height);
                if (image == null)
                {
                    continue;
                }

                Coordinate at = station.Geometry.Coordinate;
                Coordinate position = at;
                Point2D own;
                bool hasOwn = CalloutSettings.VisibleStations.TryGetValue(id, out own) && !double.IsNaN(own.X) && !double.IsNaN(own.Y);
                if (!CalloutSettings.UseScreenOffset && hasOwn)
                {
                    position = new Coordinate(own.X, own.Y);
                    m_leaders.AddFeature(s_factory.CreateLineString(new[] { at, position }));
                }

                IFeature feature = m_callouts.AddFeature(s_factory.CreatePoint(position));
                feature.DataRow["ID"] = id;
                feature.DataRow["Width"] = width;
                feature.DataRow["Height"] = height;
                // The picture is centred on its point, and what it shows (width by height) is
                // centred in it; at a screen offset that content's lower left corner sits the
                // settings' offset right of and above the station, unless it was moved.
                var symbol = new PictureSymbol(image, image.Width);
                symbol.Size = new Size2D(image.Width, image.Height);
                if (CalloutSettings.UseScreenOffset)
                {
                    symbol.Offset = hasOwn
                        ? new Position2D(own.X, own.Y)
                        : new Position2D(CalloutSettings.XOffset + width / 2.0, CalloutSettings.YOffset + height / 2.0);
                }
                var category = new PointCategory(new PointSymbolizer(symbol)) { LegendItemVisible = false, FilterExpression = "[ID]=" + id };
                scheme.AddCategory(category);
            }
            m_layer.Symbology = scheme;
            var leader = new LineSymbolizer(Color.FromArgb(CalloutSettings.LeaderColor), CalloutSettings.LeaderThickness);
            ((SimpleStroke)leader.Strokes[0]).DashStyle = CalloutSettings.LeaderStyle;
            m_leaderLayer.Symbolizer = leader;
            m_map.Invalidate();
        }

        /// <summary>Takes the callouts off the map.</summary>
        public void Remove()
        {
            if (m_layer != null)
            {
                m_map.Layers.Remove(m_layer);
                m_map.Layers.Remove(m_leaderLayer);
                m_layer = null;
                m_leaderLayer = null;
            }
        }

        private void EnsureLayers()
        {
            if (m_layer != null)
            {
                return;
            }
            DotSpatial.Projections.ProjectionInfo projection = m_sourceLayer.Features?.Projection;
            m_leaders = new FeatureSet(FeatureType.Line) { Projection = projection };
            m_leaderLayer = m_map.Layers.Add(m_leaders);
            m_leaderLayer.LegendItemVisible = false;
            m_leaderLayer.SelectionEnabled = false;

            m_callouts = new FeatureSet(FeatureType.Point) { Projection = projection };
            m_callouts.DataTable.Columns.Add("ID", typeof(int));
            m_callouts.DataTable.Columns.Add("Width", typeof(int));
            m_callouts.DataTable.Columns.Add("Height", typeof(int));
            m_layer = m_map.Layers.Add(m_callouts);
            m_layer.LegendItemVisible = false;
            m_layer.LegendText = ToString();
        }

        private Dictionary<int, Coordinate> StationLocations()
        {
            var locations = new Dictionary<int, Coordinate>();
            foreach (IFeature station in m_sourceLayer.Features?.Features ?? Enumerable.Empty<IFeature>())
            {
                if (station.Geometry != null && station.DataRow != null && station.DataRow["ID"] != DBNull.Value)
                {
                    int id = Convert.ToInt32(station.DataRow["ID"]);
                    if (!locations.ContainsKey(id))
                    {
                        locations.Add(id, station.Geometry.Coordinate);
                    }
                }
            }
            return locations;
        }
    }
}

// Stands in for DotSpatial.Controls' map functions (DotSpatial): IMapFunction and MapFunction (a
// tool that handles the map's mouse events while enabled), SnappableMapFunction (snaps the mouse
// to the nearest vertex of its snap layers) and the map's own pan, zoom and select tools.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Symbology;
using NetTopologySuite.Geometries;
using Point = System.Drawing.Point;

namespace DotSpatial.Controls
{
    public interface IMapFunction
    {
        string Name { get; set; }
        bool Enabled { get; }
        YieldStyles YieldStyle { get; set; }
        IMap Map { get; set; }
        void Activate();
        void Deactivate();
        void DoMouseDown(GeoMouseArgs e);
        void DoMouseMove(GeoMouseArgs e);
        void DoMouseUp(GeoMouseArgs e);
        void DoMouseWheel(GeoMouseArgs e);
        void Draw(MapDrawArgs e);
    }

    public abstract class MapFunction : IMapFunction
    {
        protected MapFunction()
        {
        }

        protected MapFunction(IMap map)
        {
            Map = map;
        }

        public string Name { get; set; }

        public bool Enabled { get; private set; }

        public YieldStyles YieldStyle { get; set; } = YieldStyles.None;

        public IMap Map { get; set; }

        /// <summary>Turns the tool on; enabled tools that want the same mouse buttons are turned off.</summary>
        public void Activate()
        {
            if (Map != null)
            {
                foreach (IMapFunction other in Map.MapFunctions.Where(f => f != this && f.Enabled).ToList())
                {
                    if ((other.YieldStyle & YieldStyle & ~YieldStyles.AlwaysOn) != 0)
                    {
                        other.Deactivate();
                    }
                }
                if (!Map.MapFunctions.Contains(this))
                {
                    Map.MapFunctions.Add(this);
                }
            }
            Enabled = true;
            OnActivate();
            Map?.Invalidate();
        }

        public void Deactivate()
        {
            if (!Enabled)
            {
                return;
            }
            Enabled = false;
            OnDeactivate();
            Map?.Invalidate();
        }

        public void DoMouseDown(GeoMouseArgs e) => OnMouseDown(e);

        public void DoMouseMove(GeoMouseArgs e) => OnMouseMove(e);

        public void DoMouseUp(GeoMouseArgs e) => OnMouseUp(e);

        public void DoMouseWheel(GeoMouseArgs e) => OnMouseWheel(e);

        public void Draw(MapDrawArgs e) => OnDraw(e);

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate()
        {
        }

        protected virtual void OnMouseDown(GeoMouseArgs e)
        {
        }

        protected virtual void OnMouseMove(GeoMouseArgs e)
        {
        }

        protected virtual void OnMouseUp(GeoMouseArgs e)
        {
        }

        protected virtual void OnMouseWheel(GeoMouseArgs e)
        {
        }

        protected virtual void OnDraw(MapDrawArgs e)
        {
        }
    }

    /// <summary>A tool that can snap the mouse to the vertices of its snap layers.</summary>
    public abstract class SnappableMapFunction : MapFunction
    {
        /// <summary>How near (in pixels) a vertex must be to snap to it.</summary>
        private const int SnapTolerance = 8;

        private Coordinate m_snapped;

        protected SnappableMapFunction(IMap map)
            : base(map)
        {
        }

        public bool DoSnapping { get; set; } = true;

        public List<IFeatureLayer> SnapLayers { get; } = new List<IFeatureLayer>();

        public void AddLayerToSnap(IFeatureLayer layer)
        {
            if (layer != null && !SnapLayers.Contains(layer))
            {
                SnapLayers.Add(layer);
            }
        }

        /// <summary>Snaps to every feature layer of the map.</summary>
        public void InitializeSnapLayers()
        {
            SnapLayers.Clear();
            if (Map != null)
            {
                foreach (IMapFeatureLayer layer in Map.GetFeatureLayers())
                {
                    AddLayerToSnap(layer);
                }
            }
        }

        /// <summary>Moves location onto the nearest vertex within the tolerance; false when there is none.</summary>
        public bool ComputeSnappedLocation(GeoMouseArgs e, ref Coordinate snappedCoord)
        {
            m_snapped = null;
            if (!DoSnapping || Map == null)
            {
                return false;
            }
            var box = new Rectangle(e.X - SnapTolerance, e.Y - SnapTolerance, 2 * SnapTolerance, 2 * SnapTolerance);
            Envelope region = Map.PixelToProj(box).ToEnvelope();
            double best = double.MaxValue;
            foreach (IFeatureLayer layer in SnapLayers.Where(l => l.IsVisible))
            {
                foreach (IFeature feature in layer.DataSet.Features.Where(f => f.Geometry != null && f.Geometry.EnvelopeInternal.Intersects(region)))
                {
                    foreach (Coordinate c in feature.Geometry.Coordinates.Where(region.Contains))
                    {
                        double d = c.Distance(e.GeographicLocation);
                        if (d < best)
                        {
                            best = d;
                            m_snapped = c;
                        }
                    }
                }
            }
            if (m_snapped == null)
            {
                return false;
            }
            snappedCoord = m_snapped.Copy();
            return true;
        }

        /// <summary>Marks the vertex snapped to, when there is one.</summary>
        protected override void OnDraw(MapDrawArgs e)
        {
            if (m_snapped != null && DoSnapping)
            {
                Point p = e.GeoGraphics.ProjToPixel(m_snapped);
                e.Graphics.DrawRectangle(Pens.Magenta, p.X - 4, p.Y - 4, 8, 8);
            }
        }
    }

    /// <summary>Drags the view with the left button; the wheel zooms.</summary>
    internal class MapFunctionPan : MapFunction
    {
        private Point m_start;
        private Extent m_startExtent;

        public MapFunctionPan(IMap map)
            : base(map)
        {
            YieldStyle = YieldStyles.LeftButton | YieldStyles.Scroll;
            Name = "Pan";
        }

        protected override void OnMouseDown(GeoMouseArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_start = e.Location;
                m_startExtent = (Extent)Map.ViewExtents.Clone();
            }
        }

        protected override void OnMouseMove(GeoMouseArgs e)
        {
            if (m_startExtent == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            var args = new MapArgs(((Control)Map).ClientRectangle, m_startExtent);
            double dx = (e.X - m_start.X) / args.Dx, dy = (e.Y - m_start.Y) / args.Dy;
            Map.ViewExtents = new Extent(m_startExtent.MinX - dx, m_startExtent.MinY + dy, m_startExtent.MaxX - dx, m_startExtent.MaxY + dy);
        }

        protected override void OnMouseUp(GeoMouseArgs e)
        {
            m_startExtent = null;
        }

        protected override void OnMouseWheel(GeoMouseArgs e)
        {
            MapFunctionZoom.ZoomAround(Map, e.GeographicLocation, e.Delta > 0 ? 0.8 : 1.25);
        }
    }

    /// <summary>Zooms in (or out) around the clicked point, or to the dragged box.</summary>
    internal class MapFunctionZoom : MapFunction
    {
        private readonly double m_factor;
        private Point? m_start;
        private Point m_current;

        public MapFunctionZoom(IMap map, bool zoomIn)
            : base(map)
        {
            m_factor = zoomIn ? 0.5 : 2.0;
            YieldStyle = YieldStyles.LeftButton;
            Name = zoomIn ? "ZoomIn" : "ZoomOut";
        }

        public static void ZoomAround(IMap map, Coordinate center, double factor)
        {
            Extent view = map.ViewExtents;
            double w = view.Width * factor, h = view.Height * factor;
            double fx = (center.X - view.MinX) / view.Width, fy = (center.Y - view.MinY) / view.Height;
            double minX = center.X - w * fx, minY = center.Y - h * fy;
            map.ViewExtents = new Extent(minX, minY, minX + w, minY + h);
        }

        protected override void OnMouseDown(GeoMouseArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_start = e.Location;
                m_current = e.Location;
            }
        }

        protected override void OnMouseMove(GeoMouseArgs e)
        {
            if (m_start.HasValue)
            {
                m_current = e.Location;
                Map.Invalidate();
            }
        }

        protected override void OnMouseUp(GeoMouseArgs e)
        {
            if (!m_start.HasValue)
            {
                return;
            }
            Rectangle box = Box(m_start.Value, e.Location);
            m_start = null;
            if (m_factor < 1 && box.Width > 4 && box.Height > 4)
            {
                Map.ViewExtents = Map.PixelToProj(box);
            }
            else
            {
                ZoomAround(Map, e.GeographicLocation, m_factor);
            }
        }

        protected override void OnDraw(MapDrawArgs e)
        {
            if (m_start.HasValue && m_factor < 1)
            {
                e.Graphics.DrawRectangle(Pens.Black, Box(m_start.Value, m_current));
            }
        }

        internal static Rectangle Box(Point a, Point b)
        {
            return new Rectangle(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
        }
    }

    /// <summary>Selects the features of the selectable layers under the click or dragged box.</summary>
    internal class MapFunctionSelect : MapFunction
    {
        private Point? m_start;
        private Point m_current;

        public MapFunctionSelect(IMap map)
            : base(map)
        {
            YieldStyle = YieldStyles.LeftButton;
            Name = "Select";
        }

        protected override void OnMouseDown(GeoMouseArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_start = e.Location;
                m_current = e.Location;
            }
        }

        protected override void OnMouseMove(GeoMouseArgs e)
        {
            if (m_start.HasValue)
            {
                m_current = e.Location;
                Map.Invalidate();
            }
        }

        protected override void OnMouseUp(GeoMouseArgs e)
        {
            if (!m_start.HasValue)
            {
                return;
            }
            Rectangle box = MapFunctionZoom.Box(m_start.Value, e.Location);
            box.Inflate(3, 3);
            m_start = null;
            bool add = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            Envelope region = Map.PixelToProj(box).ToEnvelope();
            foreach (IFeatureLayer layer in Map.MapFrame.GetAllLayers().OfType<IFeatureLayer>().Where(l => l.IsVisible && l.SelectionEnabled))
            {
                if (!add)
                {
                    layer.Selection.Clear();
                }
                layer.Selection.AddRegion(region, out _);
            }
            Map.Invalidate();
        }

        protected override void OnDraw(MapDrawArgs e)
        {
            if (m_start.HasValue)
            {
                e.Graphics.DrawRectangle(Pens.DarkBlue, MapFunctionZoom.Box(m_start.Value, m_current));
            }
        }
    }
}

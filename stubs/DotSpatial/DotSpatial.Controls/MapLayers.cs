// Stands in for DotSpatial.Controls' map layers (DotSpatial): MapPointLayer, MapLineLayer,
// MapPolygonLayer (features drawn by the category of each, selected ones outlined in cyan, with
// their labels), MapImageLayer (an image in its bounds, with opacity), MapLabelLayer, MapGroup,
// the layer collection of a group and the MapFrame, which holds the view extents and projection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using NetTopologySuite.Geometries;

namespace DotSpatial.Controls
{
    public abstract class MapFeatureLayer : FeatureLayer, IMapFeatureLayer
    {
        private static readonly Color SelectionColor = Color.Cyan;

        protected MapFeatureLayer(IFeatureSet featureSet)
            : base(featureSet)
        {
        }

        public void DrawLayer(Graphics g, MapArgs args)
        {
            if (!IsVisible || DataSet == null)
            {
                return;
            }
            Envelope view = args.GeographicExtents.ToEnvelope();
            Dictionary<IFeature, IFeatureCategory> categories = GetCategories();
            foreach (IFeature feature in DataSet.Features)
            {
                IFeatureCategory category;
                FastDrawnState state = StateOf(feature);
                if (feature.Geometry == null || !state.Visible || !categories.TryGetValue(feature, out category) || category?.Symbolizer == null)
                {
                    continue;
                }
                if (!view.Intersects(feature.Geometry.EnvelopeInternal) && !(this is MapPointLayer))
                {
                    continue;
                }
                DrawFeature(g, args, feature.Geometry, category.Symbolizer, state.Selected ? SelectionColor : Color.Empty);
            }
            if (ShowLabels && LabelLayer?.Symbology != null)
            {
                DrawLabels(g, args);
            }
        }

        /// <summary>Draws one geometry; selected features get the selection colour as highlight.</summary>
        protected abstract void DrawFeature(Graphics g, MapArgs args, Geometry geometry, IFeatureSymbolizer symbolizer, Color highlight);

        private void DrawLabels(Graphics g, MapArgs args)
        {
            foreach (LabelCategory category in LabelLayer.Symbology.Categories)
            {
                DataRow[] rows = string.IsNullOrWhiteSpace(category.FilterExpression)
                    ? DataSet.DataTable.Rows.Cast<DataRow>().ToArray()
                    : DataSet.DataTable.Select(category.FilterExpression);
                Dictionary<DataRow, IFeature> lookup = DataSet.FeatureLookup;
                using (Font font = category.Symbolizer.GetFont())
                using (var brush = new SolidBrush(category.Symbolizer.FontColor))
                using (var halo = new SolidBrush(category.Symbolizer.HaloColor))
                {
                    foreach (DataRow row in rows)
                    {
                        IFeature feature;
                        if (!lookup.TryGetValue(row, out feature) || feature.Geometry == null || !StateOf(feature).Visible)
                        {
                            continue;
                        }
                        string text = category.GetLabelText(row);
                        if (string.IsNullOrEmpty(text))
                        {
                            continue;
                        }
                        Coordinate anchor = feature.Geometry is NetTopologySuite.Geometries.Point ? feature.Geometry.Coordinate : feature.Geometry.InteriorPoint.Coordinate;
                        PointF p = args.ProjToPixelF(anchor.X, anchor.Y);
                        p = new PointF(p.X + category.Symbolizer.OffsetX, p.Y + category.Symbolizer.OffsetY - font.Height / 2f);
                        if (category.Symbolizer.HaloEnabled)
                        {
                            foreach (var d in new[] { new SizeF(-1, 0), new SizeF(1, 0), new SizeF(0, -1), new SizeF(0, 1) })
                            {
                                g.DrawString(text, font, halo, p + d);
                            }
                        }
                        g.DrawString(text, font, brush, p);
                    }
                }
            }
        }

        protected static PointF[] Pixels(MapArgs args, Coordinate[] coordinates)
        {
            return coordinates.Select(c => args.ProjToPixelF(c.X, c.Y)).ToArray();
        }
    }

    public class MapPointLayer : MapFeatureLayer, IMapPointLayer
    {
        public MapPointLayer(IFeatureSet featureSet)
            : base(featureSet)
        {
        }

        protected override void DrawFeature(Graphics g, MapArgs args, Geometry geometry, IFeatureSymbolizer symbolizer, Color highlight)
        {
            var point = symbolizer as IPointSymbolizer;
            if (point == null)
            {
                return;
            }
            // Geographic sizes are in map units; the others in pixels.
            double scale = point.ScaleMode == ScaleMode.Geographic ? args.Dx : 1;
            foreach (Coordinate c in geometry.Coordinates)
            {
                PointF p = args.ProjToPixelF(c.X, c.Y);
                if (!args.ImageRectangle.Contains(System.Drawing.Point.Round(p)))
                {
                    continue;
                }
                GraphicsState state = g.Save();
                g.TranslateTransform(p.X, p.Y);
                foreach (ISymbol symbol in point.Symbols)
                {
                    symbol.Draw(g, scale);
                }
                if (!highlight.IsEmpty)
                {
                    Size2D size = point.GetSize();
                    float w = (float)(size.Width * scale) + 4, h = (float)(size.Height * scale) + 4;
                    using (var pen = new Pen(highlight, 2))
                    {
                        g.DrawRectangle(pen, -w / 2, -h / 2, w, h);
                    }
                }
                g.Restore(state);
            }
        }
    }

    public class MapLineLayer : MapFeatureLayer, IMapLineLayer
    {
        public MapLineLayer(IFeatureSet featureSet)
            : base(featureSet)
        {
        }

        protected override void DrawFeature(Graphics g, MapArgs args, Geometry geometry, IFeatureSymbolizer symbolizer, Color highlight)
        {
            var line = symbolizer as ILineSymbolizer;
            if (line == null || !line.IsVisible)
            {
                return;
            }
            for (int i = 0; i < geometry.NumGeometries; i++)
            {
                PointF[] points = Pixels(args, geometry.GetGeometryN(i).Coordinates);
                if (points.Length < 2)
                {
                    continue;
                }
                if (!highlight.IsEmpty)
                {
                    double width = line.Strokes.Select(s => s.Width).DefaultIfEmpty(1).Max();
                    using (var pen = new Pen(highlight, (float)width + 4))
                    {
                        g.DrawLines(pen, points);
                    }
                }
                foreach (IStroke stroke in line.Strokes)
                {
                    using (Pen pen = stroke.ToPen(1))
                    {
                        g.DrawLines(pen, points);
                    }
                }
            }
        }
    }

    public class MapPolygonLayer : MapFeatureLayer, IMapPolygonLayer
    {
        public MapPolygonLayer(IFeatureSet featureSet)
            : base(featureSet)
        {
        }

        protected override void DrawFeature(Graphics g, MapArgs args, Geometry geometry, IFeatureSymbolizer symbolizer, Color highlight)
        {
            var polygonSymbolizer = symbolizer as IPolygonSymbolizer;
            if (polygonSymbolizer == null)
            {
                return;
            }
            using (var path = new GraphicsPath(FillMode.Alternate))
            {
                for (int i = 0; i < geometry.NumGeometries; i++)
                {
                    if (!(geometry.GetGeometryN(i) is Polygon polygon))
                    {
                        continue;
                    }
                    foreach (LineString ring in new[] { polygon.Shell }.Concat(polygon.Holes))
                    {
                        PointF[] points = Pixels(args, ring.Coordinates);
                        if (points.Length > 2)
                        {
                            path.AddPolygon(points);
                        }
                    }
                }
                foreach (IPattern pattern in polygonSymbolizer.Patterns)
                {
                    using (Brush brush = pattern.CreateBrush())
                    {
                        g.FillPath(brush, path);
                    }
                }
                ILineSymbolizer outline = polygonSymbolizer.OutlineSymbolizer;
                if (outline != null && outline.IsVisible)
                {
                    foreach (IStroke stroke in outline.Strokes)
                    {
                        using (Pen pen = stroke.ToPen(1))
                        {
                            g.DrawPath(pen, path);
                        }
                    }
                }
                if (!highlight.IsEmpty)
                {
                    using (var pen = new Pen(highlight, 3))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
        }
    }

    public class MapImageLayer : ImageLayer, IMapImageLayer
    {
        public MapImageLayer()
            : base(null)
        {
        }

        public MapImageLayer(IImageData imageData)
            : base(imageData)
        {
        }

        /// <summary>The image shown; a base map replaces it as new tiles arrive.</summary>
        public IImageData Image
        {
            get { return DataSet; }
            set { SetDataSet(value); }
        }

        public new ProjectionInfo Projection { get; set; }

        public override Extent Extent => DataSet?.Extent ?? new Extent();

        public override void LegendSymbolPainted(Graphics g, Rectangle box)
        {
            g.FillRectangle(Brushes.LightSteelBlue, box.X + 2, box.Y + 2, box.Width - 4, box.Height - 4);
            g.DrawRectangle(Pens.SteelBlue, box.X + 2, box.Y + 2, box.Width - 4, box.Height - 4);
        }

        public void DrawLayer(Graphics g, MapArgs args)
        {
            Bitmap bitmap = DataSet?.GetBitmap();
            if (!IsVisible || bitmap == null || DataSet.Bounds == null)
            {
                return;
            }
            Extent e = DataSet.Bounds.Extent;
            PointF topLeft = args.ProjToPixelF(e.MinX, e.MaxY);
            PointF bottomRight = args.ProjToPixelF(e.MaxX, e.MinY);
            var target = new RectangleF(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
            var matrix = new ColorMatrix { Matrix33 = Math.Max(0f, Math.Min(1f, Symbolizer.Opacity)) };
            using (var attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(matrix);
                g.DrawImage(bitmap, new[] { target.Location, new PointF(target.Right, target.Top), new PointF(target.Left, target.Bottom) },
                    new RectangleF(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel, attributes);
            }
        }

        public override void Reproject(ProjectionInfo targetProjection)
        {
            if (DataSet != null && DataSet.Projection == null)
            {
                DataSet.Projection = Projection;
            }
            base.Reproject(targetProjection);
            Projection = targetProjection;
        }
    }

    public class MapLabelLayer : IMapLabelLayer
    {
        public ILabelScheme Symbology { get; set; } = new LabelScheme();
    }

    /// <summary>The layers of a group, bottom first; adding one sets the group as its parent.</summary>
    public class MapLayerCollection : IMapLayerCollection
    {
        private readonly List<IMapLayer> m_layers = new List<IMapLayer>();
        private readonly MapGroup m_owner;

        public MapLayerCollection(MapGroup owner)
        {
            m_owner = owner;
        }

        public event EventHandler<LayerEventArgs> LayerAdded;

        public event EventHandler<LayerEventArgs> LayerRemoved;

        public event EventHandler LayerSelected;

        public IMapLayer this[int index]
        {
            get { return m_layers[index]; }
            set { m_layers[index] = value; }
        }

        public int Count => m_layers.Count;

        public bool IsReadOnly => false;

        /// <summary>A point, line or polygon layer of the feature set, added on top.</summary>
        public IMapFeatureLayer Add(IFeatureSet featureSet)
        {
            IMapFeatureLayer layer;
            switch (featureSet.FeatureType)
            {
                case FeatureType.Line:
                    layer = new MapLineLayer(featureSet);
                    break;
                case FeatureType.Polygon:
                    layer = new MapPolygonLayer(featureSet);
                    break;
                default:
                    layer = new MapPointLayer(featureSet);
                    break;
            }
            Add(layer);
            return layer;
        }

        public IMapImageLayer Add(IImageData imageData)
        {
            var layer = new MapImageLayer(imageData);
            Add(layer);
            return layer;
        }

        public void Add(IMapLayer item)
        {
            Insert(m_layers.Count, item);
        }

        public void Insert(int index, IMapLayer item)
        {
            m_owner.ParentMapFrame()?.PrepareLayer(item);
            m_layers.Insert(index, item);
            item.SetParentItem(m_owner);
            LayerAdded?.Invoke(this, new LayerEventArgs(item));
            m_owner.ParentMapFrame()?.OnLayerAdded(item);
        }

        public bool Remove(IMapLayer item)
        {
            if (!m_layers.Remove(item))
            {
                return false;
            }
            if (!item.IsDisposeLocked)
            {
                (item as Layer)?.OnRemoveItem();
            }
            LayerRemoved?.Invoke(this, new LayerEventArgs(item));
            m_owner.ParentMapFrame()?.Invalidate();
            return true;
        }

        public void RemoveAt(int index)
        {
            Remove(m_layers[index]);
        }

        public void Clear()
        {
            foreach (IMapLayer layer in m_layers.ToList())
            {
                Remove(layer);
            }
        }

        public bool Contains(IMapLayer item) => m_layers.Contains(item);

        public int IndexOf(IMapLayer item) => m_layers.IndexOf(item);

        public void CopyTo(IMapLayer[] array, int arrayIndex) => m_layers.CopyTo(array, arrayIndex);

        public IEnumerator<IMapLayer> GetEnumerator() => m_layers.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => m_layers.GetEnumerator();

        internal void OnLayerSelected()
        {
            LayerSelected?.Invoke(this, EventArgs.Empty);
        }
    }

    public class MapGroup : Layer, IMapGroup
    {
        private IMapFrame m_frame;

        protected MapGroup()
        {
            LegendType = LegendType.Group;
            Layers = new MapLayerCollection(this);
        }

        /// <summary>A new group, added on top of the given layers.</summary>
        public MapGroup(IMapLayerCollection container, IMapFrame frame, IProgressHandler progressHandler)
            : this()
        {
            m_frame = frame;
            container.Add(this);
        }

        public IMapLayerCollection Layers { get; }

        public int Count => Layers.Count;

        public override Extent Extent
        {
            get
            {
                var extent = new Extent();
                foreach (IMapLayer layer in Layers)
                {
                    extent.ExpandToInclude(layer.Extent);
                }
                return extent;
            }
        }

        public override IEnumerable<ILegendItem> LegendItems => Layers.Reverse();

        public virtual MapFrame ParentFrame => m_frame as MapFrame ?? (GetParentItem() as MapGroup)?.ParentFrame;

        IMapFrame IMapGroup.ParentMapFrame() => ParentMapFrame();

        public MapFrame ParentMapFrame() => ParentFrame;

        public void Add(ILayer layer) => Layers.Add((IMapLayer)layer);

        public void Insert(int index, ILayer layer) => Layers.Insert(index, (IMapLayer)layer);

        public bool Remove(ILayer layer) => Layers.Remove((IMapLayer)layer);

        public virtual void DrawLayer(Graphics g, MapArgs args)
        {
            if (!IsVisible)
            {
                return;
            }
            foreach (IMapLayer layer in Layers)
            {
                layer.DrawLayer(g, args);
            }
        }

        public override void Reproject(ProjectionInfo targetProjection)
        {
            foreach (IMapLayer layer in Layers)
            {
                layer.Reproject(targetProjection);
            }
        }
    }

    /// <summary>The top group of a map: its layers, the extent shown and the projection.</summary>
    public class MapFrame : MapGroup, IMapFrame
    {
        private readonly Map m_map;
        private Extent m_viewExtents = new Extent(-180, -90, 180, 90);
        private int m_suspended;

        public MapFrame(Map map)
        {
            m_map = map;
            LegendText = "Map Layers";
        }

        public event EventHandler<ExtentArgs> ViewExtentsChanged;

        public event EventHandler ProjectionChanged;

        public override MapFrame ParentFrame => this;

        public new ProjectionInfo Projection { get; set; }

        public bool ExtendBuffer { get; set; }

        public Extent ViewExtents
        {
            get { return m_viewExtents; }
            set
            {
                if (value == null || value.IsEmpty())
                {
                    return;
                }
                m_viewExtents = Fit(value);
                if (m_suspended == 0)
                {
                    ViewExtentsChanged?.Invoke(this, new ExtentArgs(m_viewExtents));
                }
                Invalidate();
            }
        }

        public void Initialize()
        {
            Invalidate();
        }

        /// <summary>Zooms to all the layers, with a small margin.</summary>
        public void ResetExtents()
        {
            Extent extent = Extent;
            if (extent.IsEmpty())
            {
                return;
            }
            double margin = Math.Max(extent.Width, extent.Height) * 0.05;
            if (margin == 0)
            {
                margin = 1;
            }
            extent.ExpandBy(margin, margin);
            ViewExtents = extent;
        }

        public List<ILayer> GetAllLayers()
        {
            var result = new List<ILayer>();
            Collect(this, result);
            return result;
        }

        public List<IMapGroup> GetAllGroups()
        {
            return GetAllLayers().OfType<IMapGroup>().ToList();
        }

        /// <summary>Moves every layer and the view into the projection.</summary>
        public void ReprojectMapFrame(ProjectionInfo projection)
        {
            if (projection == null)
            {
                return;
            }
            ProjectionInfo old = Projection;
            if (old != null && !old.Equals(projection) && !m_viewExtents.IsEmpty())
            {
                var xy = new[] { m_viewExtents.MinX, m_viewExtents.MinY, m_viewExtents.MaxX, m_viewExtents.MaxY };
                try
                {
                    Reproject(xy, old, projection);
                    m_viewExtents = new Extent(xy);
                }
                catch (Exception)
                {
                    // A view outside the new projection's range is reset to the layers below.
                    m_viewExtents = new Extent();
                }
            }
            Projection = projection;
            foreach (IMapLayer layer in Layers)
            {
                layer.Reproject(projection);
            }
            if (m_viewExtents.IsEmpty())
            {
                ResetExtents();
            }
            ProjectionChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        public void Invalidate()
        {
            m_map?.Invalidate();
        }

        public void SuspendEvents()
        {
            m_suspended++;
        }

        public void ResumeEvents()
        {
            m_suspended = Math.Max(0, m_suspended - 1);
        }

        /// <summary>
        /// A new layer takes the frame's projection: a layer without one is given it, a layer in
        /// another projection is reprojected; the first layer of a frame without a projection
        /// gives the frame its own.
        /// </summary>
        internal void PrepareLayer(IMapLayer layer)
        {
            ProjectionInfo layerProjection = (layer as MapImageLayer)?.Projection ?? layer.DataSet?.Projection;
            if (Projection == null)
            {
                Projection = layerProjection;
                ProjectionChanged?.Invoke(this, EventArgs.Empty);
                return;
            }
            if (layerProjection == null)
            {
                if (layer.DataSet != null)
                {
                    layer.DataSet.Projection = Projection;
                }
            }
            else if (!layerProjection.Equals(Projection))
            {
                layer.Reproject(Projection);
            }
        }

        internal void OnLayerAdded(IMapLayer layer)
        {
            if (GetAllLayers().Count == 1)
            {
                ResetExtents();
            }
            m_map?.OnLayerAdded(layer);
            Invalidate();
        }

        internal void OnLayerSelected()
        {
            ((MapLayerCollection)Layers).OnLayerSelected();
        }

        private Extent Fit(Extent extent)
        {
            // The extent is widened in x or y to the shape of the control, around its centre.
            Size size = m_map == null ? Size.Empty : m_map.ClientSize;
            if (size.Width <= 0 || size.Height <= 0 || extent.Width <= 0 || extent.Height <= 0)
            {
                return (Extent)extent.Clone();
            }
            double ratio = (double)size.Width / size.Height;
            double width = extent.Width, height = extent.Height;
            if (width / height < ratio)
            {
                width = height * ratio;
            }
            else
            {
                height = width / ratio;
            }
            Coordinate c = extent.Center;
            return new Extent(c.X - width / 2, c.Y - height / 2, c.X + width / 2, c.Y + height / 2);
        }

        private static void Collect(MapGroup group, List<ILayer> result)
        {
            foreach (IMapLayer layer in group.Layers)
            {
                result.Add(layer);
                if (layer is MapGroup child)
                {
                    Collect(child, result);
                }
            }
        }

        internal static void Reproject(double[] xy, ProjectionInfo from, ProjectionInfo to)
        {
            Projections.Reproject.ReprojectPoints(xy, new double[xy.Length / 2], from, to, 0, xy.Length / 2);
        }
    }
}

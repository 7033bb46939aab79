// Stands in for DotSpatial.Controls.Map (DotSpatial): the map control. It draws the layers of its
// map frame (bottom first) with GDI+ into a buffered image, hands mouse events to its enabled map
// functions (pan, zoom, select and the tools added to MapFunctions), converts between pixels and
// map coordinates, opens shapefiles and images as layers and zooms to them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using NetTopologySuite.Geometries;
using Point = System.Drawing.Point;

namespace DotSpatial.Controls
{
    public class Map : Control, IMap
    {
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tif", ".tiff" };
        private readonly MapFrame m_frame;
        private readonly MapFunctionPan m_pan;
        private readonly MapFunctionZoom m_zoomIn;
        private readonly MapFunctionZoom m_zoomOut;
        private readonly MapFunctionSelect m_select;
        private FunctionMode m_functionMode;
        private Bitmap m_buffer;
        private Legend m_legend;

        public Map()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
            m_frame = new MapFrame(this);
            m_frame.ViewExtentsChanged += (s, e) => ViewExtentsChanged?.Invoke(this, e);
            m_frame.ProjectionChanged += (s, e) => ProjectionChanged?.Invoke(this, e);
            MapFunctions = new List<IMapFunction>();
            m_pan = new MapFunctionPan(this);
            m_zoomIn = new MapFunctionZoom(this, true);
            m_zoomOut = new MapFunctionZoom(this, false);
            m_select = new MapFunctionSelect(this);
            MapFunctions.AddRange(new IMapFunction[] { m_pan, m_zoomIn, m_zoomOut, m_select });
        }

        public event EventHandler<LayerEventArgs> LayerAdded;

        public event EventHandler ProjectionChanged;

        public event EventHandler<ExtentArgs> ViewExtentsChanged;

        public IMapFrame MapFrame => m_frame;

        public IMapLayerCollection Layers => m_frame.Layers;

        public ProjectionInfo Projection
        {
            get { return m_frame.Projection; }
            set
            {
                m_frame.Projection = value;
                ProjectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Extent ViewExtents
        {
            get { return m_frame.ViewExtents; }
            set { m_frame.ViewExtents = value; }
        }

        public List<IMapFunction> MapFunctions { get; }

        public FunctionMode FunctionMode
        {
            get { return m_functionMode; }
            set
            {
                m_functionMode = value;
                foreach (MapFunction function in new MapFunction[] { m_pan, m_zoomIn, m_zoomOut, m_select })
                {
                    function.Deactivate();
                }
                // Info and Label turn every built-in function off here, just as None does;
                // DotSpatial's map starts its identify function for Info.
                switch (value)
                {
                    case FunctionMode.Pan: m_pan.Activate(); break;
                    case FunctionMode.ZoomIn: m_zoomIn.Activate(); break;
                    case FunctionMode.ZoomOut: m_zoomOut.Activate(); break;
                    case FunctionMode.Select: m_select.Activate(); break;
                }
                Cursor = value == FunctionMode.Pan ? Cursors.Hand : value == FunctionMode.None ? Cursors.Default : Cursors.Cross;
            }
        }

        public Legend Legend
        {
            get { return m_legend; }
            set
            {
                m_legend = value;
                m_legend?.AddMapFrame(m_frame);
            }
        }

        public bool IsBusy { get; set; }

        public IProgressHandler ProgressHandler { get; set; }

        public bool ExtendBuffer
        {
            get { return m_frame.ExtendBuffer; }
            set { m_frame.ExtendBuffer = value; }
        }

        public bool CollisionDetection { get; set; }

        public bool IsZoomedToMaxExtent { get; set; }

        public bool RedrawLayersWhileResizing { get; set; }

        public bool SelectionEnabled { get; set; } = true;

        public bool ZoomOutFartherThanMaxExtent { get; set; } = true;

        public ActionMode ProjectionModeDefine { get; set; } = ActionMode.Prompt;

        public ActionMode ProjectionModeReproject { get; set; } = ActionMode.Prompt;

        /// <summary>The map as last drawn (drawn now when it has not been yet).</summary>
        public Bitmap BufferedImage => m_buffer ?? (m_buffer = Render(ClientSize));

        /// <summary>
        /// Adds a shapefile or an image (with its world file) as a layer on top. A layer in
        /// another projection is reprojected to the map's; one without a projection takes it.
        /// </summary>
        public IMapLayer AddLayer(string path)
        {
            string extension = Path.GetExtension(path).ToLowerInvariant();
            IMapLayer layer;
            if (extension == ".shp")
            {
                layer = Layers.Add(FeatureSet.Open(path));
            }
            else if (ImageExtensions.Contains(extension))
            {
                layer = Layers.Add(ImageData.Open(path));
            }
            else
            {
                throw new NotSupportedException("Files of type " + extension + " cannot be opened as map layers.");
            }
            layer.LegendText = Path.GetFileNameWithoutExtension(path);
            layer.IsVisible = true;
            return layer;
        }

        /// <summary>Asks for a shapefile and adds it.</summary>
        public IMapFeatureLayer AddFeatureLayer()
        {
            using (var dialog = new OpenFileDialog { Filter = "Shapefiles (*.shp)|*.shp" })
            {
                return dialog.ShowDialog() == DialogResult.OK ? AddLayer(dialog.FileName) as IMapFeatureLayer : null;
            }
        }

        /// <summary>Asks for an image and adds it.</summary>
        public IMapImageLayer AddImageLayer()
        {
            using (var dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff" })
            {
                return dialog.ShowDialog() == DialogResult.OK ? AddLayer(dialog.FileName) as IMapImageLayer : null;
            }
        }

        public void ZoomToMaxExtent()
        {
            m_frame.ResetExtents();
            IsZoomedToMaxExtent = true;
        }

        public void ClearSelection()
        {
            foreach (IFeatureLayer layer in m_frame.GetAllLayers().OfType<IFeatureLayer>())
            {
                layer.Selection.Clear();
            }
            Invalidate();
        }

        public List<IMapGroup> GetAllGroups()
        {
            return m_frame.GetAllGroups();
        }

        public List<IMapFeatureLayer> GetFeatureLayers()
        {
            return m_frame.GetAllLayers().OfType<IMapFeatureLayer>().ToList();
        }

        public Coordinate PixelToProj(Point position)
        {
            return CurrentArgs().PixelToProj(position);
        }

        public Extent PixelToProj(Rectangle rectangle)
        {
            MapArgs args = CurrentArgs();
            Coordinate topLeft = args.PixelToProj(rectangle.Location);
            Coordinate bottomRight = args.PixelToProj(new Point(rectangle.Right, rectangle.Bottom));
            return new Extent(topLeft.X, bottomRight.Y, bottomRight.X, topLeft.Y);
        }

        public Point ProjToPixel(Coordinate location)
        {
            return CurrentArgs().ProjToPixel(location);
        }

        public Rectangle ProjToPixel(Extent extent)
        {
            MapArgs args = CurrentArgs();
            Point topLeft = args.ProjToPixel(new Coordinate(extent.MinX, extent.MaxY));
            Point bottomRight = args.ProjToPixel(new Coordinate(extent.MaxX, extent.MinY));
            return new Rectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
        }

        public new void Invalidate()
        {
            m_buffer = null;
            base.Invalidate();
        }

        public new void Invalidate(Rectangle rectangle)
        {
            Invalidate();
        }

        /// <summary>Draws the layers of the map on a new bitmap of the given size, at the current view.</summary>
        public Bitmap Render(Size size)
        {
            var bitmap = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            // A bitmap made on Windows carries the screen's 96 dpi; Mono's carries none, and the
            // map scale divides by it.
            if (bitmap.HorizontalResolution <= 0)
            {
                bitmap.SetResolution(96, 96);
            }
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(BackColor);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                var args = new MapArgs(new Rectangle(Point.Empty, bitmap.Size), ViewExtents);
                foreach (IMapLayer layer in Layers)
                {
                    layer.DrawLayer(g, args);
                }
            }
            return bitmap;
        }

        internal void OnLayerAdded(IMapLayer layer)
        {
            LayerAdded?.Invoke(this, new LayerEventArgs(layer));
            m_legend?.RefreshNodes();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_buffer == null || m_buffer.Size != ClientSize)
            {
                m_buffer = Render(ClientSize);
            }
            e.Graphics.DrawImageUnscaled(m_buffer, 0, 0);
            var drawArgs = new MapDrawArgs(e.Graphics, e.ClipRectangle, CurrentArgs());
            foreach (IMapFunction function in MapFunctions.Where(f => f.Enabled).ToList())
            {
                function.Draw(drawArgs);
            }
            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (ClientSize.Width > 0 && ClientSize.Height > 0 && !m_frame.ViewExtents.IsEmpty())
            {
                m_frame.ViewExtents = m_frame.ViewExtents;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            Dispatch(e, (f, a) => f.DoMouseDown(a));
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Dispatch(e, (f, a) => f.DoMouseMove(a));
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Dispatch(e, (f, a) => f.DoMouseUp(a));
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            IMapFunction[] enabled = MapFunctions.Where(f => f.Enabled).ToArray();
            var args = new GeoMouseArgs(e, this);
            if (enabled.Any(f => (f.YieldStyle & YieldStyles.Scroll) != 0))
            {
                foreach (IMapFunction function in enabled)
                {
                    function.DoMouseWheel(args);
                }
            }
            else
            {
                MapFunctionZoom.ZoomAround(this, args.GeographicLocation, e.Delta > 0 ? 0.8 : 1.25);
            }
            base.OnMouseWheel(e);
        }

        private void Dispatch(MouseEventArgs e, Action<IMapFunction, GeoMouseArgs> action)
        {
            var args = new GeoMouseArgs(e, this);
            foreach (IMapFunction function in MapFunctions.Where(f => f.Enabled).ToList())
            {
                action(function, args);
            }
        }

        private MapArgs CurrentArgs()
        {
            return new MapArgs(ClientRectangle.Width > 0 ? ClientRectangle : new Rectangle(0, 0, 1, 1), ViewExtents);
        }
    }
}

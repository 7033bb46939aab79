// Stands in for DotSpatial.Controls' map contracts (DotSpatial): IMap, IBasicMap, IMapFrame, the
// map layer interfaces, the layer collection, map arguments (MapArgs, MapDrawArgs, GeoMouseArgs),
// the event arguments and the FunctionMode, ActionMode and YieldStyles enums.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using NetTopologySuite.Geometries;
using Point = System.Drawing.Point;

namespace DotSpatial.Controls
{
    public enum FunctionMode
    {
        None,
        Pan,
        ZoomIn,
        ZoomOut,
        Select,
        Info,
        Label
    }

    /// <summary>What the map does when a layer's projection differs from its own, or is missing.</summary>
    public enum ActionMode
    {
        Prompt,
        PromptOnce,
        Always,
        Never
    }

    [Flags]
    public enum YieldStyles
    {
        None = 0,
        LeftButton = 1,
        RightButton = 2,
        Scroll = 4,
        Keyboard = 8,
        AlwaysOn = 16
    }

    public class ExtentArgs : EventArgs
    {
        public ExtentArgs(Extent extent)
        {
            Extent = extent;
        }

        public Extent Extent { get; }
    }

    /// <summary>Where the map is drawn: the pixel rectangle and the extent it shows.</summary>
    public class MapArgs
    {
        public MapArgs(Rectangle imageRectangle, Extent geographicExtents)
        {
            ImageRectangle = imageRectangle;
            GeographicExtents = geographicExtents;
        }

        public Rectangle ImageRectangle { get; }

        public Extent GeographicExtents { get; }

        /// <summary>Pixels per map unit along x.</summary>
        public double Dx => GeographicExtents.Width == 0 ? 1 : ImageRectangle.Width / GeographicExtents.Width;

        /// <summary>Pixels per map unit along y.</summary>
        public double Dy => GeographicExtents.Height == 0 ? 1 : ImageRectangle.Height / GeographicExtents.Height;

        public Point ProjToPixel(Coordinate location)
        {
            PointF p = ProjToPixelF(location.X, location.Y);
            return new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
        }

        public PointF ProjToPixelF(double x, double y)
        {
            return new PointF(
                (float)(ImageRectangle.X + (x - GeographicExtents.MinX) * Dx),
                (float)(ImageRectangle.Y + (GeographicExtents.MaxY - y) * Dy));
        }

        public Coordinate PixelToProj(Point position)
        {
            return new Coordinate(
                GeographicExtents.MinX + (position.X - ImageRectangle.X) / Dx,
                GeographicExtents.MaxY - (position.Y - ImageRectangle.Y) / Dy);
        }
    }

    public class MapDrawArgs : EventArgs
    {
        public MapDrawArgs(Graphics graphics, Rectangle clipRectangle, MapArgs geoGraphics)
        {
            Graphics = graphics;
            ClipRectangle = clipRectangle;
            GeoGraphics = geoGraphics;
        }

        public Graphics Graphics { get; }

        public Rectangle ClipRectangle { get; }

        public MapArgs GeoGraphics { get; }
    }

    public class GeoMouseArgs : MouseEventArgs
    {
        public GeoMouseArgs(MouseEventArgs e, IMap map)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Map = map;
            GeographicLocation = map.PixelToProj(e.Location);
        }

        public IMap Map { get; }

        public Coordinate GeographicLocation { get; set; }
    }

    public interface IBasicMap
    {
        Coordinate PixelToProj(Point position);
        Extent PixelToProj(Rectangle rectangle);
        Point ProjToPixel(Coordinate location);
        Rectangle ProjToPixel(Extent extent);
        void Invalidate();
    }

    public interface IMap : IBasicMap
    {
        IMapFrame MapFrame { get; }
        IMapLayerCollection Layers { get; }
        ProjectionInfo Projection { get; set; }
        Extent ViewExtents { get; set; }
        List<IMapFunction> MapFunctions { get; }
        FunctionMode FunctionMode { get; set; }
        bool IsBusy { get; set; }
        Cursor Cursor { get; set; }
        void Invalidate(Rectangle rectangle);
        void Refresh();
        List<IMapFeatureLayer> GetFeatureLayers();
    }

    public interface IMapLayer : ILayer
    {
        /// <summary>Draws the layer on the graphics of the map.</summary>
        void DrawLayer(Graphics g, MapArgs args);
    }

    public interface IMapFeatureLayer : IFeatureLayer, IMapLayer
    {
    }

    public interface IMapPointLayer : IMapFeatureLayer
    {
    }

    public interface IMapLineLayer : IMapFeatureLayer
    {
    }

    public interface IMapPolygonLayer : IMapFeatureLayer
    {
    }

    public interface IMapImageLayer : IImageLayer, IMapLayer
    {
        IImageData Image { get; set; }
    }

    public interface IMapLabelLayer : ILabelLayer
    {
    }

    public interface IMapLayerCollection : IList<IMapLayer>
    {
        event EventHandler<LayerEventArgs> LayerAdded;
        event EventHandler<LayerEventArgs> LayerRemoved;
        event EventHandler LayerSelected;
        IMapFeatureLayer Add(IFeatureSet featureSet);
        IMapImageLayer Add(IImageData imageData);
    }

    public interface IMapGroup : IGroup, IMapLayer
    {
        IMapLayerCollection Layers { get; }
        IMapFrame ParentMapFrame();
    }

    public interface IMapFrame : IMapGroup
    {
        event EventHandler<ExtentArgs> ViewExtentsChanged;
        Extent ViewExtents { get; set; }
        new ProjectionInfo Projection { get; set; }
        bool ExtendBuffer { get; set; }
        void Initialize();
        void ResetExtents();
        List<ILayer> GetAllLayers();
        List<IMapGroup> GetAllGroups();
        void ReprojectMapFrame(ProjectionInfo projection);
        void Invalidate();
        void SuspendEvents();
        void ResumeEvents();
    }
}

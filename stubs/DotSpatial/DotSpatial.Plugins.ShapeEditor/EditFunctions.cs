// Stands in for DotSpatial.Plugins.ShapeEditor's AddShapeFunction, MoveVertexFunction,
// DeleteFeatureFunction and VertexMovedEventArgs (DotSpatial): map tools that edit the features
// of one feature layer. Left clicks add vertices (a point layer gets a feature per click) and a
// right click finishes a line or polygon; a vertex is dragged with the left button; a left click
// deletes the feature under the mouse.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using NetTopologySuite.Geometries;
using Point = System.Drawing.Point;

namespace DotSpatial.Plugins.ShapeEditor
{
    /// <summary>
    /// All three tools edit one layer, and their mouse handlers do nothing while Layer is null.
    /// AddShapeFunction collects snapped left-click points and draws them with a line to the mouse;
    /// a right click then builds a line or a closed polygon from them. MoveVertexFunction takes the
    /// first vertex within five pixels of the press and moves every equal coordinate with the
    /// mouse, raising VertexMoved on release. DeleteFeatureFunction removes the last feature that
    /// touches a six-pixel box at the release point.
    /// </summary>
    public class VertexMovedEventArgs : EventArgs
    {
        public VertexMovedEventArgs(IFeature affectedFeature)
        {
            AffectedFeature = affectedFeature;
        }

        public IFeature AffectedFeature { get; }
    }

    public class AddShapeFunction : SnappableMapFunction
    {
        private static readonly GeometryFactory s_factory = new GeometryFactory();
        private readonly List<Coordinate> m_coordinates = new List<Coordinate>();
        private Point m_mouse;

        public AddShapeFunction(IMap map)
            : base(map)
        {
            YieldStyle = YieldStyles.LeftButton | YieldStyles.RightButton;
        }

        public IFeatureLayer Layer { get; set; }

        protected override void OnDeactivate()
        {
            m_coordinates.Clear();
        }

        protected override void OnMouseDown(GeoMouseArgs e)
        {
            if (Layer == null)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                Coordinate location = e.GeographicLocation;
                ComputeSnappedLocation(e, ref location);
                if (Layer.DataSet.FeatureType == FeatureType.Point || Layer.DataSet.FeatureType == FeatureType.MultiPoint)
                {
                    AddFeature(s_factory.CreatePoint(location));
                }
                else
                {
                    m_coordinates.Add(location);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                FinishShape();
            }
            Map.Invalidate();
        }

        protected override void OnMouseMove(GeoMouseArgs e)
        {
            m_mouse = e.Location;
            if (m_coordinates.Count > 0)
            {
                Map.Invalidate();
            }
        }

        protected override void OnDraw(MapDrawArgs e)
        {
            if (m_coordinates.Count > 0)
            {
                PointF[] points = m_coordinates.Select(c => e.GeoGraphics.ProjToPixelF(c.X, c.Y)).Concat(new[] { (PointF)m_mouse }).ToArray();
                e.Graphics.DrawLines(Pens.Blue, points);
                foreach (PointF p in points.Take(points.Length - 1))
                {
                    e.Graphics.FillRectangle(Brushes.Blue, p.X - 2, p.Y - 2, 4, 4);
                }
            }
            base.OnDraw(e);
        }

        /// <summary>Ends the line (2 or more vertices) or polygon (3 or more) being drawn.</summary>
        public void FinishShape()
        {
            if (Layer.DataSet.FeatureType == FeatureType.Line && m_coordinates.Count >= 2)
            {
                AddFeature(s_factory.CreateLineString(m_coordinates.ToArray()));
            }
            else if (Layer.DataSet.FeatureType == FeatureType.Polygon && m_coordinates.Count >= 3)
            {
                AddFeature(s_factory.CreatePolygon(m_coordinates.Concat(new[] { m_coordinates[0] }).ToArray()));
            }
            m_coordinates.Clear();
        }

        private void AddFeature(Geometry geometry)
        {
            Layer.DataSet.AddFeature(geometry);
            Layer.DataSet.InvalidateVertices();
        }
    }

    public class MoveVertexFunction : SnappableMapFunction
    {
        private Coordinate m_vertex;
        private IFeature m_feature;

        public MoveVertexFunction(IMap map)
            : base(map)
        {
            YieldStyle = YieldStyles.LeftButton;
        }

        public event EventHandler<VertexMovedEventArgs> VertexMoved;

        public IFeatureLayer Layer { get; set; }

        protected override void OnMouseDown(GeoMouseArgs e)
        {
            if (Layer == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            Envelope region = Map.PixelToProj(new Rectangle(e.X - 5, e.Y - 5, 10, 10)).ToEnvelope();
            foreach (IFeature feature in Layer.DataSet.Features.Where(f => f.Geometry != null))
            {
                Coordinate vertex = feature.Geometry.Coordinates.FirstOrDefault(region.Contains);
                if (vertex != null)
                {
                    m_feature = feature;
                    m_vertex = vertex;
                    return;
                }
            }
        }

        protected override void OnMouseMove(GeoMouseArgs e)
        {
            if (m_feature == null)
            {
                return;
            }
            Coordinate location = e.GeographicLocation;
            ComputeSnappedLocation(e, ref location);
            Geometry geometry = m_feature.Geometry.Copy();
            geometry.Apply(new MoveFilter(m_vertex, location));
            geometry.GeometryChanged();
            m_feature.Geometry = geometry;
            m_vertex = location.Copy();
            Layer.DataSet.InvalidateVertices();
            Map.Invalidate();
        }

        protected override void OnMouseUp(GeoMouseArgs e)
        {
            if (m_feature != null)
            {
                VertexMoved?.Invoke(this, new VertexMovedEventArgs(m_feature));
            }
            m_feature = null;
            m_vertex = null;
        }

        /// <summary>Moves every copy of the vertex (a ring's first and last point).</summary>
        private class MoveFilter : ICoordinateSequenceFilter
        {
            private readonly Coordinate m_from;
            private readonly Coordinate m_to;

            public MoveFilter(Coordinate from, Coordinate to)
            {
                m_from = from;
                m_to = to;
            }

            public bool Done => false;

            public bool GeometryChanged => true;

            public void Filter(CoordinateSequence seq, int i)
            {
                if (seq.GetX(i) == m_from.X && seq.GetY(i) == m_from.Y)
                {
                    seq.SetX(i, m_to.X);
                    seq.SetY(i, m_to.Y);
                }
            }
        }
    }

    public class DeleteFeatureFunction : MapFunction
    {
        public DeleteFeatureFunction(IMap map)
            : base(map)
        {
            YieldStyle = YieldStyles.LeftButton;
        }

        public IFeatureLayer Layer { get; set; }

        protected override void OnMouseUp(GeoMouseArgs e)
        {
            if (Layer == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            Geometry box = new GeometryFactory().ToGeometry(Map.PixelToProj(new Rectangle(e.X - 3, e.Y - 3, 6, 6)).ToEnvelope());
            IFeature hit = Layer.DataSet.Features.LastOrDefault(f => f.Geometry != null && f.Geometry.Intersects(box));
            if (hit != null)
            {
                Layer.DataSet.Features.Remove(hit);
                Map.Invalidate();
            }
        }
    }
}

/*
 * Collects 2D figures and acts as a small drawing context. The setters store a current color, line
 * width and point size. Each shape method builds a Figure2D from vertices, copies that style and
 * the layer's Transform into it, appends it to the list and returns it so the caller can adjust it
 * further. Draw, GetMinMax and the lookups walk the list in insertion order. Style changes apply
 * only to figures created after them.
 */
using System;
using System.Collections;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;
using OpenGL;
using GALMETRA.V3D.Exceptions;

namespace GALMETRA.V3D.Graphics3D
{
	public class Layer2D : IIdentifiable
	{
		public Layer2D() 
		{
		}

        /// <summary>
        /// Created lazily by the Id getter.
        /// </summary>
        private Guid m_id;
		#region Fields
		/// <summary>
		/// The current style values are copied into each figure the shape methods create. Changing
		/// them leaves figures already made untouched.
		/// </summary>
		private ColorGL      m_currentColor = new ColorGL();
		private float        m_currentLineWidth = 1.0f;
		private float        m_currentPointSize = 1.0f;
		/// <summary>
		/// Holds only Figure2D instances, because Draw and GetMinMax cast each element to Figure2D.
		/// </summary>
		private ArrayList    m_figures = new ArrayList();
		private Transform32 m_transform = null;
        #endregion

        /// <summary>
        /// Replacing this reference affects only figures created or added afterwards, since each
        /// figure keeps the reference it was given.
        /// </summary>
        public Transform32 Transform
        {
            get { return m_transform; }
            set { m_transform = value; }
        }

		#region Figure creation operations
        private object refObject = null;
        private double pointSize = 1.0;

        public double RectSize
        {
            get { return pointSize; }
            set 
            { 
                pointSize = value;
                foreach (Figure2D fig in m_figures)
                {
                }
            }
        }

        /// <summary>
        /// Returns the object attached with SetData, or null if none was attached.
        /// </summary>
        public object GetData()
        {
            return refObject;
        }

        public void SetData(object plugin)
        {
            refObject = plugin;
        }

        public void SetLineWidth(float width)
		{
            m_currentLineWidth = width;
        }
		public void SetColor(ColorGL color)
		{
			m_currentColor = color;
		}
		public void SetPointSize(float size)
		{
            m_currentPointSize = size;
		}

        /// <summary>
        /// Unlike the shape methods, keeps the figure's own color, width and point size and only
        /// overwrites its Transform. Returns the index from ArrayList.Add, for example 0 for the
        /// first figure.
        /// </summary>
        public int AddFigure(Figure2D fig)
        {
            fig.Transform = m_transform;
            return m_figures.Add(fig);
        }

		/// <summary>
		/// Only widens the bounds passed in, so the caller must seed pmin and pmax first. With no
		/// figures they come back unchanged.
		/// </summary>
		public void GetMinMax(ref Point2D pmin, ref Point2D pmax) 
		{
			foreach (Figure2D fig in m_figures)
			{
                fig.GetMinMax(ref pmin, ref pmax);
			}
		}

	    /// <summary>
	    /// Draws every figure in insertion order. After Clear nothing is drawn until new figures
	    /// are added.
	    /// </summary>
	    public void Draw()
        {
            foreach (Figure2D fig in m_figures)
                fig.Draw();
        }

        public void Clear()
        {
            m_figures.Clear();
        }

        /// <summary>
        /// Every shape method follows the same steps: wrap the vertices in a Figure2D with a list
        /// style, copy the current style and transform, append the figure and return it.
        /// </summary>
        public Figure2D Lines(params Point3D[] points)
		{
            Figure2D figure = new Figure2D(points, ListStyle.Lines);
            figure.Color = m_currentColor;
            figure.LineWidth = m_currentLineWidth;
			figure.PointSize = m_currentPointSize;

            figure.Transform = m_transform;
            m_figures.Add(figure);

            return figure;
		}
        public Figure2D Polyline(params Point3D[] points)
		{
            Figure2D figure = new Figure2D(points, ListStyle.LineStrip); ;
			figure.Color = m_currentColor;
            figure.LineWidth = m_currentLineWidth;
			figure.PointSize = m_currentPointSize;

            figure.Transform = m_transform;
            m_figures.Add(figure);

            return figure;
		}

		public Figure2D LineLoop(params Point3D[] points)
		{
            Figure2D figure = new Figure2D(points, ListStyle.LineLoop);
			figure.Color = m_currentColor;
            figure.LineWidth = m_currentLineWidth;
			figure.PointSize = m_currentPointSize;

            figure.Transform = m_transform;            
            m_figures.Add(figure);

            return figure;
        }

		public void Polygon(params Point3D[] points)
		{
		}

		public Figure2D Triangles(params Point3D[] points)
		{
            Figure2D figure = new Figure2D(points, ListStyle.Trianlgles);
			figure.Color = m_currentColor;
            figure.LineWidth = m_currentLineWidth;
			figure.PointSize = m_currentPointSize;

            figure.Transform = m_transform;
            m_figures.Add(figure);

            return figure;
        }

		public Figure2D TriangleStrip(params Point3D[] points)
		{
            Figure2D figure = new Figure2D(points, ListStyle.TriangleStrip);
			figure.Color = m_currentColor;
            figure.LineWidth = m_currentLineWidth;
			figure.PointSize = m_currentPointSize;

            figure.Transform = m_transform;
            m_figures.Add(figure);

            return figure;
        }

		public Figure2D TriangleFan(params Point3D[] points)
		{
            Figure2D figure = new Figure2D(points, ListStyle.TriangleFan);
			figure.Color = m_currentColor;
            figure.LineWidth = m_currentLineWidth;
			figure.PointSize = m_currentPointSize;

            figure.Transform = m_transform;
            m_figures.Add(figure);

            return figure;
        }

        /// <summary>
        /// Builds four corners at z = 0, going counterclockwise from the given corner. For point
        /// (1, 2), width 3 and height 4 the corners are (1, 2), (4, 2), (4, 6) and (1, 6). A
        /// negative width or height mirrors the rectangle.
        /// </summary>
        public Figure2D Rectangle(Point2D point, double width, double height)
        {
            Point3D[] points = new Point3D[4];
            points[0] = new Point3D();
            points[0].SetPosition(point.X, point.Y, 0);
            points[1] = new Point3D();
            points[1].SetPosition(point.X + width, point.Y, 0);
            points[2] = new Point3D();
            points[2].SetPosition(point.X + width, point.Y + height, 0);
            points[3] = new Point3D();
            points[3].SetPosition(point.X, point.Y + height, 0);


            Figure2D figure = new Figure2D(points, ListStyle.Quads);
            figure.Color = m_currentColor;
            figure.LineWidth = m_currentLineWidth;
            figure.PointSize = m_currentPointSize;

            figure.Transform = m_transform;
            m_figures.Add(figure);

            return figure;
        }

        /// <summary>
        /// Turns each Point3D in the list into a square of half-side distance, centred on the point
        /// at the point's own Z, giving four vertices per point in one Quads figure. For example,
        /// point (5, 5, 1) with distance 0.5 gives corners (4.5, 4.5), (5.5, 4.5), (5.5, 5.5) and
        /// (4.5, 5.5) at z 1. An element that isn't a Point3D throws InvalidCastException, and an
        /// empty list gives a figure with no vertices.
        /// </summary>
        public Figure2D RectangleList(ArrayList points, double distance)
        {
            Point3D[] points3D = new Point3D[4 * points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                Point3D point = (Point3D)points[i];
                points3D[4 * i] = new Point3D();
                points3D[4 * i].SetPosition(point.X - distance, point.Y - distance, point.Z);
                points3D[4 * i+ 1] = new Point3D();
                points3D[4 * i+ 1].SetPosition(point.X + distance, point.Y - distance, point.Z);
                points3D[4 * i+ 2] = new Point3D();
                points3D[4 * i+ 2].SetPosition(point.X + distance, point.Y + distance, point.Z);
                points3D[4 * i+ 3] = new Point3D();
                points3D[4 * i+ 3].SetPosition(point.X - distance, point.Y + distance, point.Z);
            }

            Figure2D figure = new Figure2D(points3D, ListStyle.Quads);
            figure.Color = m_currentColor;
            figure.LineWidth = m_currentLineWidth;
            figure.PointSize = m_currentPointSize;

            figure.Transform = m_transform;
            m_figures.Add(figure);

            return figure;
        }
        /// <summary>
        /// Approximates the circle with 32 vertices at z = 0, spaced 2π/32 apart and joined as a
        /// line loop. Vertex 8 is at angle π/2, which is (center.X, center.Y + radius).
        /// </summary>
        public Figure2D Circle(Point2D center, double radius, bool filled)
        {
            int num = 32;
            Point3D[] points = new Point3D[num];
            double angle = 0.0;
            for (int i = 0; i < num; i++)
            {
                angle = 2 * Math.PI * i / num;
                points[i] = new Point3D();
                points[i].SetPosition(center.X + radius *Math.Cos(angle), center.Y + radius * Math.Sin(angle), 0.0);
            }

            Figure2D figure = new Figure2D(points, ListStyle.LineLoop);
            figure.Color = m_currentColor;
            figure.LineWidth = m_currentLineWidth;
            figure.PointSize = m_currentPointSize;

            figure.Transform = m_transform;
            m_figures.Add(figure);

            return figure;
            
        }
        public Figure2D Points(params Point3D[] points)
        {
            Figure2D figure = new Figure2D(points, ListStyle.Points);
            figure.Color = m_currentColor;
            figure.LineWidth = m_currentLineWidth;
            figure.PointSize = m_currentPointSize;
            figure.Transform = m_transform;
            m_figures.Add(figure);

            return figure;
        }

        #endregion

        /// <summary>
        /// Searches in insertion order and returns the first figure whose Id matches, or null if
        /// none does.
        /// </summary>
        public Figure2D GetFigureById(Guid id)
        {
            foreach (Figure2D fig in m_figures)
            {
                if (fig.Id == id)
                    return fig;
            }

            return null;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside the list.
        /// </summary>
        public Figure2D GetFigureByIndex(int index)
        {
            return (Figure2D)m_figures[index];
        }

        #region IIdentifiable Members

        public Guid Id
        {
            get
            {
                // The id is fetched from AutoNumber on the first read and cached. The setter
                // discards any value.
                if (m_id == Guid.Empty)
                {
                    m_id = AutoNumber.NextId();
                }
                return m_id;
            }
            set
            {
            }
        }

        public string Caption
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string Description
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
     
        #endregion
    }
}

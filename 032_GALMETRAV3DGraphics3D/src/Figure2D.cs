/*
 * Keeps its own copy of a point list and draws it with OpenGL immediate mode, mapping each Point3D
 * to 2D through the assigned Transform32 before emitting it as a 2D vertex. Draw sets colour, line
 * width and point size, picks the primitive from the ListStyle, then wraps the vertices in Begin
 * and End. GetMinMax uses the same transform to widen a caller's bounding box. Transform must be
 * assigned before Draw or GetMinMax, since both call it for every point.
 */
using System;
using System.Drawing;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone;
using OpenGL;
using System.Data;

namespace GALMETRA.V3D.Graphics3D
{
	public class Figure2D : IPoints, IIdentifiable
	{
		// Fields
		protected Point3D[]    points;
		protected ListStyle    style;
		protected float        m_PointSize;
		protected float        m_LineWidth;
		protected ColorGL      m_Color;
		private DataRow attrs;
		private Guid m_id = Guid.Empty;
		private Transform32 m_transform;

		// Methods
		public Figure2D(Point3D[] pts, ListStyle style)
		{
			this.style = style;
			// A new array of new Point3D instances is built, so the figure does not share the
			// caller's array.
			points = new Point3D[pts.Length];
			for (int i = 0; i < pts.Length; i++)
			{
				points[i] = new Point3D(pts[i]);
			}
		}

		public Figure2D() { }

		public Transform32 Transform { get { return m_transform; } set { m_transform = value; } }

		public virtual void Draw()
		{
			gl.Color4dv(m_Color.Colors);
			gl.LineWidth(m_LineWidth);
			gl.PointSize(m_PointSize);
			// If style matches none of the cases, stl stays 0 and that value goes to gl.Begin.
			int stl = 0;
			switch (style)
			{
				case ListStyle.Points:         stl = (int)glBeginMode.GL_POINTS; break;
				case ListStyle.Lines:          stl = (int)glBeginMode.GL_LINES; break;
				case ListStyle.LineStrip:      stl = (int)glBeginMode.GL_LINE_STRIP; break;
				case ListStyle.LineLoop:       stl = (int)glBeginMode.GL_LINE_LOOP; break;
				case ListStyle.Trianlgles:     stl = (int)glBeginMode.GL_TRIANGLES; break;
				case ListStyle.TriangleStrip:  stl = (int)glBeginMode.GL_TRIANGLE_STRIP; break;
				case ListStyle.TriangleFan:    stl = (int)glBeginMode.GL_TRIANGLE_FAN; break;
				case ListStyle.Quads:          stl = (int)glBeginMode.GL_QUADS; break;
			}

			gl.Begin(stl);

			for (int i = 0; i < points.Length; i++)
			{
				Point3D p1 = points[i];
				// The transform runs on every draw, so changing Transform moves the figure without
				// touching the stored points.
				Point2D p=Transform.Transform(p1); 
				gl.Vertex2d(p.X, p.Y);
			}
			gl.End();
		}

		/// <summary>
		/// The bounds are only widened and never reset, so the caller seeds them and can gather
		/// several figures into one box; for example, pmin (0,0) and pmax (1,1) with a point mapped
		/// to (3,-2) become pmin (0,-2) and pmax (3,1).
		/// </summary>
		public void GetMinMax(ref Point2D pmin, ref Point2D pmax)
		{
			foreach (Point3D p1 in points)
			{
				Point2D p = Transform.Transform(p1);
				if (p.X > pmax.X) pmax.X = p.X;
				if (p.Y > pmax.Y) pmax.Y = p.Y;
				if (p.X < pmin.X) pmin.X = p.X;
				if (p.Y < pmin.Y) pmin.Y = p.Y;
			}
			double dx = pmax.X - pmin.X;
			double dy = pmax.Y - pmin.Y;
		}

		// Properties
		public float LineWidth
		{
			get { return m_LineWidth; }
			set { m_LineWidth = value; }
		}

		public float PointSize
		{
			get { return m_PointSize; }
			set { m_PointSize = value; }
		}

		public ColorGL Color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public System.Data.DataRow Attributes
		{
			get { return attrs; }
		}

		public int Count
		{
			get { return points.Length; }
		}

		public IPoint GetPoint(int index)
		{
			return points[index];
		}

		public Guid Id
		{
			get
			{
				// The id is drawn from AutoNumber.NextId on the first read and cached, so later
				// reads return the same value.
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

	}
}

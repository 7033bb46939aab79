/*
 * Keeps a selection of figures and draws a wireframe box around each one. Attach adds a figure
 * once, asks it for its min and max corners through GetMinMax, and stores those two corners as a
 * pair in points, so figure i owns entries 2i and 2i+1. Remove and Clear must keep that pairing in
 * step with figures. Each added, removed or cleared figure also gets a Touch call with
 * PickupMode.Clear at the origin. Draw reads the stored pairs and does not query the figures
 * again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OpenGL;
using GALMETRA.V3D.Graphics3D;

namespace GALMETRA.V3D.Graphics3D
{
	public class HandleCube : Generic3D
	{
		/// <summary>
		/// Start with min at MaxValue and max at MinValue, the same empty state that Clear
		/// restores.
		/// </summary>
		Point3D p1 = new Point3D(double.MaxValue, double.MaxValue, double.MaxValue);
		Point3D p2 = new Point3D(double.MinValue, double.MinValue, double.MinValue);

		Generic3D figure = null;
		List<Generic3D> figures = new List<Generic3D>();
		List<Point3D> points = new List<Point3D>();

		/// <summary>
		/// Sets figure even when the figure is already in the list, so Draw can run again after
		/// such a call. Passing null clears the whole selection.
		/// </summary>
		public void Attach(Generic3D afigure)
		{
			figure = afigure;

			if (figure == null)
				Clear();

			// A figure that is already selected is skipped, so no second corner pair is stored for
			// it.
			if (figure != null && !figures.Contains(figure))
			{
				figures.Add(figure);

				double dist;
				// These start at the opposite extremes, the same way the fields are initialised,
				// before GetMinMax fills them with this figure's own corners.
				Point3D _p1 = new Point3D(double.MaxValue, double.MaxValue, double.MaxValue);
				Point3D _p2 = new Point3D(double.MinValue, double.MinValue, double.MinValue);

				figure.GetMinMax(ref _p1, ref _p2);

				points.Add(_p1);
				points.Add(_p2);

				// The fields p1 and p2 get the same corners as the per-figure pair.
				figure.GetMinMax(ref p1, ref p2);

				//Touch new figure
				figure.Touch(0.0, 0.0, 0.0, out dist, SelectManipulator.PickupMode.Clear);
			}
		}

		public void Clear()
		{
			//clear selection
			foreach (Generic3D f in figures)
			{
				double dist;

				//Touch clear
				f.Touch(0.0, 0.0, 0.0, out dist, SelectManipulator.PickupMode.Clear);
			}
			// figures and points are emptied together, and the shared corners go back to their
			// initial extremes.
			figures.Clear();
			points.Clear();
			p1.X = double.MaxValue;
			p1.Y = double.MaxValue;
			p1.Z = double.MaxValue;

			p2.X = double.MinValue;
			p2.Y = double.MinValue;
			p2.Z = double.MinValue;
		}

		public bool Contains(Generic3D figure)
		{
			return figures.Contains(figure);
		}

		/// <summary>
		/// Returns false and changes nothing when the figure is not selected.
		/// </summary>
		public bool Remove(Generic3D figure)
		{
			int i = figures.IndexOf(figure);
			if (i >= 0)
			{
				figures.RemoveAt(i);
				// The same index is removed twice because the max corner moves down after the
				// first removal. For example, with i = 1, points[2] is removed, then the former
				// points[3] is now at 2 and is removed too.
				points.RemoveAt(2 * i);
				points.RemoveAt(2 * i);

				double dist;

				figure.Touch(0.0, 0.0, 0.0, out dist, SelectManipulator.PickupMode.Clear);
			}

			return i >= 0;
		}

		public List<Generic3D> GetSelected()
		{
			// Returns the internal list rather than a copy, so changes made through it are not
			// mirrored in points.
			return figures;
		}

		public Generic3D GetFigure(int index) 
		{
			return figures[index];
		}

		public int GetCount()
		{
			return figures.Count;
		}

		public override void Draw()
		{
			if (figures.Count == 0)
				return;

			if (figure == null)
				return;

			// Lighting is turned off so the flat colour is used as is. It is turned back on, and
			// the line width set back to 1, after the loop.
			gl.Disable(OpenGL.gl.LIGHTING);
			gl.Color3d(0.8, 0.7, 0.2);
			gl.LineWidth(2f);
			
			gl.Begin(OpenGL.gl.LINES);

			// Each figure gives 24 vertices, which make the box's 12 edges: three from the min
			// corner, three from the max corner, and six joining the other corners. Every
			// coordinate is offset by WorldMinPoint.
			for (int k = 0; k < figures.Count; k++) 
			{
				Point3D _p1 = points[2 * k];
				Point3D _p2 = points[2 * k + 1];

				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);

				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);

				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);
				
				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);
				
				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);

				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);

				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);

				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);

				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);

				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p1.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);

				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p1.Z - WorldMinPoint.Z);

				gl.Vertex3d(_p2.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);
				gl.Vertex3d(_p1.X - WorldMinPoint.X, _p2.Y - WorldMinPoint.Y, _p2.Z - WorldMinPoint.Z);
			}
			gl.End();
			gl.LineWidth(1f);
			gl.Enable(OpenGL.gl.LIGHTING);
		}
	}
}

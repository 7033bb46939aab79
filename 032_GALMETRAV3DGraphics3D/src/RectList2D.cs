/*
 * Draws a square marker centred on each of a fixed set of points, after mapping each point to 2D
 * through Transform.
 */
using System.Collections;
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
	class RectList2D : Figure2D
	{
        private double m_rectSize = 0.0;
        public double RectSize
        {
            get
            {
                return m_rectSize;
            }
            set
            {
                m_rectSize = value;
            }
        }
		public RectList2D(System.Collections.ArrayList pts)
		{
			// Points are copied into new Point3D objects, so later changes to the passed list do
			// not move the markers.
			points=new Point3D[pts.Count];
			for(int i=0;i<pts.Count;i++)
			{
				Point3D p=(Point3D)pts[i];
                points[i] = new Point3D();
                points[i].SetPosition(p.X, p.Y, p.Z);
                      
			}
			this.style=ListStyle.Quads;
		}

		public override void Draw()
		{
			gl.Begin(gl.QUADS);
            for (int i = 0; i < points.Length; i++)
            {
                Point3D ptBase = points[i];
                Point2D p = Transform.Transform(ptBase);

                // m_rectSize is half the side length. Example: size 2 at (10, 5) gives corners
                // from (8, 3) to (12, 7); the default of 0 gives zero-area quads.
                gl.Vertex2d(p.X - m_rectSize, p.Y - m_rectSize);
                gl.Vertex2d(p.X - m_rectSize, p.Y + m_rectSize);
                gl.Vertex2d(p.X + m_rectSize, p.Y + m_rectSize);
                gl.Vertex2d(p.X + m_rectSize, p.Y - m_rectSize);
            }
            gl.End();
		}

	}
}

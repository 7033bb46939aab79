/*
 * Holds an editable list of Point3D positions and draws them with OpenGL, either as fixed-size
 * points or as small GLU spheres. Picking and editing work in window coordinates. Touch projects
 * each point with the current modelview matrix, projection matrix and viewport, and records a hit
 * as the active index. Drag or Drop then moves that point by unprojecting the mouse at the point's
 * own depth, changing either X and Y or only Z, as set by editMode. Draw highlights the active
 * point, and Drop ends the edit by clearing the index.
 */
namespace GALMETRA.V3D.Graphics3D
{
	using System;
	using System.Collections ;
	using V3D.Graphics3D ;
	
	/// <summary>
	/// Polylines displayed as lines or spheres along its point
	/// </summary>
	public class PolyLine : Generic3D
	{
		/// <summary>
		/// GLU quadric created once in the constructor and reused for every sphere that Draw
		/// renders.
		/// </summary>
		private IntPtr quad ;
		private ArrayList points = new ArrayList() ;
		private PointStyle style = PointStyle.simple ;
		private float  size  = 0.2f ;
		/// <summary>
		/// Compared with a squared pixel distance, so 20 accepts clicks within about 4.47 pixels of
		/// a projected point.
		/// </summary>
		private float  sensitivity  = 20 ;
		/// <summary>
		/// Index into points of the point being edited. The value -1 means none, which makes DragXY
		/// and DragZ return false and makes Draw skip the highlight.
		/// </summary>
		private int   active = -1 ;
        public int editMode = 0;            //0..no editable, 1..in XY plane, 2..in Z


		public PolyLine()
		{
			quad = OpenGL.glu.NewQuadric() ;
		}


		/// <summary>
		/// There is no early exit: every point is tested and the last one in range becomes active,
		/// so where points overlap the later one wins. A miss leaves the previous active index
		/// untouched. Example: a point projected to (100, 50) and a click at (103, 52) give 9 + 4 =
		/// 13, which is below 20, so the point is hit.
		/// </summary>
		public bool Touch(int x, int y)
		{
			bool handled = false ;

			for(int i = 0 ; i < points.Count ; i++)
			{
				Point3D p = (Point3D)points[i];
			
				double[] modelMatrix = new double[16];
				double[] projectMatrix = new double[16];
				int[] viewport = new int[4];

				OpenGL.gl.GetDoublev(OpenGL.gl.MODELVIEW_MATRIX, modelMatrix);
				OpenGL.gl.GetDoublev(OpenGL.gl.PROJECTION_MATRIX, projectMatrix);
				OpenGL.gl.GetIntegerv(OpenGL.gl.VIEWPORT, viewport);

				double posx = 0;
				double posy = 0;
				double posz = 0;

				 OpenGL.glu.Project(p.X, p.Y, p.Z, 
					modelMatrix, projectMatrix, viewport, 
					out posx, out posy, out posz);
				
				// glu.Project returns y measured from the bottom of the viewport, while the mouse
				// y counts from the top, so y is flipped using the viewport height.
				posy = viewport[3] - posy;

				if ((posx - x) * (posx - x) + (posy - y) * (posy - y) < sensitivity)
				{
					handled = true ;
					active  = i ;
				}
			}
			
			return handled ;
		}


		/// <summary>
		/// editMode values other than 1 and 2 leave the point where it is and return false.
		/// </summary>
		public bool Drag(int x, int y)
		{
			bool handled = false ;

            switch (editMode)
            {
                case 0: 
                    handled = false;
                    break;
                case 1:
                    handled = DragXY(x, y);
                    break;
                case 2:
                    handled = DragZ(x, y);
                    break;
            }

			return handled ;
		}

        public bool DragZ(int x, int y)
        {
            if (active < 0) return false;
            Point3D p = (Point3D)points[active];

            double[] modelMatrix = new double[16];
            double[] projectMatrix = new double[16];
            int[] viewport = new int[4];

            OpenGL.gl.GetDoublev(OpenGL.gl.MODELVIEW_MATRIX, modelMatrix);
            OpenGL.gl.GetDoublev(OpenGL.gl.PROJECTION_MATRIX, projectMatrix);
            OpenGL.gl.GetIntegerv(OpenGL.gl.VIEWPORT, viewport);

            double posx = 0;
            double posy = 0;
            double posz = 0;

            OpenGL.glu.Project(p.X, p.Y, p.Z,
               modelMatrix, projectMatrix, viewport,
               out posx, out posy, out posz);


            double ox = 0;
            double oy = 0;
            double oz = 0;

            // Unprojecting at posz, the active point's own window depth, keeps the result on the
            // plane through the point parallel to the screen. Only Z is then copied.
            OpenGL.glu.UnProject(x, viewport[3] - y, posz,
               modelMatrix, projectMatrix, viewport,
               out ox, out oy, out oz);



            //move in Z
            p.Z = oz;

            return true;
        }

        public bool DragXY(int x, int y)
		{	
            if(active < 0) return false ;
		
			Point3D p = (Point3D)points[active];
			
			double[] modelMatrix   = new double[16];
			double[] projectMatrix = new double[16];
			int[]    viewport      = new int[4];

			OpenGL.gl.GetDoublev(OpenGL.gl.MODELVIEW_MATRIX,  modelMatrix);
			OpenGL.gl.GetDoublev(OpenGL.gl.PROJECTION_MATRIX, projectMatrix);
			OpenGL.gl.GetIntegerv(OpenGL.gl.VIEWPORT, viewport);

			double posx = 0;
			double posy = 0;
			double posz = 0;

			OpenGL.glu.Project(p.X, p.Y, p.Z, 
				modelMatrix, projectMatrix, viewport, 
				out posx, out posy, out posz);
		

			double ox = 0 ;
			double oy = 0 ;
			double oz = 0 ;
			
			// Uses the same depth as DragZ, but only X and Y are taken, so the point slides
			// without changing Z.
			OpenGL.glu.UnProject(x, viewport[3] - y, posz, 
				modelMatrix, projectMatrix, viewport, 
				out ox, out oy, out oz);



			//move in x-y
			p.X =  ox;
			p.Y =  oy;

            return true;
		}

		public bool Drop(int x, int y)
		{
			// The final mouse position is applied before the point is released.
			bool handled = Drag(x,y) ;

			active  = -1 ;

			return handled ;
		}


		public override void Draw()
		{
			OpenGL.gl.Color4d(Color.X, Color.Y, Color.Z, 1);


			// For the simple style, all vertices go into a single POINTS batch that opens here and
			// closes after the loop.
			if(style == PointStyle.simple)
			{
				OpenGL.gl.PointSize(size) ;
				OpenGL.gl.Begin(OpenGL.gl.POINTS);
			}
			foreach(Point3D e in points)
			{				
				if( style == PointStyle.simple)
					OpenGL.gl.Vertex3d(e.X, e.Y, e.Z);
				
				if(style == PointStyle.sphere)
				{
					OpenGL.gl.PushMatrix();
					OpenGL.gl.Translated(e.X, e.Y, e.Z);
					OpenGL.glu.Sphere(quad, size, 10 , 10);
					OpenGL.gl.PopMatrix();
				}
			}
			if( style == PointStyle.simple)
				OpenGL.gl.End();
		
		
			// The active point is redrawn in white after the batch, so it shows over its normal
			// color.
			if(active >= 0 && style == PointStyle.simple)
			{
				Point3D p = (Point3D)points[active];
				
				OpenGL.gl.Color4d(1, 1, 1, 1);
				OpenGL.gl.Begin(OpenGL.gl.POINTS);
				OpenGL.gl.Vertex3d(p.X, p.Y, p.Z);
				OpenGL.gl.End();
			}
		
			//hightlight active point
			if(active >= 0 && style == PointStyle.sphere)
			{
				Point3D p = (Point3D)points[active];
				
				OpenGL.gl.Color4d(1, 1, 0.7, 1);
				OpenGL.gl.PushMatrix();
				OpenGL.gl.Translated(p.X, p.Y, p.Z);
				// Enlarging by 10 percent makes the highlight sphere enclose the normal sphere
				// drawn at the same position.
				OpenGL.glu.Sphere(quad,  size * 1.1, 10 , 10);
				OpenGL.gl.PopMatrix();
			}
		}

		public void Clear()
		{
			points.Clear() ;
		}

        public void AddPoint(double x, double y, double z)
        {
            Point3D p = new Point3D();
            p.SetPosition(x, y, z);
            points.Add(p);
        }

		public PointStyle Style
		{
			set{style = value;}
			get{return style;}
		}

		public float Size
		{
			set{size = value;}
			get{return size;}
		}

		/// <summary>
		/// Returns the live list, not a copy. Anything added through it must be a Point3D, or the
		/// casts in Touch, Drag and Draw fail.
		/// </summary>
		public ArrayList Points
		{
			get{return points;}
		}
	}
}

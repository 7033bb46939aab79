/*
 * Wireframe sphere feature defined by two control points: the first is the centre, and the
 * distance to the second is the radius. Dragging or dropping a control point recomputes centre and
 * radius. Draw renders the sphere and then the control polyline.
 */
using System;
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
	/// Sphere feature
    /// </summary>
    public class Sphere : Generic3D
    {

        double radius;
        Point3D position;
        public PolyLine points;

        /// <summary>
        /// A quadric is created on the first Draw and reused; it is never released here.
        /// </summary>
        IntPtr quad;

        public Sphere()
        {
            radius = 1.0;
            points = new PolyLine();
            quad = new IntPtr();
            position = new Point3D();
            radius = 1.0;
            // The default control points are one unit apart along Z, matching the initial radius
            // of 1.0.
            points.AddPoint(0, 0, 0);
            points.AddPoint(0, 0, 1);
        }



        public override void Draw()
        {
            if (quad == IntPtr.Zero)
                quad = glu.NewQuadric();
            // Line mode makes the sphere wireframe; fill mode is restored before the polyline is
            // drawn.
            gl.PolygonMode(gl.FRONT_AND_BACK, gl.LINE);

            gl.PushMatrix();
                // The translation sits inside PushMatrix/PopMatrix so it affects only the sphere.
                gl.Translated(position.X, position.Y, position.Z);
                gl.Color3d(Color.X, Color.Y, Color.Z);

            // Tessellated with 20 slices and 20 stacks.
            glu.Sphere(quad, radius, 20, 20);
            gl.PopMatrix();
            gl.PolygonMode(gl.FRONT_AND_BACK, gl.FILL);
            points.Draw();
        }

        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        public Point3D Position
        {
            get { return position; }
            set { position = value; }
        }
        public void Recalc()
        {
            Point3D v1 = (Point3D)points.Points[0];
            Point3D v2 = (Point3D)points.Points[1];
            // Position is updated in place, so any holder of the Position object sees the new
            // centre.
            position.SetPosition(v1.X, v1.Y, v1.Z);

            radius = Utilities.Distance(v1, v2);
        }
        public bool Drag(int x,int y)
        {
            // Centre and radius are recomputed only when the polyline reports that the point was
            // handled.
            bool res=points.Drag(x,y);
            if( res)
                Recalc();
            return res;
        }

        public bool Drop(int x,int y)
        {
            bool res=points.Drop(x,y);
            if( res)
                Recalc();
            return res;

        }
        public bool Touch(int x,int y)
        {
            return points.Touch(x,y);
        }
    }
}

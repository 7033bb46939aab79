/*
 * Draws a small axis gizmo of three tapered cones and a sphere near the lower-right corner of the
 * viewport, sized from a fixed fraction of the viewport width. Draw reads the current matrices and
 * viewport, then places and scales a local frame. It hands off to Draw2, which emits the geometry
 * through the quadric kept in the quad field. InternalDraw separately builds a two-coloured flat
 * arrow slab from immediate-mode quads and triangles. Each push of matrix or attribute state is
 * matched by a pop in reverse order, so callers get their state back.
 */
using OpenGL;
using System;

namespace GALMETRA.V3D.Graphics3D
{
    class Arrow : Generic3D
    {
        /// <summary>
        /// Quadric handle; zero means it has not been created yet.
        /// </summary>
        IntPtr quad = IntPtr.Zero;

        #region My Vars and Consts

        public Arrow() { }
        #endregion

        public override void Draw()
        {
            gl.PushMatrix();
            gl.LoadIdentity();
            // Saving all attribute groups means the lighting switched on here and the colours set
            // in Draw2 are undone by the matching PopAttrib.
            gl.PushAttrib(AttributesMask.AllAttribBits);
            gl.Enable(GL.GL_LIGHTING);
            double[] view = new double[16], proj = new double[16];
            int[] viewport = new int[4];
            gl.GetDoublev(GL.GL_MODELVIEW_MATRIX, view);
            gl.GetDoublev(GL.GL_PROJECTION_MATRIX, proj);
            gl.GetIntegerv(GL.GL_VIEWPORT, viewport);
            // OpenGL stores matrices column-major, so indices 0-2, 4-6 and 8-10 are the three
            // basis columns of the upper-left 3x3. Their lengths d, e1 and f1 are the per-axis
            // scales of the fetched modelview.
            double d = Math.Sqrt(view[0] * view[0] + view[1] * view[1] + view[2] * view[2]);
            double e1 = Math.Sqrt(view[4] * view[4] + view[5] * view[5] + view[6] * view[6]);

            double f1 = Math.Sqrt(view[8] * view[8] + view[9] * view[9] + view[10] * view[10]);

            gl.PushMatrix();
            double x, y, z;
            // Two window points 5% of the viewport width apart, at the same height and depth, are
            // mapped back to object space. For an 800-pixel-wide viewport they sit at x=720 and
            // x=760, 40 pixels apart, and l becomes the object-space length of that span.
            glu.UnProject(0.9 * viewport[2], 0.1 * viewport[3], 0.1, view, proj, viewport, out x, out y, out z);

            double x2, y2, z2;
            glu.UnProject(0.95 * viewport[2], 0.1 * viewport[3], 0.1, view, proj, viewport, out x2, out y2, out z2);

            double l = Math.Sqrt((x - x2) * (x - x2) + (y - y2) * (y - y2) + (z - z2) * (z - z2));
            gl.Translated(x, y, z);
            // Dividing by each axis scale cancels the modelview's stretching, so non-uniform
            // scaling does not distort the gizmo.
            gl.Scaled(1.0 / d, 1.0 / e1, 1.0 / f1);
            // s is the length of the unit diagonal after the inverse scale, and scaling by l/s
            // makes that diagonal span l. With d=e1=f1=1, s=√3, so each axis is scaled by about
            // l/1.73.
            double s = Math.Sqrt(1.0 / (d * d) + 1.0 / (e1 * e1) + 1.0 / (f1 * f1));
            gl.Scaled(l / s, l / s, l / s);

            gl.Rotated(90.0, 0, 0, 1);
            Draw2();

            gl.PopMatrix();
            gl.PopAttrib();
            gl.PopMatrix();
        }

        private void InternalDraw()
        {
            // RGBA arrays: m_Color2 is red, m_Color3 is green and m_Color4 is a dark grey used for
            // specular.
            Single[] m_Color2 = new Single[4]; m_Color2[0] = 0.9f; m_Color2[1] = 0.1f; m_Color2[2] = 0.1f; m_Color2[3] = 1.0f;
            Single[] m_Color3 = new Single[4]; m_Color3[0] = 0.1f; m_Color3[1] = 0.9f; m_Color3[2] = 0.1f; m_Color3[3] = 1.0f;
            Single[] m_Color4 = new Single[4]; m_Color4[0] = 0.1f; m_Color4[1] = 0.1f; m_Color4[2] = 0.1f; m_Color4[3] = 1.0f;
            // Top face at z=0.1 is a shaft rectangle from x=-0.5 to 0 and y=-0.2 to 0.2, plus a
            // head triangle whose base runs from y=-0.4 to 0.4 at x=0 and whose tip is at x=0.25.
            gl.Normal3d(0.0, 0.0, 1.0);
            gl.Enable(GL.GL_COLOR_MATERIAL);
            gl.Materialfv(0x0408, 0x1602, m_Color3);
            gl.Materialfv(0x0408, GL.GL_SPECULAR, m_Color4);
            gl.Color3fv(m_Color3);
            gl.Begin(BeginMode.Quads);
            gl.Vertex3d(-0.50, -0.20, 0.1);
            gl.Vertex3d(-0.00, -0.20, 0.1);
            gl.Vertex3d(-0.00, 0.20, 0.1);
            gl.Vertex3d(-0.50, 0.20, 0.1);
            gl.End();
            gl.Begin(BeginMode.Triangles);
            gl.Vertex3d(-0.0, -0.4, 0.1);
            gl.Vertex3d(0.25, 0.0, 0.1);
            gl.Vertex3d(-0.0, 0.4, 0.1);
            gl.End();
            // Side walls between z=0 and z=0.1, each with its normal set just before it, trace the
            // outline in this order: shaft edge, shoulder, slanted head edge, back end, then the
            // mirrored upper side.
            gl.Begin(BeginMode.Quads);
            gl.Normal3d(0.0, -1.0, 0.0); gl.Vertex3d(-0.50, -0.20, 0.1);
            gl.Vertex3d(-0.00, -0.20, 0.1);
            gl.Vertex3d(-0.00, -0.20, 0.0);
            gl.Vertex3d(-0.50, -0.20, 0.0);
            gl.Normal3d(-1.0, 0.0, 0.0);
            gl.Vertex3d(-0.0, -0.20, 0.1);
            gl.Vertex3d(-0.0, -0.20, 0.0);
            gl.Vertex3d(-0.00, -0.4, 0.0);
            gl.Vertex3d(-0.00, -0.4, 0.1);
            gl.Normal3d(0.5, -0.50, 0.0);
            gl.Vertex3d(-0.00, -0.4, 0.1);
            gl.Vertex3d(-0.00, -0.4, 0.0);
            gl.Vertex3d(0.25, 0.0, 0.0);
            gl.Vertex3d(0.25, 0.0, 0.1);
            gl.Normal3d(-1.0, 0.0, 0.0);
            gl.Vertex3d(-0.50, -0.20, -0.00);
            gl.Vertex3d(-0.50, 0.20, -0.00);
            gl.Vertex3d(-0.50, 0.20, 0.1);
            gl.Vertex3d(-0.50, -0.20, 0.1);
            gl.Normal3d(0.0, 1.0, 0.0);
            gl.Vertex3d(-0.50, 0.20, 0.1);
            gl.Vertex3d(-0.00, 0.20, 0.1);
            gl.Vertex3d(-0.00, 0.20, 0.0);
            gl.Vertex3d(-0.50, 0.20, 0.0);
            gl.Normal3d(-1.0, 0.0, 0.0);
            gl.Vertex3d(-0.0, 0.20, 0.1);
            gl.Vertex3d(-0.0, 0.20, 0.0);
            gl.Vertex3d(-0.00, 0.4, 0.0);
            gl.Vertex3d(-0.00, 0.4, 0.1);
            gl.Normal3d(0.5, 0.50, 0.0);
            gl.Vertex3d(-0.00, 0.4, 0.1);
            gl.Vertex3d(-0.00, 0.4, 0.0);
            gl.Vertex3d(0.25, 0.0, 0.0);
            gl.Vertex3d(0.25, 0.0, 0.1);
            gl.End();

            // The lower half repeats the same outline between z=-0.1 and z=0 in red, with the face
            // normal pointing down the z axis.
            gl.Normal3d(0.0, 0.0, -1.0);
            gl.Materialfv(0x0408, 0x1602, m_Color2);
            gl.Materialfv(0x0408, GL.GL_SPECULAR, m_Color4);
            gl.Color3fv(m_Color2);
            gl.Begin(BeginMode.Quads);
            gl.Vertex3d(-0.50, -0.20, -0.10);
            gl.Vertex3d(-0.00, -0.20, -0.10);
            gl.Vertex3d(-0.00, 0.20, -0.10);
            gl.Vertex3d(-0.50, 0.20, -0.10);
            gl.End();
            gl.Begin(BeginMode.Triangles);
            gl.Vertex3d(-0.0, -0.4, -0.10);
            gl.Vertex3d(0.25, 0.0, -0.10);
            gl.Vertex3d(-0.0, 0.4, -0.10);
            gl.End();

            gl.Begin(BeginMode.Quads);
            gl.Normal3d(0.0, -1.0, 0.0); gl.Vertex3d(-0.50, -0.20, -0.10);
            gl.Vertex3d(-0.00, -0.20, -0.10);
            gl.Vertex3d(-0.00, -0.20, 0.0);
            gl.Vertex3d(-0.50, -0.20, -0.0);
            gl.Normal3d(-1.0, 0.0, 0.0);
            gl.Vertex3d(-0.0, -0.20, -0.10);
            gl.Vertex3d(-0.0, -0.20, 0.0);
            gl.Vertex3d(-0.00, -0.4, 0.0);
            gl.Vertex3d(-0.00, -0.4, -0.10);
            gl.Normal3d(0.5, -0.50, 0.0);
            gl.Vertex3d(-0.00, -0.4, -0.10);
            gl.Vertex3d(-0.00, -0.4, 0.0);
            gl.Vertex3d(0.25, 0.0, 0.0);
            gl.Vertex3d(0.25, 0.0, -0.10);
            gl.Normal3d(-1.0, -0.0, 0.0);
            gl.Vertex3d(-0.50, -0.20, -0.00);
            gl.Vertex3d(-0.50, 0.20, -0.00);
            gl.Vertex3d(-0.50, 0.20, -0.10);
            gl.Vertex3d(-0.50, -0.20, -0.10);
            gl.Normal3d(0.0, 1.0, 0.0);
            gl.Vertex3d(-0.50, 0.20, -0.10);
            gl.Vertex3d(-0.00, 0.20, -0.10);
            gl.Vertex3d(-0.00, 0.20, 0.0);
            gl.Vertex3d(-0.50, 0.20, -0.0);
            gl.Normal3d(-1.0, 0.0, 0.0);
            gl.Vertex3d(-0.0, 0.20, -0.10);
            gl.Vertex3d(-0.0, 0.20, 0.0);
            gl.Vertex3d(-0.00, 0.4, 0.0);
            gl.Vertex3d(-0.00, 0.4, -0.10);
            gl.Normal3d(0.5, 0.50, 0.0);
            gl.Vertex3d(-0.00, 0.4, -0.10);
            gl.Vertex3d(-0.00, 0.4, 0.0);
            gl.Vertex3d(0.25, 0.0, 0.0);
            gl.Vertex3d(0.25, 0.0, -0.10);
            gl.End();
        }

        private void Draw2()
        {

            gl.PushMatrix();
            gl.Color3d(1.0, 1.0, 1.0);
            // The quadric is created on the first call and reused by every later draw.
            if (quad == IntPtr.Zero) quad = glu.NewQuadric();
            // Base radius 0.2, top radius 0.02 and height 1 give a cone along local +z. This white
            // cone and the 0.2-radius sphere mark the origin and the z axis.
            glu.Cylinder(quad, 0.2, 0.02, 1.0, 20, 1);
            glu.Sphere(quad, 0.2, 20, 20);

            // A 90-degree turn about y maps local z onto x, so the green cone points along x.
            gl.Rotated(90, 0.0, 1.0, 0.0);
            gl.Color3d(0.0, 0.8, 0.0);
            glu.Cylinder(quad, 0.2, 0.02, 1.0, 20, 1);
            gl.PopMatrix();

            gl.PushMatrix();
            // A 90-degree turn about x maps local z onto -y, so the blue cone points along -y. The
            // pop just above means this turn does not stack on the green cone's rotation.
            gl.Rotated(90, 1, 0.0, 0.0);
            gl.Color3d(0.0, 0.0, 0.8);
            glu.Cylinder(quad, 0.2, 0.02, 1.0, 20, 1);
            gl.PopMatrix();
        }
    }
}

/*
 * Static helpers that emit OpenGL immediate-mode geometry: the open side wall of a cylinder along
 * z, a sphere made of quads, and a matrix multiply that turns the z axis toward a given vector.
 * Each draw helper opens and closes its own Begin/End block, so callers must not already be inside
 * one. Shapes are placed at the current modelview origin. Applying RotateToVector before
 * DrawCylinder points the cylinder's axis along that vector.
 */
using System;

using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    public class GlUtilities
    {
        /// <summary>
        /// Draws the side of an open cylinder, without caps, from z = 0 to z = length as numsegs
        /// quads. Each vertex gets an outward unit normal. Texture U runs 0 to 1 around the
        /// circumference, and V runs 0 to length/(2πr) times xunit. For example, radius 1, length
        /// 2π and xunit 1 give V up to 1.
        /// </summary>
        public static void DrawCylinder(double radius,
           double length, int numsegs = 20, bool genTextures = false, double xunit = 1)
        {
            double x = 0.0;
            double y = 0.0;
            double anglestep = 2.0 * Math.PI / numsegs;
            double texInc = 1.0 / numsegs;
            double scale = 2.0 * Math.PI * radius;
            double ylength = length / scale;

            gl.Begin(gl.GL_QUADS);

            for (int i = 0; i < numsegs; i++)
            {
                double angle1 = i * anglestep;
                double angle2 = i * anglestep + anglestep;


                gl.Normal3d(Math.Cos(angle1), Math.Sin(angle1), 0.0);
                x = (radius * Math.Cos(angle1));
                y = (radius * Math.Sin(angle1));


                if (genTextures)
                {
                    gl.TexCoord2d(i * texInc, 0);
                }

                gl.Vertex3d(x, y, 0.0);

                x = (radius * Math.Cos(angle2));
                y = (radius * Math.Sin(angle2));

                gl.Normal3d(Math.Cos(angle2), Math.Sin(angle2), 0.0);

                if (genTextures)
                {
                    gl.TexCoord2d((i + 1) * texInc, 0);
                }
                gl.Vertex3d(x, y, 0.0);

                x = (radius * Math.Cos(angle2));
                y = (radius * Math.Sin(angle2));

                gl.Normal3d(Math.Cos(angle2), Math.Sin(angle2), 0.0);

                if (genTextures)
                {

                    gl.TexCoord2d((i + 1) * texInc, ylength*xunit);
                }
                gl.Vertex3d(x, y, length);

                x = (radius * Math.Cos(angle1));
                y = (radius * Math.Sin(angle1));

                gl.Normal3d(Math.Cos(angle1), Math.Sin(angle1), 0.0);

                if (genTextures)
                {
                    gl.TexCoord2d(i * texInc, ylength*xunit);
                }
                
                gl.Vertex3d(x, y, length);
            }
            gl.End();
        }

        /// <summary>
        /// Uses the same quads and normals as the other overload, but texture coordinates are
        /// scaled by a fixed textureSize in world units instead of by the circumference. U spans
        /// circumference/textureSize, and V spans length/textureSize times exag; for example,
        /// length 10, textureSize 5 and exag 2 give V up to 4.
        /// </summary>
        public static void DrawCylinder(double radius,
           double length, int numsegs, bool genTextures, double exag, double textureSize)
        {
            double x = 0.0;
            double y = 0.0;
            double anglestep = 2.0 * Math.PI / numsegs;
            double texInc = 1.0 / numsegs;
            double scale = 2.0 * Math.PI * radius;
            double ylength = length / textureSize;
            // E.g. radius 1 and textureSize π give xlength 2, so U runs 0 to 2 around the
            // cylinder.
            double xlength = scale / textureSize;

            gl.Begin(gl.GL_QUADS);

            for (int i = 0; i < numsegs; i++)
            {
                double angle1 = i * anglestep;
                double angle2 = i * anglestep + anglestep;

                gl.Normal3d(Math.Cos(angle1), Math.Sin(angle1), 0.0);
                x = (radius * Math.Cos(angle1));
                y = (radius * Math.Sin(angle1));

                if(genTextures)
                    gl.TexCoord2d((i * texInc) * xlength, 0);

                gl.Vertex3d(x, y, 0.0);

                x = (radius * Math.Cos(angle2));
                y = (radius * Math.Sin(angle2));

                gl.Normal3d(Math.Cos(angle2), Math.Sin(angle2), 0.0);

                if(genTextures)
                    gl.TexCoord2d((i + 1) * texInc * xlength, 0);

                gl.Vertex3d(x, y, 0.0);

                x = (radius * Math.Cos(angle2));
                y = (radius * Math.Sin(angle2));

                gl.Normal3d(Math.Cos(angle2), Math.Sin(angle2), 0.0);

                if (genTextures)
                    gl.TexCoord2d((i + 1) * texInc * xlength, ylength * exag);

                gl.Vertex3d(x, y, length);

                x = (radius * Math.Cos(angle1));
                y = (radius * Math.Sin(angle1));

                gl.Normal3d(Math.Cos(angle1), Math.Sin(angle1), 0.0);

                if(genTextures)
                    gl.TexCoord2d((i * texInc) * xlength, ylength * exag);

                gl.Vertex3d(x, y, length);
            }
            gl.End();
        }

        /// <summary>
        /// Draws a full sphere at the origin as numsegs × num2 quads; the defaults give 400. The i
        /// loop walks longitude from 0 to 2π around z, and the j loop walks the polar angle from 0
        /// at +z to π at -z. Normals are the negated unit position, pointing toward the center,
        /// which affects lit shading. U follows longitude and V the polar angle, each from 0 to 1.
        /// At the poles two corners of each quad coincide.
        /// </summary>
        public static void DrawSphere(double radius, int numsegs = 20, int num2 = 20, bool genTextures = false)
        {

            double x = 0.0;
            double y = 0.0;
            double z = 0.0;
            double anglestep1 = 2.0 * Math.PI / numsegs;
            double anglestep2 = Math.PI / num2;

            double texinc1 = 1.0 / numsegs;
            double texinc2 = 1.0 / num2;

            gl.Begin(gl.GL_QUADS);

            for (int i = 0; i < numsegs; i++)
            {
                for (int j = 0; j < num2; j++)
                {

                    double angle1 = i * anglestep1;
                    double angle2 = (i * anglestep1) + anglestep1;

                    double angle3 = j * anglestep2;
                    double angle4 = (j * anglestep2) + anglestep2;


                    // Spherical coordinates: angle3 is the polar angle from +z and angle1 the
                    // azimuth, giving a unit vector that is later scaled by radius.
                    x = Math.Sin(angle3) * Math.Cos(angle1);
                    y = Math.Sin(angle3) * Math.Sin(angle1);
                    z = Math.Cos(angle3);


                    gl.Normal3d(-x, -y, -z);

                    if (genTextures)
                        gl.TexCoord2d(i * texinc1, j * texinc2);

                    gl.Vertex3d(radius * x, radius * y, radius * z);


                    x = Math.Sin(angle3) * Math.Cos(angle2);
                    y = Math.Sin(angle3) * Math.Sin(angle2);
                    z = Math.Cos(angle3);

                    gl.Normal3d(-x, -y, -z);

                    if (genTextures)
                        gl.TexCoord2d((i + 1) * texinc1, j * texinc2);

                    gl.Vertex3d(radius * x, radius * y, radius * z);

                    x = Math.Sin(angle4) * Math.Cos(angle2);
                    y = Math.Sin(angle4) * Math.Sin(angle2);
                    z = Math.Cos(angle4);

                    gl.Normal3d(-x, -y, -z);

                    if (genTextures)
                        gl.TexCoord2d((i + 1) * texinc1, (j + 1) * texinc2);

                    gl.Vertex3d(radius * x, radius * y, radius * z);

                    x = Math.Sin(angle4) * Math.Cos(angle1);
                    y = Math.Sin(angle4) * Math.Sin(angle1);
                    z = Math.Cos(angle4);


                    gl.Normal3d(-x, -y, -z);
                    if (genTextures)
                        gl.TexCoord2d(i * texinc1, (j + 1) * texinc2);

                    gl.Vertex3d(radius * x, radius * y, radius * z);
                }
            }
            gl.End();

        }


        /// <summary>
        /// Multiplies the current matrix so that local +z maps onto the direction (x, y, z), which
        /// is normalized first so its length does not matter. m1 is a rotation about x and m2 a
        /// rotation about y, both in OpenGL's column-major order, and d is the length of the
        /// vector's projection onto the y-z plane. For example, (0, 1, 0) gives d 1, m2 becomes the
        /// identity, and m1 turns +z onto +y.
        /// </summary>
        public static void RotateToVector(double x, double y, double z)
        {

            double a = Math.Sqrt(x * x + y * y + z * z);

            x = x / a;
            y = y / a;
            z = z / a;

            double d = Math.Sqrt(y * y + z * z);

            double[] m1 = new double[16];

            m1[0] = 1;
            m1[1] = 0;
            m1[2] = 0;
            m1[3] = 0;
            m1[4] = 0;
            m1[5] = z / d;
            m1[6] = -y / d;
            m1[7] = 0;
            m1[8] = 0;
            m1[9] = y / d;
            m1[10] = z / d;
            m1[11] = 0;
            m1[12] = 0;
            m1[13] = 0;
            m1[14] = 0;
            m1[15] = 1;

            double[] m2 = new double[16];

            m2[0] = d;
            m2[1] = 0;
            m2[2] = -x;
            m2[3] = 0;
            m2[4] = 0;
            m2[5] = 1;
            m2[6] = 0;
            m2[7] = 0;
            m2[8] = x;
            m2[9] = 0;
            m2[10] = d;
            m2[11] = 0;
            m2[12] = 0;
            m2[13] = 0;
            m2[14] = 0;
            m2[15] = 1;

            // m1 is applied to the current matrix first, so vertices pass through m2 before m1. m2
            // tilts +z to (x, 0, d), and m1 then swings that about the x axis to (x, y, z).
            gl.MultMatrixd(m1);
            gl.MultMatrixd(m2);
        }
    }
}

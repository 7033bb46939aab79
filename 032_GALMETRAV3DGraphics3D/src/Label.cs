/*
 * Holds a text string and a window position for it. The position comes from projecting a 3D point
 * through the current OpenGL matrices and viewport, and Draw then renders the text as display
 * lists at that raster position. UpdatePos must run while the target view's matrices are current,
 * and before Draw.
 */
using System;
using OpenGL;

using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    public class Label
    {
        private const int GL_MODELVIEW_MATRIX = 2982;
        private const int GL_PROJECTION_MATRIX = 2983;
        private const int GL_VIEWPORT = 2978;
        private const int GL_UNSIGNED_BYTE = 5121;

        protected int xPos;
        protected int yPos;
        protected string text;

        public Label(string text)
        {
            this.text = text;
        }

        public void UpdatePos(float x, float y, float z)
        {
            float winX, winY, winZ;
            Project(x, y, z, out winX, out winY, out winZ);

            // Fractions are truncated, so winX 120.8 becomes 120.
            xPos = (int)winX;
            yPos = (int)winY;
        }

        public static void Project(double x, double y, double z, out float winX, out float winY, out float winZ)
        {
            double[] modelview = new double[16];
            double[] projection = new double[16];
            int[] viewport = new int[4];

            OpenGL.gl.GetDoublev(GL_MODELVIEW_MATRIX, modelview);
            OpenGL.gl.GetDoublev(GL_PROJECTION_MATRIX, projection);
            OpenGL.gl.GetIntegerv(GL_VIEWPORT, viewport);
            double dwinX = 0.0d, dwinY = 0.0d, dwinZ = 0.0d;

            // gluProject returns 0 on failure. The message is printed and the outputs keep their
            // 0.0 start values.
            if (OpenGL.glu.Project(x, y, z, modelview, projection, viewport, out dwinX, out dwinY, out dwinZ) == 0)
                System.Console.WriteLine("gluProject failed.");

            winX = (float)dwinX;
            winY = (float)dwinY;
            winZ = (float)dwinZ;
        }

        public virtual void Draw(float layer)
        {
            Draw(0, 0);
        }

        public void Draw(int offsetX, int offsetY)
        {
            OpenGL.gl.RasterPos2f((float)(xPos + offsetX), (float)(yPos + offsetY));
            // CallLists adds this base to each byte of the text to pick the display list it runs.
            OpenGL.gl.ListBase(1000);
            OpenGL.gl.CallLists(text.Length, GL_UNSIGNED_BYTE, text);
        }

    }
}

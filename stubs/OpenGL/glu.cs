// Stands in for the OpenGL binding's glu (GLU) and wgl/Windows (WGL, GDI) classes. glu.Project,
// UnProject and Perspective do the real matrix math on the stand-in gl matrix stack; quadrics,
// contexts and device contexts do not exist here, so those calls return neutral handles.
using System;

namespace OpenGL
{
    public class glu
    {
        protected glu() { }

        public static void Perspective(double fovy, double aspect, double zNear, double zFar)
        {
            double f = 1.0 / Math.Tan(fovy * Math.PI / 360.0);
            var m = new double[16];
            m[0] = f / aspect; m[5] = f;
            m[10] = (zFar + zNear) / (zNear - zFar); m[11] = -1;
            m[14] = 2 * zFar * zNear / (zNear - zFar);
            gl.MultProjection(m);
        }

        public static int Project(double objX, double objY, double objZ, double[] model, double[] proj, int[] view,
            out double winX, out double winY, out double winZ)
        {
            winX = winY = winZ = 0;
            double[] v = Transform(gl.Multiply(proj, model), objX, objY, objZ);
            if (v[3] == 0) return 0;
            winX = view[0] + view[2] * (v[0] / v[3] + 1) / 2;
            winY = view[1] + view[3] * (v[1] / v[3] + 1) / 2;
            winZ = (v[2] / v[3] + 1) / 2;
            return 1;
        }

        public static int UnProject(double winX, double winY, double winZ, double[] model, double[] proj, int[] view,
            out double objX, out double objY, out double objZ)
        {
            objX = objY = objZ = 0;
            double[] inv = Invert(gl.Multiply(proj, model));
            if (inv == null || view[2] == 0 || view[3] == 0) return 0;
            double[] v = Transform(inv, 2 * (winX - view[0]) / view[2] - 1, 2 * (winY - view[1]) / view[3] - 1, 2 * winZ - 1);
            if (v[3] == 0) return 0;
            objX = v[0] / v[3]; objY = v[1] / v[3]; objZ = v[2] / v[3];
            return 1;
        }

        private static double[] Transform(double[] m, double x, double y, double z)
        {
            var r = new double[4];
            for (int i = 0; i < 4; i++) r[i] = m[i] * x + m[4 + i] * y + m[8 + i] * z + m[12 + i];
            return r;
        }

        /// <summary>Inverse of a column-major 4x4 matrix by Gauss-Jordan elimination; null when singular.</summary>
        private static double[] Invert(double[] m)
        {
            var a = new double[4, 8];
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++) a[r, c] = m[c * 4 + r];
                a[r, 4 + r] = 1;
            }
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
                if (Math.Abs(a[p, c]) < 1e-300) return null;
                for (int k = 0; k < 8; k++) { double t = a[c, k]; a[c, k] = a[p, k]; a[p, k] = t; }
                double d = a[c, c];
                for (int k = 0; k < 8; k++) a[c, k] /= d;
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r, c];
                    for (int k = 0; k < 8; k++) a[r, k] -= f * a[c, k];
                }
            }
            var inv = new double[16];
            for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) inv[c * 4 + r] = a[r, 4 + c];
            return inv;
        }

        /// <summary>
        /// GLU returns a usable quadric object and gives null only when memory runs out; here the
        /// handle is always zero, and Sphere and Cylinder draw nothing.
        /// </summary>
        public static IntPtr NewQuadric() { return IntPtr.Zero; }
        public static void DeleteQuadric(IntPtr quadric) { }
        public static void Sphere(IntPtr quadric, double radius, int slices, int stacks) { }
        public static void Cylinder(IntPtr quadric, double baseRadius, double topRadius, double height, int slices, int stacks) { }
    }

    public class wgl
    {
        protected wgl() { }
        /// <summary>
        /// The real wglMakeCurrent returns true on success; every context call here fails.
        /// </summary>
        public static bool MakeCurrent(int dc, int rc) { return false; }
        public static bool DeleteContext(int rc) { return false; }
    }

    public class Windows
    {
        protected Windows() { }
        /// <summary>
        /// The real CreateCompatibleDC returns a device context handle and gives 0 only on failure;
        /// here the GDI calls always report failure.
        /// </summary>
        public static int CreateCompatibleDC(int dc) { return 0; }
        public static bool DeleteDC(int dc) { return false; }
        public static IntPtr SelectObject(int dc, IntPtr obj) { return IntPtr.Zero; }
        public static bool DeleteObject(IntPtr obj) { return false; }
        public static bool SwapBuffers(int dc) { return false; }
        /// <summary>No GL context can be current here.</summary>
        public static bool VerifyCurrentContext() { return false; }
    }
}

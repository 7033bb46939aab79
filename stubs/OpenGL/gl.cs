// Stands in for the OpenGL 1.x binding's gl class (the GL 1.x entry points the 3D scene code calls).
// No GL context exists here: drawing, list, texture and state calls do nothing, but the matrix
// stack (MatrixMode, Load/Mult, Translate/Rotate/Scale, Push/Pop), the viewport, line width and
// point size are kept, so GetDoublev/GetIntegerv/GetFloatv and glu.Project/UnProject give real answers.
using System;
using System.Collections.Generic;

namespace OpenGL
{
    public class gl : GLConstants
    {
        protected gl() { }

        /// <summary>
        /// One static matrix pair, stack pair, viewport and list counter serve every caller, where
        /// GL keeps this state per rendering context.
        /// </summary>
        private static readonly Dictionary<int, double[]> s_matrices = new Dictionary<int, double[]>
        {
            { MODELVIEW, Identity() }, { PROJECTION, Identity() }
        };
        private static readonly Dictionary<int, Stack<double[]>> s_stacks = new Dictionary<int, Stack<double[]>>
        {
            { MODELVIEW, new Stack<double[]>() }, { PROJECTION, new Stack<double[]>() }
        };
        private static int s_mode = MODELVIEW;
        private static readonly int[] s_viewport = new int[4];
        private static double s_lineWidth = 1, s_pointSize = 1;
        private static uint s_nextList = 1;

        internal static double[] Identity()
        {
            return new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        }

        /// <summary>a*b for column-major 4x4 matrices.</summary>
        internal static double[] Multiply(double[] a, double[] b)
        {
            var r = new double[16];
            for (int c = 0; c < 4; c++)
                for (int row = 0; row < 4; row++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a[k * 4 + row] * b[c * 4 + k];
                    r[c * 4 + row] = s;
                }
            return r;
        }

        private static double[] Current
        {
            get { return s_matrices[s_mode]; }
            set { s_matrices[s_mode] = value; }
        }

        /// <summary>
        /// Every mode other than PROJECTION, GL_TEXTURE included, maps to MODELVIEW. Texture-matrix
        /// calls therefore change the modelview matrix here, unlike GL, which keeps a separate
        /// texture matrix.
        /// </summary>
        private static int Key(object mode)
        {
            int m = Convert.ToInt32(mode);
            return m == PROJECTION ? PROJECTION : MODELVIEW;
        }

        public static void MatrixMode(object mode) { s_mode = Key(mode); }
        public static void LoadIdentity() { Current = Identity(); }
        public static void LoadMatrixd(double[] m) { Current = (double[])m.Clone(); }
        public static void MultMatrixd(double[] m) { Current = Multiply(Current, m); }
        /// <summary>
        /// The stacks grow without limit here, while GL raises a stack overflow error once a stack
        /// reaches its maximum depth.
        /// </summary>
        public static void PushMatrix() { s_stacks[s_mode].Push((double[])Current.Clone()); }
        public static void PopMatrix() { if (s_stacks[s_mode].Count > 0) Current = s_stacks[s_mode].Pop(); }

        public static void Translated(double x, double y, double z)
        {
            var m = Identity(); m[12] = x; m[13] = y; m[14] = z;
            MultMatrixd(m);
        }

        public static void Scaled(double x, double y, double z)
        {
            var m = Identity(); m[0] = x; m[5] = y; m[10] = z;
            MultMatrixd(m);
        }

        public static void Rotated(double angle, double x, double y, double z)
        {
            double len = Math.Sqrt(x * x + y * y + z * z);
            if (len == 0) return;
            x /= len; y /= len; z /= len;
            double a = angle * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a), t = 1 - c;
            MultMatrixd(new double[]
            {
                x * x * t + c,     y * x * t + z * s, x * z * t - y * s, 0,
                x * y * t - z * s, y * y * t + c,     y * z * t + x * s, 0,
                x * z * t + y * s, y * z * t - x * s, z * z * t + c,     0,
                0, 0, 0, 1
            });
        }

        internal static void MultProjection(double[] m) { s_matrices[PROJECTION] = Multiply(s_matrices[PROJECTION], m); }

        public static void Viewport(int x, int y, int width, int height)
        {
            s_viewport[0] = x; s_viewport[1] = y; s_viewport[2] = width; s_viewport[3] = height;
        }

        public static void GetDoublev(object pname, double[] values)
        {
            int p = Convert.ToInt32(pname);
            double[] src = p == MODELVIEW_MATRIX ? s_matrices[MODELVIEW] : p == PROJECTION_MATRIX ? s_matrices[PROJECTION] : null;
            if (src != null) Array.Copy(src, values, Math.Min(16, values.Length));
            else if (p == VIEWPORT) for (int i = 0; i < 4 && i < values.Length; i++) values[i] = s_viewport[i];
        }

        public static void GetIntegerv(object pname, int[] values)
        {
            int p = Convert.ToInt32(pname);
            if (p == VIEWPORT) Array.Copy(s_viewport, values, Math.Min(4, values.Length));
            else if (values.Length > 0) values[0] = GetIntegerv(pname);
        }

        public static int GetIntegerv(object pname)
        {
            int p = Convert.ToInt32(pname);
            // MAX_TEXTURE_SIZE is always 2048 here, where GL reports the driver's limit. VIEWPORT
            // gives only its x value, and any other name gives 0.
            return p == MAX_TEXTURE_SIZE ? 2048 : p == VIEWPORT ? s_viewport[0] : 0;
        }

        public static void GetFloatv(object pname, float[] values)
        {
            int p = Convert.ToInt32(pname);
            if (values.Length == 0) return;
            if (p == LINE_WIDTH) values[0] = (float)s_lineWidth;
            else if (p == POINT_SIZE) values[0] = (float)s_pointSize;
            else { var d = new double[values.Length]; GetDoublev(pname, d); for (int i = 0; i < d.Length; i++) values[i] = (float)d[i]; }
        }

        public static void LineWidth(double width) { s_lineWidth = width; }
        public static void PointSize(double size) { s_pointSize = size; }

        public static uint GenLists(int range)
        {
            uint first = s_nextList;
            // GL returns 0 and makes no lists when range is 0 or negative; here such a range still
            // reserves one name and returns a nonzero first name.
            s_nextList += (uint)Math.Max(range, 1);
            return first;
        }

        // Drawing and state calls: no GL context here, so they do nothing.
        public static void NewList(uint list, object mode) { }
        public static void EndList() { }
        public static void CallList(uint list) { }
        public static void CallLists(int n, object type, object lists) { }
        public static void ListBase(uint b) { }
        public static void DeleteLists(uint list, int range) { }
        public static void Begin(object mode) { }
        public static void End() { }
        public static void Enable(object cap) { }
        public static void Disable(object cap) { }
        public static void EnableClientState(object array) { }
        public static void DisableClientState(object array) { }
        public static void PushAttrib(object mask) { }
        public static void PushAttrib() { }
        public static void PopAttrib() { }
        public static void Vertex2d(double x, double y) { }
        public static void Vertex3d(double x, double y, double z) { }
        public static void Vertex3dv(double[] v) { }
        public static void Normal3d(double x, double y, double z) { }
        public static void Normal3dv(double[] v) { }
        public static void Color3d(double r, double g, double b) { }
        public static void Color3dv(double[] v) { }
        public static void Color3fv(float[] v) { }
        public static void Color3i(int r, int g, int b) { }
        public static void Color4d(double r, double g, double b, double a) { }
        public static void Color4dv(double[] v) { }
        public static void TexCoord1d(double s) { }
        public static void TexCoord1f(float s) { }
        public static void TexCoord2d(double s, double t) { }
        public static void TexParameteri(object target, object pname, object param) { }
        public static void TexEnvi(object target, object pname, object param) { }
        public static void TexImage1D(params object[] args) { }
        public static void TexImage2D(params object[] args) { }
        public static void VertexPointer(params object[] args) { }
        public static void NormalPointer(params object[] args) { }
        public static void ColorPointer(params object[] args) { }
        public static void TexCoordPointer(params object[] args) { }
        public static void DrawArrays(object mode, int first, int count) { }
        public static void LineStipple(object factor, object pattern) { }
        public static void PolygonOffset(double factor, double units) { }
        public static void PolygonMode(object face, object mode) { }
        public static void CullFace(object mode) { }
        public static void FrontFace(object mode) { }
        public static void BlendFunc(object s, object d) { }
        public static void AlphaFunc(object func, double reference) { }
        public static void DepthMask(object flag) { }
        public static void RasterPos2f(double x, double y) { }
        public static void RasterPos3d(double x, double y, double z) { }
        public static void RasterPos3dv(double[] v) { }
        public static void PixelZoom(double x, double y) { }
        public static void DrawPixels(params object[] args) { }
        public static void Bitmap(params object[] args) { }
        public static void Lightfv(params object[] args) { }
        public static void LightModeli(params object[] args) { }
        public static void Materialfv(params object[] args) { }
        public static void ClipPlane(object plane, double[] equation) { }
        public static void Clear(object mask) { }
        public static void ClearColor(double r, double g, double b, double a) { }
        public static void Hint(object target, object mode) { }
        public static void Flush() { }
    }

    /// <summary>The binding's constant classes: the same GL enumerants under other names.</summary>
    public class Gl : GLConstants { protected Gl() { } }
    public class GL : GLConstants { protected GL() { } }
    public class OpenGL : GLConstants { protected OpenGL() { } }
    public class Constants : GLConstants { protected Constants() { } }
}

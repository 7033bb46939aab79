/*
 * Draws well paths as textured cylinders, one per pair of points, compiled into an OpenGL display
 * list. The geometry comes from the referenced plugin through IGeometry.GetObject with the points
 * key: parallel x, y and z arrays, a well-id array and a texture name per point, with bitmaps
 * fetched through ITextureProvider. MakeMinMax caches the bounding box that GetMinMax merges into
 * a caller's bounds. UpdateSettings reads visibility from the settings store and builds the list,
 * and Draw rebuilds it again on every visible frame before calling it. Coordinates are shifted by
 * WorldMinPoint, and the viewer's GL context must be current while the list is built.
 */
using OpenGL;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Settings;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Description of ZalnevexWells3D.
    /// </summary>
    public class ZalnevexWells3D : Generic3D
    {
        /// <summary>
        /// Display-list name; 0 means none has been generated yet, and both MakeMinMax and
        /// MakeCompileList generate it on first need.
        /// </summary>
        private uint compileList;
        internal TElement m_Element;
        private string m_pointsKey;
        private double[] m_xs;
        private double[] m_ys;
        private double[] m_zs;
        private Bitmap m_defaultTexture;
        /// <summary>
        /// The bounds start inverted (min 1e35, max -1e35), so an object whose points were never
        /// loaded does not widen the bounds in GetMinMax.
        /// </summary>
        private Point3D minPoint = new Point3D();
        private Point3D maxPoint = new Point3D();

        private string m_SettingsPath = String.Empty;

        internal float m_lineWidth = 1f;
        private ColorGL m_lineColor = new ColorGL(System.Drawing.Color.Bisque);

        public ZalnevexWells3D(object plugin)
        {
            m_refObject = plugin;
            minPoint.SetPosition(1e35, 1e35, 1e35);
            maxPoint.SetPosition(-1e35, -1e35, -1e35);
            Update();
        }

        public ZalnevexWells3D(object plugin, XmlElement elem)
        {
            m_refObject = plugin;
            minPoint.SetPosition(1e35, 1e35, 1e35);
            maxPoint.SetPosition(-1e35, -1e35, -1e35);
            m_XmlElement = elem;
            // The "Sub" child supplies the points key through its Key attribute and the settings
            // path through its inner text. Without that child the constructor returns before
            // Update runs.
            var sub = (XmlElement)m_XmlElement.SelectSingleNode("Sub");
            if (sub == null) return;
            m_pointsKey = sub.GetAttribute("Key");
            if (sub == null) m_SettingsPath = "/Style";
            else m_SettingsPath = sub.InnerText;
            Update();
        }

        public ZalnevexWells3D(object plugin, TElement elem, Guid viewerId)
        {
            m_refObject = plugin;
            ViewerId = viewerId;
            minPoint.SetPosition(1e35, 1e35, 1e35);
            maxPoint.SetPosition(-1e35, -1e35, -1e35);
            m_Element = elem;
            // The points key is taken from the first sub-collection entry, and MakeMinMax then
            // needs the plugin to implement IGeometry.
            m_pointsKey = elem.SubCollection[0].Key;
            string type = elem.Type;
            m_SettingsPath = "/Style";
            Updated = true;
            MakeMinMax();
            Update();
        }

        public override void Update()
        {
            // Created only once; the list uses it for any segment whose texture provider returns
            // null.
            if (m_defaultTexture == null)
                m_defaultTexture = GenerateBitmapFromColor(System.Drawing.Color.FromArgb(0xC0, 0xD0, 0xC0));
            // Settings failures are written to debug output, so Update itself does not throw.
            try
            {
                UpdateSettings();
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }
        }

        public override void UpdateSettings()
        {
            try
            {
                View3D view3D = null;
                var refObject = View3D.GetByGuid(ViewerId);
                if (refObject == null)
                {
                    return;
                }
                view3D = refObject;
                // The list is compiled in the viewer's context, so that context must be current
                // first.
                view3D.RenderingContext.MakeCurrent();
                ObjectSettings objectSettings;
                try
                {
                    objectSettings = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);
                }
                catch (NullReferenceException)
                {
                    m_lineColor = new ColorGL(System.Drawing.Color.Aqua);
                    MakeCompileList();
                    return;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                ExternalSettings externalSettings = objectSettings.GetExternalSettings(ViewerId);
                PropertyTable allDeep = externalSettings.Value.GetByPath(StringKey.Path_Style);
                //set general settings
                var generalSettings = (PropertyTable)allDeep[@"/Style/Wells/General"];
                Visible = (bool)generalSettings[StringKey.Visible];
                MakeCompileList();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        public override void Draw()
        {
            if (!Visible) return;
            // The list is rebuilt before every call, so geometry and textures are fetched again
            // each frame. A hidden object skips this rebuild.
            MakeCompileList();
            gl.PushAttrib();
            gl.Color3d(1, 1, 0);
            gl.Enable(gl.GL_LIGHTING);
            gl.Enable(gl.GL_BLEND);
            gl.BlendFunc(gl.GL_SRC_ALPHA, gl.GL_ONE_MINUS_SRC_ALPHA);
            gl.Color3d(1, 1, 1);

            gl.Enable(gl.GL_COLOR_MATERIAL);
            gl.TexParameteri(gl.GL_TEXTURE_2D, gl.GL_TEXTURE_WRAP_S, gl.GL_REPEAT);
            gl.TexParameteri(gl.GL_TEXTURE_2D, gl.GL_TEXTURE_WRAP_T, gl.GL_REPEAT);
            gl.TexParameteri(gl.GL_TEXTURE_2D, gl.GL_TEXTURE_MAG_FILTER, gl.GL_LINEAR);
            gl.TexParameteri(gl.GL_TEXTURE_2D, gl.GL_TEXTURE_MIN_FILTER, gl.GL_LINEAR);
            // Texture parameters and glTexEnv are recorded in the list, so the list's own
            // GL_MODULATE replaces this GL_DECAL while the cylinders are drawn.
            gl.TexEnvi(gl.GL_TEXTURE_ENV, gl.GL_TEXTURE_ENV_MODE, gl.GL_DECAL);
            gl.Enable(gl.GL_TEXTURE_2D);
            gl.Color3d(1, 1, 1);
            gl.CallList(compileList);
            gl.Disable(gl.GL_TEXTURE_2D);
            gl.PopAttrib();
        }

        /// <summary>
        /// Widens pmin and pmax one component at a time; it never shrinks them.
        /// </summary>
        public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
        {
            if (minPoint.X < pmin.X) pmin.X = minPoint.X;
            if (minPoint.Y < pmin.Y) pmin.Y = minPoint.Y;
            if (minPoint.Z < pmin.Z) pmin.Z = minPoint.Z;
            if (maxPoint.X > pmax.X) pmax.X = maxPoint.X;
            if (maxPoint.Y > pmax.Y) pmax.Y = maxPoint.Y;
            if (maxPoint.Z > pmax.Z) pmax.Z = maxPoint.Z;
        }

        /// <summary>
        /// Caches the coordinate arrays and the bounding box only when all three arrays are present
        /// and non-empty; otherwise the inverted starting bounds stay.
        /// </summary>
        private void MakeMinMax()
        {
            if ((m_refObject as IGeometry) == null) throw new Exception("IGeometry interface is required");
            object[] objs = (m_refObject as IGeometry).GetObject(m_pointsKey);
            if (objs == null) return;
            var xs = (double[])objs[0];
            var ys = (double[])objs[1];
            var zs = (double[])objs[2];
            if ((xs == null || ys == null) || zs == null) return;
            if (xs.Length == 0 || ys.Length == 0 || zs.Length == 0) return;
            m_xs = xs;
            m_ys = ys;
            m_zs = zs;
            var wellsIds = (Guid[])objs[3];
            if (compileList == 0) compileList = gl.GenLists(1);

            double minX, minY, minZ, maxX, maxY, maxZ;
            minX = xs.Min();
            maxX = xs.Max();
            minY = ys.Min();
            maxY = ys.Max();
            minZ = zs.Min();
            maxZ = zs.Max();

            if (maxPoint == null) maxPoint = new Point3D();
            if (minPoint == null) minPoint = new Point3D();
            maxPoint.X = maxX;
            maxPoint.Y = maxY;
            maxPoint.Z = maxZ;
            minPoint.X = minX;
            minPoint.Y = minY;
            minPoint.Z = minZ;        
        }

        /// <summary>
        /// Returns the world length that one text-line height covers on screen at the given point.
        /// The line height is that of the "()" string in Tahoma at the station legend size plus 2.
        /// It projects the point, offset by WorldMinPoint, moves it that many pixels right in
        /// window space, unprojects it and measures the distance. If 1 world unit spans 4 pixels
        /// and the line height is 20 pixels, the result is 5.
        /// </summary>
        private float GetTextureStepSize(double ax, double ay, double az)
        {
            View3D v = View3D.GetByGuid(ViewerId);
            // Unlike UpdateSettings, the settings object is looked up by ViewerId rather than by
            // the plugin's id.
            ObjectSettings os = ServiceManager.Services.SettingsService.Store.GetObject(ViewerId);
            if (os == null) throw new ArgumentNullException("StoreUserInputToSettings error");
            ExternalSettings s = os.GetExternalSettings(ViewerId);
            if (s == null)
            {
                s = new ExternalSettings();
                os.SetViewer(ViewerId, "View3D", s);
            }
            Settings4Viewer ss = (Settings4Viewer)s.Value["/Style"];
            const string path = "/Style/Legend/Stations";
            var sa = (PropertyTable)ss[path];
            int size = (int)sa[StringKey.Size] + 2;
            Bitmap bmp = new Bitmap(100, 100);
            Graphics gr = Graphics.FromImage(bmp);
            Font fn = new Font("Tahoma", size);
            float height = gr.MeasureString("()", fn).Height;
            double[] model = new double[16];
            double[] proj = new double[16];
            int[] view = new int[4];
            // Reads the matrices that are current while the list is being compiled, which are the
            // viewer's, not the recorded transforms.
            gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, model);
            gl.GetDoublev(gl.GL_PROJECTION_MATRIX, proj);
            gl.GetIntegerv(gl.GL_VIEWPORT, view);
            double sx, sy, sz;
            double px = ax - WorldMinPoint.X;
            double py = ay - WorldMinPoint.Y;
            double pz = az - WorldMinPoint.Z;
            glu.Project(px, py, pz, model, proj, view, out sx, out sy, out sz);
            double sxx, syy, szz;
            sxx = sx + height;
            syy = sy;
            szz = sz;
            double ux1, uy1, uz1;
            glu.UnProject(sxx, syy, szz, model, proj, view, out ux1, out uy1, out uz1);
            float stepSize = (float)Math.Sqrt((ux1 - px) * (ux1 - px) + (uy1 - py) * (uy1 - py) + (uz1 - pz) * (uz1 - pz));
            gr.Dispose();
            bmp.Dispose();
            fn.Dispose();
            return stepSize;
        }

        /// <summary>
        /// Points are consumed in pairs (i, i+1), and each pair becomes one cylinder, so 5 points
        /// give segments (0,1) and (2,3) and the odd last point is ignored. wellsIds and texts are
        /// indexed like xs, so they must be at least as long.
        /// </summary>
        private void MakeCompileList()
        {
            if (WorldMinPoint == null) return;
            if ((m_refObject as IGeometry) == null) throw new Exception("IGeometry interface is required");
            object[] objs = (m_refObject as IGeometry).GetObject(m_pointsKey);
            if (objs == null) return;
            var xs = (double[])objs[0];
            var ys = (double[])objs[1];
            var zs = (double[])objs[2];
            var wellsIds = (Guid[])objs[3];
            var texts = (string[])objs[4];

            if ((xs == null || ys == null || zs == null) || wellsIds == null || texts == null) return;
            //calculate wells radius
            double r = 1;
            // Example: an x range of 1000 and a y range of 500 give a radius of (1000 + 500) *
            // 0.004 = 6.
            if (xs.Length != 0 && ys.Length != 0) r = CalculateRadius(xs, ys);
            if (compileList == 0) compileList = gl.GenLists(1);

            gl.MatrixMode(gl.GL_MODELVIEW);
            gl.NewList(compileList, gl.GL_COMPILE);
            Guid currWellId = Guid.Empty;
            Bitmap bitmap = null;
            var quadric = glu.NewQuadric();
            gl.TexParameteri(gl.GL_TEXTURE_2D, gl.GL_TEXTURE_WRAP_S, gl.GL_REPEAT);
            gl.TexParameteri(gl.GL_TEXTURE_2D, gl.GL_TEXTURE_WRAP_T, gl.GL_REPEAT);
            gl.TexParameteri(gl.GL_TEXTURE_2D, gl.GL_TEXTURE_MAG_FILTER, gl.GL_LINEAR);
            gl.TexParameteri(gl.GL_TEXTURE_2D, gl.GL_TEXTURE_MIN_FILTER, gl.GL_LINEAR);
            gl.TexEnvi(gl.GL_TEXTURE_ENV, gl.GL_TEXTURE_ENV_MODE, gl.GL_MODULATE);
            gl.Enable(gl.GL_TEXTURE_2D);
            gl.Color3d(1, 1, 1);
            //Well color counter
            Guid wellId = wellsIds.Length == 0 ? Guid.Empty : wellsIds[0];
            int wellColorCounter = 0;
            for (int i = 0; i < xs.Length - 1; i = i + 2)
            {
                if (wellId != wellsIds[i])
                {
                    wellId = wellsIds[i];
                    wellColorCounter++;
                }
                gl.PushMatrix();
                // The cylinder's origin is the second point of the pair, and v below points back
                // toward the first point.
                gl.Translated(xs[i + 1] - WorldMinPoint.X, ys[i + 1] - WorldMinPoint.Y, zs[i + 1] - WorldMinPoint.Z);
                // The texture is chosen by the pair's first name, or by "$Unknown$" when that name
                // is null. It is uploaded inside the list for each segment.
                if (texts[i] != null) bitmap = (m_refObject as ITextureProvider).GetTexture(texts[i]); else bitmap = (m_refObject as ITextureProvider).GetTexture("$Unknown$");
                if (bitmap != null) gl.TexImage2D(gl.GL_TEXTURE_2D, 0, gl.GL_RGBA8, 0, bitmap); else gl.TexImage2D(gl.GL_TEXTURE_2D, 0, gl.GL_RGBA8, 0, m_defaultTexture);
                double vx = xs[i] - xs[i + 1];
                double vy = ys[i] - ys[i + 1];
                double vz = zs[i] - zs[i + 1];
                double vLen = Math.Sqrt(vx * vx + vy * vy + vz * vz);
                // theta is v's angle from +Z and phi its azimuth. Rotating about Z by phi and then
                // about Y by theta turns local Z onto v. For v = (3, 4, 0), theta is 90° and phi
                // is about 53.13°; for v = (0, 0, -10), theta is 180°.
                double theta = Math.Acos(vz / vLen);
                double phi = 0.0;
                if (theta > 0.0)
                    phi = Math.Atan2(vy / (vLen * Math.Sin(theta)), vx / (vLen * Math.Sin(theta)));
                gl.Rotated(180.0 * phi / Math.PI, 0.0, 0.0, 1.0);
                gl.Rotated(180.0 * theta / Math.PI, 0.0, 1.0, 0.0);
                double[] model = new double[16];
                gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, model);
                // The translate and rotations above are only recorded into the list, so the matrix
                // read here is the viewer's; the rotated Z axis is the segment direction through it.
                double zx = (model[0] * vx + model[4] * vy + model[8] * vz) / vLen;
                double zy = (model[1] * vx + model[5] * vy + model[9] * vz) / vLen;
                double zz = (model[2] * vx + model[6] * vy + model[10] * vz) / vLen;
                // Length of that transformed axis, which includes the viewer's scaling of
                // Z.
                double normLen = Math.Sqrt(zx * zx + zy * zy + zz * zz);
                // Blends between 1 for a segment pointing straight up and 1/normLen for a
                // horizontal one. A horizontal segment with normLen 2 is scaled along local X by
                // 0.5.
                double normZ = vz / vLen + (1d - vz / vLen) / normLen;
                gl.Scaled(normZ, 1, 1);

                View3D v = View3D.GetByGuid(ViewerId);
                // The exaggeration is truncated to an integer, so 2.5 acts as 2.
                int verticalExaggeration = (int)v.VerticalExaggeration;
                float textureStepSize = GetTextureStepSize(xs[i], ys[i], zs[i]);
                // texScale is the exaggerated length over the true length. For v = (3, 0, 4) with
                // exaggeration 2, len = sqrt(9 + 64) ≈ 8.544 and texScale ≈ 1.709.
                double len = Math.Sqrt(vx * vx + vy * vy + verticalExaggeration * verticalExaggeration * vz * vz);
                double texScale = len / vLen;
                GlUtilities.DrawCylinder(r, vLen, 10, true, texScale, textureStepSize);
                gl.PopMatrix();
            }
            gl.Disable(gl.GL_TEXTURE_2D);
            gl.EndList();
            glu.DeleteQuadric(quadric);
            // Clears the flag set by the TElement constructor once the list has been rebuilt.
            Updated = false;
        }
        /// <summary>
        /// The radius is 0.4% of the summed x and y ranges. A value under 1e-6, as with all points
        /// at one x and y, becomes 1.
        /// </summary>
        private double CalculateRadius(double[] xArray, double[] yArray)
        {
            if (xArray == null | yArray == null) throw new ArgumentNullException();
            double minX = xArray.Min();
            double maxX = xArray.Max();
            double minY = yArray.Min();
            double maxY = yArray.Max();
            double radius = ((maxX - minX) + (maxY - minY)) * 0.004;
            radius = (radius < 0.000001) ? 1 : radius;
            return radius;
        }

        /// <summary>
        /// Fills a 64x64 bitmap one pixel at a time with the given color.
        /// </summary>
        private Bitmap GenerateBitmapFromColor(Color clr)
        {
            Bitmap bmp = new Bitmap(64, 64);

            for (int i1 = 0; i1 < 64; i1++)
                for (int i11 = 0; i11 < 64; i11++)
                {
                    bmp.SetPixel(i1, i11, clr);
                }
            return bmp;
        }
    }
}

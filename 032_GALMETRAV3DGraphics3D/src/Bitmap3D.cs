/*
 * Renders an image as a textured quad in an OpenGL view. UpdateSettings finds the View3D for
 * ViewerId, makes its context current, and reads visibility, z level and the bitmap style from the
 * settings store. Update takes the corner x and y arrays and the Bitmap from the plugin's
 * IGeometry, resizes the bitmap and writes the style's transparency into its alpha bytes. Draw
 * maps that bitmap onto the four corners at height m_zValue. GetMinMax widens a caller's extents
 * by the corners' bounding box.
 */
using System;
using System.Drawing;

using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone.Services;
using SettingsServices = GALMETRA.V3D.Backbone.Services.SettingsServices;

using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    public class Bitmap3D : Generic3D
    {
        private TElement m_Element;
        private uint m_compileList;
        private double[] m_xs;
        private double[] m_ys;
        private double m_zValue;

        private byte[] m_bmpBytes;

        private Bitmap m_bitmap;
        private PropertyTable m_bitmapStyle;

        private Point3D m_minPoint = new Point3D();
        private Point3D m_maxPoint = new Point3D();

        public Bitmap3D(object plugin, GALMETRA.V3D.Schemas.Geometry.TElement elem, System.Guid viewerId)
        {
            this.m_refObject = plugin;
            this.ViewerId = viewerId;

            // Min starts huge and max very negative, so the first FindMinMax comparisons replace
            // them.
            m_minPoint.SetPosition(1e35, 1e35, 1e35);
            m_maxPoint.SetPosition(-1e35, -1e35, -1e35);

            this.m_Element = elem;
            this.UpdateSettings();
            this.Update();
        }

        public override void UpdateSettings()
        {
            View3D view3D = null;
            object view3DObj = GALMETRA.V3D.Graphics3D.View3D.GetByGuid(ViewerId);

            if (view3DObj as GALMETRA.V3D.Graphics3D.View3D == null)
                return;

            view3D = view3DObj as GALMETRA.V3D.Graphics3D.View3D;
            view3D.RenderingContext.MakeCurrent();

            SettingsServices.ObjectSettings os;

            // If the plugin is not IIdentifiable, the cast yields null and reading Id throws. The
            // method then returns, keeping the previous style, visibility and z value.
            try
            {
                os = ServiceManager.Services.SettingsService.Store.GetObject((this.m_refObject as IIdentifiable).Id);
            }
            catch (NullReferenceException)
            {
                return;
            }

            SettingsServices.ExternalSettings es = os.GetExternalSettings(ViewerId);
            PropertyTable styleTable = es.Value.GetByPath(StringKey.Path_Style);
             this.m_bitmapStyle = (PropertyTable)(object)styleTable["/Style/Bitmap/General"];

                // Without a bitmap style only z is reset to 0. Visible keeps its earlier value,
                // and MakeBmpTransparent does nothing.
                if (this.m_bitmapStyle != null)
                {
                    this.Visible = (bool)this.m_bitmapStyle[StringKey.Visible];
                    this.m_zValue = (double)this.m_bitmapStyle[StringKey.CustomZValue];
                }
                else
                {
                    this.m_zValue = 0.0;
                }
        
        }


        public override void Update()
        {
            // Settings are re-read first so that m_bitmapStyle is current when MakeBmpTransparent
            // runs.
            this.UpdateSettings();

            IGeometry geomElem = m_refObject as IGeometry;

            if (geomElem == null)
                return;

            object[] verticeObj = geomElem.GetObject("Vertices");
            // An early return keeps what was stored before. When only the bitmap is missing, the
            // vertex arrays have already been replaced.
            if (verticeObj == null || verticeObj.Length < 2)
                return;

            m_xs = (double[])verticeObj[0];
            m_ys = (double[])verticeObj[1];

            object[] bitmapObj = geomElem.GetObject("Bitmap");
            if (bitmapObj == null || bitmapObj.Length < 1)
                return;

            m_bitmap = (Bitmap)bitmapObj[0];
            m_bitmap = Utilities.ResizeBitmap(m_bitmap, true);

            MakeBmpTransparent();
            
        }


        public override void Draw()
        {
            // Draw relies on Update having stored a bitmap and at least four x and y values.
            if (!this.Visible)
                return;

            // Saving all attributes lets PopAttrib restore texture enable, colour and texture
            // environment.
            gl.PushAttrib(gl.ALL_ATTRIB_BITS);

            gl.Color3d(1, 1, 1);

            gl.TexParameteri(OpenGL.gl.TEXTURE_2D, gl.TEXTURE_WRAP_S, gl.REPEAT);
            gl.TexParameteri(OpenGL.gl.TEXTURE_2D, gl.TEXTURE_WRAP_T, gl.REPEAT);
            gl.TexParameteri(OpenGL.gl.TEXTURE_2D, gl.TEXTURE_MAG_FILTER, gl.LINEAR);
            gl.TexParameteri(OpenGL.gl.TEXTURE_2D, gl.TEXTURE_MIN_FILTER, gl.LINEAR);
            // MODULATE with the white colour above multiplies texels by 1, so the image and its
            // alpha show unchanged.
            gl.TexEnvi(gl.TEXTURE_ENV, gl.TEXTURE_ENV_MODE, gl.MODULATE);
            // The bitmap is uploaded as the texture again on every Draw call.
            gl.TexImage2D(OpenGL.gl.TEXTURE_2D, 0, gl.RGBA8, 0, m_bitmap);
            gl.Enable(OpenGL.gl.TEXTURE_2D);


            int temp = gl.GetIntegerv(gl.MAX_TEXTURE_SIZE);

            // Corners 0 to 3 get texture coordinates (0,0), (1,0), (1,1) and (0,1), so the vertex
            // order decides how the image is laid out. Every position is shifted by WorldMinPoint.
            gl.Begin(gl.QUADS);
            gl.TexCoord2d(0, 0);
            gl.Normal3d(0, 0, -1);
            gl.Vertex3d(m_xs[0] - WorldMinPoint.X, m_ys[0] - WorldMinPoint.Y, m_zValue - WorldMinPoint.Z);

            gl.TexCoord2d(1, 0);
            gl.Normal3d(0, 0, -1);
            gl.Vertex3d(m_xs[1] - WorldMinPoint.X, m_ys[1] - WorldMinPoint.Y, m_zValue - WorldMinPoint.Z);

            gl.TexCoord2d(1, 1);
            gl.Normal3d(0, 0, -1);
            gl.Vertex3d(m_xs[2] - WorldMinPoint.X, m_ys[2] - WorldMinPoint.Y, m_zValue - WorldMinPoint.Z);

            gl.TexCoord2d(0, 1);
            gl.Normal3d(0, 0, -1);
            gl.Vertex3d(m_xs[3] - WorldMinPoint.X, m_ys[3] - WorldMinPoint.Y, m_zValue - WorldMinPoint.Z);

            gl.End();
            

            gl.Disable(OpenGL.gl.TEXTURE_2D);
            gl.PopAttrib();
        }


        public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
        {
            // The stored box only grows, because FindMinMax compares against the earlier extents.
            FindMinMax();

            if (m_minPoint.X < pmin.X)
                pmin.X = m_minPoint.X;
            if (m_minPoint.Y < pmin.Y)
                pmin.Y = m_minPoint.Y;
            if (m_minPoint.Z < pmin.Z)
                pmin.Z = m_minPoint.Z;

            if (m_maxPoint.X > pmax.X)
                pmax.X = m_maxPoint.X;
            if (m_maxPoint.Y > pmax.Y)
                pmax.Y = m_maxPoint.Y;
            if (m_maxPoint.Z > pmax.Z)
                pmax.Z = m_maxPoint.Z;
        }

        private void FindMinMax()
        {
            if (m_xs == null || m_ys == null)
                return;
            
            // m_ys is indexed up to m_xs.Length, so it must be at least as long as m_xs.
            for (int i = 0; i < m_xs.Length; i++)
            {
                if (m_xs[i] < m_minPoint.X)
                    m_minPoint.X = m_xs[i];
                if (m_ys[i] < m_minPoint.Y)
                    m_minPoint.Y = m_ys[i];
                if (m_xs[i] > m_maxPoint.X)
                    m_maxPoint.X = m_xs[i];
                if (m_ys[i] > m_maxPoint.Y)
                    m_maxPoint.Y = m_ys[i];
            }
            // The quad is flat, so both z bounds equal the z value.
            m_minPoint.Z = m_zValue;
            m_maxPoint.Z = m_zValue;
        }

        private void MakeBmpTransparent()
        {
            if (this.m_bitmapStyle == null)
                return;
            // Subtracting the style's transparency percent from 100 gives the opacity. A result of
            // 100 means no transparency, and the bitmap is left as is.
            int transpPercent = 100 - (int)this.m_bitmapStyle[StringKey.Transparency];

            if (transpPercent == 100)
                return;

            // Scales to a byte. For example, transparency 25 gives 75 * 255 / 100 = 191 with
            // integer division.
            transpPercent = transpPercent * 255 / 100;
            System.Drawing.Rectangle rect = new Rectangle(0, 0, m_bitmap.Width, m_bitmap.Height);
            System.Drawing.Imaging.BitmapData bmpData = m_bitmap.LockBits(rect,
                System.Drawing.Imaging.ImageLockMode.ReadWrite, m_bitmap.PixelFormat);
            IntPtr ptr = bmpData.Scan0;

            // Math.Abs covers bottom-up bitmaps, whose stride is negative.
            int bytes = Math.Abs(bmpData.Stride) * m_bitmap.Height;
            byte[] rgbaValues = new byte[bytes];
            // Copy the RGB values into the array.
            System.Runtime.InteropServices.Marshal.Copy(ptr, rgbaValues, 0, bytes);

            // Every fourth byte from offset 3 is set. This matches 32-bit ARGB data, where each
            // pixel's last byte in memory is alpha.
            for (int i = 3; i < rgbaValues.Length; i += 4)
                rgbaValues[i] = (byte)transpPercent;

            // Copy the RGB values back to the bitmap
            System.Runtime.InteropServices.Marshal.Copy(rgbaValues, 0, ptr, bytes);
            // Unlock the bits.
            m_bitmap.UnlockBits(bmpData);

        }
    }
}

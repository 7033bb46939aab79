/*
 * Draws line segments, circles, arcs and text labels that the reference object returns as parallel
 * arrays under the keys "Lines@", "Circles@", "Arcs@" and "Labels@", each followed by the viewer
 * Guid. Per-layer visibility and custom colors come from this viewer's style settings. Update
 * first runs UpdateSettings, which makes the viewer's rendering context current and loads the
 * style table. It then runs MakeCompileList, which records lines, circles and arcs, shifted by
 * WorldMinPoint, into one OpenGL display list and rebuilds the label objects. Draw replays that
 * list and draws the labels each frame with lighting off. GetMinMax computes and caches the bounds
 * of the line vertices only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone;

using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Each instance is tied to one viewer through ViewerId, and every geometry key and settings
    /// lookup is made for that Guid.
    /// </summary>
    internal class Dxf3D : Generic3D
    {
        private GALMETRA.V3D.Schemas.Geometry.TElement m_elem;
        /// <summary>
        /// The style subtree for this viewer, filled by UpdateSettings. GetIsVisible indexes it
        /// with "/Style/Layer/&lt;name&gt;" paths, so it must be loaded before MakeCompileList or
        /// DrawLabels run.
        /// </summary>
        private GALMETRA.V3D.Backbone.PropertyTable m_visualSettings;

        /// <summary>
        /// Cached bounds of the raw, unshifted line vertices. They stay null until GetMinMax or
        /// MakeCompileList finds non-empty coordinate arrays.
        /// </summary>
        private Point3D m_minPoint = null;
        private Point3D m_maxPoint = null;
        /// <summary>
        /// OpenGL display list name. Zero means no list has been generated yet; MakeCompileList
        /// allocates one on first use and afterwards re-records into the same name.
        /// </summary>
        private uint m_compileList;

        /// <summary>
        /// Rebuilt by each MakeCompileList. Labels are drawn outside the display list, so their
        /// layer visibility and custom color are re-read on every frame.
        /// </summary>
        List<LabelDxf> m_texts = new List<LabelDxf>();

        /// <summary>
        /// Used both for full circles and for arcs of any sweep, so a 90 degree arc gets the same
        /// 64 segments as a full circle.
        /// </summary>
        private const int CircleNumOfSegments = 64;

        /// <summary>
        /// Nothing is drawn unless the reference object implements IGeometry, and UpdateSettings
        /// also needs it to implement IIdentifiable.
        /// </summary>
        public Dxf3D(object refobject, GALMETRA.V3D.Schemas.Geometry.TElement elem, Guid viewerId)
        {
            m_refObject = refobject;
            ViewerId = viewerId;
            m_elem = elem;
        }

        public override void Draw()
        {
            // Visible can be cleared by the caller or by the "General" layer visibility that
            // MakeCompileList writes into it.
            if (Visible == false) return;

            // Saving all attribute bits lets PopAttrib undo the lighting toggle and the line width
            // and colors set inside the list, so later objects see the earlier state.
            gl.PushAttrib(gl.GL_ALL_ATTRIB_BITS);

            gl.Disable(gl.GL_LIGHTING);

            // A list name that was never defined makes CallList do nothing, so Draw is harmless
            // before the first successful rebuild.
            gl.CallList(m_compileList);

            DrawLabels();

            gl.Enable(gl.GL_LIGHTING);

            gl.PopAttrib();
        }

        /// <summary>
        /// Widens pmin and pmax to include this object's line bounds and never shrinks them; for
        /// example, pmin.X 5 and a cached minimum X of 2 give pmin.X 2. Circles, arcs and labels do
        /// not count toward the bounds.
        /// </summary>
        public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
        {
            if (m_minPoint == null || m_maxPoint == null)
            {
                GALMETRA.V3D.Interface.IGeometry geometry = m_refObject as GALMETRA.V3D.Interface.IGeometry;
                if (geometry == null) return;

                // Uses the same key as MakeCompileList; indexes 0 to 2 of the returned array hold
                // the x, y and z coordinate arrays.
                string key = "Lines@" + ViewerId.ToString();

                object[] varray = geometry.GetObject(key);
                if (varray == null || varray.Length < 3) return;

                double[] vx = (double[])varray[0];
                double[] vy = (double[])varray[1];
                double[] vz = (double[])varray[2];

                // All x, y and z values, zeros included, take part in Min/Max.
                // An empty coordinate array leaves the bounds uncached, so the next
                // call tries again.
                if (vx.Length == 0 || vy.Length == 0 || vz.Length == 0)
                    return;

                m_minPoint = new Point3D(vx.Min(), vy.Min(), vz.Min());
                m_maxPoint = new Point3D(vx.Max(), vy.Max(), vz.Max());
            }

            if (m_maxPoint == null || m_maxPoint == null) return;

            if (m_minPoint.X < pmin.X) pmin.X = m_minPoint.X;
            if (m_minPoint.Y < pmin.Y) pmin.Y = m_minPoint.Y;
            if (m_minPoint.Z < pmin.Z) pmin.Z = m_minPoint.Z;
            if (m_maxPoint.X > pmax.X) pmax.X = m_maxPoint.X;
            if (m_maxPoint.Y > pmax.Y) pmax.Y = m_maxPoint.Y;
            if (m_maxPoint.Z > pmax.Z) pmax.Z = m_maxPoint.Z;

        }

        /// <summary>
        /// UpdateSettings sets Updated to true on each successful load, so every Update that
        /// reaches the settings recompiles the list. A missing settings entry clears Updated and
        /// skips the rebuild.
        /// </summary>
        public override void Update()
        {

            UpdateSettings();

            if (Updated == false) return;

            // Every vertex is shifted by WorldMinPoint, so nothing can be placed without it.
            // Updated is left true here, so a later Update retries.
            if (WorldMinPoint == null) return;

            MakeCompileList();

            Updated = false;

        }

        /// <summary>
        /// Makes the viewer's rendering context current before anything else, so the GL calls that
        /// Update makes afterwards go to that viewer. If no View3D has this Guid, it returns and
        /// leaves Updated unchanged.
        /// </summary>
        public override void UpdateSettings()
        {
            try
            {
                View3D view = null;

                object viewer = GALMETRA.V3D.Graphics3D.View3D.GetByGuid(ViewerId);

                if ((viewer as GALMETRA.V3D.Graphics3D.View3D) == null)
                    return;

                view = viewer as GALMETRA.V3D.Graphics3D.View3D;

                view.RenderingContext.MakeCurrent();

                // A NullReferenceException anywhere in this chain is treated as settings not being
                // ready and blocks the rebuild. That covers a reference object that is not
                // IIdentifiable, no stored object, no entry for this viewer, or no style path.
                // Other exceptions are logged and rethrown.
                try
                {
                    var settings = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);
                    GALMETRA.V3D.Backbone.Services.SettingsServices.ExternalSettings entry = settings.GetExternalSettings(ViewerId);

                    m_visualSettings = entry.Value.GetByPath(StringKey.Path_Style);
                }
                catch (NullReferenceException)
                {
                    this.Updated = false;
                    return;
                }
                catch (Exception innerEx)
                {
                    Console.WriteLine(innerEx.Message);
                    throw;
                }

                this.Updated = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Setting Updated first lets the rebuild go ahead even when UpdateSettings returns early
        /// because no view has this Guid. A failed settings lookup still clears the flag.
        /// </summary>
        public override void ForceUpdate()
        {
            this.Updated = true;
            this.Update();
        }

        /// <summary>
        /// A missing layer table hides the layer and reports no custom color, with white as the
        /// color. The casts expect the table to hold bool and Color values under these keys.
        /// </summary>
        bool GetIsVisible(string layerName, out bool useCustom, out System.Drawing.Color customColor)
        {
            useCustom = false;
            customColor = System.Drawing.Color.White;

            PropertyTable aTable = (PropertyTable)m_visualSettings["/Style/Layer/" + layerName];

            if (aTable == null) return false;

            useCustom = (bool)aTable[StringKey.UseCustomColor];
            customColor = (System.Drawing.Color)aTable[StringKey.CustomColor];
            return (bool)aTable[StringKey.Visible];
        }

        /// <summary>
        /// Adds 64 vertex pairs to the GL_LINES batch that MakeCompileList has already opened, so
        /// it must only be called between that Begin and End. The circle lies in the plane z = cz
        /// and is shifted by WorldMinPoint like the lines. The step is 2π/64, about 0.098 rad.
        /// </summary>
        private void MakeCircle(double cx, double cy, double cz, double r, System.Drawing.Color clr, string layer)
        {

            double step = 2 * Math.PI / CircleNumOfSegments;


            ColorGL col = new ColorGL(clr);

            gl.Color3dv(col.Colors);

            for (int i = 0; i < CircleNumOfSegments; i++)
            {
                double angle = i * step;

                double x1 = cx + r * Math.Cos(angle) - WorldMinPoint.X;
                double y1 = cy + r * Math.Sin(angle) - WorldMinPoint.Y;
                double x2 = cx + r * Math.Cos(angle + step) - WorldMinPoint.X;
                double y2 = cy + r * Math.Sin(angle + step) - WorldMinPoint.Y;

                gl.Vertex3d(x1, y1, cz - WorldMinPoint.Z);
                gl.Vertex3d(x2, y2, cz - WorldMinPoint.Z);

            }


        }

        /// <summary>
        /// Angles are in degrees, measured counter-clockwise from +x. An end angle below the start
        /// is wrapped by adding 360: 350 to 10 becomes 350 to 370, a 20 degree sweep in 64 steps of
        /// 0.3125 degrees. Equal angles give a step of zero, so all 64 segments collapse to one
        /// point.
        /// </summary>
        private void MakeArc(double cx, double cy, double cz, double r, double sangle, double eangle, System.Drawing.Color clr, string layer)
        {

            if (eangle < sangle)
            {
                eangle += 360;
            }

            double sr = sangle * 2 * Math.PI / 360;
            double er = eangle * 2 * Math.PI / 360;

            double step = (er - sr) / CircleNumOfSegments;

            ColorGL col = new ColorGL(clr);

            gl.Color3dv(col.Colors);

            for (int i = 0; i < CircleNumOfSegments; i++)
            {
                double angle = sr + i * step;

                double x1 = cx + r * Math.Cos(angle) - WorldMinPoint.X;
                double y1 = cy + r * Math.Sin(angle) - WorldMinPoint.Y;
                double x2 = cx + r * Math.Cos(angle + step) - WorldMinPoint.X;
                double y2 = cy + r * Math.Sin(angle + step) - WorldMinPoint.Y;

                gl.Vertex3d(x1, y1, cz - WorldMinPoint.Z);
                gl.Vertex3d(x2, y2, cz - WorldMinPoint.Z);

            }

        }


        /// <summary>
        /// Pairs a label with its layer name so DrawLabels can check that layer's visibility and
        /// color on every frame.
        /// </summary>
        private class LabelDxf
        {
            public Text3D m_label;
            public string m_layer;
        }


        /// <summary>
        /// A custom layer color is written into the label and stays there. If the custom color is
        /// switched off later, the label keeps it until MakeCompileList rebuilds the labels with
        /// their own colors. Color bytes are scaled to 0 to 1, so 255 becomes 1.0 and 128 about
        /// 0.502.
        /// </summary>
        private void DrawLabels()
        {
            for (int i = 0; i < m_texts.Count; i++)
            {
                bool useCustom;
                System.Drawing.Color color;
                bool isVisible = GetIsVisible(m_texts[i].m_layer, out useCustom, out color);
                if (!isVisible)
                    continue;

                if (useCustom == true)
                {
                    Point3D c = new Point3D(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f);
                    m_texts[i].m_label.Color = c;
                }
                m_texts[i].m_label.Draw();
            }
        }


        /// <summary>
        /// Loads lines, circles, arcs and labels, and returns before recording if any array set is
        /// missing or too short. Lines come as x, y, z, color and layer. Circles add a radius, arcs
        /// add start and end angles, and labels add angle, size, two alignment codes, text, color
        /// and layer.
        /// </summary>
        private void MakeCompileList()
        {
            if (WorldMinPoint == null) return;

            // GenLists needs the viewer's context to be current, which UpdateSettings arranges
            // when this runs through Update.
            if (m_compileList == 0)
                m_compileList = gl.GenLists(1);

            GALMETRA.V3D.Interface.IGeometry geometry = m_refObject as GALMETRA.V3D.Interface.IGeometry;

            if (geometry == null) return;

            string key = "Lines@" + ViewerId.ToString();

            object[] varray = geometry.GetObject(key);
            if (varray == null || varray.Length < 5) return;

            double[] vx = (double[])varray[0];
            double[] vy = (double[])varray[1];
            double[] vz = (double[])varray[2];

            // Refreshes the cached bounds from the current vertex data, replacing whatever
            // GetMinMax cached earlier.
            if (vx.Length != 0 && vy.Length != 0 && vz.Length != 0)
            {
                m_minPoint = new Point3D(vx.Min(), vy.Min(), vz.Min());
                m_maxPoint = new Point3D(vx.Max(), vy.Max(), vz.Max());
            }
            
            System.Drawing.Color[] clrs = (System.Drawing.Color[])varray[3];
            string[] layers = (string[])varray[4];

            //Circles
            key = "Circles@" + ViewerId.ToString();
            object[] varray2 = geometry.GetObject(key);
            if (varray2 == null || varray2.Length < 6) return;

            double[] cX = (double[])varray2[0];
            double[] cY = (double[])varray2[1];
            double[] cZ = (double[])varray2[2];
            double[] cR = (double[])varray2[3];
            System.Drawing.Color[] cclrs = (System.Drawing.Color[])varray2[4];
            string[] clayers = (string[])varray2[5];

            //Arcs
            key = "Arcs@" + ViewerId.ToString();
            object[] varray3 = geometry.GetObject(key);
            if (varray3 == null || varray3.Length < 8) return;

            double[] aX = (double[])varray3[0];
            double[] aY = (double[])varray3[1];
            double[] aZ = (double[])varray3[2];
            double[] aR = (double[])varray3[3];
            double[] aSa = (double[])varray3[4];
            double[] aEa = (double[])varray3[5];
            System.Drawing.Color[] aclrs = (System.Drawing.Color[])varray3[6];
            string[] alayers = (string[])varray3[7];

            // Labels
            key = "Labels@" + ViewerId.ToString();
            object[] varray4 = geometry.GetObject(key);
            if (varray4 == null || varray4.Length < 10) return;

            double[] tX = (double[])varray4[0];
            double[] tY = (double[])varray4[1];
            double[] tZ = (double[])varray4[2];
            double[] tA = (double[])varray4[3];
            double[] tSize = (double[])varray4[4];
            int[] tAh = (int[])varray4[5];
            int[] tAv = (int[])varray4[6];
            string[] tValue = (string[])varray4[7];
            System.Drawing.Color[] tColor = (System.Drawing.Color[])varray4[8];
            string[] tLayer = (string[])varray4[9];


            View3D aView = View3D.GetByGuid(this.ViewerId);
            // All labels share one font from the viewer's font manager; each label gets its own
            // size through Text3D.
            Font3D aFont = aView.FontManager.GetFont("Arial", 0.0f, false, System.Drawing.FontStyle.Regular);

            m_texts.Clear();

            for (int i = 0; i < tX.Length; i++)
            {
                var tt = new LabelDxf();
                tt.m_label = new Text3D(aFont, (float)tSize[i], this.ViewerId);
                tt.m_label.Text = tValue[i];
                tt.m_label.Position = new Point3D(tX[i], tY[i], tZ[i]);
                // Only a rotation about z is applied, taken directly from the label's angle value.
                tt.m_label.Angles = new Point3D(0.0, 0.0, tA[i]);
                var labelColor = new Point3D(tColor[i].R / 255.0f, tColor[i].G / 255.0f, tColor[i].B / 255.0f);
                tt.m_label.Color = labelColor;
                // Labels get the same world offset as the recorded geometry so that they line up
                // with it.
                tt.m_label.SetWorldMinPoint(WorldMinPoint);
                tt.m_label.Scaled = false;
                tt.m_layer = tLayer[i];

                // Horizontal codes map in pairs: 0 and 3 to left, 1 and 4 to center, 2 and 5 to
                // right. Any other code keeps Text3D's default alignment.
                switch (tAh[i])
                {
                    case 0:
                    case 3:
                        tt.m_label.AlignHor = TextAlignHor.Left;
                        break;
                    case 1:
                    case 4:
                        tt.m_label.AlignHor = TextAlignHor.Center;
                        break;
                    case 2:
                    case 5:
                        tt.m_label.AlignHor = TextAlignHor.Right;
                        break;
                    default:
                        break;
                }

                // Vertical codes 0 to 3 map to baseline, bottom, center and top; other codes keep
                // the default.
                switch (tAv[i])
                {
                    case 0:
                        tt.m_label.AlignVert = TextAlignVert.Baseline;
                        break;
                    case 1:
                        tt.m_label.AlignVert = TextAlignVert.Bottom;
                        break;
                    case 2:
                        tt.m_label.AlignVert = TextAlignVert.Center;
                        break;
                    case 3:
                        tt.m_label.AlignVert = TextAlignVert.Top;
                        break;
                    default:
                        break;
                }

                this.m_texts.Add(tt);

            }

            // From here to EndList calls are recorded, not executed. GetIsVisible is evaluated
            // now, so line, circle and arc visibility and custom colors stay fixed in the list
            // until the next rebuild.
            gl.NewList(m_compileList, gl.GL_COMPILE);

            // The line width and the single GL_LINES batch cover lines, circles and arcs alike;
            // MakeCircle and MakeArc add their vertex pairs to it.
            gl.LineWidth(2);
            
            gl.Begin(gl.GL_LINES);

            // Check general visibility
            bool useCustom;
            bool isVisible;
            System.Drawing.Color customColor;
            // Whole-object visibility comes from the "General" layer entry and takes effect
            // through Visible, which Draw checks.
            this.Visible = GetIsVisible("General", out useCustom, out customColor);

            //LINES
            for (int i = 0; i < vx.Length - 1; i = i + 2)
            {
                
                // Entries i and i+1 form one segment, and the color and layer of the even entry
                // apply to both. With 5 vertices the loop draws 0-1 and 2-3, and the trailing
                // vertex is dropped.
                isVisible = GetIsVisible(layers[i], out useCustom, out customColor);
                if (!isVisible)
                    continue;

                ColorGL col = new ColorGL(clrs[i]);

                if (useCustom == true)
                    col = new ColorGL(customColor);

                gl.Color3dv(col.Colors);

                // Coordinates are moved near the origin; for example, x 1000005 with a world
                // minimum X of 1000000 becomes 5.
                gl.Vertex3d(vx[i] - WorldMinPoint.X, vy[i] - WorldMinPoint.Y, vz[i] - WorldMinPoint.Z);
                gl.Vertex3d(vx[i + 1] - WorldMinPoint.X, vy[i + 1] - WorldMinPoint.Y, vz[i + 1] - WorldMinPoint.Z);

            }


            // Circles
            for (int i = 0; i < cX.Length; i++)
            {

                isVisible = GetIsVisible(clayers[i], out useCustom, out customColor);
                if (!isVisible)
                    continue;

                // Without a custom color the entity's own color is used; customColor then holds
                // whichever color was chosen.
                if (useCustom == false)
                    customColor = cclrs[i];

                MakeCircle(cX[i], cY[i], cZ[i], cR[i], customColor, clayers[i]);

            }

            // Arcs
            for (int i = 0; i < aX.Length; i++)
            {

                isVisible = GetIsVisible(alayers[i], out useCustom, out customColor);
                if (!isVisible)
                    continue;

                if (useCustom == false)
                    customColor = aclrs[i];

                MakeArc(aX[i], aY[i], aZ[i], aR[i], aSa[i], aEa[i], customColor, alayers[i]);

            }

            // End closes the shared GL_LINES batch, and it must come before EndList.
            gl.End();

            gl.EndList();
            
        }
    }
}

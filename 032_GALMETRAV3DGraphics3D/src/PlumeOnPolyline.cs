/*
 * Builds a vertical curtain surface that follows one or more polylines in the XY plane, spans the
 * Z range of a bounding box, and colors it by values sampled from a trilinear interpolation.
 * Update reads the polylines from the settings JSON, MakeQuads cuts them into quads, and the quads
 * are compiled into an OpenGL display list colored through a 1D palette texture. When contour
 * lines are enabled, the quads are also split into triangles for an Isolines object. Draw replays
 * the display list and then draws the contours, so Update must have compiled the list first. Drawn
 * vertices are shifted by WorldMinPoint.
 */
using OpenGL;
using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.GeoCalc;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// 沿折线绘制竖直的剖面
    /// </summary>
    public class PlumeOnPolyline : Generic3D
    {
        private Point3D m_SurfaceColor = new Point3D(1.0, 1.0, 0.0);
        private double m_Transparency = 1.0;
        /// <summary>
        /// Used twice: as the number of horizontal sampling steps across the box's X extent, and as
        /// the 0–100 scale for the transparency setting.
        /// </summary>
        private const int NumOfSegments = 100;
        /// <summary>
        /// Number of Z levels, which gives NumOfLevels - 1 = 9 vertical bands per strip.
        /// </summary>
        private const int NumOfLevels = 10;
        /// <summary>
        /// Bounding box corners: the X extent sets the sampling step and the Z range sets the
        /// curtain's bottom and top.
        /// </summary>
        private Point3D m_minPoint;
        private Point3D m_maxPoint;
        private TriLinearInterpolation m_interp;
        private PropertyTable m_settings;
        /// <summary>
        /// OpenGL display list id. 0 means no list has been allocated yet, and Update allocates one
        /// only then.
        /// </summary>
        private uint m_compileList = 0;

        /// <summary>
        /// Value range used to map sampled values onto texture coordinates 0..1.
        /// </summary>
        private double m_vmin;
        private double m_vmax;
        /// <summary>
        /// Polylines parsed from the JSON setting, each a list of XY points.
        /// </summary>
        private List<List<PointD>> m_lines;
        /// <summary>
        /// Triangles built from the quads, passed to the isolines for contouring. They keep world
        /// coordinates, without the WorldMinPoint shift.
        /// </summary>
        private List<Triangle> m_triangles;
        private Isolines m_isolines;
        public bool Wireframe
        {
            get { return m_wireframe; }
            set { m_wireframe = value; }
        }
        string m_name;

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        bool m_wireframe = false;
        public string JsonPolyline
        {
            get { return m_jsonPolyline; }
            set { m_jsonPolyline = value; }
        }
        ColorTemplate m_colorTemplate;
        private string m_jsonPolyline;

        public GALMETRA.V3D.Backbone.ColorTemplate ColorTemplate
        {
            get { return m_colorTemplate; }
            set { m_colorTemplate = value; }
        }
        /// <summary>
        /// Reads the polyline JSON and builds the geometry right away. Update returns early here
        /// unless WorldMinPoint has already been set.
        /// </summary>
        public PlumeOnPolyline(PropertyTable table, Point3D pmin, Point3D pmax, TriLinearInterpolation interp, double vmin, double vmax, Guid viewerId, ColorTemplate template)
        {
            m_settings = table;
            m_jsonPolyline = (string)m_settings[StringKey.JsonPolyline];
            m_minPoint = pmin;
            m_maxPoint = pmax;
            m_interp = interp;
            m_vmax = vmax;
            m_vmin = vmin;
            m_colorTemplate = template;
            this.ViewerId = viewerId;
            Update();
        }
        /// <summary>
        /// Sets the world origin but does not call Update, so nothing is compiled until Update is
        /// called.
        /// </summary>
        public PlumeOnPolyline(PropertyTable table, Point3D pmin, Point3D pmax, TriLinearInterpolation interp, double vmin, double vmax, Guid viewerId, Point3D worldMin, ColorTemplate template)
        {
            m_settings = table;
            m_minPoint = pmin;
            m_maxPoint = pmax;
            m_interp = interp;
            m_vmax = vmax;
            m_vmin = vmin;
            m_colorTemplate = template;
            this.ViewerId = viewerId;
            this.SetWorldMinPoint(worldMin);
        }
        /// <summary>
        /// Rebuilds everything from the current settings. It returns early when the object is
        /// hidden, when there is no world origin, or when the polyline JSON is empty, and in those
        /// cases the previous display list is left unchanged.
        /// </summary>
        public override void Update()
        {
            Visible = (bool)m_settings[StringKey.Visible];
            if (!Visible)
                return;
            if (WorldMinPoint == null)
                return;
            string jsonStr = (string)m_settings[StringKey.JsonPolyline];
            if (string.IsNullOrEmpty(jsonStr))
                return;
            List<Quad3D> quads = new List<Quad3D>();
            // If parsing or quad building throws, the exception is caught and only the quads added
            // before it are compiled.
            try
            {
                m_lines = JsonReader.DeserializeObject<List<List<PointD>>>(jsonStr);
                MakeQuads(quads);
            }
            catch 
            {
            }

            // The list id is allocated once and reused, so each Update recompiles the same list.
            if(m_compileList==0)
                m_compileList = gl.GenLists(1);
            gl.NewList(m_compileList, gl.COMPILE);
            double z = (double)m_settings[StringKey.CutLevel];
            // Normalized cut level handed to the palette. For example, with vmin 0, vmax 50 and a
            // cut level of 20, the value is 0.4.
            double val = (z - m_vmin) / (m_vmax - m_vmin);
            PaletteGL palGL = new PaletteGL(m_colorTemplate, val);
            int transparency = Convert.ToInt32(m_settings[StringKey.Transparency]);
            // Integer math: a transparency of 30 gives (100 - 30) * 255 / 100 = 178.
            int opacity = (NumOfSegments - transparency) * 255 / NumOfSegments;
            palGL.Opacity = opacity;
            // The palette texture width is the driver maximum, capped at 4096 texels.
            int maxSize = gl.GetIntegerv(gl.MAX_TEXTURE_SIZE);
            if (maxSize > 4 * 1024)
                maxSize = 4 * 1024;
            // The color is white because MODULATE multiplies it with the texel, so the palette
            // color shows unchanged.
            gl.Color3d(1.0, 1.0, 1.0);
            gl.TexParameteri(gl.TEXTURE_1D, gl.TEXTURE_WRAP_S, gl.CLAMP);
            gl.TexParameteri(gl.TEXTURE_1D, gl.TEXTURE_MAG_FILTER, gl.NEAREST);
            gl.TexParameteri(gl.TEXTURE_1D, gl.TEXTURE_MIN_FILTER, gl.NEAREST);
            gl.TexEnvi(gl.TEXTURE_ENV, gl.TEXTURE_ENV_MODE, gl.MODULATE);
            gl.TexImage1D(gl.TEXTURE_1D, 0, gl.RGBA, maxSize, 0, gl.RGBA, gl.UNSIGNED_BYTE, palGL.GetTexture1DBytes(gl.RGBA, maxSize, true));
            gl.Enable(gl.TEXTURE_1D);  // Enable Texture Mapping
            // Pushes the filled surface slightly back in depth so that lines drawn on it are not
            // hidden by it.
            gl.Enable(gl.POLYGON_OFFSET_FILL);
            gl.PolygonOffset(1f, 1f);
            gl.Begin(gl.QUADS);
            double[] values = new double[4];
            ColorGL nullColorGL = new ColorGL(System.Drawing.Color.Olive);
            for (int j = 0; j < quads.Count; j++)
            {
                Quad3D quad = quads[j];
                bool nominal = false;
                bool outBound = false;
                // Samples each corner and stops at the first value beyond ±1e15, so the corners
                // after it are not checked.
                for (int i = 0; i < 4; i++)
                {
                    values[i] = m_interp[quad.Points[i].X, quad.Points[i].Y, quad.Points[i].Z];
                    if (values[i] > 1e15)
                    {
                        nominal = true;
                        break;
                    }
                    if (values[i] < -1e15)
                    {
                        outBound = true;
                        break;
                    }

                }
                // A sample above 1e15 drops the whole quad.
                if (nominal)
                    continue;
                // A sample below -1e15 draws the whole quad at one fixed palette position instead
                // of by value.
                if (outBound)
                    for (int i = 0; i < 4; i++)
                    {
                        double X = quad.Points[i].X - WorldMinPoint.X;
                        double Y = quad.Points[i].Y - WorldMinPoint.Y;
                        double Z = quad.Points[i].Z - WorldMinPoint.Z;
                        gl.TexCoord1d(0.67);
                        gl.Normal3dv(quad.Normals[i].Coords);
                        gl.Vertex3d(X, Y, Z);
                    }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        double val1 = values[i];
                        // Maps a value into 0..1, and uses 1 when the range is empty. For example,
                        // with vmin 0 and vmax 50, a value of 20 gives 0.4.
                        float frac = m_vmax == m_vmin ? 1.0f : (float)((val1 - m_vmin) / (m_vmax - m_vmin));
                        gl.TexCoord1d(frac);
                        double X = quad.Points[i].X - WorldMinPoint.X;
                        double Y = quad.Points[i].Y - WorldMinPoint.Y;
                        double Z = quad.Points[i].Z - WorldMinPoint.Z;
                        gl.Normal3dv(quad.Normals[i].Coords);
                        gl.Vertex3d(X, Y, Z);
                    }
                }
            }
            gl.End();
            gl.EndList();

            // Contours are rebuilt only when enabled. An Isolines object from an earlier Update is
            // kept and only hidden.
            bool showIsolines = (bool)m_settings[StringKey.ShowIsolines];
            if (showIsolines)
            {
                MakeTriangles(quads);
                m_isolines = new Isolines();
                m_isolines.LineStyle = true;
                m_isolines.LineColor = (Color)m_settings[StringKey.LineColor];
                m_isolines.LabelColor = (Color)m_settings[StringKey.FontColor];
                m_isolines.LineWidth = Convert.ToInt32(m_settings[StringKey.LineWidth]);
                m_isolines.ShowLabels = (bool)m_settings[StringKey.ShowLabelOption];
                m_isolines.NumberOfContours = 1;
                m_isolines.MinValue = (double)m_settings[StringKey.Minimum];
                m_isolines.MaxValue = (double)m_settings[StringKey.Maximum];
                m_isolines.Interval = (double)m_settings[StringKey.Interval];
                m_isolines.LabelOffset = (double)m_settings[StringKey.LabelInterval];
                m_isolines.LabelSize = (float)m_settings[StringKey.FontSize];
                m_isolines.LabelFormat = m_settings[StringKey.NumberFormat].ToString();
                GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.LineSymbol lineType = (GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.LineSymbol)m_settings[StringKey.LineTypeOption];
                // This overrides the LineStyle set above: only the Dashed line type turns it on.
                if (lineType == GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.LineSymbol.Dashed)
                    m_isolines.LineStyle = true;
                else
                    m_isolines.LineStyle = false;
            }
            // Runs even when contours are off, so an existing Isolines object is updated with
            // Visible false and with the triangles from when it was built.
            if (m_isolines != null)
            {
                m_isolines.Visible = showIsolines;
                m_isolines.SetWorldMinPoint(WorldMinPoint);
                m_isolines.UpdateFromData(m_interp, m_triangles, ViewerId);
            }
        }
        /// <summary>
        /// Replays the compiled surface inside a pushed attribute state, then draws the contours
        /// outside that state.
        /// </summary>
        public override void Draw()
        {
            if (!Visible)
                return;
            gl.PushAttrib(gl.ALL_ATTRIB_BITS);
            gl.PolygonOffset(2.0f, 2.0f);
            gl.Enable(gl.POLYGON_OFFSET_FILL);
            // In wireframe mode the same display list is drawn as quad outlines.
            if (m_wireframe)
                gl.PolygonMode(gl.FRONT_AND_BACK, gl.LINE);
            else
                gl.PolygonMode(gl.FRONT_AND_BACK, gl.FILL);
            ColorGL colorGL = new ColorGL(System.Drawing.Color.Aqua);
            gl.Color3dv(colorGL.Colors);
            gl.CallList(m_compileList);
            gl.Disable(gl.POLYGON_OFFSET_FILL);
            // Restores the polygon mode and offset before the isolines draw, so they use their own
            // state.
            gl.PopAttrib();
            if(m_isolines != null)
                m_isolines.Draw();
        }

        /// <summary>
        /// Splits each quad along its 0–2 diagonal into triangles (0,1,2) and (0,2,3), two per
        /// quad, in list order.
        /// </summary>
        private void MakeTriangles(List<Quad3D> quads)
        {
            // transform quads to traingles
            m_triangles = new List<Triangle>();
            for (int i = 0; i < quads.Count; i++)
            {
                Vertex v0 = new Vertex(quads[i].Points[0].X, quads[i].Points[0].Y, quads[i].Points[0].Z);
                Vertex v1 = new Vertex(quads[i].Points[1].X,quads[i].Points[1].Y,quads[i].Points[1].Z);
                Vertex v2 = new Vertex(quads[i].Points[2].X,quads[i].Points[2].Y,quads[i].Points[2].Z);
                Vertex v3 = new Vertex(quads[i].Points[3].X,quads[i].Points[3].Y,quads[i].Points[3].Z);
                Triangle triangle1 = new Triangle(new Vertex[] { v0, v1, v2 });
                m_triangles.Add(triangle1);
                Triangle triangle2 = new Triangle(new Vertex[] { v0, v2, v3 });
                m_triangles.Add(triangle2);
            }
        }
        /// <summary>
        /// Appends quads to the caller's list and does nothing when no polylines were parsed.
        /// </summary>
        private void MakeQuads(List<Quad3D> quads)
        {
            if (m_lines == null)
                return;
            // The sampling step is one hundredth of the box's X width and is applied to segment
            // lengths in any direction.
            double step = (m_maxPoint.X - m_minPoint.X) / NumOfSegments;
            double z0 = 0;
            double z1 = 0;

            z0 = m_minPoint.Z;
            z1 = m_maxPoint.Z;

            for (int k = 0; k < m_lines.Count; k++)
            {
                List<PointD> points = m_lines[k];
                // An empty polyline gives a null start point, but the inner loop does not run
                // then. A polyline with one point adds no quads.
                PointD p0 = points.Count == 0 ? null : points[0];
                for (int j = 1; j < points.Count; j++)
                {
                    PointD p1 = points[j];
                    double length = Math.Sqrt((p0.X - p1.X) * (p0.X - p1.X) + (p0.Y - p1.Y) * (p0.Y - p1.Y));
                    // Each segment is cut into pieces no longer than the step. With a step of 10
                    // and a length of 35, count is 4, and the pieces end at 25%, 50%, 75% and 100%
                    // of the segment.
                    int count = (int)(length / step) + 1;
                    double frac = 1.0 / count;
                    double lastX = p0.X;
                    double lastY = p0.Y;
                    for (int i = 1; i <= count; i++)
                    {
                        double nextX = p0.X * (1.0 - i * frac) + p1.X * i * frac;
                        double nextY = p0.Y * (1.0 - i * frac) + p1.Y * i * frac;
                        double outL = z0;
                        // Band height. A Z range from 0 to 90 gives 10 per band.
                        double outW = (m_maxPoint.Z - m_minPoint.Z) / (NumOfLevels - 1);
                        for (int m = 1; m < NumOfLevels; m++)
                        {
                            // Band m runs from minZ + (m - 1) * outW up to minZ + m * outW, so m =
                            // 1..9 covers the full Z range with no gaps.
                            z0 = m_minPoint.Z + outW * m - outW;
                            z1 = m_minPoint.Z + outW * m;
                            double w0 = z1;
                            outL = z0;
                            Quad3D quad = new Quad3D();
                            // Corners run bottom-start, top-start, top-end, bottom-end, which
                            // gives a consistent winding around the quad.
                            quad.Points[0] = new Point3D(lastX, lastY, z0);
                            quad.Points[1] = new Point3D(lastX, lastY, z1);
                            quad.Points[2] = new Point3D(nextX, nextY, w0);
                            quad.Points[3] = new Point3D(nextX, nextY, outL);

                            // The normal comes from the horizontal edge and the vertical edge at
                            // corner 1. All four corners share it, so each quad is shaded flat.
                            Point3D normal = Utilities.MakeNormal(quad.Points[1] - quad.Points[2], quad.Points[1] - quad.Points[0]);
                            quad.Normals[0] = normal;
                            quad.Normals[1] = normal;
                            quad.Normals[2] = normal;
                            quad.Normals[3] = normal;
                            quads.Add(quad);
                        }
                        // The end of this piece becomes the start of the next, so neighboring
                        // strips share edges.
                        lastX = nextX;
                        lastY = nextY;
                    }
                    p0 = p1;
                }

            }
        }

        /// <summary>
        /// Looks up the render service's color template registered under "Elevation".
        /// </summary>
        private ColorTemplate GetDefaultTemplate()
        {
            return ServiceManager.Services.RenderService.ColorTemplates["Elevation"];
        }

    }
}

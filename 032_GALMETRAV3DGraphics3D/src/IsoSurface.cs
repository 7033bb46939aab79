/*
 * Builds and draws the triangle surface where an attribute equals one fixed level inside a 3D
 * grid. Geometry comes from the virtual grid's coordinate arrays when one is given, otherwise from
 * the x, y and z arrays. Values come from the virtual grid's attribute array, or else from the
 * attribute sampled at each node, and inactive nodes read NaN. The Updated flag, set by the
 * constructor and by CurrentTime, makes the next Update or Draw rebuild the triangles through
 * IsoSurfaceBuilder, with Position and Value as callbacks; otherwise the cached list is reused.
 */
using System;
using System.Collections.Generic;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Surface of one attribute level inside a 3D grid. Built on the virtual grid when one is
    /// given (its resampled coordinates and attribute), else on the grid nodes, reading the
    /// attribute at each node position.
    /// </summary>
    public class IsoSurface : Generic3D
    {
        private readonly IArray3D<double> m_x, m_y, m_z;
        private readonly IArray3D<bool> m_active;
        private readonly ICFValue m_attribute;
        private readonly double m_level;
        private readonly string m_attrName;
        private readonly VGrid m_vgrid;
        /// <summary>
        /// Cached result of IsoSurfaceBuilder.Build; null until the first Update, and replaced
        /// whole on each rebuild.
        /// </summary>
        private List<Point3D> m_triangles;
        /// <summary>
        /// Alpha passed to the draw call, where 1 is opaque.
        /// </summary>
        private double m_transparency = 1.0;
        private double m_currentTime;

        public IsoSurface(object refObject, IArray3D<double> x, IArray3D<double> y, IArray3D<double> z, IArray3D<bool> active,
            ICFValue attribute, double level, Point3D worldMin, string attrName, VGrid vgrid, bool colorFromAttribute)
        {
            m_refObject = refObject;
            m_x = x;
            m_y = y;
            m_z = z;
            m_active = active;
            m_attribute = attribute;
            m_level = level;
            m_attrName = attrName;
            m_vgrid = vgrid;
            ColorFromAttribute = colorFromAttribute;
            SetWorldMinPoint(worldMin);
            // Makes the first Update or Draw build the triangles.
            Updated = true;
        }

        public string Name { get; set; }
        public BorderSurface3D Border { get; set; }
        public bool ColorFromAttribute { get; set; }
        public bool ShowBorder { get; set; }
        public double CurrentValue { get { return m_level; } }
        public double MinAttributeValue { get; private set; }
        public double MaxAttributeValue { get; private set; }

        /// <summary>Setting a new time passes it to the grid (ITimeService) and rebuilds the surface.</summary>
        public double CurrentTime
        {
            get { return m_currentTime; }
            set
            {
                m_currentTime = value;
                SetTime(value);
                Updated = true;
            }
        }

        /// <summary>Transparency in percent: 0 opaque, 100 invisible.</summary>
        public void SetTransparency(int percent)
        {
            // Clamps percent to 0..100 before turning it into alpha: 25 gives 0.75, 150 gives 0
            // and -10 gives 1.
            m_transparency = 1.0 - Math.Max(0, Math.Min(100, percent)) / 100.0;
        }

        /// <summary>Range of the attribute over the nodes with data.</summary>
        public void GetAttributeMinMax()
        {
            double min = double.MaxValue, max = double.MinValue;
            int nx, ny, nz;
            Dimensions(out nx, out ny, out nz);
            for (int k = 0; k < nz; k++)
                for (int j = 0; j < ny; j++)
                    for (int i = 0; i < nx; i++)
                    {
                        double v = Value(i, j, k);
                        // NaN marks inactive or unsampled nodes, and magnitudes above 1e15 count
                        // as no-data; both are left out of the range.
                        if (double.IsNaN(v) || Math.Abs(v) > 1e15) continue;
                        min = Math.Min(min, v);
                        max = Math.Max(max, v);
                    }
            // When no node had data, min stays above max and both ends fall back to 0; values
            // {NaN, 3, -2, 1e20} give -2 and 3.
            MinAttributeValue = min <= max ? min : 0;
            MaxAttributeValue = min <= max ? max : 0;
        }

        public override void Update()
        {
            // Rebuilds only when flagged or never built.
            if (!Updated && m_triangles != null) return;
            int nx, ny, nz;
            Dimensions(out nx, out ny, out nz);
            m_triangles = IsoSurfaceBuilder.Build(nx, ny, nz, Position, Value, m_level);
            if (Border != null && ShowBorder) Border.Update();
            Updated = false;
        }

        public override void Draw()
        {
            if (!Visible) return;
            // Draw builds lazily, so a surface flagged since its last draw shows current data.
            if (m_triangles == null || Updated) Update();
            gl.Enable(gl.LIGHTING);
            if (m_transparency < 1.0)
            {
                gl.Enable(gl.BLEND);
                gl.BlendFunc(gl.SRC_ALPHA, gl.ONE_MINUS_SRC_ALPHA);
            }
            IsoSurfaceBuilder.Draw(m_triangles, at, Color ?? Point3D.One, m_transparency);
            // Blending is switched off even when it was not enabled, so it is off for whatever
            // draws next.
            gl.Disable(gl.BLEND);
            if (Border != null && ShowBorder) Border.Draw();
        }

        private void Dimensions(out int nx, out int ny, out int nz)
        {
            // Sizes come from the Z array indexed [k, j, i], so dimension 0 is the layer count and
            // dimension 2 the column count; Position and Value use the same order.
            IArray3D<double> z = m_vgrid != null ? m_vgrid.ZValues : m_z;
            nx = z.GetLength(2);
            ny = z.GetLength(1);
            nz = z.GetLength(0);
        }

        private Point3D Position(int i, int j, int k)
        {
            if (m_vgrid != null) return new Point3D(m_vgrid.XValues[k, j, i], m_vgrid.YValues[k, j, i], m_vgrid.ZValues[k, j, i]);
            return new Point3D(m_x[k, j, i], m_y[k, j, i], m_z[k, j, i]);
        }

        private double Value(int i, int j, int k)
        {
            // Virtual-grid attribute values are returned as they are, without the active mask.
            if (m_vgrid != null && m_vgrid.AttrValues != null) return m_vgrid.AttrValues[k, j, i];
            // An inactive node reads NaN, which the range scan skips.
            if (m_active != null && !m_active[k, j, i]) return double.NaN;
            if (m_attribute == null) return double.NaN;
            Point3D p = Position(i, j, k);
            return m_attribute[p.X, p.Y, p.Z];
        }
    }
}

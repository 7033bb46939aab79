using System;
using System.Collections.Generic;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Surface of one concentration level of a plume given on a regular grid (axes X, Y, Z,
    /// values [z, y, x]). Coloured by its own colour, or from the colour template by where its
    /// level lies in the plume's value range.
    /// </summary>
    internal class PlumeIsosurface : Generic3D
    {
        private readonly double[] m_x, m_y, m_z;
        private readonly double[,,] m_values;
        private double m_level;
        private List<Point3D> m_triangles;
        private ColorTemplate m_template;
        private ICFValue m_colorAttribute;

        public PlumeIsosurface(object refObject, double[] x, double[] y, double[] z, double[,,] values, double level,
            Point3D worldMin, bool colorFromPalette)
        {
            m_refObject = refObject;
            m_x = x;
            m_y = y;
            m_z = z;
            m_values = values;
            m_level = level;
            ColorFromPalette = colorFromPalette;
            SetWorldMinPoint(worldMin);
            Updated = true;
        }

        public string Name { get; set; }
        public ZalnevexBorderSurface Border { get; set; }
        public bool ColorFromPalette { get; set; }
        public bool ShowBorder { get; set; }
        public double CurrentValue { get { return m_level; } set { m_level = value; Updated = true; } }

        /// <summary>
        /// Colouring from the template: by the given attribute at the surface points, or, with
        /// none, the level's place in the plume's value range.
        /// </summary>
        public void SetColorAttribute(ICFValue attribute, ColorTemplate template)
        {
            m_colorAttribute = attribute;
            m_template = template;
        }

        public override void Update()
        {
            if (!Updated && m_triangles != null) return;
            m_triangles = IsoSurfaceBuilder.Build(m_x.Length, m_y.Length, m_z.Length,
                (i, j, k) => new Point3D(m_x[i], m_y[j], m_z[k]), (i, j, k) => m_values[k, j, i], m_level);
            if (Border != null && ShowBorder) Border.Update();
            Updated = false;
        }

        /// <summary>The draw colour: own colour, or the template colour of the level (0..1 in the value range).</summary>
        public Point3D DrawColor()
        {
            if (!ColorFromPalette || m_template == null) return Color ?? Point3D.One;
            double min = double.MaxValue, max = double.MinValue;
            foreach (double v in m_values)
            {
                if (Math.Abs(v) > 1e15) continue;
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
            double f = max > min ? (m_level - min) / (max - min) : 1;
            return Point3D.FromColor(m_template.GetColor(f));
        }

        public override void Draw()
        {
            if (!Visible) return;
            if (m_triangles == null || Updated) Update();
            gl.Enable(gl.LIGHTING);
            IsoSurfaceBuilder.Draw(m_triangles, at, DrawColor(), 1.0);
            if (Border != null && ShowBorder) Border.Draw();
        }
    }
}

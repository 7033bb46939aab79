/*
 * Builds a vertical curtain of quads under the polylines of one scene object and draws it coloured
 * by an attribute. GetQuads looks up the polyline object by id through the object manager and
 * takes the grid's X and Z extents. It cuts every polyline leg into pieces about one grid column
 * wide and stacks nine layers over each piece. The quad list is built once and cached; Draw and
 * ValueRange both read it. Draw first finds the attribute's range over all corners, then maps each
 * corner's value into it to pick a colour.
 */
using System;
using System.Collections.Generic;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Interface;
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Vertical curtain through a 3D grid along the polylines of one scene object: each polyline
    /// leg is cut into pieces no longer than one grid cell, each piece into layers from the grid's
    /// lowest to highest Z, and the quads are coloured by the attribute from the colour template.
    /// </summary>
    internal class SurfaceOnPolylines : Generic3D
    {
        /// <summary>
        /// Ten Z levels give nine layers of quads over each leg piece.
        /// </summary>
        private const int NumOfLevels = 10;

        private readonly IArray3D<double> m_x, m_y, m_z;
        private readonly Guid m_polylineId;
        private readonly ICFValue m_attribute;
        private readonly ColorTemplate m_template;
        private readonly uint m_compileList;
        private List<Quad3D> m_quads;

        public SurfaceOnPolylines(object refObject, IArray3D<double> x, IArray3D<double> y, IArray3D<double> z, IArray3D<bool> active,
            Guid polylineId, ICFValue attribute, ColorTemplate template, uint compileList, Point3D worldMin, VGrid vgrid)
        {
            m_refObject = refObject;
            m_x = x;
            m_y = y;
            m_z = z;
            m_polylineId = polylineId;
            m_attribute = attribute;
            m_template = template;
            m_compileList = compileList;
            SetWorldMinPoint(worldMin);
        }

        /// <summary>
        /// Draw switches the polygon mode to lines while this is set.
        /// </summary>
        public bool Wireframe { get; set; }

        /// <summary>The curtain's quads (corners bottom-left, top-left, top-right, bottom-right); built once.</summary>
        public List<Quad3D> GetQuads()
        {
            // The list is built on the first call only, so later changes to the polyline object
            // are not picked up.
            if (m_quads != null) return m_quads;
            m_quads = new List<Quad3D>();
            IPolylines lines = FindPolylines();
            // A missing polyline object or Z array leaves an empty list, and that empty list is
            // cached.
            if (lines == null || m_z == null) return m_quads;

            double zmin = double.MaxValue, zmax = double.MinValue, xmin = double.MaxValue, xmax = double.MinValue;
            // The arrays are indexed [k, j, i] with i fastest, so dimension 2 is the count of
            // nodes along X.
            int nx = m_z.GetLength(2), ny = m_z.GetLength(1), nz = m_z.GetLength(0);
            for (int k = 0; k < nz; k++)
                for (int j = 0; j < ny; j++)
                    for (int i = 0; i < nx; i++)
                    {
                        zmin = Math.Min(zmin, m_z[k, j, i]);
                        zmax = Math.Max(zmax, m_z[k, j, i]);
                        xmin = Math.Min(xmin, m_x[k, j, i]);
                        xmax = Math.Max(xmax, m_x[k, j, i]);
                    }
            // The piece length is the X extent of one grid column; for example, X from 0 to 100
            // with 11 nodes gives a step of 10.
            double step = nx > 1 ? (xmax - xmin) / (nx - 1) : xmax - xmin;
            // The Z range splits into NumOfLevels - 1 layers; for example, Z from 0 to 90 gives
            // layers 10 apart.
            double layer = (zmax - zmin) / (NumOfLevels - 1);

            for (int l = 0; l < lines.Count; l++)
            {
                // Entries that are not IPolyline, or that have no parts, add no quads.
                IPolyline line = lines.GetPolyline(l) as IPolyline;
                if (line == null || line.Parts == null) continue;
                foreach (IPoints part in line.Parts)
                    for (int p = 1; p < part.Count; p++)
                    {
                        IPoint p0 = part.GetPoint(p - 1), p1 = part.GetPoint(p);
                        // The leg length is measured in plan only; Z of the polyline points is
                        // ignored.
                        double length = Math.Sqrt((p1.X - p0.X) * (p1.X - p0.X) + (p1.Y - p0.Y) * (p1.Y - p0.Y));
                        // With a step of 10, a leg 25 long gives 3 equal pieces of about 8.33. A
                        // zero step, as with a single X column or a flat grid, keeps the leg
                        // whole.
                        int count = step > 0 ? (int)(length / step) + 1 : 1;
                        for (int s = 0; s < count; s++)
                        {
                            double f0 = (double)s / count, f1 = (double)(s + 1) / count;
                            double ax = p0.X + (p1.X - p0.X) * f0, ay = p0.Y + (p1.Y - p0.Y) * f0;
                            double bx = p0.X + (p1.X - p0.X) * f1, by = p0.Y + (p1.Y - p0.Y) * f1;
                            for (int m = 1; m < NumOfLevels; m++)
                            {
                                double z0 = zmin + layer * (m - 1), z1 = zmin + layer * m;
                                Quad3D quad = new Quad3D();
                                quad.Points[0] = new Point3D(ax, ay, z0);
                                quad.Points[1] = new Point3D(ax, ay, z1);
                                quad.Points[2] = new Point3D(bx, by, z1);
                                quad.Points[3] = new Point3D(bx, by, z0);
                                // One normal from the first three corners is copied to all four,
                                // so each quad is shaded flat.
                                Point3D n = Point3D.Normal(quad.Points[0], quad.Points[1], quad.Points[2]);
                                for (int c = 0; c < 4; c++) quad.Normals[c] = n;
                                m_quads.Add(quad);
                            }
                        }
                    }
            }
            return m_quads;
        }

        private IPolylines FindPolylines()
        {
            return ServiceManager.Services.ObjectManagementService.GetManager().GetObjectById(m_polylineId) as IPolylines;
        }

        /// <summary>Range of the attribute over the quad corners with data.</summary>
        private void ValueRange(out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            foreach (Quad3D quad in GetQuads())
                foreach (Point3D p in quad.Points)
                {
                    double v = m_attribute[p.X, p.Y, p.Z];
                    // NaN values and values beyond 1e15 in magnitude count as no data. If every
                    // corner is skipped, min stays above max and Draw uses 1 for every corner.
                    if (double.IsNaN(v) || Math.Abs(v) > 1e15) continue;
                    min = Math.Min(min, v);
                    max = Math.Max(max, v);
                }
        }

        public override void Draw()
        {
            if (!Visible || m_attribute == null) return;
            // Each vertex is shifted by at, or left unshifted when at is null.
            Point3D w = at ?? Point3D.Zero;
            double min, max;
            ValueRange(out min, out max);
            gl.PolygonMode(gl.FRONT_AND_BACK, Wireframe ? gl.LINE : gl.FILL);
            gl.Begin(gl.QUADS);
            foreach (Quad3D quad in GetQuads())
                for (int c = 0; c < 4; c++)
                {
                    Point3D p = quad.Points[c];
                    double v = m_attribute[p.X, p.Y, p.Z];
                    // The value maps to 0..1 within the range; for example, min 2, max 6 and v 5
                    // give 0.75.
                    double f = max > min ? (v - min) / (max - min) : 1;
                    // Without a template, every corner takes the object's Color, or Point3D.One
                    // when no Color is set.
                    Point3D color = m_template != null ? Point3D.FromColor(m_template.GetColor(f)) : (Color ?? Point3D.One);
                    gl.Color3d(color.X, color.Y, color.Z);
                    gl.Normal3d(quad.Normals[c].X, quad.Normals[c].Y, quad.Normals[c].Z);
                    gl.Vertex3d(p.X - w.X, p.Y - w.Y, p.Z - w.Z);
                }
            gl.End();
            // The fill mode is restored so later objects are not drawn as wireframe.
            gl.PolygonMode(gl.FRONT_AND_BACK, gl.FILL);
        }
    }
}

using System;
using System.Collections.Generic;

using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Marching tetrahedra over a structured grid: each cell is split into six tetrahedra and the
    /// surface where the value equals the level is cut out of each one as one or two triangles.
    /// Nodes without data (absolute value above 1e15, NaN) or inactive ones leave their cells out.
    /// </summary>
    internal static class IsoSurfaceBuilder
    {
        // The six tetrahedra of a cube along its 0-6 diagonal; corners numbered by bits (x, y, z).
        private static readonly int[][] s_tetras =
        {
            new[] { 0, 1, 3, 7 }, new[] { 0, 1, 5, 7 }, new[] { 0, 2, 3, 7 },
            new[] { 0, 2, 6, 7 }, new[] { 0, 4, 5, 7 }, new[] { 0, 4, 6, 7 }
        };

        /// <summary>
        /// Triangles (three points each, in order) of the level surface on a grid of nx * ny * nz
        /// nodes; position(i, j, k) gives a node and value(i, j, k) its value (NaN for none).
        /// </summary>
        public static List<Point3D> Build(int nx, int ny, int nz, Func<int, int, int, Point3D> position,
            Func<int, int, int, double> value, double level)
        {
            var triangles = new List<Point3D>();
            var p = new Point3D[8];
            var v = new double[8];
            for (int k = 0; k + 1 < nz; k++)
                for (int j = 0; j + 1 < ny; j++)
                    for (int i = 0; i + 1 < nx; i++)
                    {
                        bool valid = true;
                        for (int c = 0; c < 8 && valid; c++)
                        {
                            int ci = i + (c & 1), cj = j + ((c >> 1) & 1), ck = k + ((c >> 2) & 1);
                            v[c] = value(ci, cj, ck);
                            valid = !double.IsNaN(v[c]) && Math.Abs(v[c]) <= 1e15;
                            if (valid) p[c] = position(ci, cj, ck);
                        }
                        if (!valid) continue;
                        foreach (int[] t in s_tetras) Tetrahedron(p, v, t, level, triangles);
                    }
            return triangles;
        }

        private static void Tetrahedron(Point3D[] p, double[] v, int[] t, double level, List<Point3D> result)
        {
            var inside = new List<int>();
            var outside = new List<int>();
            foreach (int c in t) (v[c] < level ? inside : outside).Add(c);
            if (inside.Count == 0 || outside.Count == 0) return;
            if (inside.Count == 1 || outside.Count == 1)
            {
                List<int> single = inside.Count == 1 ? inside : outside;
                List<int> rest = inside.Count == 1 ? outside : inside;
                foreach (int r in rest) result.Add(Cut(p, v, single[0], r, level));
                return;
            }
            // Two on each side: the cut is a quad, given as two triangles.
            Point3D a = Cut(p, v, inside[0], outside[0], level);
            Point3D b = Cut(p, v, inside[0], outside[1], level);
            Point3D c2 = Cut(p, v, inside[1], outside[1], level);
            Point3D d = Cut(p, v, inside[1], outside[0], level);
            result.Add(a); result.Add(b); result.Add(c2);
            result.Add(a); result.Add(c2); result.Add(d);
        }

        /// <summary>The point on the edge a-b where the linearly interpolated value equals the level.</summary>
        public static Point3D Cut(Point3D[] p, double[] v, int a, int b, double level)
        {
            double t = v[b] == v[a] ? 0.5 : (level - v[a]) / (v[b] - v[a]);
            return p[a] + (p[b] - p[a]) * t;
        }

        /// <summary>Draws the triangles, shifted by -worldMin, with one flat normal each.</summary>
        public static void Draw(List<Point3D> triangles, Point3D worldMin, Point3D color, double alpha)
        {
            if (triangles == null) return;
            Point3D at = worldMin ?? Point3D.Zero;
            gl.Color4d(color.X, color.Y, color.Z, alpha);
            gl.Begin(gl.TRIANGLES);
            for (int i = 0; i + 2 < triangles.Count; i += 3)
            {
                Point3D n = Point3D.Normal(triangles[i], triangles[i + 1], triangles[i + 2]);
                gl.Normal3d(n.X, n.Y, n.Z);
                for (int c = 0; c < 3; c++)
                    gl.Vertex3d(triangles[i + c].X - at.X, triangles[i + c].Y - at.Y, triangles[i + c].Z - at.Z);
            }
            gl.End();
        }
    }
}

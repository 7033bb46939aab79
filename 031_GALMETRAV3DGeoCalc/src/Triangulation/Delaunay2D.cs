using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.V3D.GeoCalc.Triangulation
{
    /// <summary>
    /// Delaunay triangulation of points in the plane (Bowyer-Watson, points inserted in order of x
    /// so that triangles whose circumcircle lies wholly to the left are set aside as final).
    /// </summary>
    public static class Delaunay2D
    {
        private class Tri
        {
            public int A, B, C;
            public double Cx, Cy, R2;
        }

        /// <summary>
        /// Triangulates the points; each triangle's corners are indices into points, counter-clockwise.
        /// A point closer than tolerance to one already used is left out, so it is in no triangle.
        /// Fewer than three distinct points, or points all on one line, give no triangles.
        /// </summary>
        public static IntegerTriangle[] Triangulate(IList<PointD> points, double tolerance)
        {
            int n = points.Count;
            if (n < 3) return new IntegerTriangle[0];

            int[] order = Enumerable.Range(0, n).OrderBy(i => points[i].X).ThenBy(i => points[i].Y).ToArray();

            double minX = points.Min(p => p.X), maxX = points.Max(p => p.X);
            double minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y);
            double span = Math.Max(Math.Max(maxX - minX, maxY - minY), 1e-12);
            double midX = (minX + maxX) / 2, midY = (minY + maxY) / 2;

            // Corners n, n+1 and n+2 form a triangle around every point.
            double[] xs = new double[n + 3];
            double[] ys = new double[n + 3];
            for (int i = 0; i < n; i++) { xs[i] = points[i].X; ys[i] = points[i].Y; }
            xs[n] = midX - 20 * span; ys[n] = midY - span;
            xs[n + 1] = midX; ys[n + 1] = midY + 20 * span;
            xs[n + 2] = midX + 20 * span; ys[n + 2] = midY - span;

            List<Tri> open = new List<Tri> { MakeTri(n, n + 1, n + 2, xs, ys) };
            List<Tri> closed = new List<Tri>();
            List<int> used = new List<int>();
            double tol2 = tolerance * tolerance;

            foreach (int p in order)
            {
                double px = xs[p], py = ys[p];

                // Points are taken in order of x, so a near duplicate is among the last ones used
                // whose x is within tolerance.
                bool duplicate = false;
                for (int k = used.Count - 1; k >= 0 && px - xs[used[k]] <= tolerance; k--)
                {
                    double dx = px - xs[used[k]], dy = py - ys[used[k]];
                    if (dx * dx + dy * dy < tol2) { duplicate = true; break; }
                }
                if (duplicate) continue;
                used.Add(p);

                Dictionary<long, int> edges = new Dictionary<long, int>();
                List<int[]> edgeList = new List<int[]>();
                for (int t = open.Count - 1; t >= 0; t--)
                {
                    Tri tri = open[t];
                    double dx = px - tri.Cx;
                    if (dx > 0 && dx * dx > tri.R2)
                    {
                        // No later point (they all have larger x) can fall in this circle.
                        closed.Add(tri);
                        open.RemoveAt(t);
                        continue;
                    }
                    double dy = py - tri.Cy;
                    if (dx * dx + dy * dy < tri.R2)
                    {
                        AddEdge(edges, edgeList, tri.A, tri.B, n);
                        AddEdge(edges, edgeList, tri.B, tri.C, n);
                        AddEdge(edges, edgeList, tri.C, tri.A, n);
                        open.RemoveAt(t);
                    }
                }
                // The edges seen once bound the hole; each is joined to the new point.
                foreach (int[] e in edgeList)
                {
                    if (edges[Key(e[0], e[1], n)] == 1)
                        open.Add(MakeTri(e[0], e[1], p, xs, ys));
                }
            }

            List<IntegerTriangle> result = new List<IntegerTriangle>();
            foreach (Tri t in closed.Concat(open))
            {
                if (t.A >= n || t.B >= n || t.C >= n) continue;
                double cross = (xs[t.B] - xs[t.A]) * (ys[t.C] - ys[t.A]) - (ys[t.B] - ys[t.A]) * (xs[t.C] - xs[t.A]);
                if (cross == 0) continue;
                result.Add(cross > 0 ? new IntegerTriangle(t.A, t.B, t.C) : new IntegerTriangle(t.A, t.C, t.B));
            }
            return result.ToArray();
        }

        private static long Key(int a, int b, int n)
        {
            int lo = Math.Min(a, b), hi = Math.Max(a, b);
            return (long)lo * (n + 3) + hi;
        }

        private static void AddEdge(Dictionary<long, int> edges, List<int[]> edgeList, int a, int b, int n)
        {
            long key = Key(a, b, n);
            int count;
            if (edges.TryGetValue(key, out count))
                edges[key] = count + 1;
            else
            {
                edges[key] = 1;
                edgeList.Add(new[] { a, b });
            }
        }

        private static Tri MakeTri(int a, int b, int c, double[] xs, double[] ys)
        {
            double ax = xs[a], ay = ys[a], bx = xs[b], by = ys[b], cx = xs[c], cy = ys[c];
            double d = 2 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by));
            Tri t = new Tri { A = a, B = b, C = c };
            if (d == 0)
            {
                // Three points on one line: an endless circle that any later point falls in.
                t.Cx = (ax + bx + cx) / 3; t.Cy = (ay + by + cy) / 3; t.R2 = double.MaxValue;
                return t;
            }
            double a2 = ax * ax + ay * ay, b2 = bx * bx + by * by, c2 = cx * cx + cy * cy;
            t.Cx = (a2 * (by - cy) + b2 * (cy - ay) + c2 * (ay - by)) / d;
            t.Cy = (a2 * (cx - bx) + b2 * (ax - cx) + c2 * (bx - ax)) / d;
            double rx = ax - t.Cx, ry = ay - t.Cy;
            t.R2 = rx * rx + ry * ry;
            return t;
        }
    }
}

/*
 * Cuts a planar polygon of one or more rings into triangles. MakeTrianglesArray cleans the rings,
 * picks a 2D working plane from their combined Newell normal and builds the projections u and w,
 * so every helper works in 2D while keeping the 3D vertices. It nests the rings by point-in-ring
 * tests, orients each outer ring counter-clockwise and its holes clockwise, splices each hole into
 * its outer ring with Bridge, and clips ears from the merged ring with ClipEars. Output triangles
 * hold new copies of the vertices, not the input objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.V3D.Business.Model
{
    public partial class Triangle
    {
        #region Polygon tessellation

        /// <summary>
        /// Triangulates a polygon given as rings (outer rings and holes, odd-even rule as the GLU
        /// tessellator's default): the rings are flattened onto the plane their normal is closest
        /// to, holes are bridged into the ring around them and the result is cut into ears.
        /// Null rings and rings of fewer than three vertices are skipped. With maxRadius above
        /// zero every triangle is then split until no longest edge exceeds it.
        /// </summary>
        public static List<Triangle> MakeTrianglesArray(Vertex[][] parts, double maxRadius, int partCount)
        {
            List<Vertex[]> rings = new List<Vertex[]>();
            // Only the first partCount parts are read, and never past the end of the array.
            for (int i = 0; i < Math.Min(partCount, parts.Length); i++)
            {
                if (parts[i] == null) continue;
                List<Vertex> ring = new List<Vertex>();
                foreach (Vertex v in parts[i])
                {
                    if (v == null) continue;
                    // Consecutive repeated points are dropped so that no edge has zero length.
                    if (ring.Count > 0 && SamePlace(ring[ring.Count - 1], v)) continue;
                    ring.Add(v);
                }
                // A closing point equal to the first is dropped, because rings are treated as
                // closed implicitly.
                if (ring.Count > 1 && SamePlace(ring[0], ring[ring.Count - 1])) ring.RemoveAt(ring.Count - 1);
                if (ring.Count >= 3) rings.Add(ring.ToArray());
            }

            List<Triangle> result = new List<Triangle>();
            // When nothing usable is left, for example only null parts or two-point rings, the
            // result is an empty list.
            if (rings.Count == 0) return result;

            // Newell's normal of all rings picks the plane to work in.
            double nx = 0, ny = 0, nz = 0;
            foreach (Vertex[] r in rings)
                for (int i = 0; i < r.Length; i++)
                {
                    Vertex a = r[i], b = r[(i + 1) % r.Length];
                    // Each component is twice the signed area of the rings projected onto the
                    // other two axes, so the largest component names the plane with the least
                    // distortion.
                    nx += (a.Y - b.Y) * (a.Z + b.Z);
                    ny += (a.Z - b.Z) * (a.X + b.X);
                    nz += (a.X - b.X) * (a.Y + b.Y);
                }
            Func<Vertex, double> u, w;
            // Drops the dominant axis. Flipping w when that component is negative makes the summed
            // signed area in (u, w) non-negative, so counter-clockwise reads as positive in
            // SignedArea.
            if (Math.Abs(nz) >= Math.Abs(nx) && Math.Abs(nz) >= Math.Abs(ny))
            {
                u = v => v.X; w = v => nz >= 0 ? v.Y : -v.Y;
            }
            else if (Math.Abs(nx) >= Math.Abs(ny))
            {
                u = v => v.Y; w = v => nx >= 0 ? v.Z : -v.Z;
            }
            else
            {
                u = v => v.Z; w = v => ny >= 0 ? v.X : -v.X;
            }

            // A ring inside an odd number of other rings is a hole of the innermost of them.
            int[] depth = new int[rings.Count];
            int[] parent = new int[rings.Count];
            for (int i = 0; i < rings.Count; i++)
            {
                parent[i] = -1;
                double bestArea = double.MaxValue;
                for (int j = 0; j < rings.Count; j++)
                {
                    // Ring i counts every ring that contains its first vertex, and the smallest
                    // such ring by area becomes its direct parent. For outer A, hole B in A and
                    // island C in B, the depths are 0, 1 and 2, and C's parent is B.
                    if (i == j || !Inside(u(rings[i][0]), w(rings[i][0]), rings[j], u, w)) continue;
                    depth[i]++;
                    double area = Math.Abs(SignedArea(rings[j], u, w));
                    if (area < bestArea) { bestArea = area; parent[i] = j; }
                }
            }

            for (int i = 0; i < rings.Count; i++)
            {
                // Odd depth means a hole. Even depth, including islands inside holes, means an
                // outer ring with its own triangulation.
                if (depth[i] % 2 != 0) continue;
                List<Vertex> outer = new List<Vertex>(rings[i]);
                // Outer rings are made counter-clockwise, as ClipEars expects, and holes clockwise
                // in the loop below.
                if (SignedArea(rings[i], u, w) < 0) outer.Reverse();
                List<List<Vertex>> holes = new List<List<Vertex>>();
                for (int j = 0; j < rings.Count; j++)
                {
                    // Only holes directly inside this ring belong to it; deeper islands are
                    // handled as their own outer rings.
                    if (parent[j] != i || depth[j] % 2 == 0) continue;
                    List<Vertex> hole = new List<Vertex>(rings[j]);
                    if (SignedArea(rings[j], u, w) > 0) hole.Reverse();
                    holes.Add(hole);
                }
                // Holes are bridged from their rightmost vertex, rightmost hole first.
                foreach (List<Vertex> hole in holes.OrderByDescending(h => h.Max(u)))
                    Bridge(outer, hole, holes, u, w);
                foreach (Triangle t in ClipEars(outer, u, w))
                {
                    // With a positive maxRadius each ear goes to MakeTriangulationWithRadius,
                    // which adds its pieces to result.
                    if (maxRadius > 0)
                        MakeTriangulationWithRadius(t, maxRadius, result);
                    else
                        result.Add(t);
                }
            }
            return result;
        }

        private static bool SamePlace(Vertex a, Vertex b)
        {
            // Compares coordinates exactly, so points that are only nearly equal are kept.
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        private static double SignedArea(IList<Vertex> ring, Func<Vertex, double> u, Func<Vertex, double> w)
        {
            double s = 0;
            for (int i = 0; i < ring.Count; i++)
            {
                Vertex a = ring[i], b = ring[(i + 1) % ring.Count];
                // Shoelace sum: the unit square (0,0),(1,0),(1,1),(0,1) gives +1, and the reverse
                // order gives -1.
                s += u(a) * w(b) - u(b) * w(a);
            }
            return s / 2;
        }

        private static bool Inside(double px, double py, IList<Vertex> ring, Func<Vertex, double> u, Func<Vertex, double> w)
        {
            bool inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                double xi = u(ring[i]), yi = w(ring[i]), xj = u(ring[j]), yj = w(ring[j]);
                // Even-odd ray cast towards +u. The first test excludes horizontal edges, so the
                // divisor is never zero.
                if ((yi > py) != (yj > py) && px < (xj - xi) * (py - yi) / (yj - yi) + xi)
                    inside = !inside;
            }
            return inside;
        }

        private static double Cross(double ax, double ay, double bx, double by, double cx, double cy)
        {
            // Positive when a, b and c turn left (counter-clockwise), zero when they are
            // collinear.
            return (bx - ax) * (cy - ay) - (by - ay) * (cx - ax);
        }

        private static bool SegmentsCross(double ax, double ay, double bx, double by, double cx, double cy, double dx, double dy)
        {
            double d1 = Cross(cx, cy, dx, dy, ax, ay), d2 = Cross(cx, cy, dx, dy, bx, by);
            double d3 = Cross(ax, ay, bx, by, cx, cy), d4 = Cross(ax, ay, bx, by, dx, dy);
            // Only proper crossings count: the strict signs mean segments that only touch or share
            // an endpoint do not block.
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
        }

        /// <summary>
        /// Joins the hole to the ring by a two-way cut from the hole's rightmost vertex to the
        /// nearest ring vertex the cut can reach without crossing an edge.
        /// </summary>
        private static void Bridge(List<Vertex> outer, List<Vertex> hole, List<List<Vertex>> holes, Func<Vertex, double> u, Func<Vertex, double> w)
        {
            // hi is the hole vertex with the largest u, the first one on ties.
            int hi = 0;
            for (int i = 1; i < hole.Count; i++)
                if (u(hole[i]) > u(hole[hi])) hi = i;
            Vertex h = hole[hi];
            double hx = u(h), hy = w(h);

            int best = -1;
            // Outer vertices are tried nearest first, by squared distance in the plane.
            foreach (int oi in Enumerable.Range(0, outer.Count).OrderBy(i => Math.Pow(u(outer[i]) - hx, 2) + Math.Pow(w(outer[i]) - hy, 2)))
            {
                double ox = u(outer[oi]), oy = w(outer[oi]);
                bool blocked = false;
                // The cut is checked against the outer ring, with already-bridged holes included,
                // and against every hole of this ring.
                foreach (List<Vertex> ring in new[] { outer }.Concat(holes))
                {
                    for (int i = 0; i < ring.Count && !blocked; i++)
                    {
                        Vertex a = ring[i], b = ring[(i + 1) % ring.Count];
                        blocked = SegmentsCross(hx, hy, ox, oy, u(a), w(a), u(b), w(b));
                    }
                    if (blocked) break;
                }
                if (!blocked) { best = oi; break; }
            }
            // If every cut is blocked, vertex 0 is used anyway.
            if (best < 0) best = 0;

            List<Vertex> merged = new List<Vertex>();
            merged.AddRange(outer.Take(best + 1));
            // Walks the hole from hi all the way round back to hi, then repeats outer[best] to
            // close the cut. Outer o0..o3 with best 1 and hole h0..h2 with hi 2 give o0 o1 h2 h0
            // h1 h2 o1 o2 o3.
            for (int k = 0; k <= hole.Count; k++) merged.Add(hole[(hi + k) % hole.Count]);
            merged.Add(outer[best]);
            merged.AddRange(outer.Skip(best + 1));
            outer.Clear();
            outer.AddRange(merged);
        }

        /// <summary>
        /// Ear clipping of a counter-clockwise ring (in the working plane).
        /// </summary>
        private static List<Triangle> ClipEars(List<Vertex> ring, Func<Vertex, double> u, Func<Vertex, double> w)
        {
            List<Triangle> tris = new List<Triangle>();
            List<Vertex> poly = new List<Vertex>(ring);
            // Each pass removes one vertex, so the loop ends after Count - 3 passes.
            while (poly.Count > 3)
            {
                int ear = -1;
                int fallback = -1;
                for (int i = 0; i < poly.Count && ear < 0; i++)
                {
                    Vertex a = poly[(i + poly.Count - 1) % poly.Count], b = poly[i], c = poly[(i + 1) % poly.Count];
                    double ax = u(a), ay = w(a), bx = u(b), by = w(b), cx = u(c), cy = w(c);
                    double turn = Cross(ax, ay, bx, by, cx, cy);
                    // Reflex and straight corners are not ears.
                    if (turn <= 0) continue;
                    // fallback is the first convex corner, used when no corner is a clean ear.
                    if (fallback < 0) fallback = i;
                    bool empty = true;
                    foreach (Vertex p in poly)
                    {
                        // Skips the corner's own vertices and the duplicates that Bridge creates
                        // at the same spot. Any other vertex inside the triangle or on its edge
                        // disqualifies the ear.
                        if (ReferenceEquals(p, a) || ReferenceEquals(p, b) || ReferenceEquals(p, c)) continue;
                        double px = u(p), py = w(p);
                        if ((px == ax && py == ay) || (px == bx && py == by) || (px == cx && py == cy)) continue;
                        if (Cross(ax, ay, bx, by, px, py) >= 0 && Cross(bx, by, cx, cy, px, py) >= 0 && Cross(cx, cy, ax, ay, px, py) >= 0)
                        {
                            empty = false;
                            break;
                        }
                    }
                    if (empty) ear = i;
                }
                if (ear < 0)
                {
                    // Only degenerate corners are left: drop one (a convex one if there is any).
                    int drop = fallback >= 0 ? fallback : 0;
                    // A convex fallback still yields a triangle; with no convex corner, vertex 0
                    // is dropped without one.
                    if (fallback >= 0) tris.Add(MakeEar(poly, drop));
                    poly.RemoveAt(drop);
                    continue;
                }
                tris.Add(MakeEar(poly, ear));
                poly.RemoveAt(ear);
            }
            // The last triangle is kept only when its corners are not collinear.
            if (poly.Count == 3 && Cross(u(poly[0]), w(poly[0]), u(poly[1]), w(poly[1]), u(poly[2]), w(poly[2])) != 0)
                tris.Add(new Triangle(Copy(poly[0]), Copy(poly[1]), Copy(poly[2])));
            return tris;
        }

        private static Triangle MakeEar(List<Vertex> poly, int i)
        {
            // Builds a triangle from the previous, this and next vertex, wrapping at both ends.
            return new Triangle(Copy(poly[(i + poly.Count - 1) % poly.Count]), Copy(poly[i]), Copy(poly[(i + 1) % poly.Count]));
        }

        private static Vertex Copy(Vertex v)
        {
            return new Vertex(v.X, v.Y, v.Z);
        }

        #endregion
    }
}

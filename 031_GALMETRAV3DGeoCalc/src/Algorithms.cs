/*
 * Static 2D geometry helpers for polygons, polylines, segments and cell-centred grids.
 * Point-in-polygon tests first reject points outside a bounding box, then check the boundary with
 * PointOnLineSegment, then ray-cast each part. The array-based overloads wrap their points in a
 * PrimitiveIPolygon that serves as both the polygon and its bounding box. Many higher-level tests
 * for polylines, point sets, polygons and grid cells loop over vertices and call those point
 * tests. Refinement methods split edges to a maximum length and report where the original nodes
 * land, and decimation removes short runs. THRESHOLD is the shared default tolerance, and the
 * nested comparers snap coordinates onto an eps grid so that near-equal values hash together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using GALMETRA.V3D.GeoCalc.Interfaces;
using System.Diagnostics;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.GeoCalc
{
    public class Algorithms
    {
        /// <summary>
        /// Default tolerance. It is in coordinate units for distance checks, in segment-parameter
        /// units for LineSegmentIntersectLineSegment, and it is also the grid step of
        /// DefaultDoubleComparer.
        /// </summary>
        const double THRESHOLD = 1e-05;
        /// <summary>
        /// Two points are equal when both coordinates snap to the same multiple of eps, so Equals
        /// and GetHashCode agree and points can be dictionary keys. Snapping is a grid test, not a
        /// distance test: with eps 0.1, the X values 0.149 and 0.151 round to 0.1 and 0.2 and
        /// differ, while 0.051 and 0.149 both round to 0.1 and match.
        /// </summary>
        public class PointDEqualityComparer : IEqualityComparer<PointD>
        {
            private double m_eps;

            public PointDEqualityComparer(double eps)
            {
                m_eps = eps;
            }

            public double Round(double value)
            {
                return Round(value, m_eps);
            }

            public static double Round(double value, double eps)
            {
                // An eps of zero turns snapping off, so equality becomes exact. Math.Round rounds
                // half to even by default, so a value exactly halfway between grid points goes to
                // the even multiple.
                return (eps == 0.0) ? value : Math.Round(value / eps) * eps;
            }

            public bool Equals(PointD p1, PointD p2)
            {
                return Round(p1.X) == Round(p2.X) &&
                    Round(p1.Y) == Round(p2.Y);
            }

            public int GetHashCode(PointD obj)
            {
                // XOR of the two snapped hashes. Swapping X and Y gives the same hash, which only
                // adds collisions, not wrong answers, because Equals still compares each axis.
                return Round(obj.X).GetHashCode() ^ Round(obj.Y).GetHashCode();
            }
        }

        /// <summary>
        /// Shared comparer created at type initialisation, with THRESHOLD (1e-05) as its grid step.
        /// </summary>
        static DoubleEqualityComparer m_defaultDoubleComparer = new DoubleEqualityComparer(THRESHOLD);
        public static DoubleEqualityComparer DefaultDoubleComparer
        {
            get { return m_defaultDoubleComparer; }
        }

        private static bool m_polygonSaved = false;

        /// <summary>
        /// Applies the same snapping rule as PointDEqualityComparer to a single double. Values hash
        /// by their rounded value, so they can be grouped or deduplicated with tolerance.
        /// </summary>
        public class DoubleEqualityComparer : IEqualityComparer<double>
        {
            private double m_eps;

            public DoubleEqualityComparer(double eps)
            {
                m_eps = eps;
            }

            public double Round(double value)
            {
                return Round(value, m_eps);
            }

            public static double Round(double value, double eps)
            {
                return (eps == 0.0) ? value : Math.Round(value / eps) * eps;
            }

            public bool Equals(double x, double y)
            {
                return Round(x) == Round(y);
            }

            public int GetHashCode(double obj)
            {
                return Round(obj).GetHashCode();
            }
        }

        /// <summary>
        /// Compares edges as unordered pairs: (a,b) equals (b,a) when the endpoints match under the
        /// point comparer. The hash XORs the two endpoint hashes, which is symmetric, so both
        /// orientations land in the same bucket, as Equals requires.
        /// </summary>
        public class EdgeComparer : IEqualityComparer<Tuple<PointD, PointD>>
        {
            private PointDEqualityComparer m_pointComparer;

            public EdgeComparer(double precision)
            {
                m_pointComparer = new PointDEqualityComparer(precision);
            }

            public bool Equals(Tuple<PointD, PointD> x, Tuple<PointD, PointD> y)
            {
                return (m_pointComparer.Equals(x.Item1, y.Item1) && m_pointComparer.Equals(x.Item2, y.Item2)) ||
                    (m_pointComparer.Equals(x.Item1, y.Item2) && m_pointComparer.Equals(x.Item2, y.Item1));
                    
            }

            public int GetHashCode(Tuple<PointD, PointD> obj)
            {
                return m_pointComparer.GetHashCode(obj.Item1) ^ 
                    m_pointComparer.GetHashCode(obj.Item2);
            }
        }

        /// <summary>
        /// Reads only the first two components, so longer arrays are treated as 2D vectors.
        /// </summary>
        public static double DotProduct(double[] x, double[] y)
        {
            return x[0] * y[0] + x[1] * y[1];
        }

        /// <summary>
        /// Z component of the 3D cross product. It is positive when v2 lies counterclockwise of v1,
        /// e.g. (1,0)×(0,1)=1, and its magnitude is twice the area of the triangle the two vectors
        /// span.
        /// </summary>
        public static double CrossProduct2D(double[] v1, double[] v2)
        {
            return v1[0] * v2[1] - v1[1] * v2[0];
        }

        /// <summary>
        /// Barycentric test using dot products, with a as the origin. u weights edge a→c and v
        /// weights edge a→b; the point is inside, edges included, when both are non-negative and
        /// their sum is at most one. A degenerate triangle makes the denominator zero, so u and v
        /// become infinite or NaN.
        /// </summary>
        [Obsolete("Use more robust overloaded PointInsideTriangle that allows tolerance specified")]
        public static bool PointInsideTriangle(double[] p, double[] a, double[] b, double[] c)
        {
            // Compute vectors        
            double[] v0 = new double[2] { c[0] - a[0], c[1] - a[1] };
            double[] v1 = new double[2] { b[0] - a[0], b[1] - a[1] };
            double[] v2 = new double[2] { p[0] - a[0], p[1] - a[1] };

            // Compute dot products
            double dot00 = DotProduct(v0, v0);
            double dot01 = DotProduct(v0, v1);
            double dot02 = DotProduct(v0, v2);
            double dot11 = DotProduct(v1, v1);
            double dot12 = DotProduct(v1, v2);

            // Compute barycentric coordinates
            double invDenom = 1 / (dot00 * dot11 - dot01 * dot01);
            double u = (dot11 * dot02 - dot01 * dot12) * invDenom;
            double v = (dot00 * dot12 - dot01 * dot02) * invDenom;

            // Check if point is in triangle
            return (u >= 0) && (v >= 0) && (u + v <= 1);
        }

        // <param name="tolerance">Relative tolerance used for point in triangle testing algorithm. Use a positive number >0.0 if you want the triangle to be extended in every direction by a small amount</param>
        public static bool PointInsideTriangle(double[] p, double[] p1, double[] p2, double[] p3, double tolerance)
        {
            // areaT is twice the signed triangle area, and dividing by it makes a and b
            // independent of vertex winding. a is the barycentric weight of p1 and b that of p2,
            // both measured relative to p3; c completes the sum to one. A zero-area triangle
            // divides by zero.
            double[] v12 = new double[] { p1[0] - p3[0], p1[1] - p3[1] };
            double[] v23 = new double[] { p2[0] - p3[0], p2[1] - p3[1] };

            // area of triangle
            double areaT = CrossProduct2D(v12, v23);

            // calc the the cross products for each barycenter
            double a = (((p2[1] - p3[1]) * (p[0] - p3[0]) + (p3[0] - p2[0]) * (p[1] - p3[1])) / areaT);
            double b = (((p3[1] - p1[1]) * (p[0] - p3[0]) + (p1[0] - p3[0]) * (p[1] - p3[1])) / areaT);
            // Example: p1=(0,0), p2=(2,0), p3=(0,2), p=(0.5,0.5) give areaT=4, a=0.5, b=0.25 and
            // c=0.25. Indeed 0.5·p1 + 0.25·p2 + 0.25·p3 is p.
            double c = 1.0 - a - b;

            // with a zero (or negative) tolerance, points exactly on an edge of the triangle are inside.
            // with a positive tolerance the triangle is extended outwards: each barycentric coordinate may drop below
            // zero by the tolerance times the length of the opposite edge divided by the triangle area.
            if (tolerance <= 0)
                return (a >= 0.0) && (b >= 0.0) && (c >= 0.0);  // std way in which points "exactly" on the edge of polygon are included as inside the polygon
            else
            {
                // clamp towards the edge feature, rather than zero target
                double percent12 = Distance(new PointD(p1[0], p1[1]), new PointD(p2[0], p2[1])); // distance of edge between 1, 2 - opposite point 3 (edge barycenter value)
                double percent23 = Distance(new PointD(p2[0], p2[1]), new PointD(p3[0], p3[1])); // distance of edge between 2, 3 - opposite point 1 (edge barycenter value)
                double percent13 = Distance(new PointD(p1[0], p1[1]), new PointD(p3[0], p3[1])); // distance of edge between 1, 3 - opposite point 2 (edge barycenter value)

                // we need to divide by the total area to get the percentage moved along the edge
                double polyArea = Math.Abs(areaT);

                // a equals the signed distance from p to edge p2–p3, times that edge's length,
                // divided by |areaT|. So the bound a ≥ −tolerance·|p2p3|/|areaT| reduces to that
                // distance being at least −tolerance, and the same holds for b and c. In effect
                // tolerance is an absolute distance, in coordinate units, by which p may lie
                // outside each edge.
                return (a >= (0.0 - tolerance * percent23 / polyArea)) && (b >= (0.0 - tolerance * percent13 / polyArea)) &&
                    (c >= (0.0 - tolerance * percent12 / polyArea));
            }
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method from callers compiled without
        /// DEBUG, so LogEnabled keeps its default of false there.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(bool enable)
        {
            LogEnabled = enable;
        }

        static bool LogEnabled { get; set; }

        private static void LogPointInsidePolygon2D(IPolygon p, double x, double y)
        {
        }

        /// <summary>
        /// Averages the vertices of the first part only; other parts are ignored. A closing point
        /// that repeats the first vertex counts as one more vertex. This is the vertex mean, which
        /// differs from the area centroid for irregular shapes. An empty first part divides zero by
        /// zero and gives NaN coordinates.
        /// </summary>
        public static Tuple<double,double> GetPolygonCentroid(IPolygon polygon)
        {
            double x = 0.0;
            double y = 0.0;

            for (int n = 0; n < polygon.Parts[0].Count; n++)
            {
                IPoint curPoint = polygon.Parts[0].GetPoint(n);
                x = x + curPoint.X;
                y = y + curPoint.Y;
            }

            Tuple<double, double> centroid = new Tuple<double, double>(x/ polygon.Parts[0].Count, y / polygon.Parts[0].Count);

            return centroid;
        }

        // http://stackoverflow.com/questions/8721406/how-to-determine-if-a-point-is-inside-a-2d-convex-polygon
        public static bool PointInsidePolygon2D(double x, double y, IPolygon polygon, IMinMax mbr, double tolerance = THRESHOLD)
        {
            // Both the polygon and its bounding box are required. The box lets far-away points be
            // rejected before any edge is visited.
            if (polygon == null || mbr == null)
                throw new ArgumentNullException();

            // The box is widened by tolerance on every side, so points just outside an edge still
            // reach the edge tests.
            if (x > mbr.GetMaxX() + tolerance || x < mbr.GetMinX() - tolerance ||
                y > mbr.GetMaxY() + tolerance || y < mbr.GetMinY() - tolerance)
                return false;

            // Each part is tested on its own with its own parity flag, and the point counts as
            // inside when it is inside any single part. Parts are not combined, so a point inside
            // a part that lies within another part still returns true.
            for (int i = 0; i < polygon.PartCount; ++i)
            {
                // FROM http://stackoverflow.com/questions/8721406/how-to-determine-if-a-point-is-inside-a-2d-convex-polygon
                bool inside = false;
                IPoints part = polygon.Parts[i];
                // j trails n by one vertex and starts at the last vertex. The first pass therefore
                // tests the closing edge from last to first, and every part is treated as closed
                // whether or not its last point repeats the first.
                int j = part.Count - 1;
                for (int n = 0; n < part.Count; ++n)
                {
                    IPoint curPoint = part.GetPoint(n);
                    IPoint prevPoint = part.GetPoint(j);

                    // The boundary check uses the fixed THRESHOLD, not the tolerance argument. A
                    // zero-length edge, such as one from a repeated closing point, returns false
                    // here instead of reaching PointToLineDistance, which throws on it.
                    if (PointOnLineSegment(x, y, curPoint.X, curPoint.Y, prevPoint.X, prevPoint.Y))
                    {
                        // on boundary, always return TRUE as this means we are inside!
                        return true;
                    }
                    else if ((curPoint.Y - y) > tolerance != (prevPoint.Y - y) > tolerance &&
                        (((prevPoint.X - curPoint.X) * (y - curPoint.Y) / (prevPoint.Y - curPoint.Y)) + curPoint.X - x > tolerance))
                    {

                        // Ray casting towards +X. An edge counts when its endpoints lie on
                        // opposite sides of height y + tolerance and its X at height y is more
                        // than tolerance to the right of the point. The straddle test guarantees
                        // that the two Y values differ, so the division never divides by zero.
                        // Example: point (1,1), curPoint (2,0), prevPoint (2,3): −1>tol is false,
                        // 2>tol is true, the edge's X there is 2, and 2−1>tol, so parity flips.
                        inside = !inside;
                    }

                    j = n;
                }

                if (inside)
                {
                    return true;
                }
            }

            return false;
        }

        // Algorithm to check if point is inside 2D grid horizontal extent.
        // inputs are the x,y points, and a the cell centered grid with the extents.
        public static bool PointInsideGridHorizontalExtent(double x, double y, ICellCenteredGrid grid)
        {
            // need to define points of grid polygon. Define the four corners.
            double x_min = grid.ExtentMin[0];
            double y_min = grid.ExtentMin[1];

            double x_max_dum = x_min;
            double y_max_dum = grid.ExtentMax[1];

            double x_max = grid.ExtentMax[0];
            double y_max = y_max_dum;

            double x_min_dum = x_max;
            double y_min_dum = y_min;

            // The four corners (x_min,y_min), (x_min,y_max), (x_max,y_max), (x_max,y_min) trace
            // the extent rectangle; the _dum variables only supply the mixed corners. Only indices
            // 0 and 1 of ExtentMin and ExtentMax are read, so the test is horizontal only.
            PointD[] gridPolygon = new PointD[] { new PointD(x_min, y_min),
                new PointD(x_max_dum, y_max_dum),
                new PointD(x_max, y_max),
                new PointD(x_min_dum, y_min_dum)
            };

            // Delegates to the array overload with a tolerance of 1e-6, so a point on an edge
            // counts as inside through the boundary check.
            var inPoly = PointInsidePolygon2D(x, y, gridPolygon, 1e-6);

            return inPoly;
        }

        public static bool PointInsidePolygon2D(double x, double y, PointD[] polygon, double tolerance = 1e-6)
        {
            // Copies the vertices into a PrimitiveIPolygon with Z fixed at 0 and passes that one
            // object as both the polygon and its bounding box. A new object is built on every
            // call.
            double[] xReferencePoints = polygon
                .Select(v => v.X)
                .ToArray();

            double[] yReferencePoints = polygon
                .Select(v => v.Y)
                .ToArray();

            double[] zReferencePoints = polygon
                .Select(v => 0.0)
                .ToArray();

            PrimitiveIPolygon pipolygon = new PrimitiveIPolygon(xReferencePoints, yReferencePoints, zReferencePoints);
            return PointInsidePolygon2D(x, y, pipolygon, pipolygon, tolerance);
        }

        // User defined polygons are often rectangles. Need to check each point when they are supposed to be within the mesh's grid. 
        // Will have to check if they are inside the grids horizontally.
        public static bool PolygonIsInsideSurface(IPolygon polygon, ISurface surface)
        {
            // Compares only the points with the surface's X and Y bounds, both rounded to 6
            // decimals, so values that differ only beyond the sixth decimal compare equal. The
            // surface is treated as its bounding rectangle. A polygon with no points returns true.
            double surfaceMaxX = Math.Round(surface.GetMaxX(), 6);
            double surfaceMinX = Math.Round(surface.GetMinX(), 6);
            double surfaceMaxY = Math.Round(surface.GetMaxY(), 6);
            double surfaceMinY = Math.Round(surface.GetMinY(), 6);
            IPoint point = null;
            for (int i = 0; i < polygon.Parts.Count; ++i)
            {
                for (int j = 0; j < polygon.Parts[i].Count; j++)
                {
                    point = polygon.Parts[i].GetPoint(j);
                    if (Math.Round(point.X,6) > surfaceMaxX || Math.Round(point.X,6) < surfaceMinX ||
                        Math.Round(point.Y,6) > surfaceMaxY || Math.Round(point.Y,6) < surfaceMinY)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // User defined polylines are often rectangles. Need to check each point when they are supposed to be within the mesh's grid. 
        // Will have to check if they are inside the grids horizontally.
        public static bool PolylineInsideSurface(IPolyline polyline, ISurface surface)
        {
            // Applies the same rounded bounds test as PolygonIsInsideSurface to every point of
            // every polyline part. The first point out of bounds returns false.
            double surfaceMaxX = Math.Round(surface.GetMaxX(), 6);
            double surfaceMinX = Math.Round(surface.GetMinX(), 6);
            double surfaceMaxY = Math.Round(surface.GetMaxY(), 6);
            double surfaceMinY = Math.Round(surface.GetMinY(), 6);

            List<IPoints> points = polyline.Parts;
            foreach (IPoints length in points)
            {
                for (int j = 0; j< length.Count; j++)
                {
                    IPoint point = length.GetPoint(j);
                    if (Math.Round(point.X, 6) > surfaceMaxX || Math.Round(point.X, 6) < surfaceMinX ||
                        Math.Round(point.Y, 6) > surfaceMaxY || Math.Round(point.Y, 6) < surfaceMinY)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // User defined polylines. Need to check each point when they are supposed to be within the mesh's grid. 
        // Will have to check if they are inside the grids horizontally.
        public static bool PolylinesInsideSurface(IPolylines polylines, ISurface surface)
        {
            // Returns false at the first polyline that has a point outside; with no polylines the
            // initial true is returned. The cast requires every GetPolyline result to be an
            // IPolyline.
            bool isInside = true;
            for (int i = 0; i < polylines.Count; ++i)
            {
                isInside = PolylineInsideSurface((IPolyline)polylines.GetPolyline(i), surface);
                if (!isInside)
                {
                    return isInside;
                }
            }
            return isInside;
        }

        public static bool PointInsidePolygon2D(IPoint point, IPolygon polygon, IMinMax mbr)
        {
            return PointInsidePolygon2D(point.X, point.Y, polygon, mbr, THRESHOLD);
        }

        /// <summary>
        /// Stops at the first point outside; an empty set leaves isInside true.
        /// </summary>
        public static bool PointsInsidePolygon2D(IPoints points, IPolygon polygon, IMinMax mbr)
        {
            IPoint point = null;
            bool isInside = true;

            for (int i = 0; i < points.Count; ++i)
            {
                point = points.GetPoint(i);
                isInside = PointInsidePolygon2D(point.X, point.Y, polygon, mbr, THRESHOLD);
                if (!isInside)
                {
                    break;
                }
            }
            return isInside;
        }

        /// <summary>
        /// Only vertices are tested. A polyline counts as inside when every vertex is inside or on
        /// the boundary, even if an edge between two vertices passes outside a non-convex polygon.
        /// </summary>
        public static bool PolylineInsidePolygon2D(IPolyline polyline, IPolygon polygon, IMinMax minMax)
        {
            List<IPoints> lines = polyline.Parts;
            foreach (IPoints length in lines)
            {
                for (int j = 0; j < length.Count; j++)
                    if (!PointInsidePolygon2D(length.GetPoint(j), polygon, minMax))
                        return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as any vertex is inside or on the polygon. Edges are not
        /// intersected, so a polyline that crosses the polygon with all of its vertices outside
        /// returns false.
        /// </summary>
        public static bool PolylineIntersectsPolygon2D(IPolyline polyline, IPolygon polygon, IMinMax minMax)
        {
            List<IPoints> lines = polyline.Parts;
            foreach (IPoints length in lines)
            {
                for (int j = 0; j < length.Count; ++j)
                    if (PointInsidePolygon2D(length.GetPoint(j), polygon, minMax))
                        return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false at the first polyline with a vertex outside; no polylines gives true.
        /// </summary>
        public static bool PolylineInsidePolygon2D(IPolylines polylines, IPolygon polygon, IMinMax minMax)
        {
            bool isInside = true;
            for (int i = 0; i < polylines.Count; ++i)
            {
                isInside = PolylineInsidePolygon2D((IPolyline)polylines.GetPolyline(i), polygon, minMax);
                if (!isInside)
                {
                    return isInside;
                }
            }
            return isInside;
        }

        /// <summary>
        /// Note the argument order: outerPolygon comes first. Every vertex of every inner part must
        /// pass the point test against outerPolygon, with minMax as the box.
        /// </summary>
        public static bool IsInPolygon2D(IPolygon outerPolygon, IPolygon innerPolygon, IMinMax minMax)
        {
            List<IPoints> lines = innerPolygon.Parts;
            foreach (IPoints length in lines)
            {
                for (int j = 0; j < length.Count; ++j)
                    if (!PointInsidePolygon2D(length.GetPoint(j), outerPolygon, minMax))
                        return false;
            }
            return true;
        }

        /// <summary>
        /// Tests only the vertices of polygon1 against polygon2, in one direction. polygon2 must
        /// also implement IMinMax: otherwise the as cast yields null and PointInsidePolygon2D
        /// throws ArgumentNullException.
        /// </summary>
        public static bool IsPolygonIntersectPolygon2D(IPolygon polygon1, IPolygon polygon2)
        {
            for (int i = 0; i < polygon1.PartCount; ++i)
            {
                IPoints part = polygon1.Parts[i];
                for (int n = 0; n < part.Count; ++n)
                {
                    IPoint curPoint = part.GetPoint(n);
                    if (PointInsidePolygon2D(curPoint, polygon2, polygon2 as IMinMax))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sums the lengths of consecutive segments; fewer than two points give 0.
        /// </summary>
        public static double ComputeLength(List<PointD> points)
        {
            double length = 0.0;
            for (int i = 0; i < points.Count - 1; i++)
            {
                PointD point = points[i], nextPoint = points[i + 1];
                length += PointToPointDistance(point.X, point.Y, nextPoint.X, nextPoint.Y);
            }
            return length;
        }

        /// <summary>
        /// Seeds the extents from the first point of the first part, so the polygon needs at least
        /// one part with one point. It then scans every point of every part.
        /// </summary>
        public static void CalcPolygonExtents(IPolygon poly, out double minX, out double minY, out double maxX, out double maxY)
        {
            int i;
            int numParts = poly.Parts.Count;
            int j, count;

            IPoints part;

            IPoint firstPoint = poly.Parts[0].GetPoint(0);
            minX = maxX = firstPoint.X;
            minY = maxY = firstPoint.Y;

            numParts = poly.PartCount;
            for (i = 0; i < numParts; i++)
            {
                part = poly.Parts[i];
                count = part.Count;
                for (j = 0; j < count; j++)
                {
                    IPoint curPoint = part.GetPoint(j);
                    if (curPoint.X < minX)
                        minX = curPoint.X;
                    if (curPoint.X > maxX)
                        maxX = curPoint.X;
                    if (curPoint.Y < minY)
                        minY = curPoint.Y;
                    if (curPoint.Y > maxY)
                        maxY = curPoint.Y;
                }
            }
        }
		
        /// <summary>
        /// Rotates counterclockwise by angle degrees about the origin point, in a Y-up frame.
        /// Example: (1,0) rotated about (0,0) by 90 gives about (0,1). X comes out near 6e-17
        /// rather than exactly 0 because cos(π/2) is not exact in floating point.
        /// </summary>
        public static double[] Rotate2D(double originX, double originY, double toRotateX, double toRotateY, double angle)
        {
            double[] returnValue = new double[2];
            angle = angle * (Math.PI / 180.0); // to radians

            returnValue[0] = originX + (Math.Cos(angle) * (toRotateX - originX) -
                                        Math.Sin(angle) * (toRotateY - originY));
            returnValue[1] = originY + (Math.Sin(angle) * (toRotateX - originX) +
                Math.Cos(angle) * (toRotateY - originY));
            return returnValue;
        }
        /// <summary>
        /// Convenience method that returns the rotated coordinates as 
        /// a PointD struct.
        /// </summary>
        public static PointD Rotate2DPoint(double originX, double originY, double toRotateX, double toRotateY, double angle)
        {
            PointD returnValue = new PointD();
            angle = angle * (Math.PI / 180.0); // to radians

            returnValue.X = originX + (Math.Cos(angle) * (toRotateX - originX) -
                                        Math.Sin(angle) * (toRotateY - originY));
            returnValue.Y = originY + (Math.Sin(angle) * (toRotateX - originX) +
                Math.Cos(angle) * (toRotateY - originY));
            return returnValue;
        }

        /// <summary>
        /// Works in float. r is the position of the hit along segment 1 and s its position along
        /// segment 2; both lie between 0 and 1 for a hit within both segments. Parallel or
        /// collinear segments (denom 0) and hits outside either segment return PointF.Empty, whose
        /// coordinates are (0,0).
        /// </summary>
        public static PointF FindLineIntersection(PointF start1, PointF end1, PointF start2, PointF end2)
        {
            float denom = ((end1.X - start1.X) * (end2.Y - start2.Y)) -
                    ((end1.Y - start1.Y) * (end2.X - start2.X));

            //  AB & CD are parallel 
            if (denom == 0)
                return PointF.Empty;

            float numer = ((start1.Y - start2.Y) * (end2.X - start2.X)) -
                    ((start1.X - start2.X) * (end2.Y - start2.Y));

            // Example: (0,0)–(2,2) and (0,2)–(2,0) give denom −8, numer −4 and numer2 −4. So r = s
            // = 0.5 and the result is (1,1).
            float r = numer / denom;

            float numer2 = ((start1.Y - start2.Y) * (end1.X - start1.X)) -
                    ((start1.X - start2.X) * (end1.Y - start1.Y));

            float s = numer2 / denom;

            if ((r < 0 || r > 1) || (s < 0 || s > 1))
                return PointF.Empty;

            // Find intersection point
            PointF result = new PointF();
            result.X = start1.X + (r * (end1.X - start1.X));
            result.Y = start1.Y + (r * (end1.Y - start1.Y));

            return result;
        }

        /// <summary>
        /// Tests every segment of the open polyline against every polygon edge, including the
        /// closing edge, with THRESHOLD as the segment-extension margin. Only edge crossings count,
        /// so a polyline entirely inside the polygon returns false, as does a line of fewer than
        /// two points.
        /// </summary>
        public static bool LineIntersectPolygon(PointD[] line, PointD[] polygon)
        {
            for (int i = 0; i < line.Length - 1; ++i)
            {
                PointD start = line[i], end = line[i + 1];
                for (int j = 0; j < polygon.Length; ++j)
                {
                    PointD upoly, vpoly;
                    // The last index wraps to vertex 0, so the polygon need not repeat its first
                    // point.
                    if (j < polygon.Length - 1)
                    {
                        upoly = polygon[j];
                        vpoly = polygon[j + 1];
                    }
                    else
                    {
                        upoly = polygon[j];
                        vpoly = polygon[0];
                    }
                    if (LineSegmentIntersectLineSegment(start, end, upoly, vpoly, THRESHOLD))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Boxes that only touch at an edge or corner count as intersecting, because every
        /// rejecting comparison is strict.
        /// </summary>
        public static bool IsMBRIntersect(IMinMax mbr1, IMinMax mbr2)
        {
            if (mbr1.GetMinX() > mbr2.GetMaxX() || mbr1.GetMaxX() < mbr2.GetMinX() ||
            mbr1.GetMinY() > mbr2.GetMaxY() || mbr1.GetMaxY() < mbr2.GetMinY())
                return false;
            return true;
        }

        /// <summary>
        /// First requires the point to be within THRESHOLD of the infinite line. Then it checks d1
        /// + d2 ≈ d3, which holds only between the endpoints inclusive. A zero-length segment
        /// gives false, as PointToLineDistance throws on it.
        /// </summary>
        public static bool PointOnLineSegment(double x, double y, double x1, double y1, double x2, double y2)
        {
            if (x1 == x2 && y1 == y2)
                return false;

            bool result = false;
            double lineDist = Math.Abs(PointToLineDistance(x, y, x1, y1, x2, y2));
            if (lineDist <= THRESHOLD)
            {
                double d1 = Math.Sqrt((x - x1) * (x - x1) + (y - y1) * (y - y1));
                double d2 = Math.Sqrt((x2 - x) * (x2 - x) + (y2 - y) * (y2 - y));
                double d3 = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
                // Example on segment (0,0)–(1,0): (0.5,0) gives d1+d2 = 1 = d3 and is on the
                // segment. (2,0) lies on the infinite line, but d1+d2 = 3 against d3 = 1, so it is
                // rejected.
                result = Math.Abs(d3 - (d1 + d2)) <= THRESHOLD;
            }
            return result;
        }

        // line segment includes start and end points
        public static bool PointOnLine(PointD pt, PointD[] line, double eps = THRESHOLD)
        {
            // Exactly two points are required. eps bounds both the distance to the infinite line
            // and the slack in the check that d1+d2 matches the segment length.
            if (line.Length != 2)
                throw new ArgumentException();

            double x1 = line[0].X, y1 = line[0].Y, x2 = line[1].X, y2 = line[1].Y;
            double x = pt.X, y = pt.Y;

            // A zero-length segment gives false, as PointToLineDistance throws on it.
            if (x1 == x2 && y1 == y2)
                return false;

            double dist = Math.Abs(PointToLineDistance(x, y, x1, y1, x2, y2));
            return dist <= eps &&
                Math.Abs(Distance(pt, line[0]) + Distance(pt, line[1]) - Distance(line[0], line[1])) <= eps;
        }

        // line segment includes start and end points
        public static bool PointOnPolyLine(PointD pt, PointD[] line)
        {
            return PointOnPolyLine(pt.X, pt.Y, line);
        }

        // line segment includes start and end points
        public static bool PointOnPolyLine(double x, double y, PointD[] line)
        {
            // Tests each consecutive pair with PointOnLineSegment at the fixed THRESHOLD. The
            // polyline is not closed, so no segment from the last point back to the first is
            // tested.
            if (line.Length < 2)
                throw new ArgumentException();

            for (int i = 0; i < line.Length - 1; i++)
            {
                if (PointOnLineSegment(x, y, line[i].X, line[i].Y, line[i + 1].X, line[i + 1].Y))
                    return true;
            }

            return false;
        }
        

        public static bool PointOnPolygonBoundary(double x, double y, IPolygon polygon, IMinMax mbr, double tolerance = THRESHOLD)
        {

            // The tolerance argument both widens the bounding-box rejection and sets the slack of
            // each edge test through PointOnLine.
            if (x > mbr.GetMaxX() + tolerance || x < mbr.GetMinX() - tolerance ||
                y > mbr.GetMaxY() + tolerance || y < mbr.GetMinY() - tolerance)
                return false;

            foreach (IPoints part in polygon.Parts)
            {
                for (int i = 0; i < part.Count; i++)
                {
                    IPoint point = part.GetPoint(i);
                    // The last vertex pairs with vertex 0, so the closing edge is tested. A
                    // repeated closing point gives a zero-length edge, which PointOnLine reports
                    // as false.
                    IPoint nextPoint = (i == part.Count - 1) ? part.GetPoint(0) : part.GetPoint(i + 1);
                    if (PointOnLine(new PointD(x, y), new PointD[] { new PointD(point.X, point.Y), new PointD(nextPoint.X, nextPoint.Y) }, tolerance))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Signed distance to the infinite line through the two points, positive on the left of the
        /// direction (x0,y0)→(x1,y1). Example: for the line (0,0)→(1,0), point (0,1) gives +1 and
        /// point (0,−1) gives −1. Callers in this file take Math.Abs when they need a plain
        /// distance.
        /// </summary>
        public static double PointToLineDistance(double x, double y, double x0, double y0, double x1, double y1)
        {
            if (x0 == x1 && y0 == y1)
                throw new ArgumentException();

            return (((y0 - y1) * x + (x1 - x0) * y + (x0 * y1 - x1 * y0))
                    / Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)));
        }

        public static double PointToLineDistance(PointD point, PointD start, PointD end)
        {
            return PointToLineDistance(point.X, point.Y, start.X, start.Y, end.X, end.Y);
        }

        public static double PointToPointDistance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        // returns the perpendicular projection of the point on the segment, or null when it falls outside the segment
        public static double[] GetPerpendicularPointOnLineSegment(double x, double y, double x0, double y0, double x1, double y1)
        {
           // lenSqr holds the segment length, and squaring it in the division makes r equal
           // dot(p−p0, p1−p0)/|p1−p0|². Example: for segment (0,0)–(4,0), point (1,3) gives
           // r=4/16=0.25 and the result (1,0); point (5,1) gives r=1.25 and null. A zero-length
           // segment also gives null.
           double [] result = null;
           double lenSqr = PointToPointDistance(x0, y0, x1, y1);
           if (lenSqr > 0)
           {
               double r = ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0)) / (lenSqr * lenSqr);
               if (r >= 0 && r <= 1)
               {
                   result = new double[2];
                   result[0] = x0 + r * (x1 - x0);
                   result[1] = y0 + r * (y1 - y0);
               }
           }
           return result;
        }

        /// <summary>
        /// Returns the unclamped parameter along the segment: values below 0 or above 1 mean the
        /// projection lies on the line's extension beyond start or end. projectionX and projectionY
        /// are set even then. A zero-length segment throws ArgumentException.
        /// </summary>
        public static double GetPointProjectionToLineSegment(double x, double y, double startX, double startY, double endX, double endY, out double projectionX, out double projectionY)
        {
            if (startX == endX && startY == endY)
                throw new ArgumentException();

            double[] result = null;
            double lineLength = PointToPointDistance(startX, startY, endX, endY);
            double scale = ((x - startX) * (endX - startX) + (y - startY) * (endY - startY)) / (lineLength * lineLength);
            result = new double[2];
            projectionX = startX + scale * (endX - startX);
            projectionY = startY + scale * (endY - startY);
            return scale;
        }

        /// <summary>
        /// Array wrapper; only the first two elements of each array are read.
        /// </summary>
        public static double GetPointProjectionToLineSegment(double[] point, double[] start, double[] end, out double[] projection)
        {
            double x;
            double y;
            double scale = GetPointProjectionToLineSegment(point[0], point[1], start[0], start[1], end[0], end[1], out x, out y);
            projection = new double[] { x, y };
            return scale;
        }

        /// <summary>
        /// Compares the point's Y with the Y of the infinite line through start and end at the
        /// point's X. Above is NorthBound, below is SouthBound, and exact equality, with no
        /// tolerance, is OnLine. A vertical line has no such Y and returns Undefined. Example: line
        /// (0,0)–(2,2) and point (1,3): the line's Y is 1, so the result is NorthBound.
        /// </summary>
        public static VerticalPlacement GetVerticalPlacement(double[] point,double[] start, double[] end)
        {
            if (end[0] == start[0])
                return VerticalPlacement.Undefined;

            Func<double, double> f = x =>
                start[1] + ((end[1] - start[1]) * (x - start[0])) / (end[0] - start[0]);
            if (point[1] > f(point[0]))
            {
                return VerticalPlacement.NorthBound;
            }
            else if (point[1] < f(point[0]))
            {
                return VerticalPlacement.SouthBound;
            }
            else
            {
                return VerticalPlacement.OnLine;
            }
            
        }

        /// <summary>
        /// Mirror of GetVerticalPlacement with the axes swapped: the point's X is compared with the
        /// line's X at the point's Y, and larger X is EastBound. Example: line (0,0)–(2,2) and
        /// point (3,1): the line's X at Y=1 is 1, so the result is EastBound.
        /// </summary>
        public static HorizontalPlacement GetHorizontalPlacement(double[] point, double[] start, double[] end)
        {
            if (end[1] == start[1]) // horizontal line so undfined not east or west bound
                return HorizontalPlacement.Undefined;

            Func<double, double> f = y =>
                start[0] + ((end[0] - start[0]) * (y - start[1])) / (end[1] - start[1]);

            if (point[0] > f(point[1]))
            {
                return HorizontalPlacement.EastBound;
            }
            else if (point[0] < f(point[1]))
            {
                return HorizontalPlacement.WestBound;
            }
            else
            {
                return HorizontalPlacement.OnLine;
            }
        }

        // https://stackoverflow.com/questions/849211/shortest-distance-between-a-point-and-a-line-segment
        public static double DistanceToClosestSegmentPoint(PointD p, PointD start, PointD end)
        {
            // Uses the perpendicular foot when it falls within the segment, otherwise the nearer
            // endpoint, which is then the closest point. A zero-length segment also yields null
            // there and falls back to the endpoint distance.
            double[] perpendicularProjection = GetPerpendicularPointOnLineSegment(p.X, p.Y, start.X, start.Y, end.X, end.Y);
            if (perpendicularProjection == null)
            {
                return Math.Min(PointToPointDistance(p.X, p.Y, start.X, start.Y),
                    PointToPointDistance(p.X, p.Y, end.X, end.Y));
            }
            else
            {
                return PointToPointDistance(p.X, p.Y, perpendicularProjection[0], perpendicularProjection[1]);
            }
        }

        /// <summary>
        /// Parametric test: r is the position along segment 1 and s the position along segment 2.
        /// Parallel and collinear segments give denom 0 and return false even when they overlap.
        /// threshold widens the accepted parameter range, so it is a fraction of each segment's
        /// length, not a distance: 1e-05 on a 1000-unit segment allows 0.01 units past each end.
        /// </summary>
        public static bool LineSegmentIntersectLineSegment(PointD start1, PointD end1, PointD start2, PointD end2, double threshold = THRESHOLD)
        {
            // http://stackoverflow.com/questions/563198/how-do-you-detect-where-two-line-segments-intersect
            // original answer: http://stackoverflow.com/a/565282/1214408
            // update: http://stackoverflow.com/a/6853926/1214408
            double denom = ((end1.X - start1.X) * (end2.Y - start2.Y)) - ((end1.Y - start1.Y) * (end2.X - start2.X));

            if (denom == 0)
                return false;

            double r = (((start1.Y - start2.Y) * (end2.X - start2.X)) - ((start1.X - start2.X) * (end2.Y - start2.Y))) / denom;
            double s = (((start1.Y - start2.Y) * (end1.X - start1.X)) - ((start1.X - start2.X) * (end1.Y - start1.Y))) / denom;

            var lo = (0 - threshold);
            var hi = (1 + threshold);

            // we also need to check for intersection for segment extension endpoints
            if ((r < lo || r > hi) || (s < lo || s > hi))
                return false;

            return true;
        }

        /// <summary>
        /// Solves A·x + B·y = C for both lines, then keeps the solution only if the d1+d2 ≈ length
        /// check, within THRESHOLD, puts it on both segments. Parallel lines, or a crossing off
        /// either segment, give null. Example: (0,0)–(2,2) and (0,2)–(2,0) give det −8 and the
        /// point (1,1).
        /// </summary>
        public static double[] GetLineIntersection(PointD[] line1, PointD[] line2)
        {
            // http://stackoverflow.com/questions/4543506/algorithm-for-intersection-of-2-lines/
            if (line1 == null || line2 == null || line1.Length != 2 || line2.Length != 2)
                throw new ArgumentException();

            double[] result = null;

            double A1 = line1[1].Y - line1[0].Y;
            double B1 = line1[0].X - line1[1].X;
            double C1 = A1 * line1[0].X + B1 * line1[0].Y;

            double A2 = line2[1].Y - line2[0].Y;
            double B2 = line2[0].X - line2[1].X;
            double C2 = A2 * line2[0].X + B2 * line2[0].Y;

            double det = A1 * B2 - A2 * B1;
            if (det != 0)
            {
                double x = (B2 * C1 - B1 * C2) / det;
                double y = (A1 * C2 - A2 * C1) / det;

                double d1 = PointToPointDistance(x, y, line1[0].X, line1[0].Y);
                double d2 = PointToPointDistance(x, y, line1[1].X, line1[1].Y);
                double temp = PointToPointDistance(line1[0].X, line1[0].Y, line1[1].X, line1[1].Y);
                bool bOnLine1 = Math.Abs(d1 + d2 - temp) <= THRESHOLD;

                d1 = PointToPointDistance(x, y, line2[0].X, line2[0].Y);
                d2 = PointToPointDistance(x, y, line2[1].X, line2[1].Y);
                temp = PointToPointDistance(line2[0].X, line2[0].Y, line2[1].X, line2[1].Y);
                bool bOnLine2 = Math.Abs(d1 + d2 - temp) <= THRESHOLD;

                if (bOnLine1 && bOnLine2)
                    result = new double[] { x, y };
            }

            return result;
        }


        // match nodes from poly1 with poly2, returns poly1 subarray that match with poly2
        public static int[] FindCommonNodes(PointD[] poly1, PointD[] poly2, out Func<int, int> matchingNodes,
            IEqualityComparer<PointD> comparer = null)
        {
            // The default comparer has eps 0, so matching is exact. Add throws ArgumentException
            // if poly2 holds two points that the comparer treats as equal.
            Dictionary<PointD, int> poly2NodesDictionary = new Dictionary<PointD, int>(comparer ?? new PointDEqualityComparer(0.0));
            for (int i = 0; i < poly2.Length; ++i)
                poly2NodesDictionary.Add(poly2[i], i);

            // Pairs each poly1 index whose point exists in poly2 with that poly2 index. Repeated
            // points in poly1 each get their own entry.
            var matching =
                Enumerable.Range(0, poly1.Length).Where(i => poly2NodesDictionary.ContainsKey(poly1[i])).Select(i => new { src = i, dst = poly2NodesDictionary[poly1[i]] }).ToArray();

            Dictionary<int, int> matchingDictionary = new Dictionary<int, int>();
            foreach (var pair in matching)
                matchingDictionary.Add(pair.src, pair.dst);

            // The returned lookup throws KeyNotFoundException for a poly1 index that had no match,
            // so pass it only the returned indices. The delegate captures matchingDictionary and
            // keeps it alive.
            matchingNodes = src => matchingDictionary[src];

            return matchingDictionary.Keys.ToArray();
        }
        
        /// <summary>
        /// With maxEdge 0 the input array itself is returned, with every index retained. Otherwise
        /// the ring is closed and each edge is split, and the closing point is not emitted, so the
        /// result is an open ring. retainedNodes gives each original vertex's index in the result.
        /// </summary>
        public static PointD[] RefinedPolygon(PointD[] polygon, double maxEdge, out int[] retainedNodes)
        {
            List<int> retainedList = new List<int>();
            if (maxEdge == 0)
            {
                retainedNodes = Enumerable.Range(0, polygon.Length).Select(i => i).ToArray();
                return polygon;
            }
            else
            {
                PointD[] polyline = MakeClosePolygon(polygon);

                List<PointD> result = RefinedSegments(polyline, maxEdge, retainedList);
                PointD[] arrResult = result.ToArray();

                retainedNodes = retainedList.ToArray();
                return arrResult;
            }
        }

        /// <summary>
        /// maxEdges needs one entry per edge of the closed ring, that is, one per vertex of an
        /// unclosed input; maxEdges[i] applies to the edge from vertex i. Unlike the scalar
        /// overload there is no shortcut for 0; RefinedLineSegment returns just the start when the
        /// limit is not positive.
        /// </summary>
        public static PointD[] RefinedPolygon(PointD[] polygon, double[] maxEdges, out int[] retainedNodes)
        {
            List<int> retainedList = new List<int>();

            PointD[] polyline = MakeClosePolygon(polygon);

            List<PointD> result = RefinedSegments(polyline, maxEdges, retainedList);
            PointD[] arrResult = result.ToArray();

            retainedNodes = retainedList.ToArray();
            return arrResult;
        }

        /// <summary>
        /// Appends the first point when the last point differs from it under exact comparison.
        /// Otherwise the same array instance is returned, so callers must not assume a copy. Needs
        /// at least one point.
        /// </summary>
        public static PointD[] MakeClosePolygon(PointD[] polygon)
        {
            PointD[] poly;
            if (polygon[polygon.Length - 1].X != polygon[0].X || polygon[polygon.Length - 1].Y != polygon[0].Y)
            {
                poly = new PointD[polygon.Length + 1];
                for (int i = 0; i < polygon.Length; i++)
                    poly[i] = polygon[i];
                poly[poly.Length - 1] = polygon[0];
            }
            else
                poly = polygon;
            return poly;
        }

        /// <summary>
        /// RefinedSegments never emits the final node, so it is appended here and its index added
        /// last, which gives retainedNodes one entry per input node. Example: nodes (0,0),(4,0)
        /// with maxEdge 1 give (0,0),(1,0),(2,0),(3,0),(4,0) and retainedNodes [0,4].
        /// </summary>
        public static PointD[] RefinedLine(PointD[] nodes, double maxEdge, out int[] retainedNodes)
        {
            List<int> retainedList = new List<int>();
            if (maxEdge == 0)
            {
                retainedNodes = Enumerable.Range(0, nodes.Length).Select(i => i).ToArray();
                return nodes;
            }
            else
            {
                List<PointD> result = RefinedSegments(nodes, maxEdge, retainedList);
                PointD lastPoint = nodes.Last();

                retainedList.Add(result.Count);
                result.Add(new PointD(lastPoint.X, lastPoint.Y));

                PointD[] arrResult = result.ToArray();

                retainedNodes = retainedList.ToArray();
                return arrResult;
            }
        }

        /// <summary>
        /// Per-segment variant: maxEdges[i] limits the segment that starts at node i, so at least
        /// nodes.Length−1 entries are needed.
        /// </summary>
        public static PointD[] RefinedLine(PointD[] nodes, double[] maxEdges, out int[] retainedNodes)
        {
            List<int> retainedList = new List<int>();

            List<PointD> result = RefinedSegments(nodes, maxEdges, retainedList);
            PointD lastPoint = nodes.Last();

            retainedList.Add(result.Count);
            result.Add(new PointD(lastPoint.X, lastPoint.Y));

            PointD[] arrResult = result.ToArray();

            retainedNodes = retainedList.ToArray();
            return arrResult;
        }
        /// <summary>
        /// Repeats the scalar limit nodes.Length times, one more than the number of segments, so
        /// the array overload's index always stays in range.
        /// </summary>
        public static List<PointD> RefinedSegments(PointD[] nodes, double maxEdge, List<int> retainedList)
        {
            return RefinedSegments(nodes, Enumerable.Repeat(maxEdge, nodes.Length).ToArray(), retainedList);
        }

        /// <summary>
        /// For each segment, records where its start node lands in the output before appending the
        /// segment's points. A segment contributes its start and interior points but not its end,
        /// so consecutive segments do not duplicate the node they share.
        /// </summary>
        public static List<PointD> RefinedSegments(PointD[] nodes, double[] maxEdges, List<int> retainedList)
        {
            List<PointD> refined = new List<PointD>();
            
            for (int i = 0; i < nodes.Length - 1; i++)
            {
                retainedList.Add(refined.Count);
                PointD start = nodes[i], end = nodes[i + 1];
                refined.AddRange(RefinedLineSegment(maxEdges[i], ref start, ref end, false));
            }
            return refined;
        }

        /// <summary>
        /// The ref parameters are only read. A segment no longer than maxEdge, or a maxEdge that is
        /// not positive, yields just the start, plus the end if requested.
        /// </summary>
        public static List<PointD> RefinedLineSegment(double maxEdge, ref PointD start, ref PointD end, bool includeLastPoint = false)
        {
            List<PointD> refined = new List<PointD>();

            double lineLen = Math.Sqrt(Math.Pow(start.X - end.X, 2.0) + Math.Pow(start.Y - end.Y, 2.0));
            if (lineLen <= maxEdge || maxEdge <= 0) // no mesh adjustment or maxEdge is very small (actually impossible, but just in case)
            {
                refined.Add(start);
                if (includeLastPoint)
                    refined.Add(end);
                return refined;
            }

            double result = lineLen / maxEdge;
            // The piece count is lineLen/maxEdge rounded half to even, so a piece can be from
            // about 0.75 to just under 1.5 times maxEdge. Example: length 10 and maxEdge 3 give
            // 3.33→3 pieces of 3.33; length 2.5 and maxEdge 1 give 2.5→2 pieces of 1.25. A ratio
            // below 1.5 rounds to 1, and then only the start is kept.
            int quotient = (Convert.ToInt32(Math.Round(lineLen / maxEdge, MidpointRounding.ToEven)));

            double dx = (end.X - start.X) / quotient;
            double dy = (end.Y - start.Y) / quotient;

            if (quotient <= 1)
            {
                refined.Add(new PointD(start.X, start.Y));
            }
            else
            {
                double prevX = start.X, prevY = start.Y;
                if (dx != 0 || dy != 0)
                {
                    refined.Add(new PointD(start.X, start.Y));
                    for (int j = 1; j < quotient; j++)
                    {
                        double x = prevX + dx * j;
                        double y = prevY + dy * j;

                        PointD tmp = new PointD(x, y);
                        if (Distance(tmp, end) >= 0.50 * maxEdge)
                            refined.Add(tmp);
                    }
                }
            }

            if (includeLastPoint)
                refined.Add(end);

            return refined;
        }

        /// <summary>
        /// Walks the segments and accumulates the length since the last kept node. A node is
        /// removed while that running length is still below minLength, and the sum resets at each
        /// kept node. The first node is never removed, and the i+1 != count check always keeps the
        /// last. Example: X positions 0,1,2,5 with minLength 2.5 remove nodes 1 and 2 (runs 1 and
        /// 2), keep node 3, and give 0,5.
        /// </summary>
        public static PointD[] DecimatedLine(PointD[] nodes, double minLength, out int[] removedNodes)
        {
            int count = nodes.Length - 1;
            double segLength = 0.0;

            var removedList = new List<int>();
            for (int i = 0; i < count; i++)
            {
                var start = nodes[i];
                var end = nodes[i + 1];

                segLength += Distance(start, end);
                if (segLength < minLength && i + 1 != count)
                    removedList.Add(i + 1);
                else
                {
                    segLength = 0.0;
                }
            }

            removedNodes = removedList.ToArray();

            var toRemove = new HashSet<int>(removedNodes);
            var decimatedPolyline =
                Enumerable.Range(0, nodes.Length).Where(i => !toRemove.Contains(i))
                .Select(i => { return nodes[i]; }).ToArray();
            return decimatedPolyline;
        }


        public static double Distance(PointD p1, PointD p2)
        {
            return Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
        }

        public static double Distance3D(IPoint p1, IPoint p2)
        {
            return Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y) + (p1.Z - p2.Z) * (p1.Z - p2.Z));
        }

        /// <summary>
        /// min becomes the larger of the two starts and max the smaller of the two ends; the
        /// fallback picks handle intervals that do not overlap. The result is null unless max &gt;
        /// min, so intervals that only touch also give null. Example: [0,5] and [3,8] give [3,5];
        /// [0,2] and [3,8] give min 3 and max 3, hence null.
        /// </summary>
        public static double[] IntervalOverlap(double min1, double max1, double min2, double max2)
        {
            double min = (min1 <= min2) ? min2 : (min1 <= max2) ? min1 : max2;
            double max = (max1 >= max2) ? max2 : (max1 >= min2) ? max1 : min2;
            return max > min ? new double[] { min, max } : null;
        }

        public static double[] IntervalOverlap(double[] minMax1, double[] minMax2)
        {
            return IntervalOverlap(minMax1[0], minMax1[1], minMax2[0], minMax2[1]);
        }

        /// <summary>
        /// Returns 0 when the intervals do not overlap or only touch.
        /// </summary>
        public static double IntervalOverlapLength(double min1, double max1, double min2, double max2)
        {
            double[] overlap = IntervalOverlap(min1, max1, min2, max2);
            return overlap == null ? 0.0 : overlap[1] - overlap[0];
        }
        
        public static double IntervalOverlapLength(double[] minMax1, double[] minMax2)
        {
            double[] overlap = IntervalOverlap(minMax1, minMax2);
            return overlap == null ? 0.0 : overlap[1] - overlap[0];
        }

        // returns cells that are intersecting with polygon
        public static Dictionary<int, List<Tuple<int, int, int>>> CalculateCellsForArealGeometry(PointD[] polygon, ICellCenteredGrid cellCenteredGrid, int layer)
        {
            // A layer of −1 is mapped to layer 0.
            if (layer == -1)
                layer = 0;
            // Keys are −1 for cells of the parent grid itself and the child index i otherwise.
            // Empty lists are left out, so a missing key means no cells.
            var cellsListIndexes = new Dictionary<int, List<Tuple<int, int, int>>>();

            // there can be some cells at top level not intersecting with child grid extent

            // top level cells
            var cells = GetCellsInsidePolygon(polygon, cellCenteredGrid, layer);
            if (cells.Count != 0)
                cellsListIndexes[-1] = cells;

            // Only direct children are visited here. GetCellsInsidePolygon on each child still
            // excludes cells whose centre lies inside that child's own children.
            for (int i = 0; i < cellCenteredGrid.Count; i++)
            {
                ICellCenteredGrid childGrid = cellCenteredGrid.GetObjectByIndex(i) as ICellCenteredGrid;
                var childCells = GetCellsInsidePolygon(polygon, childGrid, layer);
                if (childCells.Count != 0)
                    cellsListIndexes[i] = childCells;
            }

            return cellsListIndexes;
        }


        /// <summary>
        /// A cell is selected when its centre, from GetX and GetY at the given layer, lies inside
        /// or on the polygon within 1e-6. Cells partly covered but with the centre outside are not
        /// returned. Tuples are (layer, row, column). Centres inside any child grid's extent,
        /// bounds inclusive, are skipped, which leaves those cells to the child grid.
        /// </summary>
        public static List<Tuple<int, int, int>> GetCellsInsidePolygon(PointD[] polygon, ICellCenteredGrid cellCenteredGrid, int layer)
        {
            List<Tuple<int, int, int>> cells = new List<Tuple<int, int, int>>();
            double eps = 1e-06;

            // create primitive polygon to use its MBR rather than computing a new one
            PrimitiveIPolygon primitivePolygon = GetPrimitivePolygon(polygon);

            // top grid cells
            for (int i = 0; i < cellCenteredGrid.Rows; i++)
            {
                for (int j = 0; j < cellCenteredGrid.Columns; j++)
                {
                    double x = cellCenteredGrid.GetX(layer, i, j);
                    double y = cellCenteredGrid.GetY(layer, i, j);

                    if (PointInsidePolygon2D(x, y, primitivePolygon, primitivePolygon, eps))
                    {
                        // we need to check if this x & y is NOT inside a child grid
                        bool isInsideChildExtent = false;
                        for (int k = 0; k < cellCenteredGrid.Count; k++)
                        {
                            ICellCenteredGrid childGrid = cellCenteredGrid.GetObjectByIndex(k) as ICellCenteredGrid;

                            double childMinX = childGrid.ExtentMin[0];
                            double childMinY = childGrid.ExtentMin[1];
                            double childMaxX = childGrid.ExtentMax[0];
                            double childMaxY = childGrid.ExtentMax[1];

                            if (x >= childMinX && x <= childMaxX
                                && y >= childMinY && y <= childMaxY)
                            {
                                isInsideChildExtent = true;
                                break;
                            }
                        }

                        if (!isInsideChildExtent) // only add the cell if NOT within a child grid domain
                            cells.Add(new Tuple<int, int, int>(layer, i, j));
                    }
                }
            }

            return cells;
        }

        // primitive polygon provides the MBR of the polygon
        private static PrimitiveIPolygon GetPrimitivePolygon(PointD[] polygon)
        {
            // Built once per call, this PrimitiveIPolygon serves every cell centre as both shape
            // and bounding box.
            double[] xReferencePoints = polygon
                .Select(v => v.X)
                .ToArray();

            double[] yReferencePoints = polygon
                .Select(v => v.Y)
                .ToArray();

            double[] zReferencePoints = polygon
                .Select(v => 0.0)
                .ToArray();

            return new PrimitiveIPolygon(xReferencePoints, yReferencePoints, zReferencePoints);
        }

        // unlike GetCellsInsidePolygon, cells that lie inside a child grid extent are included as well.

        public static List<Tuple<int, int, int>> GetTopLayerCellsInsidePolygonNoChildGridCare(PointD[] polygon, ICellCenteredGrid cellCenteredGrid)
        {
            // Uses layer 0 and the PointD[] overload with its default 1e-6 tolerance, which builds
            // a new PrimitiveIPolygon for each cell tested.
            List<Tuple<int, int, int>> cells = new List<Tuple<int, int, int>>();
            int layer = 0;

            // top grid cells
            for (int i = 0; i < cellCenteredGrid.Rows; i++)
            {
                for (int j = 0;j < cellCenteredGrid.Columns; j++)
                {
                    double x = cellCenteredGrid.GetX(layer, i, j);
                    double y = cellCenteredGrid.GetY(layer, i, j);

                    if (PointInsidePolygon2D(x,y,polygon))
                    {
                        cells.Add(new Tuple<int,int, int> (layer, i, j));
                    }
                }
            }

            return cells;
        }

        public static PointD[] CreateCellPolygonWithoutMBR(Tuple<int, int, int> cell, ICellCenteredGrid cellCenteredGrid)
        {
            // Passes the tuple items unchanged to CornerGetX and CornerGetY: first (Item1, Item2,
            // Item3), then Item2+1, then Item2+1 and Item3+1, then Item3+1. The result is a
            // quadrilateral without a repeated first point, which LineIntersectPolygon closes.
            int col = cell.Item1;
            int row = cell.Item2;
            int lay = cell.Item3;

            double x1 = cellCenteredGrid.CornerGetX(col, row, lay);
            double y1 = cellCenteredGrid.CornerGetY(col, row, lay);
            PointD pi = new PointD(x1, y1);

            double x2 = cellCenteredGrid.CornerGetX(col, row + 1, lay);
            double y2 = cellCenteredGrid.CornerGetY(col, row + 1, lay);
            PointD pi1 = new PointD(x2, y2);

            double x3 = cellCenteredGrid.CornerGetX(col, row + 1, lay + 1);
            double y3 = cellCenteredGrid.CornerGetY(col, row + 1, lay + 1);
            PointD pi2 = new PointD(x3, y3);

            double x4 = cellCenteredGrid.CornerGetX(col, row, lay + 1);
            double y4 = cellCenteredGrid.CornerGetY(col, row, lay + 1);
            PointD pi3 = new PointD(x4, y4);

            return new PointD [] { pi, pi1, pi2, pi3 };
        }

        // gets the cells that are "crossing" the polyline.
        public static List<Tuple<int, int, int>> GetCellsAlongLineSegment(PointD v1, PointD v2,
            List<Tuple<int, int, int>> cells, ICellCenteredGrid cellCenteredGrid)
        {
            // Keeps the given cells whose boundary the segment crosses. A cell that contains the
            // whole segment without crossing any of its edges is not included.
            List<Tuple<int, int, int>> cellIndexesAlongLine = new List<Tuple<int, int, int>>();

            PointD[] line = new PointD[] { v1, v2 };

            foreach (var cell in cells)
            {
                // check if the input linesegment intersects with this cell boundary
                if (LineSegmentIntersectCell(v1, v2, cell, cellCenteredGrid))
                    cellIndexesAlongLine.Add(cell);
            }

            return cellIndexesAlongLine;
        }

        public static bool LineSegmentIntersectCell(PointD pt1, PointD pt2, Tuple<int, int, int> cell, ICellCenteredGrid cellCenteredGrid)
        {
            // The crossing test is LineSegmentIntersectLineSegment with THRESHOLD. Touching a
            // corner within that parameter margin counts, while a segment collinear with a cell
            // edge gives no hit on that edge.
            PointD[] cellBoundary = CreateCellPolygonWithoutMBR(cell, cellCenteredGrid);
            return LineIntersectPolygon(new PointD[] { pt1, pt2 }, cellBoundary);
        }

        /// <summary>
        /// cellFace is used only when sideArea is true.
        /// </summary>
        public static double GetCellArea(bool sideArea, Tuple<int, int, int> cell, ICellCenteredGrid cellCenteredGrid, GALMETRA.V3D.Interface.Face cellFace)
        {
            // calculates the top face area or the cell face area for the cell

            if (sideArea)
                return GetCellSideFaceArea(cellFace, cell, cellCenteredGrid);
            else
                return GetCellTopFaceArea(cell, cellCenteredGrid);
        }

        public static double GetCellTopFaceArea(Tuple<int, int, int> cell, ICellCenteredGrid cellCenteredGrid)
        {
            // get the cell popint index for columns and rows
            int row = cell.Item2;
            // Uses Item2 as the row and Item3 as the column and ignores Item1, so the result is
            // the plan area Dx·Dy, the same for every layer.
            int column = cell.Item3;

            return (cellCenteredGrid.Dx[column] * cellCenteredGrid.Dy[row]);

        }

        public static double GetCellSideFaceArea(GALMETRA.V3D.Interface.Face cellFace, Tuple<int, int, int> cell, ICellCenteredGrid cellCenteredGrid)
        {
            int lay = cell.Item1;
            int row = cell.Item2;
            int col = cell.Item3;

            // Thickness is the elevation at index lay minus the elevation at lay+1 for the same
            // row and column, so lay+1 must be a valid first index of Elevation.
            double deltaElev = cellCenteredGrid.Elevation[lay, row, col] - cellCenteredGrid.Elevation[lay + 1, row, col];
            double area = 0;

            // RIGHT multiplies the thickness by the row width Dy and FRONT by the column width Dx.
            // TOP multiplies it by the mean of Dx and Dy. Any other face returns 0.
            if (cellFace == GALMETRA.V3D.Interface.Face.RIGHT)
                area = deltaElev * cellCenteredGrid.Dy[row];
            if (cellFace == GALMETRA.V3D.Interface.Face.FRONT)
                area = deltaElev * cellCenteredGrid.Dx[col];
            if (cellFace == GALMETRA.V3D.Interface.Face.TOP)  // use the average...
                area = deltaElev * (cellCenteredGrid.Dx[col] + cellCenteredGrid.Dy[row]) / 2;

            return area;
        }

        // vertex centers for a circle
        public static List<Tuple<double, double>> GetCirclePoints(Tuple<double, double> centerXY, double radius, int numberOfPoints)
        {
            List<Tuple<double, double>> pointLocations = new List<Tuple<double, double>>();
            // calculate the degree step between points for the circle

            double degreeStep = 360.0 / numberOfPoints;
            // A numberOfPoints of 0 gives an infinite step and a negative count gives a negative
            // step; either way the list is empty. Points start at angle 0, i.e. (x+radius, y), and
            // go counterclockwise: 4 points sit at 0, 90, 180 and 270 degrees.
            if (degreeStep > 0)
            {
                double x = centerXY.Item1;
                double y = centerXY.Item2;

                double degree = 0;
                while (pointLocations.Count < numberOfPoints)
                {
                    double x_2 = x + radius * Math.Cos(degree * Math.PI / 180);
                    double y_2 = y + radius * Math.Sin(degree * Math.PI / 180);

                    pointLocations.Add(new Tuple<double, double>(x_2, y_2));
                    degree += degreeStep;
                }
            }

            return pointLocations;
        }

        // makes barycenter for a closed polygon (last point repeats the first). Algorithm from http://math.stackexchange.com/questions/1129520/calculate-barycenter-of-triangle
        public static IPoint CalculateCoordinateOfMassCenter(IPoint[] polygon)
        {
            // Mean of the edge midpoints weighted by edge length, i.e. the centre of mass of the
            // outline as a wire, which differs from the area centroid for uneven shapes. Example:
            // square (0,0),(2,0),(2,2),(0,2),(0,0) gives (1,1). The last point must repeat the
            // first; the modulo maps i+1 = index back to 0, which is the same point. If every edge
            // has zero length, the division gives NaN.
            IPoint barycenter = new PrimitiveIPoint(0.0, 0.0, 0.0);
            double totalPolylineDistance = 0;
            int index = polygon.Length - 1;
            for (int i = 0; i < polygon.Length - 1; i++)
            {
                // Calculate the total distance of each edge.
                var edist = PointToPointDistance(polygon[i].X, polygon[i].Y, polygon[(i + 1) % index].X, polygon[(i + 1) % index].Y);
                barycenter.X += (edist * (polygon[i].X + polygon[(i + 1) % index].X)) / 2.0;
                barycenter.Y += (edist * (polygon[i].Y + polygon[(i + 1) % index].Y)) / 2.0;
                totalPolylineDistance += edist;
            }

            barycenter.X /= totalPolylineDistance;
            barycenter.Y /= totalPolylineDistance;

            return barycenter;
        }

        public static IPoint[] GetPointsFromPolygon(IPolygon polygon, int part)
        {
            // Returns null for a polygon with no parts or a part index past the end. The points
            // are copied into a new array.
            if (polygon.PartCount == 0)
                return null;
            else if (part >= polygon.PartCount)
                return null;
            
            List<IPoints> polyPoints = polygon.Parts;
            IPoints points = polyPoints[part];

            IPoint[] polygonPoints = new IPoint[points.Count];
            for (int i = 0; i < points.Count; i++)
                polygonPoints[i] = points.GetPoint(i);
            return polygonPoints;
        }

        public static IPoint[] RotatePoints(IPoint origin, IPoint[] pointsToRotate, double angle)
        {
            // Each result is a new PrimitiveIPoint with Z set to 0, so input Z values are dropped.
            // angle is in degrees, as in Rotate2D.
            IPoint[] rotatedPoints = new IPoint[pointsToRotate.Length];
            for (int n = 0; n < pointsToRotate.Length; n++) 
            {
                double[] d = Rotate2D(origin.X, origin.Y, pointsToRotate[n].X, pointsToRotate[n].Y, angle);
                rotatedPoints[n] = new PrimitiveIPoint(d[0], d[1], 0.0);
            }
            return rotatedPoints;
        }
    }
}

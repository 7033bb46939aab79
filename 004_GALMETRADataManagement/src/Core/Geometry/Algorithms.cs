/*
 * Static planar geometry helpers for polylines and grids, all working on X and Y. GetIntersection
 * tests two segments for a crossing. DrapeLine uses it to find where each polyline segment crosses
 * the grid's edges, interpolating Z along each crossed edge. ProjectPoint uses DistanceToLine to
 * choose the nearest segment and returns the distance along the polyline to the projected point,
 * and GetPointAtDistance walks the segments the other way, from a distance to a point.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.Core.Geometry
{
    public static class Algorithms
    {
        /// <summary>
        /// Intersects the infinite lines through both segments with the determinant formula, then
        /// accepts the point only if it lies in both segments' bounding boxes. Example: p
        /// (0,0)-(2,2) and q (0,2)-(2,0) give den -8 and xi = yi = -8 / -8 = 1, so the result is
        /// (1,1).
        /// </summary>
        public static bool GetIntersection(Point2D p1, Point2D p2, Point2D q1, Point2D q2, out Point2D intersection)
        {
            // The out value is always a new point, left at (0,0) whenever false is returned.
            intersection = new Point2D();

            double p1x = p1.X;
            double p1y = p1.Y;
            double p2x = p2.X;
            double p2y = p2.Y;
            double q1x = q1.X;
            double q1y = q1.Y;
            double q2x = q2.X;
            double q2y = q2.Y;

            double den = (p1x - p2x) * (q1y - q2y) - (p1y - p2y) * (q1x - q2x);

            // double.Epsilon is the smallest positive double, so only an exactly zero denominator
            // (parallel or collinear lines) counts as no crossing.
            if (System.Math.Abs(den) < double.Epsilon)
            {
                return false;
            }

            var xi = ((p1x * p2y - p1y * p2x) * (q1x - q2x) - (p1x - p2x) * (q1x * q2y - q1y * q2x)) / den;
            // For a vertical p segment, xi is snapped to its exact X so rounding cannot push it
            // outside a bounding box whose min and max are equal; the Y snap below does the same
            // for a horizontal p segment.
            if (p1x == p2x)
            {
                xi = p1x;
            }
            var yi = ((p1x * p2y - p1y * p2x) * (q1y - q2y) - (p1y - p2y) * (q1x * q2y - q1y * q2x)) / den;
            if (p1y == p2y)
            {
                yi = p1y;
            }

            // The bounds are inclusive, so crossings at segment end points count; a point on both
            // lines that sits in both boxes lies on both segments.
            if (xi >= System.Math.Min(p1x, p2x) && xi <= System.Math.Max(p1x, p2x) &&
                yi >= System.Math.Min(p1y, p2y) && yi <= System.Math.Max(p1y, p2y) &&
                xi >= System.Math.Min(q1x, q2x) && xi <= System.Math.Max(q1x, q2x) &&
                yi >= System.Math.Min(q1y, q2y) && yi <= System.Math.Max(q1y, q2y))
            {
                intersection.X = xi;
                intersection.Y = yi;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns each vertex with Z taken from the grid, plus a point at every crossing of a grid
        /// edge, in travel order. The line needs at least one point.
        /// </summary>
        public static List<Point3D> DrapeLine(IGrid3D grid,
            Point3D[] line)
        {
            List<Point3D> gridPts = new List<Point3D>();

            // && binds tighter than ||, so a NaN Z sends the vertex to the grid even when it is
            // outside the grid extent; otherwise an outside vertex keeps its own Z.
            double z = line[0].Z;

            //If it's within the boundaries drape it, else leave it as is.
            if (grid.MinX <= line[0].X && grid.MaxX >= line[0].X &&
                grid.MinY <= line[0].Y && grid.MaxY >= line[0].Y ||
                double.IsNaN(line[0].Z))
            {
                z = grid.GetValueAt(line[0].X, line[0].Y, out int xi, out int yi);
            }

            gridPts.Add(new Point3D
            {
                X = line[0].X,
                Y = line[0].Y,
                Z = z,
            });

            for (int l = 1; l < line.Length; l++)
            {
                //Get the points where the segment intersects the grid
                SortedDictionary<double, Point3D> intersections = new SortedDictionary<double, Point3D>();
                // Each node is paired with its neighbour at p + 1 and its neighbour at t + 1, so
                // each edge is tested once per segment, at a cost of Columns × Rows per segment.
                for (int p = 0; p < grid.Columns; p++)
                {
                    for (int t = 0; t < grid.Rows; t++)
                    {
                        if (p + 1 < grid.Columns && GetIntersection(grid[p, t], grid[p + 1, t], line[l - 1], line[l], out Point2D pt))
                        {
                            // u is the fraction along the edge measured on X only, and Z is
                            // interpolated linearly. Example: an edge from X 10, Z 5 to X 20, Z 9
                            // crossed at X 12.5 gives u 0.25 and Z 6.
                            double u = (pt.X - grid[p, t].X) / (grid[p + 1, t].X - grid[p, t].X);
                            z = (grid[p + 1, t].Z - grid[p, t].Z) * u + grid[p, t].Z;

                            // The key is the planar distance from the segment start, so the sorted
                            // dictionary orders crossings along the segment. A second crossing at
                            // the same distance, such as at a node shared by two edges, is
                            // dropped.
                            double d = System.Math.Sqrt(System.Math.Pow(pt.X - line[l - 1].X, 2) + System.Math.Pow(pt.Y - line[l - 1].Y, 2));
                            if (!intersections.ContainsKey(d))
                            {
                                // Y is taken from the grid node rather than from the computed
                                // crossing.
                                intersections.Add(d, new Point3D(pt.X, grid[p, t].Y, z));
                            }
                        }

                        if (t + 1 < grid.Rows && GetIntersection(grid[p, t], grid[p, t + 1], line[l - 1], line[l], out Point2D pt2))
                        {
                            // Same interpolation along the edge toward row t + 1, measured on Y
                            // only.
                            double v = (pt2.Y - grid[p, t].Y) / (grid[p, t + 1].Y - grid[p, t].Y);
                            z = (grid[p, t + 1].Z - grid[p, t].Z) * v + grid[p, t].Z;

                            double d = System.Math.Sqrt(System.Math.Pow(pt2.X - line[l - 1].X, 2) + System.Math.Pow(pt2.Y - line[l - 1].Y, 2));
                            if (!intersections.ContainsKey(d))
                            {
                                // X is taken from the grid node rather than from the computed
                                // crossing.
                                intersections.Add(d, new Point3D(grid[p, t].X, pt2.Y, z));
                            }
                        }
                    }
                }

                // Crossings go in before the segment's end vertex, in ascending distance, so the
                // output follows the line's direction.
                gridPts.AddRange(intersections.Values.ToArray());

                //If it's within the boundaries drape it, else leave it as is.
                z = line[l].Z;
                if (grid.MinX <= line[l].X && grid.MaxX >= line[l].X &&
                    grid.MinY <= line[l].Y && grid.MaxY >= line[l].Y ||
                    double.IsNaN(line[l].Z))
                {
                    z = grid.GetValueAt(line[l].X, line[l].Y, out int xi, out int yi);
                }

                gridPts.Add(new Point3D
                {
                    X = line[l].X,
                    Y = line[l].Y,
                    Z = z,
                });


            }

            return gridPts;
        }

        /// <summary>
        /// For each segment, r = dot(point - pt1, segment) / length² places the foot of the
        /// perpendicular. Segments with r outside [0, 1] are skipped, but their length is still
        /// added so distanceCount stays the chainage of the next segment start. Example: line
        /// (0,0),(10,0),(10,10) and point (12,5): segment 0 gives r 1.2 and is skipped, segment 1
        /// gives r 0.5, foot (10,5) and returns 10 + 0.5 × 10 = 15. NaN and a null point come back
        /// when no segment accepts the point.
        /// </summary>
        public static double ProjectPoint(List<Point2D> line, Point2D point, out Point2D projectedPoint)
        {
            SortedDictionary<double, double> projectedDistances = new SortedDictionary<double, double>();
            SortedDictionary<double, Point2D> projPoints = new SortedDictionary<double, Point2D>();
            double distanceCount = 0;
            projectedPoint = null;

            for (int i = 0; i < line.Count - 1; i++)
            {
                Point2D pt1 = line[i];
                Point2D pt2 = line[i + 1];

                //Get the lengths
                double w = pt2.X - pt1.X;
                double h = pt2.Y - pt1.Y;
                double pointW = point.X - pt1.X;
                double pointH = point.Y - pt1.Y;

                //Plane length
                double l = System.Math.Sqrt(System.Math.Pow(w, 2) + System.Math.Pow(h, 2));

                double r = (w * pointW + h * pointH) / System.Math.Pow(l, 2);

                //If r is greater than 1 and it's the last part then r = 1
                if (r > 0 && r - 1 > 0 && r - 1 < 1e-10 && i == line.Count - 2)
                {
                    r = 1;
                }

                //If r is negative and it's the first step let it slide
                if (i == 0 && r < 0 && r > -0.001)
                { r = 0; }


                // On the first segment, r between -0.001 and 0 has already been set to 0 above;
                // anything more negative is rejected here.
                if (r < 0)
                {
                    //Negative means that is before the starting part of the line
                    distanceCount += l;
                    continue;
                }
                if (r > 1)
                {
                    // Larger than 1 means that it's beyond this section of the plane.
                    distanceCount += l;
                    continue;
                }

                //Calculate the projected point
                double px = pt1.X + r * w;
                double py = pt1.Y + r * h;
                // This is overwritten for each accepted segment; the nearest one is chosen after
                // the loop.
                projectedPoint = new Point2D(px, py);

                // DistanceToLine returns a squared distance, which is enough here because only the
                // ordering of keys is used.
                double distance = GALMETRA.DataManagement.Core.Geometry.Algorithms.DistanceToLine(pt1, pt2, point);

                // When two segments tie on distance, the earlier one, with the lower chainage, is
                // kept.
                if (!projectedDistances.ContainsKey(distance))
                {
                    projectedDistances.Add(distance, distanceCount + r * l);
                    projPoints.Add(distance, projectedPoint);
                }

                distanceCount += l;
            }

            if (projectedDistances.Count == 0)
            {
                return double.NaN;
            }

            // ElementAt(0) of a SortedDictionary is its smallest key, so this is the nearest
            // accepted segment.
            projectedPoint = projPoints.ElementAt(0).Value;
            return projectedDistances.ElementAt(0).Value;
        }
        /// <summary>
        /// Returns the squared distance from point to segment AB. t is the unnormalised projection:
        /// t ≤ 0 means A is nearest, t ≥ l2 means B is nearest, and otherwise the squared cross
        /// product divided by l2 gives the perpendicular distance. Example: A (0,0), B (4,0), P
        /// (1,3) give t 4, l2 16 and 144 / 16 = 9. A zero-length segment gives t 0 and so the
        /// distance to A.
        /// </summary>
        public static double DistanceToLine(Point2D vertexA, Point2D vertexB, Point2D point)
        {
            double l2 = System.Math.Pow(vertexB.X - vertexA.X, 2) + System.Math.Pow(vertexB.Y - vertexA.Y, 2);

            double t = (point.X - vertexA.X) * (vertexB.X - vertexA.X) + (point.Y - vertexA.Y) * (vertexB.Y - vertexA.Y);

            if (t <= 0)
            {
                return System.Math.Pow(point.X - vertexA.X, 2) + System.Math.Pow(point.Y - vertexA.Y, 2);
            }

            if (t >= l2)
            {
                return System.Math.Pow(point.X - vertexB.X, 2) + System.Math.Pow(point.Y - vertexB.Y, 2);
            }

            return System.Math.Pow((point.X - vertexA.X) * (vertexB.Y - vertexA.Y) - (point.Y - vertexA.Y) * (vertexB.X - vertexA.X), 2) / l2;

        }

        /// <summary>
        /// Walks the segments, summing their lengths until the next segment passes the distance,
        /// then interpolates inside it. Example: (0,0),(3,4),(3,10) at distance 7: the first length
        /// is 5, the second ends at 11 &gt; 7, r = 2 / 6, so the result is (3,6). Distance ≤ 0
        /// returns the first vertex itself, and a distance at or past the total length returns the
        /// last vertex itself.
        /// </summary>
        public static Point2D GetPointAtDistance(double distance, List<Point2D> line)
        {
            if (distance <= 0)
            {
                return line[0];
            }
            double total = 0;
            for (int i = 0; i < line.Count - 1; i++)
            {
                Point2D vertex1 = line[i];
                Point2D vertex2 = line[i + 1];

                double w = vertex2.X - vertex1.X;
                double h = vertex2.Y - vertex1.Y;

                double len = System.Math.Sqrt(System.Math.Pow(w, 2) + System.Math.Pow(h, 2));
                if (total + len > distance)
                {
                    double r = (distance - total) / len;

                    return new Point2D((vertex2.X - vertex1.X) * r + vertex1.X, (vertex2.Y - vertex1.Y) * r + vertex1.Y);
                }
                total += len;

            }

            return line.Last();
        }

    }
}

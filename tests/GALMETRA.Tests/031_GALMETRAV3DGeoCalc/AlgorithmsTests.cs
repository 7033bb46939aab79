/*
 * Checks the 2-D geometry helpers in Algorithms, both on plain point arrays and on closed
 * PrimitiveIPolygon rings. It covers point-in-polygon on a concave shape, segment crossing and
 * touching, a segment against a polygon's edges, point-on-boundary, and circle sampling. Most
 * cases use the L-shaped polygon L, and the inside tests probe its cut-out corner, where x and y
 * run from 4 to 10.
 */
using System;
using System.Linq;
using GALMETRA.V3D.GeoCalc;
using Xunit;

namespace GALMETRA.Tests.GeoCalc
{
    public class AlgorithmsTests
    {
        private static PointD P(double x, double y) { return new PointD(x, y); }

        // An L shape: the square 0..10 without its upper right 6 x 6 corner.
        private static readonly PointD[] L = { P(0, 0), P(10, 0), P(10, 4), P(4, 4), P(4, 10), P(0, 10) };

        [Fact]
        public void PointInsidePolygon2D_ConcavePolygon_NotchIsOutside_EdgeIsInside()
        {
            // (2,8) and (8,2) lie in the two arms and (8,8) lies in the removed corner. (10,2) on
            // the right edge counts as inside, while x = 10.1 is just past it.
            Assert.True(Algorithms.PointInsidePolygon2D(2, 8, L));
            Assert.True(Algorithms.PointInsidePolygon2D(8, 2, L));
            Assert.False(Algorithms.PointInsidePolygon2D(8, 8, L));
            Assert.True(Algorithms.PointInsidePolygon2D(10, 2, L));
            Assert.False(Algorithms.PointInsidePolygon2D(10.1, 2, L));
        }

        [Fact]
        public void GetLineIntersection_GivesTheCrossing_OnlyWithinBothSegments()
        {
            // The crossing comes back as an {x, y} array; the two diagonals of the square 0..10
            // meet at (5,5).
            Assert.Equal(new[] { 5.0, 5.0 }, Algorithms.GetLineIntersection(new[] { P(0, 0), P(10, 10) }, new[] { P(0, 10), P(10, 0) }));
            // The lines cross at (5,5), beyond the end of the second segment.
            Assert.Null(Algorithms.GetLineIntersection(new[] { P(0, 0), P(10, 10) }, new[] { P(0, 10), P(4, 6) }));
            // Parallel segments have no crossing point and give null.
            Assert.Null(Algorithms.GetLineIntersection(new[] { P(0, 0), P(10, 0) }, new[] { P(0, 1), P(10, 1) }));
        }

        [Fact]
        public void LineSegmentIntersection_ParallelNever_TouchingAtAnEndCounts()
        {
            Assert.False(Algorithms.LineSegmentIntersectLineSegment(P(0, 0), P(10, 0), P(0, 1), P(10, 1)));
            // Sharing only the end point (10,0) is enough to intersect. The vertical at x = 11
            // would meet the line y = 0, but past the first segment's end.
            Assert.True(Algorithms.LineSegmentIntersectLineSegment(P(0, 0), P(10, 0), P(10, 0), P(10, 5)));
            Assert.False(Algorithms.LineSegmentIntersectLineSegment(P(0, 0), P(10, 0), P(11, -1), P(11, 5)));
        }

        [Fact]
        public void LineIntersectPolygon_SeesACrossingOfTheClosingEdge()
        {
            // Only the edge from the last vertex back to the first (x = 0) is crossed.
            Assert.True(Algorithms.LineIntersectPolygon(new[] { P(-1, 5), P(1, 5) }, L));
            // This segment lies wholly inside the removed corner and meets no edge.
            Assert.False(Algorithms.LineIntersectPolygon(new[] { P(6, 6), P(9, 9) }, L));
        }

        // The ring with its first point repeated at the end, as closed rings are given.
        private static PrimitiveIPolygon Closed(PointD[] ring)
        {
            // The z array is all zeros. The ring built from the arrays stops at the last vertex,
            // so the first point is appended to Parts[0] to close it.
            var polygon = new PrimitiveIPolygon(ring.Select(p => p.X).ToArray(), ring.Select(p => p.Y).ToArray(), new double[ring.Length]);
            ((PrimitiveIPoints)polygon.Parts[0]).Add(new PrimitiveIPoint(ring[0].X, ring[0].Y, 0));
            return polygon;
        }

        [Fact]
        public void PointInsidePolygon2D_ClosedRing_IsTested()
        {
            var l = Closed(L);
            Assert.True(Algorithms.PointInsidePolygon2D(2, 8, l, l));
            Assert.False(Algorithms.PointInsidePolygon2D(8, 8, l, l));
        }

        [Fact]
        public void PointOnPolygonBoundary_CountsOnlyPointsWithinAnEdge()
        {
            var l = Closed(L);
            // (2,10) lies within the top edge from (4,10) to (0,10).
            Assert.True(Algorithms.PointOnPolygonBoundary(2, 10, l, l));
            // On the line through the top edge (4,10)-(0,10), but past its end.
            Assert.False(Algorithms.PointOnPolygonBoundary(8, 10, l, l));
        }

        [Fact]
        public void GetCirclePoints_GivesTheAskedNumberOfPoints()
        {
            // Both a small and a large count come back exactly, with no extra point added to close
            // the circle.
            Assert.Equal(7, Algorithms.GetCirclePoints(Tuple.Create(0.0, 0.0), 1, 7).Count);
            Assert.Equal(400, Algorithms.GetCirclePoints(Tuple.Create(0.0, 0.0), 1, 400).Count);
        }
    }
}

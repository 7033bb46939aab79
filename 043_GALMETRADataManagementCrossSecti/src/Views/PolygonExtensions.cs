/*
 * Geometry tests on IPolygon node lists: self-intersection, winding direction, overlap of two
 * polygons and point containment. HasSelfIntersection tests each edge against every edge with the
 * segment test built from Orientation and OnSegment. Intersects projects both polygons onto edge
 * normals through IsSeparatingAxis. Edges run from each node to the next, and the last node joins
 * back to the first.
 */
using System;
using System.Linq;
using System.Drawing;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
  public static class PolygonExtensions
  {
    public static bool HasSelfIntersection(this IPolygon polygon)
    {
      // Reports true when any edge meets more than three edges: itself and the adjacent edges it
      // touches at shared corners.
      int count = polygon.Nodes.Count();
      for (int i = 0; i < count; i++)
      {
        if (IsVertexInsidePolygon(polygon, i))
        {
          return true;
        }
      }
      return false;
    }

    public static bool IsClockwise(this IPolygon polygon)
    {
      float sum = 0.0f;
      for (int i = 0; i < polygon.Nodes.Count() - 1; i++)
      {
        // Shoelace sum of (x2 − x1)(y2 + y1) over each edge; the line after the loop adds the
        // closing edge from the last node back to the first.
        sum += (polygon[i + 1].X - polygon[i].X) * (polygon[i + 1].Y + polygon[i].Y);
      }

      sum += (polygon.Nodes.First().X - polygon.Nodes.Last().X) * (polygon.Nodes.First().Y + polygon.Nodes.Last().Y);
      // A positive sum means clockwise when Y points up; with Y pointing down, as on screen, the
      // same sign means counterclockwise.
      return sum > 0;
    }

    public static bool Intersects(this IPolygon polygon,IPolygon polygon2)
    {
      // Separating axis test: if any edge normal of either polygon splits their projections, the
      // polygons cannot overlap. The answer is exact for convex polygons.
      for (int i = 0; i < polygon.Nodes.Count(); i++)
      {
        if (IsSeparatingAxis(polygon, polygon2,polygon.Nodes.ElementAt(i), polygon.Nodes.ElementAt((i + 1) % polygon.Nodes.Count())))
        {
          return false;
        }
      }

      for (int i = 0; i < polygon2.Nodes.Count(); i++)
      {
        if (IsSeparatingAxis(polygon, polygon2, polygon2.Nodes.ElementAt(i), polygon2.Nodes.ElementAt((i + 1) % polygon2.Nodes.Count())))
        {
          return false;
        }
      }

      return true;
    }

    public static bool Contains(this IPolygon p, float x, float y)
    {
      bool result = false;
      int nPoints = p.Nodes.Count();
      for (int i = 0, j = nPoints - 1; i < nPoints; j = i++)
      {
        // Even-odd ray cast: each edge that crosses the horizontal line through y to the right of
        // x flips the result. The first condition makes the edge's two Y values differ, so the
        // division never divides by zero.
        if (((p[i].Y > y) != (p[j].Y > y)) &&
             (x < (p[j].X - p[i].X) * (y - p[i].Y) / (p[j].Y - p[i].Y) + p[i].X))
          result = !result;
      }

      return result;
    }

    private static bool IsVertexInsidePolygon(IPolygon polygon, int vertexIndex)
    {
      int count = polygon.Nodes.Count();
      var vertex = polygon.Nodes.ElementAt(vertexIndex);
      var nextVertex = polygon.Nodes.ElementAt((vertexIndex + 1) % count);

      int intersections = 0;

      for (int i = 0; i < count; i++)
      {
        var p1 = polygon.Nodes.ElementAt(i);
        var p2 = polygon.Nodes.ElementAt((i + 1) % count);

        if (DoIntersect(vertex, nextVertex, p1, p2))
        {
          intersections++;
        }
      }

      return intersections > 3;
    }

    private static bool DoIntersect(INode p1, INode q1, INode p2, INode q2)
    {
      // Orientation gives 0 for collinear points and 1 or 2 for the two turn directions. The
      // segments cross when each segment's end points lie on different sides of the other segment.
      int o1 = Orientation(p1, q1, p2);
      int o2 = Orientation(p1, q1, q2);
      int o3 = Orientation(p2, q2, p1);
      int o4 = Orientation(p2, q2, q1);

      if (o1 != o2 && o3 != o4)
        return true;

      // These collinear cases catch touching or overlapping segments. OnSegment's bounding-box
      // check is enough here because the three points already lie on one line.
      if (o1 == 0 && OnSegment(p1, p2, q1)) return true;
      if (o2 == 0 && OnSegment(p1, q2, q1)) return true;
      if (o3 == 0 && OnSegment(p2, p1, q2)) return true;
      if (o4 == 0 && OnSegment(p2, q1, q2)) return true;

      return false;
    }

    private static int Orientation(INode p, INode q, INode r)
    {
      double val = (q.Y - p.Y) * (r.X - q.X) - (q.X - p.X) * (r.Y - q.Y);

      if (val == 0) return 0;
      return (val > 0) ? 1 : 2;
    }

    static bool OnSegment(INode p, INode q, INode r)
    {
      return q.X <= Math.Max(p.X, r.X) && q.X >= Math.Min(p.X, r.X) &&
             q.Y <= Math.Max(p.Y, r.Y) && q.Y >= Math.Min(p.Y, r.Y);
    }

    static bool IsSeparatingAxis(IPolygon poly1, IPolygon poly2, INode p1, INode p2)
    {
      var axis = new PointF { X = p1.Y - p2.Y, Y = p2.X - p1.X };

      double minA = double.MaxValue, maxA = double.MinValue;
      double minB = double.MaxValue, maxB = double.MinValue;

      foreach (var node in poly1.Nodes)
      {
        double projection = axis.X * node.X + axis.Y * node.Y;
        minA = Math.Min(minA, projection);
        maxA = Math.Max(maxA, projection);
      }

      foreach (var node in poly2.Nodes)
      {
        double projection = axis.X * node.X + axis.Y * node.Y;
        minB = Math.Min(minB, projection);
        maxB = Math.Max(maxB, projection);
      }

      // Projections that only touch still count as overlapping, so polygons sharing an edge or a
      // corner intersect.
      return !(maxA >= minB && maxB >= minA);
    }
  }
}

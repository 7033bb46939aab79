/*
 * Clips a 2D line segment against an axis-aligned rectangle using the Cohen-Sutherland method.
 * OutCode gives each endpoint a 4-bit code. ClipValues only classifies a segment from the two
 * codes. ClipLine keeps moving an outside endpoint onto the rectangle edge named by its lowest set
 * bit, until the segment is wholly inside or provably outside. It also reports where the kept part
 * lies on the original line as parameters, measured along x, or along y for a vertical line.
 */
namespace GALMETRA.V3D.Graphics3D
{
  /// <summary> 
  /// Cohen-Sutherland
  /// </summary>
  public class Clipping
  {
    /// <summary>
    /// The swap function
    /// </summary>
    public static void swap<T>(ref T one, ref T two)
    {
      T swap = one;
      one = two;
      two = swap;
    }
    /// <summary>
    /// Sets inside when both codes are 0 and outside when both endpoints lie beyond the same edge
    /// (a shared bit). A segment crossing the boundary gets false for both.
    /// </summary>
    public static void ClipValues(double x1, double y1, double x2, double y2, double rx1, double ry1, double rx2, double ry2, out bool inside, out bool outside)
    {
      int oc1 = OutCode(x1, y1, rx1, ry1, rx2, ry2);
      int oc2 = OutCode(x2, y2, rx1, ry1, rx2, ry2);
      inside = ((oc1 | oc2) == 0);
      outside = ((oc1 & oc2) != 0);
    }
    /// <summary>
    /// Returns true, with the clipped endpoints in cx1..cy2, when part of the segment lies inside;
    /// on false the outputs hold wherever the loop stopped. Endpoint order is not kept. Example:
    /// (0,0)-(10,0) against x 2..8, y -1..1 gives codes 1 and 4. The left clip moves (0,0) to
    /// (2,0), a swap follows, and the right clip moves (10,0) to (8,0). So cx1 = 8, cx2 = 2, and a1
    /// = 0.2, a2 = 0.8 after ordering.
    /// </summary>
    public static bool ClipLine(double x1, double y1, double x2, double y2, double rx1, double ry1, double rx2, double ry2, out double cx1, out double cy1, out double cx2, out double cy2, out double a1, out double a2)
    {
      LineClip[] lineClip = new LineClip[4];
      PropClib[] propClip = new PropClib[4];
      int nClip = 0;

      // Original endpoints, kept because x1..y2 are overwritten while clipping.
      LineClip refLine;
      refLine.x1 = x1;
      refLine.y1 = y1;
      refLine.x2 = x2;
      refLine.y2 = y2;

      int oc1 = OutCode(x1, y1, rx1, ry1, rx2, ry2);
      int oc2 = OutCode(x2, y2, rx1, ry1, rx2, ry2);
      bool accept = ((oc1 | oc2) == 0);
      bool reject = ((oc1 & oc2) != 0);

      // Each pass moves one endpoint onto one edge, then recomputes both codes.
      while (!reject && !accept)
      {
        // Only an outside endpoint may be moved, so an inside first endpoint is exchanged with the
        // second, together with its code.
        if (oc1 == 0)
        {
          swap<double>(ref x1, ref x2);
          swap<double>(ref y1, ref y2);
          swap<int>(ref oc1, ref oc2);
        }
        // left
        if ((oc1 & 1) != 0)
        {
          // Each clip stores the cut-off piece in lineClip[nClip] and, through CheckProps, its
          // parameter range in propClip[nClip].
          lineClip[nClip].x1 = x1;
          lineClip[nClip].y1 = y1;
          // x2 - x1 is nonzero here: oc1 has the left bit and reject is false, so the other
          // endpoint is not left of rx1.
          y1 += ((y2 - y1) * (rx1 - x1)) / (x2 - x1);
          x1 = rx1;
          lineClip[nClip].x2 = x1;
          lineClip[nClip].y2 = y1;
          CheckProps(lineClip, ref propClip, nClip, refLine);
          nClip++;
        }
        else
          //  bottom
          if ((oc1 & 2) != 0)
          {
            lineClip[nClip].x1 = x1;
            lineClip[nClip].y1 = y1;
            // y2 - y1 is nonzero for the same reason: the other endpoint is not below ry1.
            x1 += ((x2 - x1) * (ry1 - y1)) / (y2 - y1);
            y1 = ry1;
            lineClip[nClip].x2 = x1;
            lineClip[nClip].y2 = y1;
            CheckProps(lineClip, ref propClip, nClip, refLine);
            nClip++;
          }
          else
            // right
            if ((oc1 & 4) != 0)
            {
              lineClip[nClip].x1 = x1;
              lineClip[nClip].y1 = y1;
              y1 += ((y2 - y1) * (rx2 - x1)) / (x2 - x1);
              x1 = rx2;
              lineClip[nClip].x2 = x1;
              lineClip[nClip].y2 = y1;
              CheckProps(lineClip, ref propClip, nClip, refLine);
              nClip++;
            }
            else
              // top
              if ((oc1 & 8) != 0)
              {
                lineClip[nClip].x1 = x1;
                lineClip[nClip].y1 = y1;
                x1 += ((x2 - x1) * (ry2 - y1)) / (y2 - y1);
                y1 = ry2;
                lineClip[nClip].x2 = x1;
                lineClip[nClip].y2 = y1;
                CheckProps(lineClip, ref propClip, nClip, refLine);
                nClip++;
              }

        oc1 = OutCode(x1, y1, rx1, ry1, rx2, ry2);
        oc2 = OutCode(x2, y2, rx1, ry1, rx2, ry2);
        accept = ((oc1 | oc2) == 0);
        reject = ((oc1 & oc2) != 0);
      }

      cx1 = x1;
      cy1 = y1;
      cx2 = x2;
      cy2 = y2;
        // The parameter is 0 at the original first point and 1 at the original second.
        if (refLine.x1 != refLine.x2)
        {
          a1 = (x1 - refLine.x1) / (refLine.x2 - refLine.x1);
          a2 = (x2 - refLine.x1) / (refLine.x2 - refLine.x1);
        }
          else
          {
          a1 = (y1 - refLine.y1) / (refLine.y2 - refLine.y1);
          a2 = (y2 - refLine.y1) / (refLine.y2 - refLine.y1);
          }
        // Swaps may have reversed the endpoints, so the parameters are ordered to give a1 <= a2.
        if (a1 > a2)
          swap<double>(ref a1, ref a2);
      return accept;
      }

        private struct LineClip
        {
            public double x1;
            public double y1;
            public double x2;
            public double y2;
        }
        private struct PropClib
        {
            public double a1;
            public double a2;
        }

        /// <summary>
        /// Bits: 1 means x &lt; rx1, 2 means y &lt; ry1, 4 means x &gt; rx2 and 8 means y &gt; ry2.
        /// Points on an edge count as inside. Assumes rx1 &lt;= rx2 and ry1 &lt;= ry2.
        /// </summary>
        private static int OutCode(double x, double y, double rx1, double ry1, double rx2, double ry2)
        {
            int oc = 0;
            if (x < rx1)
                oc++;
            if (y < ry1)
                oc += 2;
            if (x > rx2)
                oc += 4;
            if (y > ry2)
                oc += 8;
            return oc;
        }

    /// <summary>
    /// Uses the same x-or-y parameterisation as the end of ClipLine.
    /// </summary>
    private static void CheckProps(LineClip[] linesClip, ref PropClib[] propsClip, int nClip, LineClip refLine)
    {
        if (refLine.x1 != refLine.x2)
        {
          propsClip[nClip].a1 = (linesClip[nClip].x1 - refLine.x1) / (refLine.x2 - refLine.x1);
          propsClip[nClip].a2 = (linesClip[nClip].x2 - refLine.x1) / (refLine.x2 - refLine.x1);
        }
        else
        {
          propsClip[nClip].a1 = (linesClip[nClip].y1 - refLine.y1) / (refLine.y2 - refLine.y1);
          propsClip[nClip].a2 = (linesClip[nClip].y2 - refLine.y1) / (refLine.y2 - refLine.y1);
        }
    }
  }
}

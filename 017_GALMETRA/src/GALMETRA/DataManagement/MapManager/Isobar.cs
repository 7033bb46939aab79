/*
 * Traces contour lines through a grid of Z values. CreateIsobars checks each edge between
 * neighbouring grid nodes, and for each target level between the two node values it stores an
 * IsobarPoint with its interpolated location and crossing direction. GenerateIsobars first starts
 * one Isobar at each qualifying crossing on the grid border, then at each inner crossing not yet
 * claimed. Each Isobar follows IsobarPoint.FindNext from its start and sets Parent on every point
 * it takes, and later starts use that mark to skip claimed points. Isobars are created lazily, as
 * the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.DataManagement.MapManager
{
    public class Isobar
    {
        public Isobar(IsobarPoint first, IEnumerable<IsobarPoint>[][] vgrid, IEnumerable<IsobarPoint>[][] hgrid, bool isClosed)
        {
            Value = first.Value;
            IsClosed = isClosed;
            // ToArray runs the walk at once, so every point's Parent is set before the constructor
            // returns.
            Points = GetPoints(first, vgrid, hgrid).ToArray();
        }

        private IEnumerable<IsobarPoint> GetPoints(IsobarPoint first, IEnumerable<IsobarPoint>[][] vgrid, IEnumerable<IsobarPoint>[][] hgrid)
        {
            // The walk stops when FindNext returns null or leads back to the start point. The
            // start is yielded once, so a closed isobar does not repeat its first point.
            IsobarPoint cur = first;
            first.Parent = this;
            yield return first;
            for (IsobarPoint next; (next = cur.FindNext(vgrid, hgrid)) != null && next != first; cur = next)
            {
                next.Parent = this;
                yield return next;
            }
        }
        public IsobarPoint[] Points { get; private set; }

        public double Value { get; private set; }
        public bool IsClosed { get; private set; }

        public static IEnumerable<Isobar> CreateIsobars(Interpolator.Point3D[,] data, List<double> targets)
        {
            // Null or empty input returns null rather than an empty sequence, so callers must
            // check for it.
            if (data == null || targets == null || targets.Count == 0)
            {
                return null;
            }
            int n = data.GetLength(0);
            int m = data.GetLength(1);

            // For an n-by-m grid, one array holds the m - 1 edges along each row and the other
            // holds the m edges between each pair of adjacent rows.
            var vgrid = new IEnumerable<IsobarPoint>[n][];
            var hgrid = new IEnumerable<IsobarPoint>[n - 1][];

            for (int j = 0; j < n; j++)
            {
                if (j != n - 1)
                {
                    hgrid[j] = new IEnumerable<IsobarPoint>[m];
                }
                vgrid[j] = new IEnumerable<IsobarPoint>[m - 1];
                for (int k = 0; k < m; k++)
                {
                    double now = data[j, k].Z;
                    if (j != 0)
                    {
                        List<IsobarPoint> list = new List<IsobarPoint>();
                        double d = Math.Min(data[j - 1, k].Z, now);
                        double d2 = Math.Max(data[j - 1, k].Z, now);
                        foreach (double target in targets)
                        {
                            // Both bounds are inclusive, so a target equal to a node value is
                            // recorded on each edge of that node whose other end does not exclude
                            // it.
                            if (target >= d && target <= d2)
                            {
                                // The crossing is placed by linear interpolation along the edge.
                                // With Z of 10 at row j-1, 20 at row j and target 15, the location
                                // is j - (15 - 20) / (10 - 20) = j - 0.5.
                                list.Add(new IsobarPoint
                                {
                                    Coordinate = new Point(j - 1, k),
                                    Location = new Point2D(j - (target - now) / (data[j - 1, k].Z - now), k),
                                    Direction = (now > data[j - 1, k].Z ? IsobarDirection.North : IsobarDirection.South),
                                    Value = target
                                });
                            }
                        }
                        hgrid[j - 1][k] = list;
                    }
                    if (k < m - 1)
                    {
                        List<IsobarPoint> list2 = new List<IsobarPoint>();
                        double d3 = Math.Min(data[j, k + 1].Z, now);
                        double d4 = Math.Max(data[j, k + 1].Z, now);
                        foreach (double target2 in targets)
                        {
                            if (target2 >= d3 && target2 <= d4)
                            {
                                list2.Add(new IsobarPoint
                                {
                                    Coordinate = new Point(j, k),
                                    Location = new Point2D(j, k + (target2 - now) / (data[j, k + 1].Z - now)),
                                    Direction = (now > data[j, k + 1].Z ? IsobarDirection.West : IsobarDirection.East),
                                    Value = target2
                                });
                            }
                        }
                        vgrid[j][k] = list2;
                    }
                }
            }
            // The arrays are passed in swapped order: GenerateIsobars takes vgrid first, so inside
            // it the names refer to each other's arrays (vgrid holds the North/South crossings,
            // hgrid the East/West ones), the order IsobarPoint.FindNext takes them in.
            return GenerateIsobars(hgrid, vgrid);
        }


        private static IEnumerable<Isobar> GenerateIsobars(IEnumerable<IsobarPoint>[][] vgrid, IEnumerable<IsobarPoint>[][] hgrid)
        {
            foreach (var k in vgrid)
            {
                // Here each entry of vgrid is one row of edges between grid rows. Its first and
                // last entries lie on the first and last grid column, and North crossings on the
                // first or South crossings on the last start open isobars.
                foreach (IsobarPoint v in from i in k[0] where i.Direction == IsobarDirection.North select i)
                {
                    yield return new Isobar(v, vgrid, hgrid, false);
                }
                foreach (IsobarPoint v2 in from i in k.Last() where i.Direction == IsobarDirection.South select i)
                {
                    yield return new Isobar(v2, vgrid, hgrid, false);
                }
            }

            // Crossings of the first and last grid row start open isobars when they point West or
            // East respectively.
            foreach (IsobarPoint h in hgrid[0].SelectMany(l => l.Where(i => i.Direction == IsobarDirection.West)))
            {
                yield return new Isobar(h, vgrid, hgrid, false);
            }
            foreach (IsobarPoint h2 in hgrid.Last().SelectMany(l => l.Where(i => i.Direction == IsobarDirection.East)))
            {
                yield return new Isobar(h2, vgrid, hgrid, false);
            }

            for (int j = 1; j < vgrid.Length - 1; j++)
            {
                for (int k = 1; k < vgrid[j].Length - 1; k++)
                {
                    // A crossing still without a Parent here was not reached by any earlier
                    // isobar, so it starts one marked closed. Because enumeration is lazy, the
                    // Parent test sees every point taken by isobars created before it.
                    foreach (IsobarPoint v3 in vgrid[j][k].Where(i => i.Parent == null))
                    {
                        yield return new Isobar(v3, vgrid, hgrid, true);
                    }
                }
            }
        }
    }
}

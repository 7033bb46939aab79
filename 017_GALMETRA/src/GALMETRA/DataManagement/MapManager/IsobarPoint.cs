using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Where an isobar crosses an edge of the grid. Coordinate is the grid node (j, k) the edge
    /// starts at, Location the crossing in grid units, Direction the way the values rise across
    /// the edge: North/South along j (the edge from (j, k) to (j + 1, k)), East/West along k (the
    /// edge from (j, k) to (j, k + 1)).
    /// </summary>
    public class IsobarPoint
    {
        private IsobarPoint m_previous;

        public Point Coordinate { get; set; }

        public Point2D Location { get; set; }

        public IsobarDirection Direction { get; set; }

        public double Value { get; set; }

        /// <summary>The isobar the point belongs to; null while no isobar has taken it.</summary>
        public Isobar Parent { get; set; }

        /// <summary>
        /// The next crossing of the same value, walking so that the higher values stay on the
        /// right: into the grid cell on the far side of this point, out through another edge of
        /// it. Null at the edge of the grid or when the isobar runs into one already walked.
        /// jEdges hold the crossings of the edges along j ([j][k], j &lt; n - 1), kEdges those
        /// along k ([j][k], k &lt; m - 1).
        /// </summary>
        public IsobarPoint FindNext(IEnumerable<IsobarPoint>[][] jEdges, IEnumerable<IsobarPoint>[][] kEdges)
        {
            Point cell = TargetCell();
            int cells0 = jEdges.Length;
            int cells1 = kEdges.Length == 0 ? 0 : kEdges[0].Length;
            if (cell.X < 0 || cell.Y < 0 || cell.X >= cells0 || cell.Y >= cells1)
            {
                return null;
            }

            IEnumerable<IsobarPoint> candidates = Edge(jEdges, cell.X, cell.Y).Concat(Edge(jEdges, cell.X, cell.Y + 1))
                .Concat(Edge(kEdges, cell.X, cell.Y)).Concat(Edge(kEdges, cell.X + 1, cell.Y));
            IsobarPoint next = candidates.FirstOrDefault(p => p != this && p.Value == Value && p.TargetCell() != cell
                && (p.Parent == null || (p.Parent == Parent && p.m_previous == null)));
            if (next != null && next.Parent == null)
            {
                next.m_previous = this;
            }
            return next;
        }

        /// <summary>The grid cell (its lowest node) the isobar enters from this point.</summary>
        private Point TargetCell()
        {
            int j = Coordinate.X, k = Coordinate.Y;
            switch (Direction)
            {
                case IsobarDirection.North: return new Point(j, k);
                case IsobarDirection.South: return new Point(j, k - 1);
                case IsobarDirection.East: return new Point(j - 1, k);
                default: return new Point(j, k);
            }
        }

        private static IEnumerable<IsobarPoint> Edge(IEnumerable<IsobarPoint>[][] edges, int j, int k)
        {
            if (j < 0 || j >= edges.Length || k < 0 || k >= edges[j].Length || edges[j][k] == null)
            {
                return Enumerable.Empty<IsobarPoint>();
            }
            return edges[j][k];
        }
    }
}

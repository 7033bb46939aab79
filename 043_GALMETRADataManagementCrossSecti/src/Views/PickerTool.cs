/*
 * Lets the user hover over, select and drag graph elements on a cross section. When no drag is
 * under way, MouseMove picks the single node, edge or polygon under the cursor, in that order of
 * priority. MouseClick hands that element to the graph selector, and DrawAfter outlines it in red.
 * MouseDown starts a drag only if the preceding MouseMove found a node, and it recomputes the
 * screen grid spacing that snapping reads. While the drag lasts, MouseMove moves that node,
 * snapping it to a well interval boundary or a grid point when one is close enough, until MouseUp
 * ends the drag.
 */
using GALMETRA.DataManagement.CrossSectionViewer.Services;
using GALMETRA.DataManagement.Core.CrossSections;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    #region PickerTool

    /// <summary>
    /// Tool that highlights and selects nodes, edges and polygons, and drags nodes.
    /// </summary>
    public class PickerTool : CrossSectionTool
    {
        #region Fields

        /// <summary>
        /// After a hover pass at most one of these three is non-null, because the node and edge
        /// checks return as soon as they find a match.
        /// </summary>
        private INode m_activeNode;
        private IEdge m_activeEdge;
        private IPolygon m_activePolygon;
        /// <summary>
        /// Set by MouseDown only while a node is active and cleared by MouseUp; while it is set,
        /// MouseMove moves m_activeNode instead of picking again.
        /// </summary>
        private bool m_dragging;
        private IGraphSelector m_graphSelector;
        private GridSettings m_gridSettings;
        /// <summary>
        /// Screen-pixel offset of the grid lines, taken modulo the spacing; recomputed on every
        /// MouseDown.
        /// </summary>
        private float m_xSnapOffset;
        private float m_ySnapOffset;
        private readonly List<CrossSectionWell> m_wells;
        private ICrossSectionViewer m_host;
        /// <summary>
        /// Grid spacing in screen pixels; the 10-pixel value holds only until the first MouseDown
        /// derives it from the grid settings.
        /// </summary>
        private float m_xSnap = 10f;
        private float m_ySnap = 10f;

        #endregion Fields

        #region Constructor

        public PickerTool(IInterpretation activeInterpretation, IScreenCoordinateConverter screenCoordinateConverter, IGraphSelector graphSelector, ICrossSectionViewer host, GridSettings gridSettings, List<CrossSectionWell> wells)
            : base(activeInterpretation, screenCoordinateConverter)
        {
            m_graphSelector = graphSelector;
            m_gridSettings = gridSettings;
            // The list reference is kept rather than copied, so later changes to the caller's
            // wells are seen by snapping.
            m_wells = wells;
            m_host = host;
        }

        #endregion Constructor

        #region Mouse Events

        public override void MouseMove(Point mouseLocation)
        {
            // During a drag the node to move is the one held in m_activeNode, and the hover
            // picking below is skipped.
            if (m_dragging)
            {
                // Pan when dragging close to the border
                if (mouseLocation.X <= 20)
                    m_graphSelector.Pan(10f, 0f);
                // Each border is tested on its own, so near a corner two pans happen in one move.
                if (m_graphSelector.Width - mouseLocation.X <= 20)
                    m_graphSelector.Pan(-10f, 0f);
                if (mouseLocation.Y <= 20)
                    m_graphSelector.Pan(0f, 10f);
                if (m_graphSelector.Height - mouseLocation.Y <= 20)
                    m_graphSelector.Pan(0f, -10f);

                PointF gridPoint = new PointF(0f, 0f);
                double intervalDistance = 0d;
                // Starts at MaxValue so that, with grid snapping off, any interval boundary within
                // SnapDistance passes the closer-than-grid test.
                double gridDistance = double.MaxValue;

                // Nearest grid point
                if (m_gridSettings.SnapToGrid)
                {
                    // Rounds to the nearest grid line horizontally and vertically.
                    // For example, with a spacing of 10 and an offset of 3, a mouse X of 27 snaps
                    // to 23.
                    double snapX = Math.Round((mouseLocation.X - m_xSnapOffset) / m_xSnap) * m_xSnap + m_xSnapOffset;
                    double snapY = Math.Round((mouseLocation.Y - m_ySnapOffset) / m_ySnap) * m_ySnap + m_ySnapOffset;
                    gridDistance = Math.Sqrt(Math.Pow(mouseLocation.X - snapX, 2) + Math.Pow(mouseLocation.Y - snapY, 2));
                    // gridPoint is filled only when the grid point lies within SnapDistance, and
                    // the final grid check requires the distance to be below SnapDistance as well.
                    if (gridDistance <= m_gridSettings.SnapDistance)
                        gridPoint = ScreenToDomain(Convert.ToInt32(snapX), Convert.ToInt32(snapY));
                }

                // Well interval boundaries take precedence when closer than the grid point
                if (m_gridSettings.SnapToIntervals)
                {
                    Point screenPoint = new Point(0, 0);
                    foreach (CrossSectionWell well in m_wells)
                    {
                        bool firstInterval = true;
                        foreach (WellInterval interval in well.Intervals)
                        {
                            // The first interval of each well contributes both its From and its To
                            // depth; later intervals add only their To.
                            if (firstInterval)
                            {
                                firstInterval = false;
                                screenPoint = DomainToScreen(well.DistanceAlongCrossSection, interval.From);
                                intervalDistance = Math.Sqrt(Math.Pow(mouseLocation.X - screenPoint.X, 2) + Math.Pow(mouseLocation.Y - screenPoint.Y, 2));
                                // A boundary wins only if it is strictly within SnapDistance and
                                // strictly closer than the grid point. The first match in well and
                                // interval order is taken, not the nearest. For example, with
                                // SnapDistance 8 and a grid point 6 px away, a boundary 4 px away
                                // wins, but one 7 px away loses to the grid.
                                if (intervalDistance < m_gridSettings.SnapDistance && intervalDistance < gridDistance)
                                {
                                    m_activeNode.X = well.DistanceAlongCrossSection;
                                    m_activeNode.Y = interval.From;
                                    // Every branch that moves the node calls MakeDirty on the host
                                    // before returning.
                                    m_host.MakeDirty();
                                    return;
                                }
                            }

                            screenPoint = DomainToScreen(well.DistanceAlongCrossSection, interval.To);
                            intervalDistance = Math.Sqrt(Math.Pow(mouseLocation.X - screenPoint.X, 2) + Math.Pow(mouseLocation.Y - screenPoint.Y, 2));
                            if (intervalDistance < m_gridSettings.SnapDistance && intervalDistance < gridDistance)
                            {
                                m_activeNode.X = well.DistanceAlongCrossSection;
                                m_activeNode.Y = interval.To;
                                m_host.MakeDirty();
                                return;
                            }
                        }
                    }
                }

                if (m_gridSettings.SnapToGrid && gridDistance < m_gridSettings.SnapDistance)
                {
                    m_activeNode.X = gridPoint.X;
                    m_activeNode.Y = gridPoint.Y;
                    m_host.MakeDirty();
                    return;
                }

                // No snapping, follow the mouse
                PointF domainPoint = ScreenToDomain(mouseLocation.X, mouseLocation.Y);
                m_activeNode.X = domainPoint.X;
                m_activeNode.Y = domainPoint.Y;
                m_host.MakeDirty();
                return;
            }

            // Clearing all three first means that a move over empty space leaves nothing
            // highlighted unless the polygon lookup finds one.
            INode closestNode = null;
            m_activeNode = null;
            m_activeEdge = null;
            m_activePolygon = null;
            double closestDistance = double.MaxValue;

            // Closest node
            foreach (Node node in Interpretation.Nodes)
            {
                Point nodePoint = DomainToScreen(node.X, node.Y);
                double distance = Math.Sqrt(Math.Pow(mouseLocation.X - nodePoint.X, 2) + Math.Pow(mouseLocation.Y - nodePoint.Y, 2));
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestNode = node;
                }
            }
            // The pick radius is measured in screen pixels; a node within 5 pixels beats any edge
            // or polygon.
            if (closestDistance <= 5d)
            {
                m_activeNode = closestNode;
                return;
            }

            // Closest edge
            IEdge closestEdge = null;
            foreach (IEdge edge in Interpretation.Edges)
            {
                Point start = DomainToScreen(edge.N1.X, edge.N1.Y);
                Point end = DomainToScreen(edge.N2.X, edge.N2.Y);
                double length = Math.Sqrt(Math.Pow(start.X - end.X, 2) + Math.Pow(start.Y - end.Y, 2));
                // projection is the mouse position along the segment as a fraction of its length,
                // 0 at N1 and 1 at N2; perpendicular is the signed distance from the line. For an
                // edge from (0,0) to (10,0) with the mouse at (4,3), projection is 0.4 and
                // perpendicular is 3. A zero-length edge gives a NaN or infinite projection and
                // never passes the range test.
                double projection = ((end.X - start.X) * (mouseLocation.X - start.X) + (end.Y - start.Y) * (mouseLocation.Y - start.Y)) / Math.Pow(length, 2);
                double perpendicular = ((end.X - start.X) * (mouseLocation.Y - start.Y) - (end.Y - start.Y) * (mouseLocation.X - start.X)) / length;
                // closestDistance still holds the nearest node's distance, which is above 5 or
                // MaxValue, so an edge only has to beat that; the 5-pixel limit is applied
                // afterwards.
                if (projection >= 0d && projection <= 1d && Math.Abs(perpendicular) < closestDistance)
                {
                    closestDistance = Math.Abs(perpendicular);
                    closestEdge = edge;
                }
            }
            if (closestEdge != null && closestDistance < 5d)
            {
                m_activeEdge = closestEdge;
                return;
            }

            // Polygon under the mouse
            PointF location = ScreenToDomain(mouseLocation.X, mouseLocation.Y);
            // May be null when no polygon contains the point.
            m_activePolygon = GetPolygonAt(location.X, location.Y);
        }

        public override void MouseClick(Point mouseLocation)
        {
            // The priority matches the hover pass; with nothing under the cursor, ActivatePolygon
            // receives null.
            if (m_activeNode != null)
            {
                m_graphSelector.ActivateNode(m_activeNode);
                return;
            }
            if (m_activeEdge != null)
            {
                m_graphSelector.ActivateEdge(m_activeEdge);
                return;
            }
            m_graphSelector.ActivatePolygon(m_activePolygon);
        }

        public override void MouseDown(Point mouseLocation)
        {
            // A drag starts only if the preceding MouseMove highlighted a node.
            if (m_activeNode != null)
                m_dragging = true;

            // Grid spacing in screen coordinates
            PointF gridStart = DomainToScreen(m_gridSettings.HorizontalStart, m_gridSettings.VerticalStart);
            PointF gridNext = DomainToScreen(m_gridSettings.HorizontalStart + m_gridSettings.HorizontalDelta, m_gridSettings.VerticalStart + m_gridSettings.VerticalDelta);
            m_xSnap = Math.Abs(gridNext.X - gridStart.X);
            m_ySnap = Math.Abs(gridNext.Y - gridStart.Y);
            // The offset is the grid start reduced modulo one grid step; for example, a start at x
            // = 103 with spacing 10 gives an offset of 3.
            m_xSnapOffset = gridStart.X % m_xSnap;
            m_ySnapOffset = gridStart.Y % m_ySnap;
        }

        public override void MouseUp(Point mouseLocation)
        {
            m_dragging = false;
        }

        #endregion Mouse Events

        #region Drawing

        public override void DrawAfter(Graphics g)
        {
            if (m_activeNode != null)
            {
                Point nodePoint = DomainToScreen(m_activeNode.X, m_activeNode.Y);
                // Drawn as a 6-pixel red dot with a black outline, centred on the node's screen
                // point.
                g.FillEllipse(Brushes.Red, nodePoint.X - 3, nodePoint.Y - 3, 6, 6);
                g.DrawEllipse(Pens.Black, nodePoint.X - 3, nodePoint.Y - 3, 6, 6);
            }

            if (m_activeEdge != null)
            {
                Point start = DomainToScreen(m_activeEdge.N1.X, m_activeEdge.N1.Y);
                Point end = DomainToScreen(m_activeEdge.N2.X, m_activeEdge.N2.Y);
                g.DrawLine(new Pen(Color.Red, 2f), start.X, start.Y, end.X, end.Y);
            }

            if (m_activePolygon != null)
            {
                // Points follow the polygon's stored node order, and DrawPolygon closes the
                // outline back to the first point.
                int count = m_activePolygon.Nodes.Count();
                PointF[] points = new PointF[count];
                for (int i = 0; i < count; i++)
                {
                    INode node = m_activePolygon.Nodes.ElementAt(i);
                    points[i] = DomainToScreen(node.X, node.Y);
                }
                g.DrawPolygon(new Pen(Color.Red, 2f), points);
            }
        }

        #endregion Drawing
    }
    #endregion PickerTool
}

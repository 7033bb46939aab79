/*
 * Highlights the interpretation edge nearest the mouse pointer. MouseMove converts each edge's two
 * nodes to screen coordinates and keeps the edge with the smallest perpendicular distance from the
 * pointer, counting only edges whose segment the pointer projects onto. It stores that edge in
 * m_activeEdge only when the distance is under 5 pixels. DrawAfter then draws the stored edge in
 * red.
 */
namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    using System;
    using System.Drawing;
    using GALMETRA.DataManagement.Core.CrossSections;

    public class DeleteEdgeTool : CrossSectionTool
    {
        /// <summary>
        /// Edge picked by the last MouseMove, or null if none was within 5 pixels; DrawAfter reads
        /// it.
        /// </summary>
        private IEdge m_activeEdge;

        public DeleteEdgeTool(IInterpretation activeInterpretation, IScreenCoordinateConverter screenCoordinateConverter) : base(activeInterpretation, screenCoordinateConverter)
        {
        }

        public override void MouseMove(Point mouseLocation)
        {
            // Cleared first so that moving away from every edge removes the highlight.
            m_activeEdge = null;
            double minDistance = double.MaxValue;
            IEdge activeEdge = null;
            foreach (IEdge edge in Interpretation.Edges)
            {
                var screenPoint1 = DomainToScreen(edge.N1.X, edge.N1.Y);
                var screenPoint2 = DomainToScreen(edge.N2.X, edge.N2.Y);

                var vectorLength = Math.Sqrt(Math.Pow(screenPoint1.X - screenPoint2.X, 2) +
                                              Math.Pow(screenPoint1.Y - screenPoint2.Y, 2));

                // The dot product divided by the squared length gives the projection parameter: 0
                // at N1 and 1 at N2. Example: for edge (0,0)-(10,0) and pointer (4,3), this is
                // 40/100 = 0.4.
                double uVectorXDistanceToMouse = (screenPoint2.X - screenPoint1.X) * (mouseLocation.X - screenPoint1.X) +
                                              (screenPoint2.Y - screenPoint1.Y) * (mouseLocation.Y - screenPoint1.Y);

                uVectorXDistanceToMouse /= Math.Pow(vectorLength, 2);

                // The cross product divided by the length gives the signed perpendicular distance
                // in pixels; for the example, 30/10 = 3.
                double uVectorYDistanceToMouse = (screenPoint2.X - screenPoint1.X) * (mouseLocation.Y - screenPoint1.Y) -
                                              (screenPoint2.Y - screenPoint1.Y) * (mouseLocation.X - screenPoint1.X);

                uVectorYDistanceToMouse /= vectorLength;


                // A pointer that projects beyond either end of the segment is skipped.
                if (uVectorXDistanceToMouse >= 0 && uVectorXDistanceToMouse <= 1 &&
                    Math.Abs(uVectorYDistanceToMouse) < minDistance)
                {
                    minDistance = Math.Abs(uVectorYDistanceToMouse);
                    activeEdge = edge;
                }
            }

            // The distance of 3 in the example is under the 5-pixel limit, so that edge is
            // selected.
            if (activeEdge != null && minDistance < 5)
            {
                m_activeEdge = activeEdge;
            }
        }

        public override void MouseClick(Point mouseLocation)
        {
        }

        public override void DrawAfter(Graphics g)
        {
            if (m_activeEdge != null)
            {
                var activeBrush = new Pen(Color.Red, 2);

                var startPoint = DomainToScreen(m_activeEdge.N1.X, m_activeEdge.N1.Y);
                var endPoint = DomainToScreen(m_activeEdge.N2.X, m_activeEdge.N2.Y);

                g.DrawLine(activeBrush, startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
            }
        }
    }
}

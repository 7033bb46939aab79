using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Base abstract class for all tools used to modify the interpretation of a cross section.
    /// </summary>
    public abstract class CrossSectionTool
    {
        /// <summary>
        /// The current interpretation.
        /// </summary>
        protected IInterpretation Interpretation { get;  private set; }

        /// <summary>
        /// Object used to translate screen coordinates to model coordinates and model coordinates to screen coordinates.
        /// </summary>
        private IScreenCoordinateConverter m_screenCoordinateConverter;

        /// <summary>
        /// Constructor for the <code>CrossSectionTool</code> class
        /// </summary>
        /// <param name="activeInterpretation">Interpretation currently being shown in the <code>CrossSectionViewer</code>.</param>
        /// <param name="screenCoordinateConverter">Object used to translate screen to domain coordinates and back.</param>
        public CrossSectionTool(IInterpretation activeInterpretation, IScreenCoordinateConverter screenCoordinateConverter)
        {
            Interpretation = activeInterpretation;
            m_screenCoordinateConverter = screenCoordinateConverter;
        }

        /// <summary>
        /// Method to set the active interpretation.
        /// </summary>
        /// <param name="activeInterpretation">The active interpretation.</param>
        public void SetActiveInterpretation(IInterpretation activeInterpretation)
        {
            Interpretation = activeInterpretation;
        }

        /// <summary>
        /// Handles mouse move event.
        /// </summary>
        /// <param name="mouseLocation">The current mouse location in screen coordinates.</param>
        public virtual void MouseMove(Point mouseLocation)
        {
        }

        /// <summary>
        /// Handles mouse click event.
        /// </summary>
        /// <param name="mouseLocation">The current mouse location in screen coordinates.</param>
        public virtual void MouseClick(Point mouseLocation)
        {
        }

        /// <summary>
        /// Handles mouse down event.
        /// </summary>
        /// <param name="mouseLocation">The current mouse location in screen coordinates.</param>
        public virtual void MouseDown(Point mouseLocation)
        {
        }

        /// <summary>
        /// Handles mouse up event.
        /// </summary>
        /// <param name="mouseLocation">The current mouse location in screen coordinates.</param>
        public virtual void MouseUp(Point mouseLocation)
        {
        }

        /// <summary>
        /// Method used to draw a node.
        /// </summary>
        /// <param name="node">Node instance to be drawn.</param>
        /// <param name="g">The <code>Graphics</code> object from the main form.</param>
        public virtual void DrawNode(INode node, Graphics g)
        {
            // The node marker is a 6x6 pixel circle centred on the node, offset by 3 on each axis.
            Point p = DomainToScreen(node.X, node.Y);
            g.FillEllipse(Brushes.CornflowerBlue, p.X - 3, p.Y - 3, 6, 6);
            g.DrawEllipse(Pens.Black, p.X - 3, p.Y - 3, 6, 6);
        }

        /// <summary>
        /// Method used to draw an edge.
        /// </summary>
        /// <param name="edge">Edge instance to be drawn.</param>
        /// <param name="g">The <code>Graphics</code> object from the main form.</param>
        public virtual void DrawEdge(IEdge edge, Graphics g)
        {
            Point p1 = DomainToScreen(edge.N1.X, edge.N1.Y);
            Point p2 = DomainToScreen(edge.N2.X, edge.N2.Y);

            // The pen is created on every call and never disposed, so each drawn edge leaves a GDI
            // object for the finalizer.
            Pen pen = new Pen(edge.Color, edge.Thickness);
            if (edge.LineStyle != DashStyle.Solid)
                pen.DashStyle = edge.LineStyle;

            g.DrawLine(pen, p1.X, p1.Y, p2.X, p2.Y);
        }

        /// <summary>
        /// Method to draw a polygon.
        /// </summary>
        /// <param name="polygon">Polygon instance to be drawn.</param>
        /// <param name="g">The <code>Graphics</code> object from the main form.</param>
        public virtual void DrawPolygon(IPolygon polygon, Graphics g)
        {
            // Nodes is read through Count and ElementAt, so a node sequence without indexing makes
            // this loop quadratic in the node count.
            int nodeCount = polygon.Nodes.Count();

            var points = new PointF[nodeCount];
            for (int i = 0; i < nodeCount; ++i)
            {
                var node = polygon.Nodes.ElementAt(i);
                points[i] = DomainToScreen(node.X, node.Y);
            }

            g.FillPolygon(new TextureBrush(polygon.Texture.Bitmap), points);

            if (polygon.ShowLabel)
            {
                // The label box is the screen bounding box of the polygon's vertices, and the
                // label is centred in it. For a concave shape that centre can lie outside the
                // polygon.
                float minX = points.Select(p => p.X).Min();
                float maxX = points.Select(p => p.X).Max();
                float minY = points.Select(p => p.Y).Min();
                float maxY = points.Select(p => p.Y).Max();

                DrawLabel(polygon, new RectangleF(minX, minY, maxX - minX, maxY - minY), g);
            }
        }

        /// <summary>
        /// Method to draw a label at the given screen location.
        /// </summary>
        /// <param name="label">The label which is drawn.</param>
        /// <param name="boundary">The location on the graph where the label is to drawn.</param>
        /// <param name="g">The <code>Graphics</code> object from the main form.</param>
        public virtual void DrawLabel(ILabel label, RectangleF boundary, Graphics g)
        {
            if (String.IsNullOrWhiteSpace(label.Text))
                return;

            if (label.ShowBorder || label.ShowBackground)
            {
                SizeF size = g.MeasureString(label.Text, label.Font);
                // This is the top-left corner of the background box. The text is centred in the
                // boundary and the box is then grown by Padding on every side. Example: boundary
                // 100 wide starting at Left 0, text 40 wide and Padding 2 give X = (100-40)/2-2 =
                // 28 and a box width of 44.
                float centerX = (boundary.Width - size.Width) / 2 - label.Padding + boundary.Left;
                float centerY = (boundary.Height - size.Height) / 2 - label.Padding + boundary.Top;

                RectangleF labelRect = new RectangleF(centerX, centerY, size.Width + label.Padding * 2, size.Height + label.Padding * 2);

                if (label.ShowBackground)
                    g.FillRectangle(new SolidBrush(label.BackgroundColor), labelRect);

                if (label.ShowBorder)
                    g.DrawRectangle(new Pen(label.BorderColor, label.BorderThickness), labelRect);
            }

            // The text is drawn even when border and background are off. Centre alignment in the
            // same boundary keeps it inside the padded box computed above.
            g.DrawString(
                label.Text,
                label.Font,
                new SolidBrush(label.LabelColor),
                boundary,
                new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
        }

        /// <summary>
        /// Handles the after the whole graph was drawn.
        /// </summary>
        /// <param name="g">The <c>Graphics</c> object from the main form.</param>
        public virtual void DrawAfter(Graphics g)
        {
        }

        /// <summary>
        /// Converts screen coordinates to domain coordinates.
        /// </summary>
        /// <param name="x">The x coordinate in screen coordinates.</param>
        /// <param name="y">The y coordinate in screen coordinates.</param>
        /// <returns>A <see cref="PointF"/> in domain coordinates.</returns>
        protected PointF ScreenToDomain(int x, int y)
        {
            return m_screenCoordinateConverter.ScreenToDomain(x, y);
        }

        /// <summary>
        /// Converts domain coordinates to screen coordinates.
        /// </summary>
        /// <param name="x">The x coordinate in domain coordinates.</param>
        /// <param name="y">The y coordinate in domain coordinates.</param>
        /// <returns>A <see cref="Point"/> in screen coordinates.</returns>
        protected Point DomainToScreen(float x, float y)
        {
            return m_screenCoordinateConverter.DomainToScreen(x, y);
        }

        /// <summary>
        /// This method gets the polygon at a given x and y. It used the raytracing algorithm.
        /// </summary>
        /// <param name="x">The x coordinate where the polygon is at.</param>
        /// <param name="y">The y coordinate where the polygon is at.</param>
        /// <returns>The <see cref="IPolygon"/> at the given x and y coordinate. Null if no polygon could be found.</returns>
        protected IPolygon GetPolygonAt(float x, float y)
        {
            // This uses even-odd ray casting. A horizontal ray is cast from (x, y), and each
            // polygon edge that crosses it to the right of x flips isInside. The first polygon in
            // Interpretation.Polygons that contains the point is returned.
            foreach (var polygon in this.Interpretation.Polygons)
            {
                bool isInside = false;
                int i, j = 0;
                int nodeCount = polygon.Nodes.Count();
                i = 0;
                j = nodeCount - 1;
                while (i < nodeCount)
                {
                    // The first condition requires the edge to straddle y, so its endpoints' Y
                    // values differ. That rules out division by zero in the intersection formula.
                    if (((polygon[i].Y > y) != (polygon[j].Y > y)) &&
                        (x < (polygon[j].X - polygon[i].X) * (y - polygon[i].Y) / (polygon[j].Y - polygon[i].Y) + polygon[i].X))
                        isInside = !isInside;

                    // j trails i by one, so the pair (j, i) walks every edge once. The closing
                    // edge from the last node to the first comes first.
                    j = i++;
                }
                if (isInside)
                {
                    return polygon;
                }
            }

            return null;
        }

        /// <summary>
        /// Called to reset the user selection.
        /// </summary>
        public virtual void Reset() { }
    }

    /// <summary>
    /// A custom <see cref="CrossSectionTool"/> for adding an edge.
    /// </summary>
    public class EdgeAddTool : CrossSectionTool
    {
        /// <summary>
        /// The start node of the edge.
        /// </summary>
        private INode m_startNode;
        /// <summary>
        /// The end node of the edge.
        /// </summary>
        private INode m_endNode;
        /// <summary>
        /// The current active node.
        /// </summary>
        private INode m_activeNode;
        /// <summary>
        /// The node with the location of the current position of the mouse.
        /// </summary>
        private INode m_newNodeLocation;
        /// <summary>
        /// A <see cref="List{T}"/> containing the newly created nodes.
        /// </summary>
        private List<INode> m_newNodes = new List<INode>();
        /// <summary>
        /// The host in which the tool operates.
        /// </summary>
        private ICrossSectionViewer m_host;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="activeInterpretation">The active interpretation.</param>
        /// <param name="screenCoordinateConverter">The screen coordinate converter.</param>
        /// <param name="host">The host in which the tool is used.</param>
        public EdgeAddTool(IInterpretation activeInterpretation, IScreenCoordinateConverter screenCoordinateConverter, ICrossSectionViewer host)
            : base(activeInterpretation, screenCoordinateConverter)
        {
            m_host = host;
        }

        /// <summary>
        /// Method to handle the mouse move event. If a node is smaller than 5 pixels away it is highlighted for snapping. Otherwise
        /// the node location is set for a new node that might be created.
        /// </summary>
        /// <param name="mouseLocation">The mouse location.</param>
        public override void MouseMove(Point mouseLocation)
        {
            // Snapping uses the closest node in screen pixels, up to 5 px. When no node is that
            // close, a free point is offered, and only after a start node is chosen.
            INode closestNode = null;
            m_activeNode = null;
            m_newNodeLocation = null;
            double closestNodeDistance = double.MaxValue;
            // The foreach casts each element to the concrete Node class, so any other INode
            // implementation in Nodes throws here.
            foreach (Node node in Interpretation.Nodes)
            {
                Point nodeScreenPoint = DomainToScreen(node.X, node.Y);
                double nodeDistance = Math.Sqrt(Math.Pow(mouseLocation.X - nodeScreenPoint.X, 2) + Math.Pow(mouseLocation.Y - nodeScreenPoint.Y, 2));
                if (nodeDistance < closestNodeDistance)
                {
                    closestNodeDistance = nodeDistance;
                    closestNode = node;
                }
            }

            if (closestNodeDistance <= 5)
            {
                m_activeNode = closestNode;
            }
            else
            {
                if (m_startNode != null)
                {
                    var p = ScreenToDomain(mouseLocation.X, mouseLocation.Y);
                    m_newNodeLocation = new Node
                    {
                        X = p.X,
                        Y = p.Y
                    };
                }
            }
        }

        /// <summary>
        /// Adds a node on mouse click. If no node is present an additional node is added, otherwise
        /// the nodes are added to the polygon.
        /// </summary>
        /// <param name="mouseLocation">The mouse location.</param>
        public override void MouseClick(Point mouseLocation)
        {
            // The first click on a snapped node sets the start. A click on a free point adds an
            // intermediate node. The next click on a snapped node ends the edge.
            if (m_activeNode != null)
            {
                if (m_startNode == null)
                {
                    m_startNode = m_activeNode;
                    return;
                }

                m_endNode = m_activeNode;

                // The as-cast yields null for an interpretation that is not a GraphInterpretation,
                // and the next call would then fail.
                GraphInterpretation interpretation = Interpretation as GraphInterpretation;

                // The polygon is split between start and end before the intermediate nodes are
                // inserted. The chain is then built by inserting each new node between the
                // previous one and the end node.
                interpretation.SplitPolygon(m_startNode, m_endNode);

                // The start node is put at the head of the list, so index i-1 is always the node
                // the new node attaches to. Example: start S, free nodes A and B, end E. A goes
                // between S and E, then B between A and E, which gives S-A-B-E.
                m_newNodes.Insert(0, m_startNode);
                for (int i = 1; i < m_newNodes.Count; ++i)
                {
                    interpretation.InsertNode(m_newNodes[i-1], m_endNode, m_newNodes[i]);
                }

                // paint content on screen
                m_host.MakeDirty();

                // Reset clears the list, which also drops the start node that was added to it.
                Reset();
            }
            else
            {
                if (m_newNodeLocation != null)
                    m_newNodes.Add(m_newNodeLocation);
            }
        }

        /// <summary>
        /// Draws the new edge.
        /// </summary>
        /// <param name="g">The <c>Graphics</c> object from the main form.</param>
        public override void DrawAfter(Graphics g)
        {
            // The preview polyline runs from the start node through the free nodes to the snapped
            // node or the cursor point.
            var nodes = new List<INode>();

            if (m_startNode != null)
                nodes.Add(m_startNode);
            foreach(var node in m_newNodes)
                nodes.Add(node);

            if (m_activeNode != null)
                nodes.Add(m_activeNode);
            else if (m_newNodeLocation != null)
                nodes.Add(m_newNodeLocation);

            for (int i = 0; i < nodes.Count - 1; ++i)
            {
                PointF p1 = DomainToScreen(nodes[i].X, nodes[i].Y);
                PointF p2 = DomainToScreen(nodes[i + 1].X, nodes[i + 1].Y);
                g.DrawLine(new Pen(Color.Red, 2), p1, p2);
            }

            foreach (var node in nodes)
            {
                DrawHighlightNode(g, node);
            }
        }

        /// <summary>
        /// Method to draw a highlighted node.
        /// </summary>
        /// <param name="g">The <c>Graphics</c> object from the main form.</param>
        /// <param name="node">The <see cref="INode"/> instance to draw.</param>
        private void DrawHighlightNode(Graphics g, INode node)
        {
            Point p = DomainToScreen(node.X, node.Y);
            g.FillEllipse(Brushes.Red, p.X - 3, p.Y - 3, 6, 6);
            g.DrawEllipse(Pens.Black, p.X - 3, p.Y - 3, 6, 6);
        }

        /// <summary>
        /// Resets the current edge drawing process.
        /// </summary>
        public override void Reset()
        {
            m_startNode = null;
            m_activeNode = null;
            m_endNode = null;
            m_newNodeLocation = null;
            m_newNodes.Clear();
        }
    }

    /// <summary>
    /// A custom <see cref="CrossSectionTool"/> for inserting a node on an edge.
    /// </summary>
    public class NodeInsertTool : CrossSectionTool
    {
        /// <summary>
        /// The current active edge.
        /// </summary>
        private IEdge m_activeEdge;

        /// <summary>
        /// The node which is to be inserted.
        /// </summary>
        private INode m_nodeToAdd;

        /// <summary>
        /// The host in which the tool operates.
        /// </summary>
        private ICrossSectionViewer m_host;

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="activeInterpretation">The active interpretation.</param>
        /// <param name="screenCoordinateConverter">The screen coordinate converter.</param>
        /// <param name="host">The host in which the tool is used.</param>
        public NodeInsertTool(IInterpretation activeInterpretation, IScreenCoordinateConverter screenCoordinateConverter, ICrossSectionViewer host)
            : base(activeInterpretation, screenCoordinateConverter)
        {
            m_host = host;
        }

        /// <summary>
        /// Method to handle a mouse move event. Calculates the closest edge within 5 pixles and
        /// calculates a new node to be inserted. This node will be used if the user initiates an
        /// insert to have the position of the node available.
        /// </summary>
        /// <param name="mouseLocation">The mouse location.</param>
        public override void MouseMove(Point mouseLocation)
        {
            // Starting at 5 makes the threshold part of the search, so only edges closer than 5 px
            // can win.
            double closestDistance = 5;
            IEdge closestEdge = null;
            foreach (var edge in Interpretation.Edges)
            {
                Point startEdge = DomainToScreen(edge.N1.X, edge.N1.Y);
                Point endEdge = DomainToScreen(edge.N2.X, edge.N2.Y);
                double lineLength = Math.Sqrt(Math.Pow((startEdge.X - endEdge.X), 2) + Math.Pow(startEdge.Y - endEdge.Y, 2));
                // param is the projection of the mouse onto the segment, from 0 at N1 to 1 at N2.
                // normal is the signed perpendicular distance in pixels. A zero-length edge gives
                // a lineLength of 0, which produces NaN or infinity and fails the range test.
                double param = ((endEdge.X - startEdge.X) * (mouseLocation.X - startEdge.X) + (endEdge.Y - startEdge.Y) * (mouseLocation.Y - startEdge.Y) ) / Math.Pow(lineLength, 2);
                double normal = ((endEdge.X - startEdge.X) * (mouseLocation.Y - startEdge.Y) - (endEdge.Y - startEdge.Y) * (mouseLocation.X - startEdge.X)) / lineLength;
                if (param >= 0 && param <= 1 && Math.Abs(normal) < closestDistance)
                {
                    closestDistance = Math.Abs(normal);
                    closestEdge = edge;
                    // The new node is placed at the same fraction param along the edge in domain
                    // coordinates. Example: param 0.25 on an edge from (0,0) to (8,4) gives (2,1).
                    m_nodeToAdd = new Node { 
                        X = (edge.N2.X - edge.N1.X) * Convert.ToSingle(param) + edge.N1.X,
                        Y = (edge.N2.Y - edge.N1.Y) * Convert.ToSingle(param) + edge.N1.Y
                    };
                }
            }

            // m_nodeToAdd is not cleared when no edge is near. It is used only while m_activeEdge
            // is set.
            if (closestEdge != null && closestDistance < 5)
            {
                m_activeEdge = closestEdge;
            }
            else
            {
                m_activeEdge = null;
            }
        }

        /// <summary>
        /// Inserts a node into the active edge. If no edge is present no action is initiated.
        /// </summary>
        /// <param name="mouseLocation">The mouse location.</param>
        public override void MouseClick(Point mouseLocation)
        {
            if (m_activeEdge == null)
                return;

            var aNode = m_activeEdge.N1;
            var bNode = m_activeEdge.N2;

            // insert node
            (Interpretation as GraphInterpretation).InsertNode(aNode, bNode, m_nodeToAdd);

            // paint content on screen
            m_host.MakeDirty();
        }

        /// <summary>
        /// Draws the edges with the current active edge highlighted in red.
        /// </summary>
        /// <param name="edge">The <see cref="IEdge"/> to draw.</param>
        /// <param name="g">The <c>Graphics</c> object from the main form.</param>
        public override void DrawEdge(IEdge edge, Graphics g)
        {
            if (edge == m_activeEdge)
            {
                Point p1 = DomainToScreen(edge.N1.X, edge.N1.Y);
                Point p2 = DomainToScreen(edge.N2.X, edge.N2.Y);
                g.DrawLine(Pens.Red, p1.X, p1.Y, p2.X, p2.Y);
            }
            else
            {
                base.DrawEdge(edge, g);
            }
        }

        /// <summary>
        /// Handles the drawing of the other objects on the form.
        /// </summary>
        /// <param name="g">The <c>Graphics</c> object from the main form.</param>
        public override void DrawAfter(Graphics g)
        {
            if (m_nodeToAdd == null || m_activeEdge == null)
                return;

            Point p = DomainToScreen(m_nodeToAdd.X, m_nodeToAdd.Y);
            g.FillEllipse(Brushes.Red, p.X - 3, p.Y - 3, 6, 6);
            g.DrawEllipse(Pens.Black, p.X - 3, p.Y - 3, 6, 6);
        }
    }

    /// <summary>
    /// A custom <see cref="CrossSectionTool"/> for deleting a node.
    /// </summary>
    public class NodeDeleteTool : CrossSectionTool
    {
        /// <summary>
        /// The node to be deleted.
        /// </summary>
        private INode m_nodeToDelete;

        /// <summary>
        /// The host in which the tool is active.
        /// </summary>
        private ICrossSectionViewer m_host;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="activeInterpretation">The active interpretation.</param>
        /// <param name="screenCoordinateConverter">The screen coordinate converter.</param>
        /// <param name="host">The host in which the tool is used.</param>
        public NodeDeleteTool(IInterpretation activeInterpretation, IScreenCoordinateConverter screenCoordinateConverter, ICrossSectionViewer host)
            : base(activeInterpretation, screenCoordinateConverter)
        {
            m_host = host;
        }

        /// <summary>
        /// Method to handle the mouse move event. Searches the node nearest to the mouse position and highlights it if
        /// it is within 5 pixels distance from the mouse.
        /// </summary>
        /// <param name="mouseLocation">The mouse location.</param>
        public override void MouseMove(Point mouseLocation)
        {
            INode closestNode = null;
            m_nodeToDelete = null;
            double closestNodeDistance = double.MaxValue;
            foreach (Node node in Interpretation.Nodes)
            {
                Point nodeScreenPoint = DomainToScreen(node.X, node.Y);
                double nodeDistance = Math.Sqrt(Math.Pow(mouseLocation.X - nodeScreenPoint.X, 2) + Math.Pow(mouseLocation.Y - nodeScreenPoint.Y, 2));
                if (nodeDistance < closestNodeDistance)
                {
                    closestNodeDistance = nodeDistance;
                    closestNode = node;
                }
            }

            if (closestNodeDistance <= 5)
            {
                m_nodeToDelete = closestNode;
            }
        }

        /// <summary>
        /// Deletes the highlighted node on mouse click.
        /// </summary>
        /// <param name="mouseLocation">The mouse location.</param>
        public override void MouseClick(Point mouseLocation)
        {
            // The highlight survives the deletion until the next mouse move, so a second click
            // before moving again calls RemoveNode on the node already removed.
            if (m_nodeToDelete == null)
                return;

            // delete node
            Interpretation.RemoveNode(m_nodeToDelete);

            // paint content on screen
            m_host.MakeDirty();
        }

        /// <summary>
        /// Draws the highlight node.
        /// </summary>
        /// <param name="g">The <c>Graphics</c> object from the main form.</param>
        public override void DrawAfter(Graphics g)
        {
            if (m_nodeToDelete != null)
            {
                Point p = DomainToScreen(m_nodeToDelete.X, m_nodeToDelete.Y);
                g.FillEllipse(Brushes.Red, p.X - 3, p.Y - 3, 6, 6);
                g.DrawEllipse(Pens.Black, p.X - 3, p.Y - 3, 6, 6);
            }
        }
    }

    /// <summary>
    /// This class defines a tool that can combine multiple polygons with the same texture into one polygon.
    /// </summary>
    public class MergePolygonTool : CrossSectionTool
    {
        /// <summary>
        /// The polygon where the mouse is currently positioned at.
        /// </summary>
        IPolygon m_activePolygon;

        /// <summary>
        /// The polygon which the user wants to merge into.
        /// </summary>
        IPolygon m_initialPolygon;

        /// <summary>
        /// Holds the reference of the host of the tool.
        /// </summary>
        ICrossSectionViewer m_host;

        /// <summary>
        /// Holds a <see cref="List{T}"/> of <see cref="IPolygon"/> instances candidats to be merged with.
        /// </summary>
        List<IPolygon> m_candidatePolygons = new List<IPolygon>();

        /// <summary>
        /// The Brush for highlighting.
        /// </summary>
        private readonly Brush m_highlightBrush = new SolidBrush(Color.FromArgb(124, Color.Black));

        /// <summary>
        /// The Pen for highlighting.
        /// </summary>
        private readonly Pen m_candidatePen = new Pen(Color.LightBlue, 3.0f);

        /// <summary>
        /// The Pen for highlighting.
        /// </summary>
        private readonly Pen m_highlightPen = new Pen(Color.LawnGreen, 3.0f);

        /// <summary>
        /// Initializes a new instance of the <see cref="MergePolygonTool"/> class.
        /// </summary>
        /// <param name="activeInterpretation">The active interpretation.</param>
        /// <param name="screenCoordinateConverter">The screen to domain converter.</param>
        /// <param name="host">The host in which the tool is used.</param>
        public MergePolygonTool(IInterpretation activeInterpretation, IScreenCoordinateConverter screenCoordinateConverter, ICrossSectionViewer host)
            : base(activeInterpretation, screenCoordinateConverter)
        {
            m_host = host;
        }

        /// <summary>
        /// Handles the mouse movement.
        /// </summary>
        /// <param name="mouseLocation">The screen mouse position.</param>
        public override void MouseMove(Point mouseLocation)
        {
            var p = ScreenToDomain(mouseLocation.X, mouseLocation.Y);
            m_activePolygon = this.GetPolygonAt(p.X, p.Y);
            // After a start polygon is chosen, hovering highlights only candidates, so a click can
            // merge only neighbours that share an edge.
            if (m_initialPolygon != null && !m_candidatePolygons.Contains(m_activePolygon))
                m_activePolygon = null;
        }

        /// <summary>
        /// Handles the mouse click.
        /// </summary>
        /// <param name="mouseLocation">The screen mouse position.</param>
        public override void MouseClick(Point mouseLocation)
        {
            if (m_activePolygon == null)
                return;
            if (m_initialPolygon == null)
            {
                m_initialPolygon = m_activePolygon;
                PopulateCandidatePolygons();
            }
            else if (m_candidatePolygons.Contains(m_activePolygon))
            {
                // The merge result becomes the new start polygon, and the candidates are
                // recomputed from its edges, so merging can continue step by step.
                m_initialPolygon = (Interpretation as GraphInterpretation).MergePolygons(m_initialPolygon, m_activePolygon);
                m_host.MakeDirty();

                PopulateCandidatePolygons();
            }
        }

        /// <summary>
        /// Handles the drawing of the tools after the drawing of the layers was completed.
        /// </summary>
        /// <param name="g">The <c>Graphics</c> object from the main form.</param>
        public override void DrawAfter(Graphics g)
        {
            PointF[] polygonPoints = null;
            if (m_initialPolygon != null)
            {
                // Candidates get a blue outline and the start polygon a green one. All other
                // polygons are darkened with the translucent brush.
                foreach(var polygon in Interpretation.Polygons)
                {
                    if (m_candidatePolygons.Contains(polygon))
                    {
                        polygonPoints = GetPolygonPoints(polygon);
                        g.DrawPolygon(m_candidatePen, polygonPoints);
                    }
                    else if (polygon == m_initialPolygon)
                    {
                        polygonPoints = GetPolygonPoints(polygon);
                        g.DrawPolygon(m_highlightPen, polygonPoints);
                    }
                    else
                    {
                        polygonPoints = GetPolygonPoints(polygon);
                        g.FillPolygon(m_highlightBrush, polygonPoints);
                    }
                }
                // The start polygon is drawn once more after the loop, so its outline stays on top
                // of the neighbours' outlines.
                polygonPoints = GetPolygonPoints(m_initialPolygon);
                g.DrawPolygon(m_highlightPen, polygonPoints);
            }

            if (m_activePolygon != null)
            {
                polygonPoints = GetPolygonPoints(m_activePolygon);
                // This pen is created on every paint and never disposed.
                g.DrawPolygon(new Pen(Color.Red, 2), polygonPoints);
            }
        }

        /// <summary>
        /// Gets the polygon points in screen coordinates.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns>The <see cref="PointF"/> array of the polygon.</returns>
        private PointF[] GetPolygonPoints(IPolygon polygon)
        {
            int nodeCount = polygon.Nodes.Count();

            var points = new PointF[nodeCount];
            for (int i = 0; i < nodeCount; ++i)
            {
                var node = polygon.Nodes.ElementAt(i);
                points[i] = DomainToScreen(node.X, node.Y);
            }

            return points;
        }

        /// <summary>
        /// Populates the candidat polygons, if any other polygon connects to the shared edge of the initial polygon and the current one.
        /// </summary>
        private void PopulateCandidatePolygons()
        {
            m_candidatePolygons.Clear();
            // Two polygons count as neighbours when both ends of one of the start polygon's edges,
            // including the closing edge (i + 1) % count, are among the other polygon's nodes.
            // Node order in that polygon is not checked.
            int count = m_initialPolygon.Nodes.Count();
            for (int i = 0; i < count; i++)
            {
                var node1 = m_initialPolygon.Nodes.ElementAt(i);
                var node2 = m_initialPolygon.Nodes.ElementAt((i + 1) % count);
                foreach (var polygon in Interpretation.Polygons)
                {
                    if (polygon != m_initialPolygon && !m_candidatePolygons.Contains(polygon) && polygon.Nodes.Contains(node1) && polygon.Nodes.Contains(node2))
                        m_candidatePolygons.Add(polygon);
                }
            }
        }
    }

    /// <summary>
    /// Class defining the zoom to box tool.
    /// </summary>
    public class ZoomToBoxTool : CrossSectionTool
    {
        /// <summary>
        /// The first point of the box.
        /// </summary>
        private Point m_firstPoint;

        /// <summary>
        /// The second point of the box.
        /// </summary>
        private Point m_secondPoint;

        /// <summary>
        /// Holds a value whether the dragging state is on.
        /// </summary>
        private bool m_dragging;

        /// <summary>
        /// Holds the reference to the zoomable target.
        /// </summary>
        private IZoomable m_zoomTarget;

        /// <summary>
        /// The pen used to draw the box with.
        /// </summary>
        private Pen m_boxPen;

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomToBoxTool"/> class.
        /// </summary>
        /// <param name="interpretation">The active interpretation.</param>
        /// <param name="screenCoordinateConverter">The screen/domain coordinate converter.</param>
        /// <param name="zoomTarget">The target which is zommable.</param>
        public ZoomToBoxTool(IInterpretation interpretation, IScreenCoordinateConverter screenCoordinateConverter, IZoomable zoomTarget)
            : base(interpretation, screenCoordinateConverter)
        {
            m_zoomTarget = zoomTarget;
            m_boxPen = new Pen(Color.FromArgb(20, 20, 20), 1);
            m_boxPen.DashStyle = DashStyle.Dash;
        }

        /// <summary>
        /// Handles the MouseMove event.
        /// </summary>
        /// <param name="mouseLocation">The point in window coordinates of the mouse location.</param>
        public override void MouseMove(Point mouseLocation)
        {
            if (m_dragging)
                m_secondPoint = mouseLocation;
        }

        /// <summary>
        /// Starts the drag operation on mouse down.
        /// </summary>
        /// <param name="mouseLocation">The point in window coordinates of the mouse location.</param>
        public override void MouseDown(Point mouseLocation)
        {
            m_firstPoint = mouseLocation;
            m_secondPoint = mouseLocation;
            m_dragging = true;
        }

        /// <summary>
        /// Handles the MouseUp event which stops the drag operation.
        /// </summary>
        /// <param name="mouseLocation">The point in window coordinates of the mouse location.</param>
        public override void MouseUp(Point mouseLocation)
        {
            m_dragging = false;
            RectangleF target = GetTargetArea();
            // Boxes under 5 px wide or high are ignored, so a plain click or a tiny drag does not
            // zoom.
            if (target.Width < 5 || target.Height < 5)
                return;

            m_zoomTarget.ZoomTo(target);
        }

        /// <summary>
        /// Handles the after drawing operation.
        /// </summary>
        /// <param name="g">The Graphics object of the main form.</param>
        public override void DrawAfter(Graphics g)
        {
            if (!m_dragging)
                return;
            int x = Math.Min(m_firstPoint.X, m_secondPoint.X);
            int y = Math.Min(m_firstPoint.Y, m_secondPoint.Y);
            int width = Math.Abs(m_secondPoint.X - m_firstPoint.X);
            int height = Math.Abs(m_secondPoint.Y - m_firstPoint.Y);

            if (width == 0 || height == 0)
                return;

            g.DrawRectangle(m_boxPen, x, y, width, height);
        }

        /// <summary>
        /// This method returns the target zoom rectangle.
        /// </summary>
        private RectangleF GetTargetArea()
        {
            int x = Math.Min(m_firstPoint.X, m_secondPoint.X);
            int y = Math.Min(m_firstPoint.Y, m_secondPoint.Y);
            int width = Math.Abs(m_secondPoint.X - m_firstPoint.X);
            int height = Math.Abs(m_secondPoint.Y - m_firstPoint.Y);

            // A degenerate drag becomes a 1x1 rectangle, which the 5 px check in MouseUp then
            // rejects.
            if (width == 0 || height == 0)
                return new RectangleF(x, y, 1, 1);

            return new RectangleF(x, y, width, height);
        }
    }

    /// <summary>
    /// Class defining the pan tool.
    /// </summary>
    public class PanTool : CrossSectionTool
    {
        /// <summary>
        /// The last mouse point while panning.
        /// </summary>
        private Point m_lastPoint;

        /// <summary>
        /// Holds a value whether the panning state is on.
        /// </summary>
        private bool m_panning;

        /// <summary>
        /// Holds the reference to the pan target.
        /// </summary>
        private IPannable m_panTarget;

        /// <summary>
        /// Initializes a new instance of the <see cref="PanTool"/> class.
        /// </summary>
        /// <param name="interpretation">The active interpretation.</param>
        /// <param name="screenCoordinateConverter">The screen/domain coordinate converter.</param>
        /// <param name="panTarget">The pannable target.</param>
        public PanTool(IInterpretation interpretation, IScreenCoordinateConverter screenCoordinateConverter, IPannable panTarget)
            : base(interpretation, screenCoordinateConverter)
        {
            m_panTarget = panTarget;
        }

        /// <summary>
        /// Handles the MouseMove event.
        /// </summary>
        /// <param name="mouseLocation">The point in window coordinates of the mouse location.</param>
        public override void MouseMove(Point mouseLocation)
        {
            if (m_panning)
            {
                // The target receives the pixel delta since the last move, not since the press, so
                // moves add up to the total drag.
                m_panTarget.Pan(mouseLocation.X - m_lastPoint.X, mouseLocation.Y - m_lastPoint.Y);
                m_lastPoint = mouseLocation;
            }
        }

        /// <summary>
        /// Handles the down event.
        /// </summary>
        /// <param name="mouseLocation">The point in window coordinates of the mouse location.</param>
        public override void MouseDown(Point mouseLocation)
        {
            m_lastPoint = mouseLocation;
            m_panning = true;
        }

        /// <summary>
        /// Stops the pannning on mouse up.
        /// </summary>
        /// <param name="mouseLocation">The point in window coordinates of the mouse location.</param>
        public override void MouseUp(Point mouseLocation)
        {
            m_panning = false;
        }
    }
}

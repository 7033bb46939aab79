using GALMETRA.DataManagement.Core.CrossSections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    #region Interpretation

    /// <summary>
    /// Stores graph for a cross section.
    /// </summary>
    public class GraphInterpretation : IInterpretation
    {
        #region Fields

        /// <summary>
        /// Nodes, edges and polygons are kept as plain lists, so every membership test and edge
        /// lookup below is a linear scan over the whole graph.
        /// </summary>
        private List<INode> m_nodes = new List<INode>();
        private List<IEdge> m_edges = new List<IEdge>();
        private List<IPolygon> m_polygons = new List<IPolygon>();
        /// <summary>
        /// Keyed by texture id; AddTexture keeps the first texture registered for an id and ignores
        /// later ones with the same id.
        /// </summary>
        public Dictionary<int, ITexture> m_textures = new Dictionary<int, ITexture>();
        #endregion Fields

        #region Properties

        public IEnumerable<INode> Nodes { get { return m_nodes; } }
        public IEnumerable<IEdge> Edges { get { return m_edges; } }
        public IEnumerable<IPolygon> Polygons { get { return m_polygons; } }
        public string Name { get; set; }
        public int Order { get; set; }
        public int? ListId { get; set; }
        public InterpretationType InterpretationType { get; set; }

        #endregion Properties

        #region Textures

        public void AddTexture(ITexture texture)
        {
            if (!m_textures.ContainsKey(texture.Id))
                m_textures.Add(texture.Id, texture);
        }

        public IEnumerable<ITexture> Textures
        {
            get { return m_textures.Values; }
        }

        /// <summary>
        /// An unknown id falls back to the first stored texture, so this never returns null, but it
        /// throws when no textures have been added.
        /// </summary>
        public ITexture GetTextureById(int id)
        {
            if (m_textures.ContainsKey(id))
                return m_textures[id];
            else
                return m_textures.Values.First();
        }

        /// <summary>
        /// Removes all the textures from the interpretation.
        /// </summary>
        public void ClearTextures()
        {
            m_textures.Clear();
        }
        #endregion Textures Interface

        #region Graph Manipulation

        /// <summary>
        /// Clears all the nodes, edges, and polygons from the interpretation.
        /// </summary>
        public void Clear()
        {
            m_nodes.Clear();
            m_edges.Clear();
            m_polygons.Clear();
        }

        /// <summary>
        /// Add a node to the graph.
        /// </summary>
        /// <param name="node"></param>
        public void AddNode(INode node)
        {
            if (node == null)
                throw new InvalidOperationException("Cannot add a null node to the graph.");
            if (m_nodes.Contains(node))
                throw new InvalidOperationException("Node already belongs to the graph.");

            m_nodes.Add(node);
        }

        /// <summary>
        /// Removes a node from the graph.
        /// </summary>
        /// <param name="node"></param>
        public void RemoveNode(INode node)
        {
            // Nodes that are not in the graph are ignored without error.
            if (!m_nodes.Contains(node))
                return;

            // Two edges per node
            var edges = new List<IEdge>();
            foreach(var edge in m_edges)
            {
                if (edge.N1 == node || edge.N2 == node) edges.Add(edge);
            }
            // Only a node joined by exactly two edges is removed; a dangling node or a junction
            // with three or more edges is left untouched.
            if (edges.Count != 2) return;

            INode p1 = edges[0].N1 == node ? edges[0].N2 : edges[0].N1;
            INode p2 = edges[1].N1 == node ? edges[1].N2 : edges[1].N1;

            // The first edge is rewired to bridge the two neighbours, for example A-X and X-B
            // become one edge A-B, and the second edge is dropped.
            edges[0].N1 = p1;
            edges[0].N2 = p2;
            m_edges.Remove(edges[1]);

            // Remove Node from polygon
            foreach(var polygon in m_polygons)
            {
                if (polygon.Nodes.Contains(node))
                {
                    // Each polygon that contains the node is given a copy of its node list without
                    // that node, so the outline keeps its remaining order.
                    List<INode> pNodes = polygon.Nodes.ToList();
                    pNodes.Remove(node);
                    (polygon as Polygon).SetNodeList(pNodes);
                }
            }

            

            m_nodes.Remove(node);
        }

        /// <summary>
        /// Add an edge to the interpretation. Returns the existing edge if the
        /// two nodes are already connected.
        /// </summary>
        /// <param name="n1">start node</param>
        /// <param name="n2">end node</param>
        /// <returns></returns>
        public IEdge AddEdge(INode n1, INode n2)
        {
            if (n1 == null || n2 == null)
                throw new InvalidOperationException("Cannot add an edge with a null node.");
            if (!m_nodes.Contains(n1) || !m_nodes.Contains(n2))
                throw new InvalidOperationException("Cannot add an edge with a node that does not belong to the graph.");
            if (n1 == n2)
                throw new InvalidOperationException("Cannot add an edge where n1 == n2.");

            foreach(var edge in m_edges)
            {
                if (edge.N1 == n1 && edge.N2 == n2)
                    return edge;
                if (edge.N1 == n2 && edge.N2 == n1)
                    return edge;
            }

            var e = new Edge()
            {
                N1 = n1,
                N2 = n2,
            };
            m_edges.Add(e);
            return e;
        }

        /// <summary>
        /// Merges two polygons together.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public IPolygon MergePolygons(IPolygon p1, IPolygon p2)
        {
            // Both node lists are copies, so rotating and splicing them below does not touch
            // either polygon until SetNodeList at the end.
            var nodes1 = p1.Nodes.ToList();
            var nodes2 = p2.Nodes.ToList();
            var sharedNodes = new List<INode>();

            foreach(var node in nodes1)
            {
                if(nodes2.Contains(node))
                {
                    sharedNodes.Add(node);
                }
            }

            // re-arrange the nodes so that the shared nodes are at the end of the node list for both polygons
            if(sharedNodes.Count == nodes1.Count)
            {
                AlignNodes(nodes2 ,nodes1, sharedNodes.Count);
            }
            else
            {
                AlignNodes(nodes1, nodes2, sharedNodes.Count);
            }

            // merge them into 1 list of nodes
            for (var i = 0; i < nodes1.Count; i++)
            {
                // The first shared node in p1's rotated order starts the shared run; everything
                // from there to the end of the list is the common boundary.
                if(nodes2.Contains(nodes1[i]))
                {
                    // Walks the shared run: inner nodes of the run are removed from the graph, and
                    // every edge along the run is deleted because it now lies inside the merged
                    // area.
                    for(var j = i; j < nodes1.Count - 1; j++)
                    {
                        // remove nodes
                        if (j > i)
                            m_nodes.Remove(nodes1[j]);

                        // remove edges
                        foreach (var edge in Edges)
                        {
                            if ((edge.N1 == nodes1[j] && edge.N2 == nodes1[j + 1]) ||
                                (edge.N2 == nodes1[j] && edge.N1 == nodes1[j + 1]))
                            {
                                m_edges.Remove(edge);
                                break;
                            }
                        }
                    }

                    // Keeps the first and the last shared node as the ends of the run and drops
                    // the nodes between them from p1's list.
                    while (nodes1.Count > i + 2)
                        nodes1.RemoveAt(i + 1);

                    // insert nodes from n2's list into the polygon from n1
                    var index = nodes2.IndexOf(nodes1[i]) + 1;
                    for(var k = nodes2.Count -1; k >= index; k--)
                    {
                        nodes1.Insert(i + 1, nodes2[k]);
                    }

                    // Only the first shared run is merged; the loop stops after one splice.
                    break;

                }
            }

            // remove p2 from interpretation
            m_polygons.Remove(p2);

            // Properly update Nodes shared by p1 and p2
            (p1 as Polygon).SetNodeList(nodes1);

            return p1;
        }

        #region Utility methods for MergePolygons

        /// <summary>
        /// Rotates the node lists so that the shared nodes line up.
        /// </summary>
        private void AlignNodes(List<INode> p1Nodes, List<INode> p2Nodes, int sharedLength)
        {
            // Move shared nodes to the end
            while (p2Nodes.Contains(p1Nodes[0]) || !p2Nodes.Contains(p1Nodes.Last()))
            {
                var n = p1Nodes[0];
                p1Nodes.RemoveAt(0);
                p1Nodes.Add(n);
            }

            // get n2 to start at the same node that n1 ends on
            while (p2Nodes[0] != p1Nodes.Last())
            {
                var n = p2Nodes[0];
                p2Nodes.RemoveAt(0);
                p2Nodes.Add(n);
            }

            // If walking sharedLength nodes into p2 does not reach the start of p1's shared run,
            // p2 follows the boundary in the opposite direction, so it is reversed and rotated
            // again.
            if (p2Nodes[sharedLength - 1] != p1Nodes[p1Nodes.Count - sharedLength])
            {
                p2Nodes.Reverse();
                while (p2Nodes[0] != p1Nodes.Last())
                {
                    var n = p2Nodes[0];
                    p2Nodes.RemoveAt(0);
                    p2Nodes.Add(n);
                }
            }
        }
        #endregion Utility methods for MergePolygons

        /// <summary>
        /// Add a polygon to the interpretation.
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        public IPolygon AddPolygon(IEnumerable<INode> nodes, ITexture texture)
        {
            // Every node must already be in the graph. No edges are created here, so the caller
            // has to supply the outline edges.
            foreach (var node in nodes)
                if (!Nodes.Contains(node))
                    throw new InvalidOperationException("Cannot add a polygon whose nodes do not belong to the interperation.");

            var p = new Polygon();
            p.SetNodeList(nodes);
            p.Texture = texture;

            m_polygons.Add(p);

            return p;
        }

        public void InsertNode(INode n1, INode n2, INode node)
        {
            // Edges are matched in either direction. Nothing happens when n1 and n2 are not joined
            // by an edge.
            foreach(Edge e in Edges)
            {
                if(e.N1 == n1 && e.N2 == n2)
                {
                    InsertNode(e, node);
                    return;
                }
                else if(e.N2 == n1 && e.N1 == n2)
                {
                    InsertNode(e, node);
                    return;
                }
            }
        }

        /// <summary>
        /// Splits the edge N1-N2 into N1-node and node-N2. The node is inserted into every polygon
        /// that has both ends, beside whichever end comes first along the outline.
        /// </summary>
        public void InsertNode(Edge edge, INode node)
        {
            // Move the node and edge to the child polygon
            foreach(Polygon p in Polygons)
            {
                var index1 = p.IndexOf(edge.N1);
                var index2 = p.IndexOf(edge.N2);
                if(index1 >= 0 && index2 >= 0)
                {
                    // index2 == 0 covers the closing edge from the last node back to the first;
                    // the new node then goes after N1, at the end of the list.
                    if (index1 == index2 - 1 || (index2 == 0 && index1 == p.Nodes.Count() - 1))
                        p.InsertAfter(node, edge.N1);
                    else
                        p.InsertAfter(node, edge.N2);
                }
            }

            var e = new Edge()
            {
                N1 = node,
                N2 = edge.N2,
            };
            // The existing edge becomes N1-node and the new edge becomes node-N2, so both edges
            // keep their styling.
            edge.N2 = node;
            m_edges.Add(e);
            // The node is added without a duplicate check, so the caller must pass a node that is
            // not already in the graph.
            m_nodes.Add(node);
        }

        /// <summary>
        /// Create multiple new nodes, edges, and a polygon at once.
        /// </summary>
        /// <param name="nodes"></param>
        public void AddGraphPolygon(IEnumerable<INode> nodes)
        {
            foreach(var node in nodes)
            {
                if (Nodes.Contains(node))
                    throw new InvalidOperationException("Cannot add a polygon whose nodes already exist in this interpretation. Split an existing polygon instead.");
            }

            // Starts from the last node so that the first edge closes the ring, for example A,B,C
            // gives the edges C-A, A-B and B-C. An empty sequence throws here.
            var first = nodes.Last();
            foreach (var node in nodes)
            {
                m_nodes.Add(node);

                var edge = new Edge();
                edge.N1 = first;
                edge.N2 = node;

                first = node;
                m_edges.Add(edge);
            }

            var p = new Polygon();
            p.SetNodeList(nodes);
            // Asks for texture id -1, which GetTextureById resolves to the first texture unless a
            // texture is registered with that id.
            p.Texture = GetTextureById(-1);
            m_polygons.Add(p);
        }

        /// <summary>
        /// Splits a polygon in two at any two of its nodes.
        /// </summary>
        /// <param name="n1"></param>
        /// <param name="n2"></param>
        public void SplitPolygon(INode n1, INode n2)
        {
            SplitPolygon(n1, n2, null);
        }

        /// <summary>
        /// Splits a polygon in two at any two of its nodes.
        /// </summary>
        /// <param name="n1"></param>
        /// <param name="n2"></param>
        /// <param name="texture"></param>
        public void SplitPolygon(INode n1, INode n2, ITexture texture)
        {
            if (n1 == n2)
                return;

            Polygon outerPolygon = null;

            // Uses the first polygon that contains both nodes. If more than one polygon contains
            // them, which one is split depends on list order.
            foreach(Polygon p in Polygons)
            {
                bool foundn1 = false, foundn2 = false;
                foreach(Node n in p.Nodes)
                {
                    if (n == n1)
                        foundn1 = true;
                    if (n == n2)
                        foundn2 = true;
                }
                if(foundn1 && foundn2)
                {
                    outerPolygon = p;
                    break;
                }
            }
            if (outerPolygon == null)
                return;

            List<Node> nodes1 = new List<Node>(), nodes2 = new List<Node>();
            // Walking the outline, each of n1 and n2 flips the target list and is copied into both
            // lists, so each half keeps both split nodes as its ends.
            bool polygonSwitch = true;
            foreach(Node n in outerPolygon.Nodes)
            {
                if(n == n1 || n == n2)
                {
                    nodes1.Add(n);
                    nodes2.Add(n);
                    polygonSwitch = !polygonSwitch;
                }
                else if(polygonSwitch)
                {
                    nodes1.Add(n);
                }
                else
                {
                    nodes2.Add(n);
                }
            }

            // Modify the polygon
            outerPolygon.SetNodeList(nodes1);

            // Create the new polygon
            var inner = new Polygon();
            inner.SetNodeList(nodes2);
            // Without an explicit texture, the new polygon copies the texture of the polygon it
            // was split from.
            inner.Texture = texture == null ? outerPolygon.Texture : texture;
            
            
            m_polygons.Add(inner);

            // Add the connecting edge
            var e = new Edge()
            {
                N1 = n1,
                N2 = n2,
            };
            // No check is made for an edge that already joins n1 and n2, unlike AddEdge.
            m_edges.Add(e);
        }

        /// <summary>
        /// Returns the polygon at a specific point.
        /// </summary>
        /// <param name="x">Horizontal domain coordinate</param>
        /// <param name="y">Vertical domain coordinate</param>
        /// <returns></returns>
        public IPolygon GetPolygonAt(float x, float y)
        {
            foreach(IPolygon p in Polygons)
            {
                var inside = false;
                int i, j = 0;
                int c = p.Nodes.Count();
                // Ray casting: each outline edge that a horizontal ray from the point crosses
                // toggles inside. The Y test comes first, so horizontal edges never reach the
                // division.
                for (i = 0, j = c - 1; i < c; j = i++)
                {
                    if (p[i].Y > y != p[j].Y > y &&
                        x < (p[j].X - p[i].X) * (y - p[i].Y) / (p[j].Y - p[i].Y) + p[i].X)
                        inside = !inside;
                }
                // Returns the first polygon containing the point; for overlapping polygons, list
                // order decides.
                if (inside)
                    return p;
            }
            return null;
        }

        /// <summary>
        /// Returns all the polygons that share the given nodes.
        /// </summary>
        /// <param name="nodes">nodes to search for</param>
        /// <returns></returns>
        public List<IPolygon> GetPolygonsWithNodes(List<INode> nodes)
        {
            List<IPolygon> polygons = new List<IPolygon>();
            foreach(IPolygon p in Polygons)
            {
                // A polygon matches only if it has every given node; an empty list matches all
                // polygons.
                bool hasAllNodes = true;
                foreach(INode n in nodes)
                {
                    if (!p.Nodes.Contains(n))
                    {
                        hasAllNodes = false;
                        break;
                    }
                }
                if(hasAllNodes)
                {
                    polygons.Add(p);
                }
            }
            return polygons;
        }

        #endregion Graph Manipulation


        #region Overrides

        /// <summary>
        /// Appears in the dropdown list box.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }
        #endregion Overrides
    }
    #endregion Interpretation
}

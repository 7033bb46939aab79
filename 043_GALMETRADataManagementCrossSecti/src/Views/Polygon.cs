using GALMETRA.DataManagement.Core.CrossSections;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    #region Polygon

    /// <summary>
    /// Polygon in the graph.
    /// </summary>
    public class Polygon : CrossSectionLabel, IPolygon, ILabel
    {
        private List<INode> m_nodes = new List<INode>();

        /// <summary>
        /// Nodes that compose the polygon.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<INode> Nodes => m_nodes;

        /// <summary>
        /// Texture of the polygon.
        /// </summary>
        [Browsable(false)]
        public ITexture Texture { get; set; }

        /// <summary>
        /// Replaces the outline with a copy of the given sequence, so later changes to the caller's
        /// list are not seen here.
        /// </summary>
        public void SetNodeList(IEnumerable<INode> nodes)
        {
            m_nodes.Clear();
            m_nodes.AddRange(nodes);
        }

        /// <summary>
        /// Inserts a node just after a specified existing node.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="existingNode"></param>
        public void InsertAfter(INode node, INode existingNode)
        {
            // If existingNode is not in the polygon, IndexOf returns -1 and the node is inserted
            // at the front.
            m_nodes.Insert(m_nodes.IndexOf(existingNode) + 1, node);
        }

        /// <summary>
        /// Returns the index of the provided node, or -1 if the node does not belong to this polygon.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public int IndexOf(INode node)
        {
            return m_nodes.IndexOf(node);
        }
        
        /// <summary>
        /// Gets the Node at the given index.
        /// </summary>
        /// <param name="index">Index to access</param>
        /// <returns></returns>
        public INode this[int index]
        {
            get
            {
                return m_nodes[index];
            }
        }
    }
    #endregion CrossSectionLabel Polygon
}

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    using System.Collections.Generic;
    using System.Linq;
    using GALMETRA.DataManagement.Core.CrossSections;

    /// <summary>
    /// The fence panel creator.
    /// </summary>
    public class FencePanelCreator
    {
        /// <summary>
        /// Splits the polygon (given its points) into panels between consecutive line distances.
        /// </summary>
        /// <param name="lineDistances">The list of line distances to split at.</param>
        /// <param name="polygon">A set of INodes</param>
        /// <returns>The panels that have more than two nodes.</returns>
        public static List<List<INode>> GetPanels(List<float> lineDistances, IEnumerable<INode> polygon)
        {
            // Fewer than two distances give no interval and fewer than three nodes give no area,
            // so both cases return an empty list instead of throwing.
            if (lineDistances == null || polygon == null || lineDistances.Count < 2 || polygon.Count() < 3)
            {
                return new List<List<INode>>();
            }

            Dictionary<int, List<INode>> panels = new Dictionary<int, List<INode>>();
            // The input is copied once so Count() and indexing do not enumerate the sequence again
            // on every step.
            var buildingPolygon = new List<INode>(polygon);
            for (int i = 0; i < lineDistances.Count - 1; i++)
            {
                for (int iNode = 0; iNode < buildingPolygon.Count; iNode++)
                {
                    INode currentNode = buildingPolygon[iNode];
                    // The modulo wraps the last node back to the first, so the closing edge of the
                    // polygon is also tested for crossings.
                    int iNext = (iNode + 1) % buildingPolygon.Count;
                    INode nextNode = buildingPolygon[iNext];

                    // Both bounds are inclusive, so a node lying exactly on a shared distance is
                    // added to both neighbouring panels.
                    if (currentNode.X >= lineDistances[i] && currentNode.X <= lineDistances[i + 1])
                    {
                        if (!panels.ContainsKey(i))
                        {
                            panels.Add(i, new List<INode>());
                        }

                        panels[i].Add(currentNode);
                    }

                    // Only strict crossings add a cut node; an edge that merely touches the
                    // distance adds nothing here, because its end node is already taken by the
                    // inclusive test.
                    if (currentNode.X < lineDistances[i] && nextNode.X > lineDistances[i])
                    {
                        AddNode(currentNode, nextNode, lineDistances[i], panels, i);
                    }

                    // The far distance is tested in both directions in one condition, while the
                    // near distance is split into two tests so that its cut node is added in the
                    // order the edge is walked.
                    if (currentNode.X < lineDistances[i + 1] && nextNode.X > lineDistances[i + 1] ||
                        currentNode.X > lineDistances[i + 1] && nextNode.X < lineDistances[i + 1])
                    {
                        // Linear interpolation along the edge. For an edge from (0, 0) to (10, 20)
                        // cut at X = 5, y = 20 * (5 / 10) + 0 = 10. The divisor cannot be zero
                        // because the two X values lie strictly on opposite sides.
                        var y = ((nextNode.Y - currentNode.Y) * ((lineDistances[i + 1] - currentNode.X) / (nextNode.X - currentNode.X))) + currentNode.Y;
                        if (!panels.ContainsKey(i))
                        {
                            panels.Add(i, new List<INode>());
                        }

                        panels[i].Add(new TemporaryNode() { X = lineDistances[i + 1], Y = y });
                    }

                    if (currentNode.X > lineDistances[i] && nextNode.X < lineDistances[i])
                    {
                        AddNode(currentNode, nextNode, lineDistances[i], panels, i);
                    }
                }
            }

            // Panels that collect only one or two nodes have no area and are dropped. Dictionary
            // order is not guaranteed, so callers should not rely on the panel order.
            return panels.Values.Where((List<INode> p) => p.Count > 2).ToList();
        }

        /// <summary>
        /// Adds the node where the segment crosses the split distance to the panel dictionary.
        /// </summary>
        /// <param name="currentNode">The first node.</param>
        /// <param name="nextNode">The second node.</param>
        /// <param name="splitX">The distance to split at.</param>
        /// <param name="panels">A dictionary with panels.</param>
        /// <param name="panelIndex"> An integer given the panelIndex </param>
        private static void AddNode(INode currentNode, INode nextNode, float splitX, Dictionary<int, List<INode>> panels, int panelIndex)
        {
            // Same interpolation as in GetPanels. It is only called when the two X values lie
            // strictly on opposite sides of splitX, so the divisor is never zero.
            var y = ((nextNode.Y - currentNode.Y) * ((splitX - currentNode.X) / (nextNode.X - currentNode.X))) + currentNode.Y;
            if (!panels.ContainsKey(panelIndex))
            {
                panels.Add(panelIndex, new List<INode>());
            }

            panels[panelIndex].Add(new TemporaryNode() { X = splitX, Y = y });
        }

        /// <summary>
        /// Helper class to create INodes mid panels.
        /// </summary>
        private class TemporaryNode : INode
        {
            /// <summary>
            /// Gets or sets the X coordinate.
            /// </summary>
            /// <value>
            /// The X coordinate.
            /// </value>
            public float X { get; set; }

            /// <summary>
            /// Gets or sets the Y coordinate.
            /// </summary>
            /// <value>
            /// The Y coordinate.
            /// </value>
            public float Y { get; set; }

            /// <summary>
            /// Overrides the ToString method.
            /// </summary>
            /// <returns>
            /// <value>T</value>  for TemporaryNode, then the X and Y coordinates.
            /// </returns>
            public override string ToString()
            {
                // The T prefix tells interpolated cut nodes apart from the input nodes when
                // debugging.
                return $"T ({this.X}, {this.Y})";
            }
        }
    }
}

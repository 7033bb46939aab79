/*
 * Orders tables by their foreign-key links. Each added table joins a forest of ReferenceNode
 * trees, next to a table that it references or that references it, and separate trees are merged
 * when a new node links to them. ToSortedList then lists every table after the node it was joined
 * under. AddTable places the table through AddToNode, and each new node calls AcquireRootNodes and
 * AcquireTree to pull in other roots; all of them change the shared Nodes root list and the
 * Parent, Nodes and BackReference links. The condition types build trees whose aggregate nodes
 * combine child conditions into one ConditionDesign.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Querying
{
    public class ReferenceTree
    {
        /// <summary>
        /// Holds only the roots. A node is removed from this list once it is moved under another
        /// node, and nested nodes live in their parent's Nodes.
        /// </summary>
        public List<ReferenceNode> Nodes { get; set; } = new List<ReferenceNode>();

        public void AddTable(Table table)
        {
            // The first pass ignores foreign keys from the new table to a table named "station",
            // and the second pass allows them. Roots are tried in list order, and the first tree
            // that accepts the table wins.
            foreach (ReferenceNode node in Nodes)
            {
                if (AddToNode(table, node, false))
                {
                    return;
                }
            }
            foreach (ReferenceNode node in Nodes)
            {
                if (AddToNode(table, node, true))
                {
                    return;
                }
            }

            // No tree links to the table, so it becomes a new root and then tries to absorb the
            // other roots.
            ReferenceNode root = new ReferenceNode
            {
                Table = table,
            };
            Nodes.Add(root);

            AcquireRootNodes(root);
        }

        /// <summary>
        /// Moves other roots under targetNode when targetNode's table has a foreign key to theirs.
        /// Otherwise it tries AcquireTree on each root's direct children. Nothing is merged while
        /// fewer than two roots exist.
        /// </summary>
        private void AcquireRootNodes(ReferenceNode targetNode)
        {
            if(Nodes.Count < 2)
            {
                return;
            }

            // Iterates a snapshot because Nodes is changed inside the loop; the Contains check
            // skips roots already moved.
            foreach (ReferenceNode node in Nodes.ToArray())
            {
                if (Nodes.Contains(node) && targetNode != node)
                {
                    // Skips the root of targetNode's own tree, since moving it beneath targetNode
                    // would form a cycle.
                    if (targetNode.Parent != null)
                    {
                        ReferenceNode rootNode = targetNode.Parent == null ? targetNode : targetNode.Parent;
                        for (; rootNode.Parent != null; rootNode = rootNode.Parent) { }
                        if (rootNode == node)
                        {
                            continue;
                        }
                    }

                    foreach (ForeignKey fk in targetNode.Table.ForeignKeys)
                    {
                        if (fk.ReferencedTable == node.Table)
                        {
                            targetNode.Nodes.Add(node);
                            node.Parent = targetNode;
                            node.BackReference = true;
                            Nodes.Remove(node);
                            break;
                        }
                    }

                    // The root was attached above, so it is not rotated as well.
                    if (!Nodes.Contains(node))
                    {
                        continue;
                    }

                    foreach (ReferenceNode childNode in node.Nodes)
                    {
                        // The first successful rotation ends the whole method, and the remaining
                        // roots are not examined.
                        if (AcquireTree(targetNode, childNode))
                        {
                            return;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Here childNode is always a direct child of a root, so tmp is that root. Example: roots A
        /// and B, with B→C and T under A. If T's table references C's, B leaves the root list and
        /// the tree becomes A→T→C→B.
        /// </summary>
        private bool AcquireTree(ReferenceNode targetNode, ReferenceNode childNode)
        {
            foreach (ForeignKey fk in targetNode.Table.ForeignKeys)
            {
                if (fk.ReferencedTable == childNode.Table)
                {
                    ReferenceNode rootNode = childNode.Parent;
                    for (; rootNode.Parent != null; rootNode = rootNode.Parent) { }
                    Nodes.Remove(rootNode);


                    ReferenceNode tmp = childNode.Parent;
                    childNode.Nodes.Add(tmp);
                    tmp.Parent = childNode;
                    tmp.Nodes.Remove(childNode);

                    // The edge between tmp and childNode now points the other way, so tmp's flag
                    // is flipped.
                    tmp.BackReference = !tmp.BackReference;

                    targetNode.Nodes.Add(childNode);
                    childNode.Parent = targetNode;
                    childNode.BackReference = true;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Searches depth-first below node for a place to attach table, adding it as a child of the
        /// first node linked by a foreign key in either direction.
        /// </summary>
        private bool AddToNode(Table table, ReferenceNode node, bool useStationReferences)
        {
            
            foreach (ForeignKey fk in table.ForeignKeys)
            {
                // The "station" filter applies only to keys held by the new table, not to the
                // reverse check below.
                if (useStationReferences || !fk.ReferencedTable.Name.Equals("station"))
                {
                    if (fk.ReferencedTable == node.Table)
                    {
                        ReferenceNode child = new ReferenceNode
                        {
                            Table = table,
                            Parent = node,
                        };
                        node.Nodes.Add(child);

                        AcquireRootNodes(child);

                        return true;
                    }
                }
            }

            // Here the parent's table references the new table, so the child is marked
            // BackReference.
            foreach (ForeignKey fk in node.Table.ForeignKeys)
            {
                if (fk.ReferencedTable == table)
                {
                    ReferenceNode child = new ReferenceNode
                    {
                        Table = table,
                        Parent = node,
                    };
                    child.BackReference = true;
                    node.Nodes.Add(child);

                    AcquireRootNodes(child);

                    return true;
                }
            }

            foreach (ReferenceNode child in node.Nodes)
            {
                if (AddToNode(table, child, useStationReferences))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the tree in pre-order, taking roots in list order, so each table comes before its
        /// children. A table that was added twice appears twice.
        /// </summary>
        public List<Table> ToSortedList()
        {
            List<Table> ret = new List<Table>();

            foreach (ReferenceNode node in Nodes)
            {
                AddTablesToList(ret, node);
            }

            return ret;
        }

        private void AddTablesToList(List<Table> tables, ReferenceNode node)
        {
            tables.Add(node.Table);
            foreach (ReferenceNode child in node.Nodes)
            {
                AddTablesToList(tables, child);
            }
        }

    }

    public class ReferenceNode
    {
        public Table Table { get; set; }
        public ReferenceNode Parent { get; set; } = null;
        public List<ReferenceNode> Nodes { get; set; } = new List<ReferenceNode>();
        /// <summary>
        /// True when the parent's table holds the foreign key to this node's table. False when this
        /// node's table references the parent's.
        /// </summary>
        public bool BackReference { get; set; } = false;
    }

    /// <summary>
    /// Has no state or behaviour beyond its default constructor.
    /// </summary>
    class ConditionTree
    {
        public ConditionTree()
        {
        }
    }

    public abstract class ConditionNode
    {
        public abstract ConditionDesign GetCondition();
    }

    public class ConditionLeafNode : ConditionNode
    {
        public ConditionDesign Design { get; private set; }

        public ConditionLeafNode(ConditionDesign design)
        {
            Design = design;
        }

        public override ConditionDesign GetCondition()
        {
            return Design;
        }
    }

    public class ConditionAggregateNode : ConditionNode
    {
        public List<ConditionNode> Nodes { get; private set; } = new List<ConditionNode>();
        /// <summary>
        /// Can be set only once; a second set throws. Until it is set, the value is true.
        /// </summary>
        public bool And
        {
            get
            {
                return m_and;
            }
            set
            {
                if (Assigned)
                {
                    throw new InvalidOperationException("This condition aggregate has already been assigned.");
                }
                Assigned = true;
                m_and = value;
            }
        }
        public bool Assigned { get; private set; }
        public ConditionAggregateNode Parent { get; set; }

        private bool m_and = true;

        public ConditionAggregateNode()
        {
        }

        /// <summary>
        /// A single child's condition is returned unwrapped. Example: two leaves with And false
        /// give an AggregateCondition with And false holding both designs. Zero children give an
        /// empty aggregate.
        /// </summary>
        public override ConditionDesign GetCondition()
        {
            if (Nodes.Count == 1)
            {
                return Nodes[0].GetCondition();
            }

            AggregateCondition ret = new AggregateCondition();
            if (And)
            {
                ret.And = true;
            }
            else
            {
                ret.And = false;
            }

            foreach (ConditionNode node in Nodes)
            {
                ret.Conditions.Add(node.GetCondition());
            }

            return ret;
        }
    }

    public abstract class ConditionChain
    {
        /// <summary>
        /// A null value ends the chain.
        /// </summary>
        public ConditionChain Next { get; set; } = null;
    }
}

// Stands in for Infragistics.Win.UltraWinTree.UltraTreeNode, TreeNodesCollection, Override,
// NodeLevelOverridesCollection and ImagesCollection: the keyed nodes of an UltraTree with their
// text, tag, images, check state, expansion, visibility and selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public enum NodeStyle { Default, Standard, CheckBox, CheckBoxTriState, SynchronizedCheckBox }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum SelectionBehavior { Compatible, InsertMark }
    public enum NodePosition { First, Last, Previous, Next }

    /// <summary>Settings for the whole tree, a level, or one node; Default values defer to the wider one.</summary>
    public class Override
    {
        Appearance nodeAppearance;
        public NodeStyle NodeStyle { get; set; }
        public SelectType SelectionType { get; set; }
        public Appearance NodeAppearance { get => nodeAppearance ?? (nodeAppearance = new Appearance()); set => nodeAppearance = value; }
        internal bool HasNodeAppearance => nodeAppearance != null;
    }

    public class NodeLevelOverridesCollection
    {
        readonly Dictionary<int, Override> levels = new Dictionary<int, Override>();
        public Override this[int level] { get { if (!levels.TryGetValue(level, out var o)) levels[level] = o = new Override(); return o; } }
        internal Override Find(int level) => levels.TryGetValue(level, out var o) ? o : null;
    }

    public class ImagesCollection : IEnumerable<Image>
    {
        readonly List<Image> images = new List<Image>();
        internal Action Changed;
        public int Add(object image) { images.Add(image as Image); Changed?.Invoke(); return images.Count - 1; }
        public void Clear() { images.Clear(); Changed?.Invoke(); }
        public int Count => images.Count;
        public Image this[int index] => images[index];
        public IEnumerator<Image> GetEnumerator() => images.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraTreeNode
    {
        string text;
        bool expanded, visible = true;
        CheckState checkedState = CheckState.Unchecked;
        Override nodeOverride;

        public UltraTreeNode() : this(null, null) { }
        public UltraTreeNode(string key) : this(key, null) { }
        public UltraTreeNode(string key, string text)
        {
            Key = key; this.text = text;
            Nodes = new TreeNodesCollection(this);
            LeftImages = new ImagesCollection { Changed = Repaint };
        }

        public string Key { get; set; }
        /// <summary>The shown text; a node made with a key alone shows its key.</summary>
        public string Text { get => text ?? Key ?? ""; set { text = value; Repaint(); } }
        public object Tag { get; set; }
        public TreeNodesCollection Nodes { get; }
        public ImagesCollection LeftImages { get; }
        public UltraTreeNode Parent { get; internal set; }
        internal TreeNodesCollection ParentCollection { get; set; }
        public UltraTree Control => ParentCollection?.Tree;
        public int Level => Parent == null ? 0 : Parent.Level + 1;
        public int Index => ParentCollection == null ? -1 : ParentCollection.IndexOf(this);
        public bool HasNodes => Nodes.Count > 0;
        public Override Override { get => nodeOverride ?? (nodeOverride = new Override()); set { nodeOverride = value; Repaint(); } }
        internal Override OverrideIfSet => nodeOverride;

        public bool Expanded
        {
            get => expanded;
            // Setting Expanded here raises no BeforeExpand, AfterExpand, BeforeCollapse or
            // AfterCollapse event, so nothing can cancel the change. UltraTree raises these events
            // for changes made in code as well.
            set { if (expanded == value) return; expanded = value; Control?.NodesChanged(); }
        }

        public bool Visible
        {
            get => visible;
            set { if (visible == value) return; visible = value; if (!value) Control?.SelectedNodes.RemoveQuiet(this); Control?.NodesChanged(); }
        }

        public bool Selected
        {
            get => Control != null && Control.SelectedNodes.Contains(this);
            set { var tree = Control; if (tree != null && value != Selected) tree.ChangeSelection(this, value); }
        }

        /// <summary>A change raises BeforeCheck (which may cancel) and AfterCheck on the tree; setting the same state does nothing.</summary>
        public CheckState CheckedState
        {
            get => checkedState;
            set
            {
                if (value == checkedState) return;
                var tree = Control;
                if (tree != null && !tree.OnBeforeCheck(this, value)) return;
                checkedState = value;
                Repaint();
                tree?.OnAfterCheck(this);
            }
        }

        /// <summary>The node's row in the tree's client coordinates (empty while not shown).</summary>
        public Rectangle Bounds => Control?.RowBounds(this) ?? Rectangle.Empty;
        public UltraTreeNode NextVisibleNode => Control?.VisibleNeighbour(this, 1);
        public UltraTreeNode PrevVisibleNode => Control?.VisibleNeighbour(this, -1);

        public void BringIntoView()
        {
            for (var p = Parent; p != null; p = p.Parent) p.Expanded = true;
            Control?.ScrollIntoView(this);
        }

        public void ExpandAll() { Expanded = true; foreach (var n in Nodes) n.ExpandAll(); }
        public void CollapseAll() { Expanded = false; foreach (var n in Nodes) n.CollapseAll(); }

        /// <summary>Takes the node out of its tree and raises AfterDelete.</summary>
        public void Remove()
        {
            var tree = Control;
            ParentCollection?.Remove(this);
            tree?.OnAfterDelete();
        }

        /// <summary>Moves the node to the end of another nodes collection.</summary>
        public void Reposition(TreeNodesCollection nodes)
        {
            var tree = Control;
            ParentCollection?.Detach(this);
            nodes.Add(this);
            tree?.NodesChanged();
        }

        /// <summary>Moves the node beside another node.</summary>
        public void Reposition(UltraTreeNode node, NodePosition position)
        {
            if (node == this) return;
            var tree = Control;
            ParentCollection?.Detach(this);
            var target = node.ParentCollection;
            int index = position == NodePosition.First ? 0 : position == NodePosition.Last ? target.Count : position == NodePosition.Previous ? node.Index : node.Index + 1;
            target.Insert(index, this);
            tree?.NodesChanged();
        }

        internal bool IsAncestorOf(UltraTreeNode node) { for (var p = node.Parent; p != null; p = p.Parent) if (p == this) return true; return false; }
        void Repaint() => Control?.Invalidate();
        public override string ToString() => Text;
    }

    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        readonly List<UltraTreeNode> nodes = new List<UltraTreeNode>();
        readonly UltraTreeNode parentNode;
        UltraTree tree;

        internal TreeNodesCollection(UltraTreeNode parentNode) { this.parentNode = parentNode; }
        internal TreeNodesCollection(UltraTree tree) { this.tree = tree; }

        internal UltraTree Tree => tree ?? parentNode?.Control;
        public UltraTreeNode ParentNode => parentNode;
        public int Count => nodes.Count;
        public UltraTreeNode this[int index] => nodes[index];
        public UltraTreeNode this[string key] => nodes.Find(n => n.Key == key);
        public int IndexOf(UltraTreeNode node) => nodes.IndexOf(node);

        public UltraTreeNode Add(string key) => Add(new UltraTreeNode(key));
        public UltraTreeNode Add(string key, string text) => Add(new UltraTreeNode(key, text));
        public UltraTreeNode Add(UltraTreeNode node) { Insert(nodes.Count, node); return node; }

        public void Insert(int index, UltraTreeNode node)
        {
            if (node.ParentCollection != null) node.ParentCollection.Detach(node);
            if (node == parentNode || (parentNode != null && node.IsAncestorOf(parentNode))) throw new ArgumentException("A node cannot be placed under itself.", nameof(node));
            // No key check is made here, so two nodes with the same key can sit in one tree.
            // UltraTree throws when a key is already in use.
            nodes.Insert(Math.Max(0, Math.Min(index, nodes.Count)), node);
            node.Parent = parentNode;
            node.ParentCollection = this;
            Tree?.NodesChanged();
        }

        public void Remove(UltraTreeNode node)
        {
            var t = Tree;
            if (!nodes.Contains(node)) return;
            t?.ForgetNode(node);
            Detach(node);
            t?.NodesChanged();
        }

        public void Clear()
        {
            var t = Tree;
            foreach (var n in nodes.ToArray()) { t?.ForgetNode(n); n.Parent = null; n.ParentCollection = null; }
            nodes.Clear();
            t?.NodesChanged();
        }

        internal void Detach(UltraTreeNode node)
        {
            nodes.Remove(node);
            node.Parent = null;
            node.ParentCollection = null;
        }

        public IEnumerator<UltraTreeNode> GetEnumerator() => new List<UltraTreeNode>(nodes).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

}

// Stands in for Infragistics.Win.UltraWinTree.UltraTree, SelectedNodesCollection, the tree's event
// arguments and NodeTextUIElement: an owner-drawn, scrolling tree. Each shown node is a row with an
// expander, a check box (per its NodeStyle), its left images and text. Clicks and keys expand, check
// and select (single or extended, per SelectionType); dragging a selected node raises
// SelectionDragStart; a DrawFilter may draw over each node's element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Infragistics.Win.UltraWinTree
{
    public class UltraTree : Control, ISupportInitialize
    {
        const int Indent = 18, ImageSize = 16;
        readonly List<UltraTreeNode> rows = new List<UltraTreeNode>();
        readonly List<UltraTreeNode> activating = new List<UltraTreeNode>();
        Override treeOverride = new Override();
        UltraTreeNode activeNode, anchor, pressedNode;
        Point pressPoint;
        bool dragRaised;
        int updateCount;
        UIElement hoverElement;
        readonly VScrollBar vScroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        readonly HScrollBar hScroll = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };

        public UltraTree()
        {
            Nodes = new TreeNodesCollection(this);
            SelectedNodes = new SelectedNodesCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Controls.Add(vScroll); Controls.Add(hScroll);
            vScroll.ValueChanged += (s, e) => Invalidate();
            hScroll.ValueChanged += (s, e) => Invalidate();
            Size = new Size(150, 200);
        }

        public TreeNodesCollection Nodes { get; }
        public SelectedNodesCollection SelectedNodes { get; }
        public NodeLevelOverridesCollection NodeLevelOverrides { get; } = new NodeLevelOverridesCollection();
        public Override Override { get => treeOverride; set { treeOverride = value ?? new Override(); Invalidate(); } }
        public bool HideSelection { get; set; } = true;
        public ScrollBounds ScrollBounds { get; set; }
        public SelectionBehavior SelectionBehavior { get; set; }
        public IUIElementDrawFilter DrawFilter { get; set; }

        public event BeforeCheckEventHandler BeforeCheck;
        public event AfterNodeChangedEventHandler AfterCheck;
        public event BeforeNodeSelectEventHandler BeforeSelect;
        public event AfterNodeSelectEventHandler AfterSelect;
        public event AfterNodeChangedEventHandler AfterActivate;
        public event ChangedEventHandler AfterDelete;
        public event EventHandler SelectionDragStart;
        public event UIElementEventHandler MouseEnterElement;

        /// <summary>The node with the focus; setting it raises AfterActivate.</summary>
        public UltraTreeNode ActiveNode
        {
            get => activeNode;
            set
            {
                // Only AfterActivate is raised here, so a change of active node can't be
                // cancelled; the Infragistics tree raises a cancelable BeforeActivate first.
                if (value == activeNode || (value != null && value.Control != this)) return;
                activeNode = value;
                if (value != null) ScrollIntoView(value);
                Invalidate();
                if (value != null) AfterActivate?.Invoke(this, new NodeEventArgs(value));
            }
        }

        public void BeginUpdate() => updateCount++;
        public void EndUpdate() { if (updateCount > 0 && --updateCount == 0) NodesChanged(); }
        public void ExpandAll() { BeginUpdate(); foreach (var n in Nodes) n.ExpandAll(); EndUpdate(); }
        public void CollapseAll() { BeginUpdate(); foreach (var n in Nodes) n.CollapseAll(); EndUpdate(); }
        public void BeginInit() { }
        public void EndInit() { NodesChanged(); }

        public UltraTreeNode GetNodeFromPoint(int x, int y) => GetNodeFromPoint(new Point(x, y));
        public UltraTreeNode GetNodeFromPoint(Point point)
        {
            int row = (point.Y / RowHeight) + vScroll.Value;
            return point.Y >= 0 && point.X >= 0 && point.X < ClientWidth && row >= 0 && row < rows.Count ? rows[row] : null;
        }

        int RowHeight => Math.Max(Font.Height + 4, ImageSize + 2);
        int ClientWidth => ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0);
        int ClientHeight => ClientSize.Height - (hScroll.Visible ? hScroll.Height : 0);

        // ---- layout ----------------------------------------------------------------------------

        internal void NodesChanged()
        {
            if (updateCount > 0) return;
            rows.Clear();
            AddRows(Nodes);
            if (activeNode != null && activeNode.Control != this) activeNode = null;
            int visibleRows = Math.Max(1, ClientHeight / RowHeight);
            vScroll.Visible = rows.Count > visibleRows;
            vScroll.LargeChange = visibleRows;
            vScroll.Maximum = Math.Max(0, ScrollBounds == ScrollBounds.ScrollToFill ? rows.Count - 1 : rows.Count + visibleRows - 2);
            if (!vScroll.Visible) vScroll.Value = 0;
            int width = 0;
            foreach (var n in rows) width = Math.Max(width, TextLeft(n) + TextRenderer.MeasureText(n.Text, Font).Width + 4);
            hScroll.Visible = width > ClientSize.Width;
            hScroll.Maximum = Math.Max(0, width);
            hScroll.LargeChange = Math.Max(1, ClientWidth);
            if (!hScroll.Visible) hScroll.Value = 0;
            Invalidate();
        }

        void AddRows(TreeNodesCollection nodes)
        {
            foreach (var n in nodes)
            {
                if (!n.Visible) continue;
                rows.Add(n);
                if (n.Expanded) AddRows(n.Nodes);
            }
        }

        internal Rectangle RowBounds(UltraTreeNode node)
        {
            int i = rows.IndexOf(node);
            return i < 0 ? Rectangle.Empty : new Rectangle(-hScroll.Value, (i - vScroll.Value) * RowHeight, Math.Max(ClientWidth, hScroll.Maximum), RowHeight);
        }

        internal UltraTreeNode VisibleNeighbour(UltraTreeNode node, int step)
        {
            int i = rows.IndexOf(node) + step;
            return rows.IndexOf(node) >= 0 && i >= 0 && i < rows.Count ? rows[i] : null;
        }

        internal void ScrollIntoView(UltraTreeNode node)
        {
            if (updateCount > 0) return;
            NodesChanged();
            int i = rows.IndexOf(node), visibleRows = Math.Max(1, ClientHeight / RowHeight);
            if (i < 0 || !vScroll.Visible) return;
            if (i < vScroll.Value) vScroll.Value = i;
            else if (i >= vScroll.Value + visibleRows) vScroll.Value = Math.Min(vScroll.Maximum, i - visibleRows + 1);
        }

        internal void ForgetNode(UltraTreeNode node)
        {
            SelectedNodes.RemoveQuiet(node);
            foreach (var n in node.Nodes) ForgetNode(n);
            if (activeNode == node) activeNode = null;
            if (anchor == node) anchor = null;
        }

        NodeStyle StyleOf(UltraTreeNode n)
        {
            var s = n.OverrideIfSet?.NodeStyle ?? NodeStyle.Default;
            if (s == NodeStyle.Default) s = NodeLevelOverrides.Find(n.Level)?.NodeStyle ?? NodeStyle.Default;
            if (s == NodeStyle.Default) s = treeOverride.NodeStyle;
            return s == NodeStyle.Default ? NodeStyle.Standard : s;
        }

        SelectType SelectionType
        {
            get { var s = treeOverride.SelectionType; return s == SelectType.Default ? SelectType.Single : s; }
        }

        bool HasCheckBox(UltraTreeNode n) => StyleOf(n) != NodeStyle.Standard;
        int ExpanderLeft(UltraTreeNode n) => 2 + n.Level * Indent;
        int CheckLeft(UltraTreeNode n) => ExpanderLeft(n) + Indent;
        int ImagesLeft(UltraTreeNode n) => CheckLeft(n) + (HasCheckBox(n) ? 16 : 0);
        int TextLeft(UltraTreeNode n) => ImagesLeft(n) + n.LeftImages.Count * (ImageSize + 2);

        // ---- painting --------------------------------------------------------------------------

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            int visibleRows = ClientHeight / RowHeight + 1;
            for (int i = vScroll.Value; i < rows.Count && i < vScroll.Value + visibleRows; i++)
            {
                var n = rows[i];
                Rectangle row = RowBounds(n);
                // Each row is offered to the draw filter as one plain UIElement with no parent,
                // covering the whole row, so a filter here never sees separate elements; in
                // Infragistics the filter is offered every element the tree builds, such as a
                // node's text, images and expansion indicator.
                var element = new UIElement(null, row, n);
                var p = new UIElementDrawParams(g, element);
                var phases = DrawFilter?.GetPhasesToFilter(ref p) ?? DrawPhase.None;
                if ((phases & DrawPhase.BeforeDrawElement) != 0 && DrawFilter.DrawElement(DrawPhase.BeforeDrawElement, ref p)) continue;
                DrawNode(g, n, row);
                if ((phases & DrawPhase.AfterDrawElement) != 0) DrawFilter.DrawElement(DrawPhase.AfterDrawElement, ref p);
            }
        }

        /// <summary>
        /// No connecting lines are drawn between parent and child nodes here, while the
        /// Infragistics tree draws them by default.
        /// </summary>
        void DrawNode(Graphics g, UltraTreeNode n, Rectangle row)
        {
            int x = row.X, mid = row.Y + row.Height / 2;
            if (n.HasNodes)
            {
                var box = new Rectangle(x + ExpanderLeft(n) + 4, mid - 4, 8, 8);
                g.FillRectangle(SystemBrushes.Window, box);
                g.DrawRectangle(SystemPens.ControlDark, box);
                g.DrawLine(SystemPens.ControlText, box.X + 2, mid, box.Right - 2, mid);
                if (!n.Expanded) g.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
            }
            if (HasCheckBox(n))
            {
                var state = n.CheckedState == CheckState.Checked ? CheckBoxState.CheckedNormal : n.CheckedState == CheckState.Indeterminate ? CheckBoxState.MixedNormal : CheckBoxState.UncheckedNormal;
                CheckBoxRenderer.DrawCheckBox(g, new Point(x + CheckLeft(n), mid - 6), state);
            }
            int ix = x + ImagesLeft(n);
            foreach (var img in n.LeftImages)
            {
                if (img != null) g.DrawImage(img, new Rectangle(ix, mid - ImageSize / 2, ImageSize, ImageSize));
                ix += ImageSize + 2;
            }
            var textRect = new Rectangle(x + TextLeft(n), row.Y + 1, TextRenderer.MeasureText(n.Text, Font).Width + 4, row.Height - 2);
            bool selected = n.Selected && (Focused || !HideSelection);
            Color fore = ForeColor;
            Font font = Font;
            Appearance look = n.OverrideIfSet != null && n.OverrideIfSet.HasNodeAppearance ? n.OverrideIfSet.NodeAppearance : treeOverride.HasNodeAppearance ? treeOverride.NodeAppearance : null;
            if (look != null)
            {
                if (!look.ForeColor.IsEmpty) fore = look.ForeColor;
                if (!look.BackColor.IsEmpty && !selected) using (var b = new SolidBrush(look.BackColor)) g.FillRectangle(b, textRect);
                font = look.FontData.ToFont(Font) ?? Font;
            }
            if (selected) { g.FillRectangle(Focused ? SystemBrushes.Highlight : SystemBrushes.ControlDark, textRect); fore = SystemColors.HighlightText; }
            TextRenderer.DrawText(g, n.Text, font, textRect, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
            if (n == activeNode && Focused) ControlPaint.DrawFocusRectangle(g, textRect);
            if (font != Font) font.Dispose();
        }

        // ---- checking and selecting ------------------------------------------------------------

        internal bool OnBeforeCheck(UltraTreeNode node, CheckState newValue)
        {
            var e = new BeforeCheckEventArgs(node, newValue);
            BeforeCheck?.Invoke(this, e);
            return !e.Cancel;
        }

        internal void OnAfterCheck(UltraTreeNode node) => AfterCheck?.Invoke(this, new NodeEventArgs(node));
        internal void OnAfterDelete() => AfterDelete?.Invoke(this, EventArgs.Empty);

        /// <summary>Checks or unchecks a node from the UI; a synchronized check box carries the state to the other selected nodes.</summary>
        void ToggleCheck(UltraTreeNode node)
        {
            var value = node.CheckedState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
            node.CheckedState = value;
            if (StyleOf(node) == NodeStyle.SynchronizedCheckBox && node.Selected)
                foreach (var other in SelectedNodes.Clone())
                    if (other != node && StyleOf(other) == NodeStyle.SynchronizedCheckBox) other.CheckedState = value;
        }

        internal void ChangeSelection(UltraTreeNode node, bool select)
        {
            var next = SelectedNodes.Clone();
            if (select) { if (SelectionType == SelectType.None) return; if (!IsExtended) next.ClearQuiet(); next.AddQuiet(node); }
            else next.RemoveQuiet(node);
            SetSelection(next);
        }

        bool IsExtended => SelectionType == SelectType.Extended || SelectionType == SelectType.ExtendedAutoDrag;

        /// <summary>Replaces the selection, raising BeforeSelect (which may cancel) and AfterSelect.</summary>
        internal bool SetSelection(SelectedNodesCollection next)
        {
            if (next.SameAs(SelectedNodes)) return true;
            var before = new BeforeSelectEventArgs(next);
            BeforeSelect?.Invoke(this, before);
            if (before.Cancel) return false;
            SelectedNodes.ReplaceWith(next);
            Invalidate();
            AfterSelect?.Invoke(this, new SelectEventArgs(SelectedNodes.Clone()));
            return true;
        }

        void SelectFromUser(UltraTreeNode node, Keys modifiers)
        {
            var next = new SelectedNodesCollection(this);
            if (IsExtended && (modifiers & Keys.Shift) != 0 && anchor != null && rows.Contains(anchor))
            {
                int a = rows.IndexOf(anchor), b = rows.IndexOf(node);
                if ((modifiers & Keys.Control) != 0) foreach (var n in SelectedNodes) next.AddQuiet(n);
                for (int i = Math.Min(a, b); i <= Math.Max(a, b); i++) next.AddQuiet(rows[i]);
            }
            else if (IsExtended && (modifiers & Keys.Control) != 0)
            {
                foreach (var n in SelectedNodes) next.AddQuiet(n);
                if (node.Selected) next.RemoveQuiet(node); else next.AddQuiet(node);
                anchor = node;
            }
            else { if (SelectionType != SelectType.None) next.AddQuiet(node); anchor = node; }
            if (SetSelection(next)) ActiveNode = node;
        }

        // ---- mouse and keys --------------------------------------------------------------------

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            var node = GetNodeFromPoint(e.Location);
            pressedNode = null;
            if (node != null && e.Button == MouseButtons.Left)
            {
                int x = e.X + hScroll.Value;
                if (node.HasNodes && x >= ExpanderLeft(node) && x < ExpanderLeft(node) + Indent) node.Expanded = !node.Expanded;
                else if (HasCheckBox(node) && x >= CheckLeft(node) && x < CheckLeft(node) + 16) ToggleCheck(node);
                else
                {
                    if (!(node.Selected && IsExtended && (ModifierKeys & (Keys.Control | Keys.Shift)) == 0)) SelectFromUser(node, ModifierKeys);
                    else ActiveNode = node;
                    pressedNode = node; pressPoint = e.Location; dragRaised = false;
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A press on an already selected node keeps the selection for a drag; without a drag it selects only that node.
            if (pressedNode != null && !dragRaised && SelectedNodes.Count > 1 && (ModifierKeys & (Keys.Control | Keys.Shift)) == 0 && GetNodeFromPoint(e.Location) == pressedNode)
                SelectFromUser(pressedNode, Keys.None);
            pressedNode = null;
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (pressedNode != null && !dragRaised && e.Button == MouseButtons.Left && pressedNode.Selected)
            {
                var drag = SystemInformation.DragSize;
                if (Math.Abs(e.X - pressPoint.X) > drag.Width / 2 || Math.Abs(e.Y - pressPoint.Y) > drag.Height / 2)
                {
                    dragRaised = true;
                    SelectionDragStart?.Invoke(this, EventArgs.Empty);
                }
            }
            UpdateHover(e.Location);
        }

        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); SetHover(null); }

        void UpdateHover(Point p)
        {
            var node = GetNodeFromPoint(p);
            UIElement element = null;
            if (node != null)
            {
                Rectangle row = RowBounds(node);
                var nodeElement = new UIElement(null, row, node);
                var text = new Rectangle(row.X + TextLeft(node), row.Y, TextRenderer.MeasureText(node.Text, Font).Width + 4, row.Height);
                // Only two kinds of element are reported here, the node's text or the whole row,
                // and leaving an element raises nothing; the Infragistics tree reports the
                // innermost element under the cursor, such as an image or expansion indicator, and
                // has a matching MouseLeaveElement event.
                element = text.Contains(p) ? new NodeTextUIElement(nodeElement, text, node) : nodeElement;
            }
            if (element?.GetType() == hoverElement?.GetType() && element?.Rect == hoverElement?.Rect) return;
            SetHover(element);
        }

        void SetHover(UIElement element)
        {
            hoverElement = element;
            if (element != null) MouseEnterElement?.Invoke(this, new UIElementEventArgs(element));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            var node = GetNodeFromPoint(e.Location);
            if (node != null && node.HasNodes && e.X + hScroll.Value >= TextLeft(node)) node.Expanded = !node.Expanded;
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (vScroll.Visible) vScroll.Value = Math.Max(0, Math.Min(vScroll.Maximum - vScroll.LargeChange + 1, vScroll.Value - Math.Sign(e.Delta) * 3));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode) { case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: return true; }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            var node = activeNode;
            if (node == null) { if (rows.Count > 0 && (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)) SelectFromUser(rows[0], Keys.None); return; }
            // Only the arrow keys and Space do anything here; in the Infragistics tree, Home, End,
            // Page Up and Page Down also move the active node.
            switch (e.KeyCode)
            {
                case Keys.Up: case Keys.Down:
                    var next = VisibleNeighbour(node, e.KeyCode == Keys.Up ? -1 : 1);
                    if (next != null) SelectFromUser(next, e.Modifiers);
                    break;
                case Keys.Left:
                    if (node.Expanded && node.HasNodes) node.Expanded = false; else if (node.Parent != null) SelectFromUser(node.Parent, Keys.None);
                    break;
                case Keys.Right:
                    if (node.HasNodes) node.Expanded = true;
                    break;
                case Keys.Space:
                    if (HasCheckBox(node)) ToggleCheck(node);
                    break;
            }
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); NodesChanged(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); NodesChanged(); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
    }

    /// <summary>The selected nodes of a tree, in the order they were selected.</summary>
    public class SelectedNodesCollection : IEnumerable<UltraTreeNode>
    {
        readonly UltraTree tree;
        readonly List<UltraTreeNode> nodes = new List<UltraTreeNode>();
        internal SelectedNodesCollection(UltraTree tree) { this.tree = tree; }

        public int Count => nodes.Count;
        public UltraTreeNode this[int index] => nodes[index];
        public bool Contains(UltraTreeNode node) => nodes.Contains(node);
        /// <summary>Unselects every node (raising the select events).</summary>
        public void Clear() { if (nodes.Count > 0) tree.SetSelection(new SelectedNodesCollection(tree)); }
        public SelectedNodesCollection Clone() { var c = new SelectedNodesCollection(tree); c.nodes.AddRange(nodes); return c; }

        /// <summary>Orders the nodes as they stand in the tree, top to bottom.</summary>
        public void SortByPosition() => nodes.Sort((a, b) => Position(a).CompareTo(Position(b)));

        static string Position(UltraTreeNode n)
        {
            string path = "";
            for (; n != null; n = n.Parent) path = n.Index.ToString("D6") + "/" + path;
            return path;
        }

        internal void AddQuiet(UltraTreeNode n) { if (!nodes.Contains(n)) nodes.Add(n); }
        internal void RemoveQuiet(UltraTreeNode n) => nodes.Remove(n);
        internal void ClearQuiet() => nodes.Clear();
        internal void ReplaceWith(SelectedNodesCollection other) { nodes.Clear(); nodes.AddRange(other.nodes); }
        internal bool SameAs(SelectedNodesCollection other) => nodes.Count == other.nodes.Count && nodes.TrueForAll(other.nodes.Contains);

        public IEnumerator<UltraTreeNode> GetEnumerator() => new List<UltraTreeNode>(nodes).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The element of a node's text, reported by MouseEnterElement.</summary>
    public class NodeTextUIElement : UIElement
    {
        public NodeTextUIElement(UIElement parent, Rectangle rect, UltraTreeNode node) : base(parent, rect, node) { Node = node; }
        public UltraTreeNode Node { get; }
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(UltraTreeNode node) { TreeNode = node; }
        public UltraTreeNode TreeNode { get; }
    }
    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);

    public class BeforeCheckEventArgs : CancelEventArgs
    {
        public BeforeCheckEventArgs(UltraTreeNode node, CheckState newValue) { TreeNode = node; NewValue = newValue; }
        public UltraTreeNode TreeNode { get; }
        public CheckState NewValue { get; }
    }
    public delegate void BeforeCheckEventHandler(object sender, BeforeCheckEventArgs e);

    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
        public SelectedNodesCollection NewSelections { get; }
    }
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    public class BeforeSelectEventArgs : CancelEventArgs
    {
        public BeforeSelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
        public SelectedNodesCollection NewSelections { get; }
    }
    public delegate void BeforeNodeSelectEventHandler(object sender, BeforeSelectEventArgs e);

    public delegate void ChangedEventHandler(object sender, EventArgs e);
}

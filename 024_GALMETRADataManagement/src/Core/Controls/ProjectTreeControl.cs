/*
 * A WinForms user control that shows a project as an Infragistics UltraTree, with a tool strip
 * above it for collapse all, expand all and a text filter. Typing in the filter box raises
 * TextChanged, which runs a recursive pass. That pass hides nodes whose text lacks the filter and
 * keeps the ancestors of every match visible, or unhides everything when the box is empty and a
 * project is open. A set of user-hidden nodes, filled by HideNode and emptied by ShowNode, is
 * checked by both filter passes, so those subtrees stay hidden. Mouse and key handlers act on a
 * node's Tag through interfaces such as IActivable, IRenamable and IDeletable. Dragging a
 * selection starts in SelectionDragStart, is checked on each DragOver, and is drawn by a shared
 * draw filter whose highlighted node becomes the target in DragDrop.
 */
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.Core.Controls
{
    /// <summary>
    /// Root nodes are added through CreateProjectTreeNode, and each node's Tag holds the item that
    /// the handlers below cast to interfaces such as IActivable, IMovable or ISubTypeContainer.
    /// </summary>
    public class ProjectTreeControl : UserControl, IProjectTree
    {
        /// <summary>
        /// This is used to store the size of the control when is collapsed. This is done to allow to expand the control again.
        /// </summary>
        private Size m_lastExpandedSize = new Size();

        private IContainer components;

        private Infragistics.Win.UltraWinTree.UltraTree ultraTree;
        private ToolStrip projectToolStrip;
        private ToolStripButton toolStripButtonCollapseAll;
        private ToolStripButton toolStripButtonExpandAll;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonClearFilter;

        /// <summary>
        /// This one draw filter paints the drop highlight and also records the highlighted node,
        /// which DragDrop later reads as the destination, so clearing it ends a drag visually.
        /// </summary>
        private ProjectTreeDragAndDropHighLight m_projectTreeDragAndDropFilter = new ProjectTreeDragAndDropHighLight();

        // This HashSet will contain the nodes that have been hidden by the user.
        // Those nodes and their subnodes will never be shown even if the user is using the node filter.
        private HashSet<UltraTreeNode> m_hiddenNodes = new HashSet<UltraTreeNode>();

        private System.Windows.Forms.ToolStripTextBox textBoxFilter;

        public ProjectTreeControl()
        {
            Application.EnableVisualStyles();
            InitializeComponent();

            // Read after InitializeComponent, so it holds the designer size of 284 by 543 rather
            // than the default empty size.
            m_lastExpandedSize = this.Size;

            // Keeps the selected node highlighted when the tree loses focus.
            this.ultraTree.HideSelection = false;

            // Both filter events are wired before the filter is assigned to the tree, so the first
            // paint can already query allowed drop states and request redraws.
            this.m_projectTreeDragAndDropFilter.Invalidate += new EventHandler(ProjectTreeInvalidate);
            this.m_projectTreeDragAndDropFilter.QueryStateAllowedForNode += new ProjectTreeDragAndDropHighLight.QueryStateAllowedForNodeEventHandler(ProjectDropHighLight_QueryStateAllowedForNode);

            this.ultraTree.DrawFilter = m_projectTreeDragAndDropFilter;

            // Single selection with auto drag means pressing and dragging a selected node raises
            // SelectionDragStart, which starts the drag-and-drop sequence below.
            this.ultraTree.Override.SelectionType = SelectType.SingleAutoDrag;

        }

        /// <summary>
        /// Raised after a node's IActivable item is activated by double-click or selected by mouse
        /// down, with the mouse arguments passed as the event arguments.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Enabling also clears the filter, so the tree starts unfiltered with every node shown
        /// that the user has not hidden.
        /// </summary>
        public void EnableView()
        {
            SetControls(true);
        }

        /// <summary>
        /// Disables the tool strip buttons and clears the filter; the filter text box itself stays
        /// enabled.
        /// </summary>
        public void ClearView()
        {
            SetControls(false);
        }

        #region IProjectTree

        /// <summary>
        /// Each call adds a new root node keyed by a fresh GUID, so two folders with the same
        /// display name never clash on key; the wrapper gets this control as its tree.
        /// </summary>
        public IProjectTreeFolder<T> CreateProjectTreeNode<T>(string nodeName, string imageKey, IProjectTreeListener<T> listener, IProjectTreeListener<GALMETRA.DataManagement.Core.Project.IFolder> folderListener = null, IFolder folder = null)
        {
            return new ProjectTreeFolder<T>(ultraTree.Nodes.Add(Guid.NewGuid().ToString(), nodeName), imageKey, folder, listener, folderListener, this);
        }

        #endregion IProjectTree

        /// <summary>
        /// Callers that change node visibility directly on this tree bypass the hidden-node set, so
        /// the filter may show those nodes again.
        /// </summary>
        public UltraTree UltraTree
        {
            get { return this.ultraTree; }
        }

        /// <summary>
        /// Shows or hides the tool strip (collapse, expand and the node filter) above the tree.
        /// </summary>
        public bool ToolStripVisible
        {
            get { return this.projectToolStrip.Visible; }
            set { this.projectToolStrip.Visible = value; }
        }

        /// <summary>
        /// This function hides the node passed as a parameter. The node hiding operations have to be done through this
        /// function as the hidden nodes are stored in a list so that they are never shown later.
        /// </summary>
        public void HideNode(UltraTreeNode node)
        {
            // Adding an already hidden node has no effect because the set ignores duplicates.
            node.Visible = false;
            m_hiddenNodes.Add(node);
        }

        /// <summary>
        /// This function shows the node passed as a parameter. The node hiding operations have to be done through this
        /// function as the hidden nodes are stored in a list so that they are never shown later.
        /// </summary>
        public void ShowNode(UltraTreeNode node)
        {
            node.Visible = true;
            if (m_hiddenNodes.Contains(node))
            {
                m_hiddenNodes.Remove(node);
            }
        }

        #region Private Methods

        /// <summary>
        /// ClearFilter runs last so that a text change resets the tree through TextChanged; if the
        /// box is already empty, no event fires and the tree is left as it is.
        /// </summary>
        private void SetControls(bool enabled)
        {
            this.toolStripButtonCollapseAll.Enabled = enabled;
            this.toolStripButtonExpandAll.Enabled = enabled;
            this.toolStripButtonClearFilter.Enabled = enabled;

            this.ClearFilter();
        }

        /// <summary>
        /// BeginUpdate and EndUpdate batch the many Visible and Expanded changes of one filter pass
        /// into a single repaint.
        /// </summary>
        private void FilterProjectTree(string filterString)
        {
            this.ultraTree.BeginUpdate();

            SearchFilter(this.textBoxFilter.Text);

            this.ultraTree.EndUpdate();
        }

        private void SearchFilter(string filterString)
        {
            if (string.IsNullOrEmpty(filterString))
            {
                // The Node filter text box is empty.
                // If the Project is open all nodes are shown. Otherwise all the nodes are hidden.
                if (CoreServices.Project.ProjectIsOpened)
                {
                    foreach (UltraTreeNode node in this.ultraTree.Nodes)
                    {
                        UnhideNode(node);
                    }
                }
            }
            else
            {
                // Each root is filtered on its own; the returned visibility is not needed at this
                // level because roots have no parent to reveal.
                foreach (UltraTreeNode node in this.ultraTree.Nodes)
                {
                    HideNodeWithoutSearchText(node, filterString);
                }
            }
        }

        /// <summary>
        /// Unhide the node received as parameter as well as all its sub nodes.
        /// </summary>
        private void UnhideNode(UltraTreeNode node)
        {
            // If the node has been hidden by the user it won't be shown.
            if (m_hiddenNodes.Contains(node))
            {
                // Returning here stops the recursion, so the whole subtree of a user-hidden node
                // stays hidden even though its children are not in the set.
                return;
            }

            // Show the node.
            node.Visible = true;

            // Continue showing all its sub nodes.
            foreach (UltraTreeNode subnode in node.Nodes)
            {
                UnhideNode(subnode);
            }
        }

        /// <summary>
        /// Returns whether the node ends up visible, so a parent can stay visible when any
        /// descendant matches. For example, with filter "pump", root "Stations" fails but child
        /// "Pump A" matches and returns true, so "Stations" is made visible again. A user-hidden
        /// node returns false and never reveals its parent.
        /// </summary>
        private bool HideNodeWithoutSearchText(UltraTreeNode node, string filterString)
        {
            // If the node has been hidden by the user Always return folse.
            if (m_hiddenNodes.Contains(node))
            {
                return false;
            }

            // The prior expansion is saved so that a node opened only for the search can be closed
            // again when nothing in it matches.
            bool isExpanded = node.Expanded;
            // This will allow all the way to drill down.
            if (node.HasNodes)
            {
                // Expanding a parent lets matching descendants be displayed once they are made
                // visible.
                node.Expanded = true;
            }

            // Both sides are uppercased, so the match ignores case: "pump" matches "PUMP A" and
            // "Pump".
            if (!node.Text.ToUpper().Contains(filterString.ToUpper()))
            {
                // Hide node.
                node.Visible = false;
            }
            else
            {
                // Show node.
                node.Visible = true;
            }

            // Check sub node to make them visible...
            foreach (var subnode in node.Nodes)
            {
                // The recursion runs for every child without stopping early, so all descendants
                // are filtered even after one match has already revealed this node.
                if (HideNodeWithoutSearchText(subnode, filterString))
                {
                    node.Visible = true;
                }
            }

            // Only nodes that were collapsed and ended up hidden are collapsed again; nodes on the
            // path to a match stay expanded so the match can be seen.
            if (!isExpanded && node.HasNodes && !node.Visible)
            {
                node.Expanded = false;
            }

            return node.Visible;
        }

        private void ClearFilter()
        {
            // This will activate the FilterProjectTree function as the text is now empty.
            this.textBoxFilter.Text = string.Empty;
        }

        /// <summary>
        /// The collapse runs between BeginUpdate and EndUpdate so the tree repaints once instead of
        /// once per node.
        /// </summary>
        private void ToolStripButtonCollapseAll_Click(object sender, EventArgs e)
        {
            try
            {
                this.ultraTree.BeginUpdate();

                this.ultraTree.CollapseAll();

                this.ultraTree.EndUpdate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonExpandAll_Click(object sender, EventArgs e)
        {
            try
            {
                this.ultraTree.BeginUpdate();

                this.ultraTree.ExpandAll();

                this.ultraTree.EndUpdate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Errors here are only logged, unlike the collapse and expand buttons, which also show a
        /// message.
        /// </summary>
        private void TextBoxFilter_TextChanged(object sender, EventArgs e)
        {
            try
            {
                FilterProjectTree(this.textBoxFilter.Text);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void ToolStripButtonClearFilter_Click(object sender, EventArgs e)
        {
            try
            {
                ClearFilter();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Only a node whose Tag implements IActivable is activated; a click on empty space or on a
        /// plain node does nothing.
        /// </summary>
        private void UltraTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode treeNode = this.ultraTree.GetNodeFromPoint(e.X, e.Y);
                if (treeNode == null)
                    return;

                IActivable item = treeNode.Tag as IActivable;
                if (item == null)
                    return;

                // The wait cursor is set before Activate and reset in finally, so it is restored
                // even when activation throws.
                this.Cursor = Cursors.WaitCursor;

                item.Activate();

                this.SelectionChanged?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Pressing any mouse button on a node makes it the active and selected node before the Tag
        /// is checked, so nodes without an IActivable item can still be selected.
        /// </summary>
        private void UltraTree_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode treeNode = this.ultraTree.GetNodeFromPoint(e.X, e.Y);
                if (treeNode == null)
                    return;

                ultraTree.ActiveNode = treeNode;
                treeNode.Selected = true;

                IActivable item = treeNode.Tag as IActivable;
                if (item == null)
                    return;

                item.Select();

                this.SelectionChanged?.Invoke(this, e);

                // The tree's context menu is replaced with the pressed item's menu, so a
                // right-click shows that item's commands; pressing a node without an IActivable
                // item leaves the previous menu in place.
                this.ultraTree.ContextMenuStrip = item.GetContextMenu();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraTree_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                // F2 renames and Delete deletes the active node's item, each only when its Tag
                // implements the matching interface; other keys and nodes without an active node
                // are ignored.
                if (this.ultraTree.ActiveNode?.Tag is IRenamable renamableNode && e.KeyCode == Keys.F2)
                {
                    //Rename the object
                    renamableNode.Rename();
                }
                else if (this.ultraTree.ActiveNode?.Tag is IDeletable deletableNode && e.KeyCode == Keys.Delete)
                {
                    //Delete the object
                    deletableNode.Delete();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The draw filter calls this for the node under the cursor to learn which drop line
        /// positions to draw. A node without an ISubTypeContainer tag, or whose subtype matches no
        /// selected node, allows none.
        /// </summary>
        private void ProjectDropHighLight_QueryStateAllowedForNode(object sender, ProjectTreeDragAndDropHighLight.QueryStateAllowedForNodeEventArgs e)
        {
            try
            {
                ISubTypeContainer container = GetSubTypeContainer(e.Node);

                if (container == null)
                {
                    e.StatesAllowed = DropLinePositionEnum.None;
                }
                else if (SelectedNodeIsOfType(container.GetSubType()))
                {
                    // Over a selected node only above or below is allowed, with half the height as
                    // edge band; over other nodes only on-node is allowed, with a third. For an
                    // 18-pixel node that gives 9 and 6 pixels by integer division.
                    if (e.Node.Selected == true)
                    {
                        e.StatesAllowed = DropLinePositionEnum.AboveNode | DropLinePositionEnum.BelowNode;
                        m_projectTreeDragAndDropFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
                    }
                    else
                    {
                        e.StatesAllowed = DropLinePositionEnum.OnNode;
                        m_projectTreeDragAndDropFilter.EdgeSensitivity = (e.Node.Bounds.Height) / 3;
                    }
                }
                else
                {
                    e.StatesAllowed = DropLinePositionEnum.None;
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
            }
        }

        /// <summary>
        /// The destination is the node highlighted by the draw filter during DragOver, not a node
        /// looked up from the drop point, so a cleared highlight means no destination.
        /// </summary>
        private void UltraTree_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                //The destination node.
                UltraTreeNode destinationNode = m_projectTreeDragAndDropFilter.DropHighLightNode;

                // The drag data is the tree's SelectedNodesCollection placed there by
                // SelectionDragStart, so only drags started in this tree carry it.
                SelectedNodesCollection nodes = (SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));

                // A sorted copy is used so that repositioning nodes does not change the collection
                // being looped over, and moved nodes keep their relative order.
                nodes = nodes.Clone() as SelectedNodesCollection;
                nodes.SortByPosition();

                for (int count = 0; count <= nodes.Count - 1; count++)
                {
                    //The origin node.
                    UltraTreeNode nodeToBeMoved = nodes[count];
                    IMovable movableOriginNode = nodeToBeMoved.Tag as IMovable;

                    try
                    {
                        //Make sure the destination node is not a child of the selected nodes
                        UltraTreeNode tempDestinationNode = destinationNode;
                        bool destinationNodeIsChildOfANodeToBeMoved = false;

                        // Walks up from the destination; if it reaches the node being moved, the
                        // destination lies inside that node's subtree, and moving there would put
                        // the node under itself.
                        while (tempDestinationNode != null)
                        {
                            if (tempDestinationNode == nodeToBeMoved)
                            {
                                destinationNodeIsChildOfANodeToBeMoved = true;
                                break;
                            }
                            //Remount the parents
                            tempDestinationNode = tempDestinationNode.Parent;
                        }

                        if (!destinationNodeIsChildOfANodeToBeMoved)
                        {
                            // The item is told about the move before Reposition, while Parent
                            // still points to the original parent; Reposition then appends the
                            // node to the destination's children.
                            movableOriginNode?.Moved(nodeToBeMoved.Parent.Tag, destinationNode.Tag);

                            nodeToBeMoved.Reposition(destinationNode.Nodes);
                        }
                    }
                    catch (ArgumentNullException ex)
                    {
                        // Catching per node lets the remaining selected nodes still be moved after
                        // one fails.
                        Messaging.LogAndShowErrorMessage(ex, Properties.Resources.UnableToMoveNode);
                    }
                }

                //[2.1] Remove highlight.
                this.m_projectTreeDragAndDropFilter.ClearDropHighlight();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraTree_DragLeave(object sender, EventArgs e)
        {
            try
            {
                this.m_projectTreeDragAndDropFilter.ClearDropHighlight();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void UltraTree_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                //Where the cursor was.
                System.Drawing.Point pt = this.ultraTree.PointToClient(new System.Drawing.Point(e.X, e.Y));
                //Which node the cursor is today.
                UltraTreeNode nodeUnderCursor = this.ultraTree.GetNodeFromPoint(pt);
                // With no node under the cursor, the highlight is cleared and the effect set to
                // None so the cursor shows that no drop is possible.
                if (nodeUnderCursor == null)
                {
                    this.m_projectTreeDragAndDropFilter.ClearDropHighlight();
                    e.Effect = DragDropEffects.None;
                    return;
                }

                // The current selection is checked on every DragOver, so the highlight follows
                // only legal targets as the cursor moves.
                if (!IsLegalDragAndDrop(nodeUnderCursor, this.ultraTree.SelectedNodes))
                {
                    this.m_projectTreeDragAndDropFilter.ClearDropHighlight();
                    e.Effect = DragDropEffects.None;
                    return;
                }

                // The client point is passed so the draw filter can choose above, on or below from
                // where the cursor sits within the node.
                this.m_projectTreeDragAndDropFilter.SetDropHighlightNode(nodeUnderCursor, pt);

                e.Effect = DragDropEffects.Move;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// The selected nodes collection itself is the drag payload, and DragDrop retrieves it by
        /// that type.
        /// </summary>
        private void UltraTree_SelectionDragStart(object sender, EventArgs e)
        {
            try
            {
                this.ultraTree.DoDragDrop(this.ultraTree.SelectedNodes, DragDropEffects.Move);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Escape cancels the drag, so DragDrop will not run; the highlight is cleared here
        /// instead.
        /// </summary>
        private void UltraTree_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            try
            {
                if (e.EscapePressed)
                {
                    e.Action = DragAction.Cancel;
                    m_projectTreeDragAndDropFilter.ClearDropHighlight();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// The draw filter raises this when its highlight changes, and the tree is repainted to
        /// draw or erase the drop line.
        /// </summary>
        private void ProjectTreeInvalidate(object sender, EventArgs e)
        {
            try
            {
                this.ultraTree.Invalidate();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// A drop is legal only when no ancestor of the target is selected, the target's Tag is an
        /// ISubTypeContainer folder, and every dragged node is not an all-stations group and shares
        /// the target's root. With an empty selection, it returns true once the target checks pass.
        /// </summary>
        private bool IsLegalDragAndDrop(UltraTreeNode targetNode, SelectedNodesCollection nodes)
        {
            // if the target node is child of the nodes that will be dragged, return false
            if (IsAnyParentSelected(targetNode))
            {
                return false;
            }

            // targetNode must be folder type and same as nodes
            ISubTypeContainer targetContainer = GetSubTypeContainer(targetNode);
            if (targetContainer == null || !targetContainer.IsFolder)
            {
                return false;
            }

            // Climbs to the target's root so dragged nodes can be compared by root; dragging from
            // one top-level branch into a folder under another is rejected.
            UltraTreeNode targetParent = targetNode;
            while (targetParent.Parent != null)
            {
                targetParent = targetParent.Parent;
            }

            UltraTreeNode nodeToBeMovedParent = null;

            foreach (UltraTreeNode node in nodes)
            {
                // An all-stations group node cannot be dragged, and one such node in the selection
                // rejects the whole drop.
                if (IsAllStationNode(node))
                {
                    return false;
                }

                nodeToBeMovedParent = node;
                while (nodeToBeMovedParent.Parent != null)
                {
                    nodeToBeMovedParent = nodeToBeMovedParent.Parent;
                }

                // Each dragged node is climbed to its own root; a single node from another root
                // rejects the drop.
                if (nodeToBeMovedParent != targetParent)
                {
                    return false;
                }
            }

            return true;
        }

        //Type filtering means if it is all station type not allowed to drag in that area
        private bool IsAllStationNode(UltraTreeNode targetNode)
        {
            // True only when the Tag is a ProjectTreeItem of IStationGroup whose item type is
            // AllStations; null nodes, null tags and other tag types return false.
            if (targetNode != null && targetNode.Tag != null && targetNode.Tag is ProjectTreeItem<IStationGroup> && (targetNode.Tag as ProjectTreeItem<IStationGroup>).Item.Type == StationGroupType.AllStations) //Skip Station group type( all station)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks only the ancestors and not the node itself; a root node has none and returns
        /// false.
        /// </summary>
        private bool IsAnyParentSelected(UltraTreeNode Node)
        {
            UltraTreeNode _parent = Node.Parent;
            // parents of the node to be moved are already selected, so get out here.
            bool isAnyParentSelected = false;
            while (_parent != null)
            {
                if (_parent.Selected)
                {
                    isAnyParentSelected = true;
                    break;
                }
                else
                {
                    _parent = _parent.Parent;
                }
            }
            return isAnyParentSelected;
        }

        /// <summary>
        /// Returns true as soon as one selected node's container subtype equals the given type;
        /// with nothing selected it returns false.
        /// </summary>
        private bool SelectedNodeIsOfType(Type type)
        {
            foreach (UltraTreeNode node in this.ultraTree.SelectedNodes)
            {
                if (GetSubTypeContainer(node).GetSubType() == type)
                {
                    return true;
                }
            }
            return false;
        }

        private ISubTypeContainer GetSubTypeContainer(UltraTreeNode node)
        {
            // Returns null for a null node, a null Tag, or a Tag that does not implement
            // ISubTypeContainer, so callers test only for null.
            return (node != null && (node.Tag) != null) ? node.Tag as ISubTypeContainer : null;
        }

        #endregion Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only when disposing from code and only if it was
            // created; the base class then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ultraTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.projectToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.textBoxFilter = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonClearFilter = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).BeginInit();
            this.projectToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTree
            // 
            this.ultraTree.AllowDrop = true;
            this.ultraTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree.Location = new System.Drawing.Point(0, 25);
            this.ultraTree.Name = "ultraTree";
            this.ultraTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.ultraTree.Size = new System.Drawing.Size(284, 518);
            this.ultraTree.TabIndex = 8;
            this.ultraTree.SelectionDragStart += new System.EventHandler(this.UltraTree_SelectionDragStart);
            this.ultraTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.UltraTree_DragDrop);
            this.ultraTree.DragOver += new System.Windows.Forms.DragEventHandler(this.UltraTree_DragOver);
            this.ultraTree.DragLeave += new System.EventHandler(this.UltraTree_DragLeave);
            this.ultraTree.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.UltraTree_QueryContinueDrag);
            this.ultraTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.UltraTree_MouseDoubleClick);
            this.ultraTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UltraTree_MouseDown);
            this.ultraTree.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.UltraTree_PreviewKeyDown);
            // 
            // projectToolStrip
            // 
            this.projectToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.projectToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCollapseAll,
            this.toolStripButtonExpandAll,
            this.toolStripSeparator1,
            this.textBoxFilter,
            this.toolStripButtonClearFilter});
            this.projectToolStrip.Location = new System.Drawing.Point(0, 0);
            this.projectToolStrip.Name = "projectToolStrip";
            this.projectToolStrip.Size = new System.Drawing.Size(284, 25);
            this.projectToolStrip.TabIndex = 6;
            this.projectToolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonCollapseAll
            // 
            this.toolStripButtonCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCollapseAll.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.navigate_open_16;
            this.toolStripButtonCollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCollapseAll.Name = "toolStripButtonCollapseAll";
            this.toolStripButtonCollapseAll.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonCollapseAll.Text = "Collapse";
            this.toolStripButtonCollapseAll.ToolTipText = "Collapse All Nodes in the Tree View";
            this.toolStripButtonCollapseAll.Click += new System.EventHandler(this.ToolStripButtonCollapseAll_Click);
            // 
            // toolStripButtonExpandAll
            // 
            this.toolStripButtonExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExpandAll.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.navigate_close_16;
            this.toolStripButtonExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
            this.toolStripButtonExpandAll.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonExpandAll.Text = "Expand";
            this.toolStripButtonExpandAll.ToolTipText = "Expand All Nodes in the Tree View";
            this.toolStripButtonExpandAll.Click += new System.EventHandler(this.ToolStripButtonExpandAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // textBoxFilter
            // 
            this.textBoxFilter.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.textBoxFilter.Name = "textBoxFilter";
            this.textBoxFilter.Size = new System.Drawing.Size(100, 25);
            this.textBoxFilter.TextChanged += new System.EventHandler(this.TextBoxFilter_TextChanged);
            // 
            // toolStripButtonClearFilter
            // 
            this.toolStripButtonClearFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonClearFilter.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.funnel_delete_16;
            this.toolStripButtonClearFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonClearFilter.Name = "toolStripButtonClearFilter";
            this.toolStripButtonClearFilter.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonClearFilter.Text = "Clear filter";
            this.toolStripButtonClearFilter.Click += new System.EventHandler(this.ToolStripButtonClearFilter_Click);
            // 
            // ProjectTreeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraTree);
            this.Controls.Add(this.projectToolStrip);
            this.Name = "ProjectTreeControl";
            this.Size = new System.Drawing.Size(284, 543);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).EndInit();
            this.projectToolStrip.ResumeLayout(false);
            this.projectToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer generated code
        #endregion Component Designer generated code
    }
}

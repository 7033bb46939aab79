/*
 * Wraps an Infragistics UltraTree in a user control that shows a template as a hierarchy of
 * category, table and field nodes, with a toolbar for collapsing, text search and toggling
 * description tooltips. BuildTree rebuilds every node from the Template property whenever a
 * display option changes, and it carries expanded and selected nodes across by category and table
 * text and by object reference. Node selection, check changes and drag-and-drop moves are turned
 * into the custom events, and drops also call MoveTo or AcquireTable on the template objects so
 * the model order follows the tree. The drop highlight draw filter decides where a dragged node
 * may land, and DragDrop reads the chosen target and position back from it. A static list of
 * loaded instances lets the tooltip toggle, saved in application settings, be kept in step across
 * every open view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Data.Design.Properties;
using Infragistics.Win.UltraWinTree;
using GALMETRA.DataManagement.Internal;

namespace GALMETRA.DataManagement.Data.Design
{
	/// <summary>
	/// The TreeView control displays the template provided by the Template property.
	/// </summary>
	public class TemplateTreeView : UserControl
	{
		#region Delegate definitions
		/// <summary>
		/// Handler signatures for the five custom events; each carries the template object that the
		/// selection, check or move concerns.
		/// </summary>
		public delegate void TemplateComponentCheckStateChangedEventHandler(object sender, CheckStateChangedEventArgs e);
		public delegate void TemplateOrderChangedEventHandler(object sender, TemplateOrderChangedEventArgs e);
		public delegate void CategorySelectedEventHandler(object sender, CategorySelectedEventArgs e);
		public delegate void TableSelectedEventHandler(object sender, TableSelectedEventArgs e);
		public delegate void FieldSelectedEventHandler(object sender, FieldSelectedEventArgs e);

		#region CheckStyle Enum
		/// <summary>
		/// None gives every node a plain style; All gives every node a check box, categories
		/// included; TablesAndFields turns on check boxes for the tree but CreateNode gives
		/// category nodes the plain style.
		/// </summary>
		public enum CheckStyle
		{
			None,
			All,
			TablesAndFields
		}
		#endregion

		#region InitialCheckbBoxState Enum
		/// <summary>
		/// Chooses the check state CreateNode gives a new node: forced on, forced off, or copied
		/// from the component's Visible flag. ComponentIsVisible also makes MoveTemplateObject
		/// check the target category when a visible table is moved into it.
		/// </summary>
		public enum InitialCheckState
		{
			Checked,
			NotChecked,
			ComponentIsVisible
		}
		#endregion
		#endregion

		/// <summary>
		/// Shared by every instance and built lazily by NodeImages; the image getters below depend
		/// on its fixed index order.
		/// </summary>
		private static ImageList m_nodeImages = null;
		/// <summary>
		/// Every instance that has raised Load and not yet been disposed; the tooltip toggle walks
		/// this list to copy its state to the other views.
		/// </summary>
		private static readonly List<TemplateTreeView> m_treeViews = new List<TemplateTreeView>();

		/// <summary>
		/// Cleared by BuildTree while nodes are created, so that UltraTreeTemplate_AfterCheck does
		/// not raise TemplateComponentCheckStateChanged for check states set during a rebuild.
		/// </summary>
		private bool m_runAfterCheckHandler = true;
		private bool m_showUnexposedNodes;
		private bool m_showInvisibleNodes;
		private bool m_dynamicSearch;
		/// <summary>
		/// True while the search box shows the italic "Search" placeholder; while it is set,
		/// TextChanged does not store the box text and Search shows every node.
		/// </summary>
		private bool m_searchCleared = true;
		/// <summary>
		/// Last text the user typed; Search filters on it only when m_searchCleared is false.
		/// </summary>
		private string m_searchText = "";
		private ITemplate m_template;
		private CheckStyle m_checkStyle = CheckStyle.All;
		private DisplayLevel m_displayLevel = DisplayLevel.Field;

		/// <summary>
		/// The UltraTree_Drag_and_Drop_CS.UltraTreeDropHighLightDrawFilter is used when a drag node is passed over a drop target
		/// UltraTree node. This filter indicates to the user what dropping that node here would do. It supports dropping onto
		/// nodes or in between nodes.
		/// </summary>	
		private readonly UltraTree_Drag_and_Drop_CS.UltraTreeDropHightLightDrawFilter m_dropHightLightDrawFilter = new UltraTree_Drag_and_Drop_CS.UltraTreeDropHightLightDrawFilter();

		#region Events
		#region Control Events
		/// <summary>
		/// Forwards handler subscription straight to the inner tree, so subscribers get the
		/// UltraTree's own event arguments and can cancel a selection.
		/// </summary>
		[Description("Event raised before a node is selected.")]
		public event BeforeNodeSelectEventHandler BeforeNodeSelected
		{
			add
			{
				this.ultraTreeTemplate.BeforeSelect += value;
			}
			remove
			{
				this.ultraTreeTemplate.BeforeSelect -= value;
			}
		}

		/// <summary>
		/// Forwarded the same way; UltraTreeTemplate_BeforeCheck is on the same inner event and may
		/// cancel a check before or after these handlers run.
		/// </summary>
		[Description("Event raised before a node is checked.")]
		public event BeforeCheckEventHandler BeforeNodeChecked
		{
			add
			{
				this.ultraTreeTemplate.BeforeCheck += value;
			}
			remove
			{
				this.ultraTreeTemplate.BeforeCheck -= value;
			}
		}
		#endregion
		#region Custom Events
		/// <summary>
		/// Every custom event starts with an empty handler, so the Invoke calls in the handlers
		/// below need no null check.
		/// </summary>
		[Description("Event raised when a Category, Table, or Field node in the tree is checked.")]
		public event TemplateComponentCheckStateChangedEventHandler TemplateComponentCheckStateChanged = (sender, e) => { };
		[Description("Event raised when a Category, Table or Field node in the tree is moved (i.e: drag and drop).")]
		public event TemplateOrderChangedEventHandler TemplateComponentOrderChanged = (sender, e) => { };
		[Description("Event raised when a Category node in the tree is selected.")]
		public event CategorySelectedEventHandler CategorySelected = (sender, e) => { };
		[Description("Event raised when a Table node on the tree is selected.")]
		public event TableSelectedEventHandler TableSelected = (sender, e) => { };
		[Description("Event raised when a Field node on the tree is selected.")]
		public event FieldSelectedEventHandler FieldSelected = (sender, e) => { };
		#endregion
		#endregion

		#region Properties
		#region	Design-time Properties
		/// <summary>
		/// Returns the Tag of the first selected node only, so with several nodes selected the rest
		/// are ignored; null when nothing is selected.
		/// </summary>
		[Category("Template Properties"), Description("The template object (category, table or field) that is currently selected in the tree.")]
		public object SelectedTemplateObject
		{
			get
			{
				if ((this.ultraTreeTemplate.SelectedNodes == null) || (this.ultraTreeTemplate.SelectedNodes.Count == 0))
					return null;
				else
					return this.ultraTreeTemplate.SelectedNodes[0].Tag;
			}
		}

		/// <summary>
		/// Only a real change triggers a rebuild; unexposed tables and fields are shown grayed by
		/// CreateNode.
		/// </summary>
		[Category("Template Properties"), Description("Whether or not this control should display objects whose exposed property is set to false.")]
		public bool ShowUnexposedNodes
		{
			get { return this.m_showUnexposedNodes; }
			set
			{
				if (this.m_showUnexposedNodes != value)
				{
					this.m_showUnexposedNodes = value;
					BuildTree();
				}
			}
		}

		/// <summary>
		/// Applies to categories, tables and fields alike; a rebuild runs only when the value
		/// changes.
		/// </summary>
		[Category("Template Properties"), Description("Whether or not this control should display objects whose visible property is set to false.")]
		public bool ShowInvisibleNodes
		{
			get { return this.m_showInvisibleNodes; }
			set
			{
				if (this.m_showInvisibleNodes != value)
				{
					this.m_showInvisibleNodes = value;
					BuildTree();
				}
			}
		}

		/// <summary>
		/// Rebuilds on every assignment, even of the same template; null empties the tree.
		/// </summary>
		[Category("Template Properties"), Description("The template that the treeview tree is build from.")]
		public ITemplate Template
		{
			get { return this.m_template; }
			set
			{
				this.m_template = value;
				BuildTree();
			}
		}

		/// <summary>
		/// When false, searching happens only on the Search button or the Enter key; setting it
		/// does not run a search by itself.
		/// </summary>
		[Category("Template Properties"), Description("Whether or not searching should occur as the user types. If false, the Search button must be pressed to perform a search.")]
		public bool DynamicSearch
		{
			get { return this.m_dynamicSearch; }
			set { this.m_dynamicSearch = value; }
		}

		/// <summary>
		/// Sets the tree-wide node style immediately, but category nodes keep the per-node style
		/// CreateNode gave them until the next BuildTree.
		/// </summary>
		[Category("Template Properties"), Description("Determines which branches of the tree will show checkboxes.")]
		public CheckStyle CheckBoxStyle
		{
			get { return this.m_checkStyle; }
			set
			{
				this.m_checkStyle = value;
				if (this.m_checkStyle == CheckStyle.None)
					this.ultraTreeTemplate.Override.NodeStyle = NodeStyle.Standard;
				else
					this.ultraTreeTemplate.Override.NodeStyle = NodeStyle.CheckBox;
			}
		}

		/// <summary>
		/// Rebuilds on every assignment; Category stops at category nodes, Table stops at table
		/// nodes, any other level adds fields.
		/// </summary>
		[Category("Template Properties"), Description("Which level of items to show.")]
		public DisplayLevel TemplateDisplayLevel
		{
			get { return this.m_displayLevel; }
			set { this.m_displayLevel = value; BuildTree(); }
		}

		/// <summary>
		/// Checked by the drag handlers and by MoveTemplateObject; the inner tree has AllowDrop on
		/// regardless, so turning this off only makes drops show no effect.
		/// </summary>
		[Browsable(true)]
		[Category("Template Properties"), Description("Enable or disable drag and drop nodes among tree.")]
		public bool AllowDragAndDrop { get; set; }

		/// <summary>
		/// Read when nodes are created, so a change shows only after the next BuildTree.
		/// </summary>
		[Category("Template Properties"), Description("Determines the initial state of the node check boxes when the tree is populated.")]
		public InitialCheckState InitialCheckBoxState { get; set; } = InitialCheckState.ComponentIsVisible;

		#endregion
		#endregion

		/// <summary>
		/// The toolbar images assigned by InitializeComponent are replaced here by entries of the
		/// shared NodeImages list, so a custom list set earlier also changes the toolbar.
		/// </summary>
		public TemplateTreeView()
		{
			InitializeComponent();

			// Lets the tree scroll until its last node is at the top rather than stopping when it
			// first comes into view.
			this.ultraTreeTemplate.ScrollBounds = ScrollBounds.ScrollToLastItem;
			// Keeps the selected node highlighted while focus is elsewhere, such as in the search
			// box.
			this.ultraTreeTemplate.HideSelection = false;

			//add event handlers for the drop filter used when dragging and dropping nodes
			this.m_dropHightLightDrawFilter.Invalidate += new EventHandler(UltraTree_DropHightLight_DrawFilter_Invalidate);
			// The draw filter asks this handler which drop positions each hovered node allows, and
			// raises Invalidate when the highlight needs repainting.
			this.m_dropHightLightDrawFilter.QueryStateAllowedForNode += new UltraTree_Drag_and_Drop_CS.UltraTreeDropHightLightDrawFilter.QueryStateAllowedForNodeEventHandler(UltraTree_DropHightLight_DrawFilter_QueryStateAllowedForNode);

			//set control to use the drop hightlight filter
			this.ultraTreeTemplate.DrawFilter = this.m_dropHightLightDrawFilter;

			// Extended selection lets several nodes be selected and dragged together.
			ultraTreeTemplate.Override.SelectionType = SelectType.Extended;
			this.toolStripButtonCollapse.Image = CollapseImage;
			this.toolStripButtonSearch.Image = SearchImage;
			this.toolStripButtonRemoveSearch.Image = SearchClearImage;

			//show tooltip icon
			this.buttonShowTooltip.Checked = Settings.Default.ShowToolTips;
			// The CheckStateChanged handler is already attached here, but since the state matches
			// the saved setting it returns before saving or touching other views.
			if (this.buttonShowTooltip.Checked)
				this.buttonShowTooltip.Image = CommentOnImage;
			else
				this.buttonShowTooltip.Image = CommentOffImage;

			// Paired with the Load handler: Load adds this control to m_treeViews and this handler
			// takes it out.
			this.Disposed += new EventHandler(this.TemplateTreeView_Disposed);
		}

		#region InitializeComponent code

		/// <summary>
		/// Container for non-control components; it owns ultraToolTipManager, so Dispose releases
		/// the tooltip manager through it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ToolStrip toolStrip;
		private ToolStripButton toolStripButtonCollapse;
		private ToolStripButton toolStripButtonRemoveSearch;
		private ToolStripTextBox toolStripSearchTextBox;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonSearch;
		internal Infragistics.Win.UltraWinTree.UltraTree ultraTreeTemplate;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton buttonShowTooltip;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager;

		/// <summary>
		/// Disposes the component container when called from Dispose rather than from a finalizer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the toolbar and tree, applies localized resources and wires every toolbar and
		/// tree event to the handlers in this class.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container()
				;
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateTreeView));
			this.toolStrip = new ToolStrip();
			this.toolStripButtonCollapse = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.toolStripSearchTextBox = new ToolStripTextBox();
			this.toolStripButtonSearch = new ToolStripButton();
			this.toolStripButtonRemoveSearch = new ToolStripButton();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.buttonShowTooltip = new ToolStripButton();
			this.ultraTreeTemplate = new UltraTree();
			this.ultraToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.toolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.ultraTreeTemplate).BeginInit();
			this.SuspendLayout();
			//
			//toolStrip
			//
			this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
		this.toolStripButtonCollapse,
		this.toolStripSeparator1,
		this.toolStripSearchTextBox,
		this.toolStripButtonSearch,
		this.toolStripButtonRemoveSearch,
		this.toolStripSeparator2,
		this.buttonShowTooltip});
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.Name = "toolStrip";
			//
			//toolStripButtonCollapse
			//
			this.toolStripButtonCollapse.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonCollapse.Image = Properties.Resources.navigate_up;
			resources.ApplyResources(this.toolStripButtonCollapse, "toolStripButtonCollapse");
			this.toolStripButtonCollapse.Name = "toolStripButtonCollapse";
			this.toolStripButtonCollapse.Click += new EventHandler(this.ToolStripButtonCollapse_Click);
			//
			//toolStripSeparator1
			//
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			//
			//toolStripSearchTextBox
			//
			resources.ApplyResources(this.toolStripSearchTextBox, "toolStripSearchTextBox");
			this.toolStripSearchTextBox.Name = "toolStripSearchTextBox";
			this.toolStripSearchTextBox.Enter += new EventHandler(this.ToolStripTextBox1_Enter);
			this.toolStripSearchTextBox.Leave += new EventHandler(this.ToolStripSearchTextBox_Leave);
			this.toolStripSearchTextBox.KeyPress += new KeyPressEventHandler(this.ToolStripSearchTextBox_KeyPress);
			this.toolStripSearchTextBox.TextChanged += new EventHandler(this.ToolStripSearchTextBox_TextChanged);
			//
			//toolStripButtonSearch
			//
			this.toolStripButtonSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSearch.Image = Properties.Resources.view;
			resources.ApplyResources(this.toolStripButtonSearch, "toolStripButtonSearch");
			this.toolStripButtonSearch.Name = "toolStripButtonSearch";
			this.toolStripButtonSearch.Click += new EventHandler(this.ToolStripButtonSearch_Click);
			//
			//toolStripButtonRemoveSearch
			//
			this.toolStripButtonRemoveSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRemoveSearch.Image = Properties.Resources.view_delete;
			resources.ApplyResources(this.toolStripButtonRemoveSearch, "toolStripButtonRemoveSearch");
			this.toolStripButtonRemoveSearch.Name = "toolStripButtonRemoveSearch";
			this.toolStripButtonRemoveSearch.Click += new EventHandler(this.ToolStripButtonRemoveSearch_Click);
			//
			//toolStripSeparator2
			//
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			//
			//buttonShowTooltip
			//
			this.buttonShowTooltip.CheckOnClick = true;
			this.buttonShowTooltip.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.buttonShowTooltip.Image = Properties.Resources.message_ok;
			resources.ApplyResources(this.buttonShowTooltip, "buttonShowTooltip");
			this.buttonShowTooltip.Name = "buttonShowTooltip";
			this.buttonShowTooltip.CheckStateChanged += new EventHandler(this.ButtonShowTooltip_CheckStateChanged);
			//
			//ultraTreeTemplate
			//
			this.ultraTreeTemplate.AllowDrop = true;
			resources.ApplyResources(this.ultraTreeTemplate, "ultraTreeTemplate");
			this.ultraTreeTemplate.Name = "ultraTreeTemplate";
			this.ultraTreeTemplate.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.UltraTreeTemplate_AfterCheck);
			this.ultraTreeTemplate.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.UltraTreeTemplate_AfterSelect);
			this.ultraTreeTemplate.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.UltraTreeTemplate_BeforeCheck);
			this.ultraTreeTemplate.SelectionDragStart += new EventHandler(this.UltraTreeTemplate_SelectionDragStart);
			this.ultraTreeTemplate.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.UltraTreeTemplate_MouseEnterElement);
			this.ultraTreeTemplate.Click += new EventHandler(this.UltraTreeTemplate_Click);
			this.ultraTreeTemplate.DragDrop += new DragEventHandler(this.UltraTreeTemplate_DragDrop);
			this.ultraTreeTemplate.DragOver += new DragEventHandler(this.ultraTreeTemplate_DragOver);
			this.ultraTreeTemplate.DragLeave += new EventHandler(this.UltraTreeTemplate_DragLeave);
			this.ultraTreeTemplate.QueryContinueDrag += new QueryContinueDragEventHandler(this.UltraTreeTemplate_QueryContinueDrag);
			this.ultraTreeTemplate.DoubleClick += new EventHandler(this.UltraTreeTemplate_DoubleClick);
			//
			//ultraToolTipManager
			//
			this.ultraToolTipManager.ContainingControl = this;
			this.ultraToolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
			//
			//TemplateTreeView
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.ultraTreeTemplate);
			this.Controls.Add(this.toolStrip);
			this.Name = "TemplateTreeView";
			this.Load += new EventHandler(this.TemplateTreeView_Load);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.ultraTreeTemplate).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region NodeImages
		/// <summary>
		/// Built on first use with nine images whose positions the private getters below rely on;
		/// the setter rejects null or shorter lists, since indexes up to 8 are read.
		/// </summary>
		public static ImageList NodeImages
		{
			get
			{
				if (m_nodeImages == null)
				{
					m_nodeImages = new ImageList
					{
						ColorDepth = ColorDepth.Depth32Bit
					};
					// Index order matters: CategoryImage reads 0 through CommentOffImage at 8.
					m_nodeImages.Images.Add(Properties.Resources.index);			//0: CategoryImage
					m_nodeImages.Images.Add(Properties.Resources.table2);			//1: TableImage
					m_nodeImages.Images.Add(Properties.Resources.key);				//2: PrimaryKeyImage
					m_nodeImages.Images.Add(Properties.Resources.table2_selection_column);  //3: FieldImage
					m_nodeImages.Images.Add(Properties.Resources.navigate_up);		//4: CollapseImage
					m_nodeImages.Images.Add(Properties.Resources.view);				//5: SearchImage
					m_nodeImages.Images.Add(Properties.Resources.view_delete);      //6: SearchClearImage
					m_nodeImages.Images.Add(Properties.Resources.message_ok);       //7: CommentOnImage
					m_nodeImages.Images.Add(Properties.Resources.message);          //8: CommentOffImage
				}
				return m_nodeImages;
			}
			set
			{
				// Replacing the list affects only images read afterwards; nodes and toolbar
				// buttons already showing an image keep it.
				if (value == null || value.Images.Count < 9)
				{
					throw new InvalidOperationException("NodeImages image list must have at least nine images.");
				}
				m_nodeImages = value;
			}
		}


		/// <summary>
		/// Each getter reads a fixed index of NodeImages, building the default list if none has
		/// been set.
		/// </summary>
		private static Image CategoryImage
		{
			get { return NodeImages.Images[0]; }
		}

		private static Image TableImage
		{
			get { return NodeImages.Images[1]; }
		}

		private static Image PrimaryKeyImage
		{
			get { return NodeImages.Images[2]; }
		}

		private static Image FieldImage
		{
			get { return NodeImages.Images[3]; }
		}

		private static Image CollapseImage
		{
			get { return NodeImages.Images[4]; }
		}

		private static Image SearchImage
		{
			get { return NodeImages.Images[5]; }
		}

		private static Image SearchClearImage
		{
			get { return NodeImages.Images[6]; }
		}

		private static Image CommentOnImage
		{
			get { return NodeImages.Images[7]; }
		}

		private static Image CommentOffImage
		{
			get { return NodeImages.Images[8]; }
		}
		#endregion

		/// <summary>
		/// Removes this instance from the static registry so the tooltip toggle no longer reaches a
		/// disposed view; failures are logged, not shown.
		/// </summary>
		private void TemplateTreeView_Disposed(object sender, EventArgs e)
		{
			#region Code to remove control from static dictionary
			try
			{
				if (TemplateTreeView.m_treeViews.Contains(this))
					TemplateTreeView.m_treeViews.Remove(this);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			#endregion
		}

		#region Drag and Drop

		/// <summary>
		/// The whole SelectedNodesCollection is the drag payload, and DragDrop reads it back by
		/// that type.
		/// </summary>
		private void UltraTreeTemplate_SelectionDragStart(object sender, EventArgs e)
		{
			// Drag selected nodes
			this.ultraTreeTemplate.DoDragDrop(this.ultraTreeTemplate.SelectedNodes,
												DragDropEffects.Move);
		}

		/// <summary>
		/// Assumes DragOver has already checked the drop is legal; the target node and drop
		/// position come from the draw filter's last highlight, not from the drop point.
		/// </summary>
		private void UltraTreeTemplate_DragDrop(object sender, DragEventArgs e)
		{
			if (this.AllowDragAndDrop == false) return;
			UltraTreeNode b;
			SelectedNodesCollection c;
			var DropTargetNode = this.m_dropHightLightDrawFilter.DropHightLightNode;
			c = (SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));

			// Make a deep copy, so the drags work correctly independent
			// of drops that change the structure of the tree
			c = (SelectedNodesCollection)c.Clone();

			// Preserve the ordering of the selected nodes
			c.SortByPosition();

			// After each Reposition, b.Index is the node's new position among its siblings, and
			// MoveTemplateObject passes it to MoveTo so the model order follows the tree.
			switch (this.m_dropHightLightDrawFilter.DropLinePosition)
			{
				// If on a node, this will make the node the first child of target node
				// i.e. indents the node under the drop target node
				case UltraTree_Drag_and_Drop_CS.DropLinePositionEnum.OnNode:
					// OnNode appends each node to the end of the target's children in turn, so
					// dragging A then B onto T leaves T's children ending in A, B.
					for (int i = 0; i < c.Count; i++)
					{
						b = c[i];
						// Reposition the node to be added to the end of DropTargetNode
						b.Reposition(DropTargetNode.Nodes);
						this.MoveTemplateObject(DropTargetNode.Tag, b.Tag, b.Index);
					}
					break;
				// Each node is placed after the previous one: with A and B dropped below T, A goes
				// after T, then T becomes A and B goes after A, giving T, A, B.
				case UltraTree_Drag_and_Drop_CS.DropLinePositionEnum.BelowNode:
					for (int i = 0; i < c.Count; i++)
					{
						b = c[i];
						// Reposition the node to be inserted after DropTargetnode
						b.Reposition(DropTargetNode, NodePosition.Next);
						this.MoveTemplateObject(DropTargetNode.Tag, b.Tag, b.Index);
						// Moving the anchor keeps the dragged nodes in their sorted order instead
						// of reversing them.
						DropTargetNode = b;
					}
					break;
				// Every node is inserted before the same unchanged target, so A then B before T
				// gives A, B, T without moving the anchor.
				case UltraTree_Drag_and_Drop_CS.DropLinePositionEnum.AboveNode:
					for (int i = 0; i < c.Count; i++)
					{
						b = c[i];
						// Reposition the node to be inserted just before DropTargetNode
						b.Reposition(DropTargetNode, NodePosition.Previous);
						// For Above and Below drops the target's Tag is a sibling, not a parent,
						// so MoveTemplateObject's branches are chosen by the kinds of the sibling
						// and dragged objects.
						this.MoveTemplateObject(DropTargetNode.Tag, b.Tag, b.Index);
					}
					break;
			}
			this.m_dropHightLightDrawFilter.ClearDropHighlight();
		}

		/// <summary>
		/// The parent argument is the drop target's object, which can be the new parent or a
		/// sibling. Table onto category moves the table into that category, field onto table only
		/// reorders within the same table, and table beside table moves it into the sibling's
		/// category; anything else just calls MoveTo. Each branch that moves something raises
		/// TemplateComponentOrderChanged.
		/// </summary>
		private void MoveTemplateObject(object parent, object child, int position)
		{
			if (this.AllowDragAndDrop == false) return;

			// Both category nodes are looked up before AcquireTable runs, so the source is found
			// from the table's category as it stands before the move.
			if ((parent is Category) && (child is Table))
			{
				var srcNode = GetCategoryNode((child as Table).Category);
				var tarNode = GetCategoryNode((parent as Category));

				(parent as Category).AcquireTable(child as Table);
				try
				{
					// In ComponentIsVisible mode a visible table checks the category it lands in;
					// a hidden table leaves that check state as it was.
					if (this.InitialCheckBoxState == InitialCheckState.ComponentIsVisible)
						tarNode.CheckedState = (child as Table).Visible ? CheckState.Checked : tarNode.CheckedState;
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
				}
				// The tree node was already repositioned by DragDrop, so an empty source category
				// node here means its last table was moved out, and it is unchecked.
				if (srcNode.Nodes.Count == 0)
				{
					try
					{
						srcNode.CheckedState = CheckState.Unchecked;
					}
					catch (Exception ex)
					{
						Logger.LogException(ex);
					}
				}
				(child as Table).MoveTo(position);
				this.TemplateComponentOrderChanged?.Invoke(this, new TemplateOrderChangedEventArgs(child as ITemplateComponent));
			}
			else if ((parent is Table) && (child is Field))
			{
				// A field dropped onto a different table's node is ignored, matching the rule in
				// IsLegalDragAndDrop.
				if ((child as Field).Table == (parent as Table))
				{
					(child as Field).MoveTo(position);
					this.TemplateComponentOrderChanged?.Invoke(this, new TemplateOrderChangedEventArgs(child as ITemplateComponent));
				}
			}
			else if ((parent is Table) && (child is Table))
			{
				// A table dropped beside another table joins that table's category.
				var newParent = (parent as Table).Category;
				newParent.AcquireTable(child as Table);
				try
				{
					UltraTreeNode catNode = GetCategoryNode(newParent);
					// A visible table moved into a hidden category makes the category visible.
					if (!newParent.Visible && (child as Table).Visible)
						newParent.Visible = true;

					if (this.InitialCheckBoxState == InitialCheckState.ComponentIsVisible)
						catNode.CheckedState = (child as Table).Visible ? CheckState.Checked : catNode.CheckedState;
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
				}
				(child as ITemplateComponent).MoveTo(position);
				this.TemplateComponentOrderChanged?.Invoke(this, new TemplateOrderChangedEventArgs(child as ITemplateComponent));
			}
			else
			{
				(child as ITemplateComponent).MoveTo(position);
				this.TemplateComponentOrderChanged?.Invoke(this, new TemplateOrderChangedEventArgs(child as ITemplateComponent));
			}
		}

		/// <summary>
		/// Runs on every mouse move during a drag and sets the effect: None when dragging is off,
		/// over empty space, for an illegal combination, or over a node whose ancestor is being
		/// dragged; otherwise it moves the highlight to the hovered node.
		/// </summary>
		private void ultraTreeTemplate_DragOver(object sender, DragEventArgs e)
		{
			if (this.AllowDragAndDrop == false)
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			UltraTreeNode overNode;
			// DragEventArgs gives screen coordinates, so they are converted to tree client
			// coordinates before the hit test.
			Point targetPoint = this.ultraTreeTemplate.PointToClient(new Point(e.X, e.Y));
			overNode = this.ultraTreeTemplate.GetNodeFromPoint(targetPoint);
			if (overNode == null)
			{
				e.Effect = DragDropEffects.None;
				this.m_dropHightLightDrawFilter.ClearDropHighlight();
				return;
			}
			if (!this.IsLegalDragAndDrop(overNode, (this.ultraTreeTemplate.SelectedNodes)))
			{
				e.Effect = DragDropEffects.None;
				this.m_dropHightLightDrawFilter.ClearDropHighlight();
				return;
			}
			// Dropping a node onto one of its own descendants is refused here, since some ancestor
			// of the hovered node is part of the selection.
			if (this.IsAnyParentSelected(overNode))
			{
				e.Effect = DragDropEffects.None;
				this.m_dropHightLightDrawFilter.ClearDropHighlight();
			}
			else
			{
				this.m_dropHightLightDrawFilter.SetDropHighlightNode(overNode, targetPoint);
				e.Effect = DragDropEffects.Move;
			}
		}

		/// <summary>
		/// The target kind decides what the current selection may be. A category accepts any
		/// selection containing a category or table; a table accepts any selection with a table, or
		/// otherwise only fields of that same table; a field accepts only fields of its own table.
		/// </summary>
		private bool IsLegalDragAndDrop(UltraTreeNode targetNode, SelectedNodesCollection nodes)
		{
			//Category --> move only categories and tables
			//Table --> move only tables and fields (of the same table)
			//Field --> move only fields (of the same table)

			if (this.AllowDragAndDrop == false) return false;
			// The selection is read from the tree rather than from the nodes argument.
			if (targetNode is null) return false;

			if (this.IsCategoryNode(targetNode))
			{
				if (IsTableNodeSelected(this.ultraTreeTemplate) || IsCategoryNodeSelected(this.ultraTreeTemplate))
					return true;
				else
					return false;
			}
			else if (this.IsTableNode(targetNode))
			{
				if (IsTableNodeSelected(this.ultraTreeTemplate))
					return true;
				else
				{
					foreach (UltraTreeNode node in this.ultraTreeTemplate.SelectedNodes)
					{
						// Any selected node that is not a field of this table, such as a field of
						// another table, makes the drop illegal.
						if (!(node.Tag is Field &&
								(node.Tag as Field).Table == (targetNode.Tag as Table)))
							return false;
					}
					return true;
				}
			}
			else if (this.IsFieldNode(targetNode))
			{
				foreach (UltraTreeNode node in this.ultraTreeTemplate.SelectedNodes)
				{
					if (!(node.Tag is Field &&
							(node.Tag as Field).Table == (targetNode.Tag as Field).Table))
						return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Node kinds are told apart by the type of the template object in Tag, not by tree level.
		/// </summary>
		private bool IsCategoryNode(UltraTreeNode node)
		{
			return node.Tag is Category;
		}

		private bool IsTableNode(UltraTreeNode node)
		{
			return node.Tag is Table;
		}

		private bool IsFieldNode(UltraTreeNode node)
		{
			return node.Tag is Field;
		}

		/// <summary>
		/// True if at least one selected node is of this kind; a mixed selection can match several
		/// of these checks.
		/// </summary>
		private bool IsCategoryNodeSelected(UltraTree tree)
		{
			foreach (UltraTreeNode node in tree.SelectedNodes)
			{
				if (this.IsCategoryNode(node))
					return true;
			}
			return false;
		}

		private bool IsTableNodeSelected(UltraTree tree)
		{
			foreach (UltraTreeNode node in tree.SelectedNodes)
			{
				if (this.IsTableNode(node))
					return true;
			}
			return false;
		}

		private bool IsFieldNodeSelected(UltraTree tree)
		{
			foreach (UltraTreeNode node in tree.SelectedNodes)
			{
				if (this.IsFieldNode(node))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Escape cancels the drag and clears any highlight left from the last hovered node.
		/// </summary>
		private void UltraTreeTemplate_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			// escape key signifies cancel drag
			if (e.EscapePressed)
			{
				e.Action = DragAction.Cancel;
				this.m_dropHightLightDrawFilter.ClearDropHighlight();
			}
		}

		/// <summary>
		/// Repaints the tree whenever the draw filter's highlight changes.
		/// </summary>
		private void UltraTree_DropHightLight_DrawFilter_Invalidate(object sender, EventArgs e)
		{
			this.ultraTreeTemplate.Invalidate();
		}

		/// <summary>
		/// A node of the same kind as the selection allows above and below, so it can be reordered
		/// among siblings; a node one level up allows OnNode so items can be dropped into it. A
		/// selected node of the same kind allows nothing, so nodes cannot be dropped on themselves;
		/// a selected node one level up allows above and below.
		/// </summary>
		private void UltraTree_DropHightLight_DrawFilter_QueryStateAllowedForNode(object sender, UltraTree_Drag_and_Drop_CS.UltraTreeDropHightLightDrawFilter.QueryStateAllowedForNodeEventArgs e)
		{
			// calculate the position and size of the whiteline 
			if ((this.IsCategoryNode(e.Node) && this.IsCategoryNodeSelected(this.ultraTreeTemplate)) ||
				(this.IsTableNode(e.Node) && this.IsTableNodeSelected(this.ultraTreeTemplate)) ||
				this.IsFieldNode(e.Node) && this.IsFieldNodeSelected(this.ultraTreeTemplate))
			{
				if (e.Node.Selected)
				{
					e.StatesAllowed = UltraTree_Drag_and_Drop_CS.DropLinePositionEnum.None;
				}
				else
				{
					e.StatesAllowed = UltraTree_Drag_and_Drop_CS.DropLinePositionEnum.AboveNode | UltraTree_Drag_and_Drop_CS.DropLinePositionEnum.BelowNode;
					// Half the node height is the edge band used for the above and below
					// positions; OnNode sets it to zero.
					this.m_dropHightLightDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
				}
			}
			else if ((this.IsCategoryNode(e.Node) && this.IsTableNodeSelected(this.ultraTreeTemplate)) ||
				(this.IsTableNode(e.Node) && this.IsFieldNodeSelected(this.ultraTreeTemplate)))
			{
				if (e.Node.Selected)
				{
					e.StatesAllowed = UltraTree_Drag_and_Drop_CS.DropLinePositionEnum.AboveNode | UltraTree_Drag_and_Drop_CS.DropLinePositionEnum.BelowNode;
					this.m_dropHightLightDrawFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
				}
				else
				{
					e.StatesAllowed = UltraTree_Drag_and_Drop_CS.DropLinePositionEnum.OnNode;
					this.m_dropHightLightDrawFilter.EdgeSensitivity = 0;
				}
			}
			else
			{
				e.StatesAllowed = UltraTree_Drag_and_Drop_CS.DropLinePositionEnum.None;
			}
		}

		/// <summary>
		/// Walks from the node's parent up to the root and stops at the first selected ancestor;
		/// the node's own selection is not counted.
		/// </summary>
		private bool IsAnyParentSelected(UltraTreeNode Node)
		{
			UltraTreeNode currNode;
			var isAnyParentSelected = false;

			currNode = Node.Parent;
			while (currNode != null)
			{
				if (currNode.Selected)
				{
					isAnyParentSelected = true;
					break;
				}
				currNode = currNode.Parent;
			}
			return isAnyParentSelected;
		}

		/// <summary>
		/// Removes the highlight when the drag leaves the tree without dropping.
		/// </summary>
		private void UltraTreeTemplate_DragLeave(object sender, EventArgs e)
		{
			this.m_dropHightLightDrawFilter.ClearDropHighlight();
		}
		#endregion

		/// <summary>
		/// Rebuilds the tree from the template and then reselects the previously selected object
		/// through the Select methods, which also expand its parents and scroll it into view.
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			// Mono's Control.OnEnabledChanged calls Refresh (.NET only repaints): a repaint is all
			// an enabled change needs, not a rebuild that raises the selection events again.
			if (this.m_inEnabledChange)
				return;
			// Captured before BuildTree clears the nodes; only the first selected object is
			// restored.
			var selectedItem = this.SelectedTemplateObject;
			this.BuildTree();

			if (selectedItem != null)
			{
				if (selectedItem is Category)
					this.SelectCategory(selectedItem as Category);
				else if (selectedItem is Table)
					this.SelectTable(selectedItem as Table);
				else if (selectedItem is Field)
					this.SelectField(selectedItem as Field);
			}
		}

		/// <summary>
		/// Set only for the duration of base.OnEnabledChanged, so Refresh can tell when it is being
		/// called from there.
		/// </summary>
		private bool m_inEnabledChange;

		/// <summary>
		/// The finally block resets the flag even if an EnabledChanged handler throws, so later
		/// Refresh calls still rebuild.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			this.m_inEnabledChange = true;
			try
			{
				base.OnEnabledChanged(e);
			}
			finally
			{
				this.m_inEnabledChange = false;
			}
		}

		/// <summary>
		/// Clears the current selection first; if the category has no node, such as a hidden one,
		/// the tree is left with nothing selected.
		/// </summary>
		public void SelectCategory(Category category)
		{
			this.ultraTreeTemplate.SelectedNodes.Clear();
			var node = GetCategoryNode(category);
			if (node != null)
			{
				node.Selected = true;
				node.BringIntoView();
				node.Expanded = true;
			}
		}

		/// <summary>
		/// The table node's Expanded is set to the collapseTable argument, so the default false
		/// leaves the table collapsed; its category is expanded so the node can be seen.
		/// </summary>
		public void SelectTable(Table table, bool collapseTable = false)
		{
			this.ultraTreeTemplate.SelectedNodes.Clear();
			var node = GetTableNode(table);
			if (node != null)
			{
				node.Selected = true;
				this.ExpandParents(node);
				node.Expanded = collapseTable;
				node.BringIntoView();
			}
		}

		/// <summary>
		/// Found through its table and category nodes, so a field whose table or category is not
		/// shown cannot be selected.
		/// </summary>
		public void SelectField(Field field)
		{
			this.ultraTreeTemplate.SelectedNodes.Clear();
			var node = GetFieldNode(field);
			if (node != null)
			{
				node.Selected = true;
				this.ExpandParents(node);
				node.BringIntoView();
			}
		}

		/// <summary>
		/// Recurses through every level; unlike CheckTableNode it leaves the AfterCheck handler
		/// attached.
		/// </summary>
		public void UncheckAllNodes()
		{
			UnCheckNodes(this.ultraTreeTemplate.Nodes);
		}

		/// <summary>
		/// Finds the table node under its category node and sets its check state. Unless
		/// fireCheckedEvent is true, the AfterCheck handler is detached around the change so no
		/// TemplateComponentCheckStateChanged is raised, then attached again.
		/// </summary>
		public void CheckTableNode(Table table, bool checkIt, bool fireCheckedEvent = false)
		{
			if (table is null) return;
			UltraTreeNode catNode = GetCategoryNode(table.Category);

			if (catNode is null) return;
			foreach (UltraTreeNode node in catNode.Nodes)
			{
				if (node.Tag.Equals(table))
				{
					if (!fireCheckedEvent)
						this.ultraTreeTemplate.AfterCheck -= this.UltraTreeTemplate_AfterCheck;

					node.CheckedState = checkIt ? CheckState.Checked : CheckState.Unchecked;

					if (fireCheckedEvent)
						break;
					this.ultraTreeTemplate.AfterCheck += this.UltraTreeTemplate_AfterCheck;
					break;
				}
			}
		}

		#region Control Event Handlers

		/// <summary>
		/// Toolbar handlers show any exception's stack trace in a message box rather than letting
		/// it escape the UI event.
		/// </summary>
		private void ToolStripButtonCollapse_Click(object sender, EventArgs e)
		{
			try
			{
				this.ultraTreeTemplate.CollapseAll();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace, ex.Message);
			}
		}

		private void ToolStripButtonSearch_Click(object sender, EventArgs e)
		{
			try
			{
				this.Search();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace, ex.Message);
			}
		}

		/// <summary>
		/// Clears the placeholder text when the box gains focus; m_searchCleared is still true, so
		/// TextChanged ignores this change.
		/// </summary>
		private void ToolStripTextBox1_Enter(object sender, EventArgs e)
		{
			try
			{
				if (this.m_searchCleared)
					this.toolStripSearchTextBox.Text = "";
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace, ex.Message);
			}
		}

		/// <summary>
		/// The first key pressed ends the placeholder state and removes the italic style before
		/// TextChanged runs, so the typed text is stored from then on.
		/// </summary>
		private void ToolStripSearchTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				this.m_searchCleared = false;
				this.toolStripSearchTextBox.Font = new Font(this.toolStripSearchTextBox.Font, this.toolStripSearchTextBox.Font.Style & ~FontStyle.Italic);
				// Enter runs a search only when DynamicSearch is off; with it on, TextChanged has
				// already searched.
				if (e.KeyChar == '\r')
				{
					if (!this.DynamicSearch)
						this.Search();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace, ex.Message);
			}
		}

		/// <summary>
		/// While the placeholder is shown, text changes made by ClearSearch or the Enter handler
		/// are not taken as search text.
		/// </summary>
		private void ToolStripSearchTextBox_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (!this.m_searchCleared)
				{
					this.m_searchText = this.toolStripSearchTextBox.Text;
					if (this.DynamicSearch)
						this.Search();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace, ex.Message);
			}
		}

		private void ToolStripButtonRemoveSearch_Click(object sender, EventArgs e)
		{
			try
			{
				this.ClearSearch();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace, ex.Message);
			}
		}

		/// <summary>
		/// Leaving the box empty puts the placeholder back and shows every node again.
		/// </summary>
		private void ToolStripSearchTextBox_Leave(object sender, EventArgs e)
		{
			try
			{
				if (String.IsNullOrEmpty(this.toolStripSearchTextBox.Text))
					this.ClearSearch();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace, ex.Message);
			}
		}

		/// <summary>
		/// Only the first newly selected node is reported, and the events are raised with a null
		/// sender.
		/// </summary>
		private void UltraTreeTemplate_AfterSelect(object sender, SelectEventArgs e)
		{
			try
			{
				if ((e.NewSelections == null) || (e.NewSelections.Count == 0)) return;

				if (e.NewSelections[0].Tag is Category)
				{
					Category category = e.NewSelections[0].Tag as Category;
					this.CategorySelected.Invoke(null, new CategorySelectedEventArgs(category));
				}

				if (e.NewSelections[0].Tag is Table)
				{
					Table table = e.NewSelections[0].Tag as Table;
					this.TableSelected.Invoke(null, new TableSelectedEventArgs(table));
				}

				if (e.NewSelections[0].Tag is Field)
				{
					Field field = e.NewSelections[0].Tag as Field;
					this.FieldSelected.Invoke(null, new FieldSelectedEventArgs(field));
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Level 0 nodes are categories; checking one with no child nodes is cancelled with a
		/// message, while unchecking is always allowed.
		/// </summary>
		private void UltraTreeTemplate_BeforeCheck(object sender, BeforeCheckEventArgs e)
		{
			//Ensure that Category nodes with no child tables cannot be checked.
			if ((e.TreeNode.Level == 0) && (e.NewValue == CheckState.Checked) && (e.TreeNode.Nodes.Count == 0))
			{
				Messaging.ShowInformationMessage(Properties.Resources.ShowEmptyCategoryMessage);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Reports the node's new state as a visibility flag: only Checked counts as visible, so
		/// Indeterminate reports false.
		/// </summary>
		private void UltraTreeTemplate_AfterCheck(object sender, NodeEventArgs e)
		{
			try
			{
				if ((!this.m_runAfterCheckHandler) || !(e.TreeNode.Tag is ITemplateComponent))
					return;
				var component = e.TreeNode.Tag as ITemplateComponent;
				if (component == null) return;
				bool visible = (e.TreeNode.CheckedState == CheckState.Checked);
				this.TemplateComponentCheckStateChanged?.Invoke(sender, new CheckStateChangedEventArgs(component, visible));
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace, ex.Message);
			}
		}

		/// <summary>
		/// Re-raises the tree's Click and DoubleClick as this control's own events, since the tree
		/// covers the control's surface.
		/// </summary>
		private void UltraTreeTemplate_Click(object sender, EventArgs e)
		{
			this.OnClick(e);
		}

		private void UltraTreeTemplate_DoubleClick(object sender, EventArgs e)
		{
			this.OnDoubleClick(e);
		}
		#endregion

		/// <summary>
		/// An empty or cleared search unhides every node; otherwise each root is filtered
		/// recursively by HideNodeWithoutSearchText.
		/// </summary>
		private void Search()
		{
			if (String.IsNullOrEmpty(this.m_searchText) || this.m_searchCleared)
			{
				foreach (UltraTreeNode node in this.ultraTreeTemplate.Nodes)
				{
					this.UnhideNode(node);
				}
			}
			else
			{
				foreach (UltraTreeNode node in this.ultraTreeTemplate.Nodes)
				{
					this.HideNodeWithoutSearchText(node);
				}
			}
		}

		/// <summary>
		/// Expands every ancestor up to the root; the node's own expanded state is unchanged.
		/// </summary>
		private void ExpandParents(UltraTreeNode node)
		{
			UltraTreeNode currNode;
			currNode = node.Parent;
			while (currNode != null)
			{
				currNode.Expanded = true;
				currNode = currNode.Parent;
			}
		}

		/// <summary>
		/// Restores visibility on the node and all its descendants, undoing any filtering.
		/// </summary>
		private void UnhideNode(UltraTreeNode node)
		{
			node.Visible = true;
			foreach (UltraTreeNode subNode in node.Nodes)
			{
				this.UnhideNode(subNode);
			}
		}

		/// <summary>
		/// Case-insensitive match on node text using the current culture. A node stays visible if
		/// it matches or any descendant does. With "id", category "Sales" and table "Orders" fail,
		/// field "OrderId" matches, so the field returns true and makes "Orders" and then "Sales"
		/// visible. Returns the node's final visibility.
		/// </summary>
		private bool HideNodeWithoutSearchText(UltraTreeNode node)
		{
			var currentlyExpanded = node.Expanded;

			// Nodes with children are expanded while their subtree is examined; the check further
			// down collapses them again only if they were collapsed before and ended up hidden, so
			// ancestors of matches stay open.
			if (node.HasNodes)
				node.Expanded = true;

			if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(node.Text, this.m_searchText, System.Globalization.CompareOptions.IgnoreCase) < 0)
				node.Visible = false;
			else
				node.Visible = true;

			foreach (UltraTreeNode subNode in node.Nodes)
			{
				if (this.HideNodeWithoutSearchText(subNode))
					node.Visible = true;
			}

			if (!currentlyExpanded && node.HasNodes && !node.Visible)
				node.Expanded = false;

			return node.Visible;
		}

		/// <summary>
		/// m_searchCleared is set before the text is replaced so TextChanged does not store
		/// "Search" as the search text.
		/// </summary>
		private void ClearSearch()
		{
			this.m_searchCleared = true;
			this.toolStripSearchTextBox.Font = new Font(this.toolStripSearchTextBox.Font, this.toolStripSearchTextBox.Font.Style | FontStyle.Italic);
			this.toolStripSearchTextBox.Text = "Search";
			// The active node is cleared while nodes are unhidden and then restored, keeping the
			// user's focus position after filtering is removed.
			var activeNode = this.ultraTreeTemplate.ActiveNode;
			this.ultraTreeTemplate.ActiveNode = null;
			foreach (UltraTreeNode node in this.ultraTreeTemplate.Nodes)
			{
				this.UnhideNode(node);
			}
			this.ultraTreeTemplate.ActiveNode = activeNode;
		}

		/// <summary>
		/// Rebuilds every node from the template. Expanded categories are remembered by text and
		/// expanded tables by "category-table" text, so nodes sharing those texts are expanded
		/// together; the selected object is matched by reference.
		/// </summary>
		private void BuildTree()
		{
			#region Record expanded nodes
			var expandedCategories = new List<string>();
			var expandedTables = new List<string>();

			foreach (UltraTreeNode category in this.ultraTreeTemplate.Nodes)
			{
				if (category.Expanded)
				{
					expandedCategories.Add(category.Text);
					foreach (UltraTreeNode table in category.Nodes)
					{
						if (table.Expanded)
							expandedTables.Add(category.Text + "-" + table.Text);
					}
				}
			}
			#endregion
			object prevSelectedObject = null;
			if (this.ultraTreeTemplate.SelectedNodes.Count > 0)
				prevSelectedObject = this.ultraTreeTemplate.SelectedNodes[0].Tag;
			this.ultraTreeTemplate.Nodes.Clear();
			// A null template leaves the tree empty, after the old state has been recorded and the
			// nodes removed.
			if (this.m_template is null)
				return;
			// Check states set on new nodes must not reach TemplateComponentCheckStateChanged; the
			// flag is restored at the end of the build.
			this.m_runAfterCheckHandler = false;

			UltraTreeNode catNode = null;
			UltraTreeNode tabNode = null;
			UltraTreeNode fieldNode = null;
			UltraTreeNode selectedNode = null;

			#region CATEGORIES LOOP
			foreach (Category category in this.m_template.Categories)
			{
				// Categories are filtered on Visible only; tables and fields must also be exposed
				// unless ShowUnexposedNodes is on.
				if (category.Visible || this.m_showInvisibleNodes)
				{
					// A new GUID per node keeps every node key unique, even when names repeat.
					catNode = this.CreateNode(Guid.NewGuid().ToString(), category.Name, category);
					this.ultraTreeTemplate.Nodes.Add(catNode);
					if ((object)category == prevSelectedObject)
						selectedNode = catNode;

					#region TABLES/MODULES LOOP
					if (this.TemplateDisplayLevel != DisplayLevel.Category)
					{
						foreach (Table table in category.Tables)
						{
							if (table.Visible || this.m_showInvisibleNodes)
							{
								if (table.Exposed ||
									this.m_showUnexposedNodes)
								{
									tabNode = this.CreateNode(Guid.NewGuid().ToString(), table.Alias, table);
									catNode.Nodes.Add(tabNode);
									if ((object)table == prevSelectedObject)
										selectedNode = tabNode;

									#region FIELDS LOOP
									if (this.TemplateDisplayLevel != DisplayLevel.Table)
									{
										foreach (Field field in table.Fields)
										{
											if (field.Visible || this.m_showInvisibleNodes)
											{
												if (field.Exposed || this.m_showUnexposedNodes)
												{
													fieldNode = this.CreateNode(Guid.NewGuid().ToString(), field.Alias, field);
													tabNode.Nodes.Add(fieldNode);
													if ((object)field == prevSelectedObject)
														selectedNode = fieldNode;
												}
											}
										}
										// Table expansion is restored only when fields are built,
										// since at Table level there is nothing to expand.
										if (expandedTables.Contains(catNode.Text + "-" + tabNode.Text))
											tabNode.Expanded = true;
									}
									#endregion
								}
							}
						}
						// Category expansion is restored only when tables are displayed, for the
						// same reason.
						if (expandedCategories.Contains(catNode.Text))
							catNode.Expanded = true;
					}
					#endregion
				}
			}
			#endregion
			// Selecting the node raises AfterSelect, so the selection events fire again for the
			// restored object.
			if (selectedNode != null)
			{
				this.ultraTreeTemplate.ActiveNode = selectedNode;
				selectedNode.Selected = true;
				selectedNode.BringIntoView();
			}
			this.m_runAfterCheckHandler = true;
		}

		private UltraTreeNode CreateNode(string key, string name, ITemplateComponent tag)
		{
			var node = new UltraTreeNode(key, name)
			{
				Tag = tag
			};


			if (this.InitialCheckBoxState == InitialCheckState.Checked)
			{
				node.CheckedState = CheckState.Checked;
			}
			else if (this.InitialCheckBoxState == InitialCheckState.NotChecked)
			{
				node.CheckedState = CheckState.Unchecked;
			}
			else
			{
				// ComponentIsVisible, the default, mirrors the component's Visible flag.
				node.CheckedState = tag.Visible ? CheckState.Checked : CheckState.Unchecked;
			}

			if (tag is Category)
			{
				node.LeftImages.Add(CategoryImage);
				if (this.CheckBoxStyle == CheckStyle.All)
					node.Override.NodeStyle = NodeStyle.CheckBox;
				else
					node.Override.NodeStyle = NodeStyle.Standard;
			}
			if (tag is Table table)
			{
				node.LeftImages.Add(TableImage);
				if (!table.Exposed)
					node.Override.NodeAppearance.ForeColor = Color.Gray;
			}
			if (tag is Field field)
			{
				// Fields that are part of the primary key get the key icon instead of the plain
				// field icon.
				if (field.PartOfPrimaryKey)
					node.LeftImages.Add(PrimaryKeyImage);
				else
					node.LeftImages.Add(FieldImage);

				if (!field.Exposed)
					node.Override.NodeAppearance.ForeColor = Color.Gray;
			}
			return node;
		}

		/// <summary>
		/// Linear scan of the root nodes using the Tag's Equals; returns null when the category is
		/// not shown.
		/// </summary>
		private UltraTreeNode GetCategoryNode(Category category)
		{
			if (category is null) return null;
			foreach (UltraTreeNode categoryNode in this.ultraTreeTemplate.Nodes)
			{
				if (categoryNode.Tag.Equals(category))
					return categoryNode;
			}
			return null;
		}

		/// <summary>
		/// Narrows the search to the table's own category node, so a table is not found if its
		/// category node is missing.
		/// </summary>
		private UltraTreeNode GetTableNode(Table table)
		{
			if (table is null)
				return null;
			var catNode = GetCategoryNode(table.Category);
			if (catNode is null) return null;
			foreach (UltraTreeNode tableNode in catNode.Nodes)
			{
				if (tableNode.Tag.Equals(table))
					return tableNode;
			}
			return null;
		}

		/// <summary>
		/// Goes through GetTableNode, so both the field's table and category must be shown.
		/// </summary>
		private UltraTreeNode GetFieldNode(Field field)
		{
			if (field is null)
				return null;
			var tableNode = GetTableNode(field.Table);
			if (tableNode is null)
				return null;
			foreach (UltraTreeNode fieldNode in tableNode.Nodes)
			{
				if (fieldNode.Tag.Equals(field))
					return fieldNode;
			}
			return null;
		}

		/// <summary>
		/// Depth-first, parent before children.
		/// </summary>
		private void UnCheckNodes(TreeNodesCollection nodes)
		{
			foreach (UltraTreeNode node in nodes)
			{
				node.CheckedState = CheckState.Unchecked;
				this.UnCheckNodes(node.Nodes);
			}
		}

		/// <summary>
		/// Shows a tooltip only when the toggle is on, the pointer is over node text and the node's
		/// component has a description. Any previous tooltip is hidden first, so moving to a node
		/// without a description leaves nothing showing.
		/// </summary>
		private void UltraTreeTemplate_MouseEnterElement(object sender, Infragistics.Win.UIElementEventArgs e)
		{
			try
			{
				if (!this.buttonShowTooltip.Checked) return;
				this.ultraToolTipManager.HideToolTip();
				if (!(e.Element is NodeTextUIElement))
					return;
				// The text element's top-left corner is used to find the node under it, in tree
				// client coordinates.
				Point hoverPoint = new Point(e.Element.Rect.X, e.Element.Rect.Y);
				UltraTreeNode node = this.ultraTreeTemplate.GetNodeFromPoint(hoverPoint);
				if (node == null)
					return;
				if (!(node.Tag is ITemplateComponent nodeTag) || string.IsNullOrWhiteSpace(nodeTag.Description))
					return;		// do not show the tooltip if there's nothing in the Description field of the metadata; this hides the tooltip if it is being displayed from a previous location which lacks a tooltip or description

				var tooltipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(nodeTag.Description, Infragistics.Win.ToolTipImage.Default, node.Text, Infragistics.Win.DefaultableBoolean.True);
				this.ultraToolTipManager.SetUltraToolTip(this.ultraTreeTemplate, tooltipInfo);

				// The tooltip is placed 5 pixels right and down from the text's corner, converted
				// to screen coordinates.
				hoverPoint.X += 5;
				hoverPoint.Y += 5;
				Point tipPt = this.ultraTreeTemplate.PointToScreen(hoverPoint);
				this.ultraToolTipManager.ShowToolTip(this.ultraTreeTemplate, tipPt);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		#region ButtonShowTooltip_CheckStateChanged
		/// <summary>
		/// Updates this button's image, saves the new state to settings and copies it to every
		/// registered view.
		/// </summary>
		private void ButtonShowTooltip_CheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				//Toggle image
				if (this.buttonShowTooltip.Checked)
					this.buttonShowTooltip.Image = Properties.Resources.message_ok;
				else
					this.buttonShowTooltip.Image = Properties.Resources.message;

				//Persist state for future use?
				if (buttonShowTooltip.Checked == Settings.Default.ShowToolTips) return;
				// Once the setting is saved, each other view's button changes and raises this
				// handler there, where the early return above stops it from saving again or
				// walking the list.
				Settings.Default.ShowToolTips = this.buttonShowTooltip.Checked;
				Settings.Default.Save();

				//Set state for any existing controls
				foreach (TemplateTreeView treeView in m_treeViews)
				{
					if (treeView == null || treeView.IsDisposed)
						m_treeViews.Remove(treeView);
					treeView.buttonShowTooltip.Checked = this.buttonShowTooltip.Checked;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}
		#endregion

		/// <summary>
		/// Registering on Load rather than in the constructor means only views that have been shown
		/// take part in tooltip syncing.
		/// </summary>
		private void TemplateTreeView_Load(object sender, EventArgs e)
		{
			#region Code to register control
			try
			{
				TemplateTreeView.m_treeViews.Add(this);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
			#endregion
		}
	}
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Altova.Types;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using System.Collections.Generic;

using GALMETRA.DataManagement.QualityAC.Business;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	/// <summary>
	/// Summary description for TLabQualityTemplateTreeViewControl.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class TLabQualityTemplateTreeViewControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components;

		private System.Windows.Forms.TreeView treeView;

		private System.Windows.Forms.TreeNode lastSelectedNode;
		private bool ignoreCheckEvents;

		#region -- Initialize.

		private void InitializeComponent()
		{
			treeView = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			treeView.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
			treeView.CheckBoxes = true;
			treeView.ImageIndex = -1;
			treeView.Location = new System.Drawing.Point(0, 0);
			treeView.Name = "treeView";
			treeView.SelectedImageIndex = -1;
			treeView.ShowLines = false;
			treeView.Size = new System.Drawing.Size(224, 272);
			treeView.TabIndex = 0;
			this.Controls.Add(treeView);
			this.Name = "TLabQualityTemplateTreeViewControl";
			this.Size = new System.Drawing.Size(224, 272);
			this.ResumeLayout(false);
		}

		#endregion

		#region -- Delegates.

		public delegate void BeforeCheckEventHandler(object sender, string nodeName, bool isChecked);
		public event BeforeCheckEventHandler BeforeCheck;
		public delegate void AfterCheckEventHandler(object sender, string nodeName, bool isChecked);
		public event AfterCheckEventHandler AfterTemplateCheck;
		public event AfterCheckEventHandler AfterDuplicateCheck;
		public event AfterCheckEventHandler AfterSpikeCheck;
		public event AfterCheckEventHandler AfterDilutionCheck;
		public event AfterCheckEventHandler AfterBlankCheck;
		public event AfterCheckEventHandler AfterMDLCheck;
		public event AfterCheckEventHandler AfterHoldingTimeCheck;
		public delegate void BeforeSelectEventHandler(object sender, string nodeName, bool isChecked);
		public event BeforeSelectEventHandler BeforeSelect;
		public delegate void AfterSelectEventHandler(object sender, string nodeName, bool isChecked);
		public event AfterSelectEventHandler AfterTemplateSelect;
		public event AfterSelectEventHandler AfterDuplicateSelect;
		public event AfterSelectEventHandler AfterSpikeSelect;
		public event AfterSelectEventHandler AfterBlankSelect;
		public event AfterSelectEventHandler AfterMDLSelect;
		public event AfterSelectEventHandler AfterDilutionSelect;
		public event AfterSelectEventHandler AfterHoldingTimeSelect;

		#endregion

		#region -- Members.

		private string duplicateNodeString = "*Check Duplicates";
		private string spikeNodeString = "*Check Spikes";
		private string blankNodeString = "*Check Blanks";
		private string dilutionNodeString = "*Check Dilution";
		private string mdlNodeString = "*Check MDL";
		private string holdingtimeNodeString = "*Check Holding Time";
		
		public enum NodeType
		{
			INVALID_NODE=0,
			TEMPLATE_NODE,
			DUPLICATE_NODE,
			SPIKE_NODE,
			BLANK_NODE,
			DILUTION_NODE,
			MDL_NODE,
			HOLDINGTIME_NODE,
		}

		#endregion

		#region -- Constructor.

		/// <summary>
		/// Constructor.
		/// </summary>
		public TLabQualityTemplateTreeViewControl()
		{
			InitializeComponent();
			this.Load += new EventHandler(TLabQualityTemplateTreeViewControl_Load);
			this.treeView.BeforeCheck	+= new TreeViewCancelEventHandler(treeView_BeforeCheck);
			this.treeView.AfterCheck	+= new TreeViewEventHandler(treeView_AfterCheck);
			this.treeView.BeforeSelect	+= new TreeViewCancelEventHandler(treeView_BeforeSelect);
			this.treeView.AfterSelect	+= new TreeViewEventHandler(treeView_AfterSelect);
			this.treeView.AfterExpand	+= new TreeViewEventHandler(this.treeView_AfterExpand);		
		}

		/// <summary>
		/// Disposes the form and all controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}

		#endregion

		#region -- Interface.

		/// <summary>
		/// A node with children is a template; a leaf is one of its check nodes, so the template
		/// name is the leaf's parent text.
		/// </summary>
		public string CurrentSelectedTemplateName
		{
			get
			{
				string currentSelectedTemplateName = null;
				TreeNode curNode = this.treeView.SelectedNode;
				if (curNode != null)
				{
					if (curNode.Nodes.Count > 0)
					{
						currentSelectedTemplateName = curNode.Text;
					}
					else
					{
						currentSelectedTemplateName = curNode.Parent.Text;
					}
				}

				return currentSelectedTemplateName;
			}
		}

		/// <summary>
		/// Replaces every template. A null or empty collection leaves the tree empty with nothing
		/// selected.
		/// </summary>
		public void SetTemplates(ICollection templateNames)
		{
			this.lastSelectedNode = null;
			this.treeView.Nodes.Clear();
			this.treeView.SelectedNode = null;
			
			if ((templateNames == null) || (templateNames.Count == 0))
			{
				return;
			}
			
			this.treeView.ShowPlusMinus	= true;
			this.treeView.ShowRootLines	= true;
			this.treeView.ShowLines		= false;

			// Templates are added in the collection's order, each with its six check nodes.
			foreach (string templateName in templateNames)
			{
				TreeNode newNode = null;
				CreateTemplateNode(templateName, ref newNode);
				this.treeView.Nodes.Add(newNode);
			}
		}

		public void AddTemplate(string newName)
		{
			TreeNode newNode = null;
			CreateTemplateNode(newName, ref newNode);
			this.treeView.Nodes.Add(newNode);
			this.treeView.SelectedNode = newNode;
		}

		/// <summary>
		/// Only the first template whose text equals templateName is removed. A null or unknown
		/// name does nothing.
		/// </summary>
		public void RemoveTemplate(string templateName)
		{
			if (templateName == null)
			{
				return;
			}

			TreeNode node = FindTemplateNode(templateName);
			if (node == null)
			{
				return;
			}
			
			// Cleared before the removal so that FindTemplateNode and treeView_BeforeSelect never
			// touch the removed node.
			this.lastSelectedNode = null;

			node.Collapse();
			node.Remove();
			node = null;
			// Selection falls to the first remaining template, or to none when the tree is empty.
			TreeNode newSelectionNode = null;
			if (this.treeView.Nodes.Count > 0)
			{
				newSelectionNode = this.treeView.Nodes[0];
			}
			this.treeView.SelectedNode = newSelectionNode;
		}

		#endregion

		#region -- private methods

		/// <summary>
		/// Create a containing node for the template containing checkable nodes for relevant check types
		/// and returns a reference to the containing node.
		/// </summary>
		/// <param name="nodeName">String that identifies the template. Normally the template name.</param>
		/// <param name="newNode">Reference to TreeNode of the containing node.</param>
		private void CreateTemplateNode(string nodeName, ref TreeNode newNode)
		{
			// A null name falls back to the localized default template name.
			if (nodeName == null)
			{
				nodeName = TResourceManager.GetInstance().GetResource(TResourceManager.LanguageResources.NEW_TEMPLATE_NAME);
			}
			newNode = new TreeNode(nodeName);
			// Tag holds the NodeType. The check and select handlers dispatch on it, and nodes
			// without a Tag are ignored there.
			newNode.Tag = NodeType.TEMPLATE_NODE;

			// Labels are read from the fields at creation time. Templates created before Load keep
			// the "*" placeholder labels, because Load swaps in the resources only afterwards.
			TreeNode newSubNode = new TreeNode(duplicateNodeString);
			newSubNode.Tag = NodeType.DUPLICATE_NODE;
			newNode.Nodes.Add(newSubNode);

			newSubNode = new TreeNode(spikeNodeString);
			newSubNode.Tag = NodeType.SPIKE_NODE;
			newNode.Nodes.Add(newSubNode);

			newSubNode = new TreeNode(blankNodeString);
			newSubNode.Tag = NodeType.BLANK_NODE;
			newNode.Nodes.Add(newSubNode);

			newSubNode = new TreeNode(dilutionNodeString);
			newSubNode.Tag = NodeType.DILUTION_NODE;
			newNode.Nodes.Add(newSubNode);

			newSubNode = new TreeNode(mdlNodeString);
			newSubNode.Tag = NodeType.MDL_NODE;
			newNode.Nodes.Add(newSubNode);	
			
			newSubNode = new TreeNode(holdingtimeNodeString);
			newSubNode.Tag = NodeType.HOLDINGTIME_NODE;
			newNode.Nodes.Add(newSubNode);	
		}

		/// <summary>
		/// Find template node by template name.
		/// </summary>
		/// <param name="templateName">String identifying the template (not unique).</param>
		/// <returns>TreeNode object representing the template.</returns>
		private TreeNode FindTemplateNode(string templateName)
		{
			// Names are not unique, so the first match wins.
			if (templateName == null)
			{
				return null;
			}
			// Shortcut through the highlighted node. The check is on text only, so it can return
			// the selected node even when that node is not a root.
			if ((this.lastSelectedNode != null) && (templateName == lastSelectedNode.Text))
			{
				return this.lastSelectedNode;
			}
			
			TreeNode templateNode = null;
			System.Collections.IEnumerator enumerator = this.treeView.Nodes.GetEnumerator();
			while (enumerator.MoveNext())
			{
				TreeNode curNode = enumerator.Current as TreeNode;
				if (templateName == curNode.Text)
				{
					templateNode = curNode;
					break;
				}
			}
			
			return templateNode;
		}
 
		//-Public methods---------------------------------------------------------------------------
		/// <summary>
		/// Check/Uncheck the whole template i.e. the containing node and all child nodes.
		/// </summary>
		/// <param name="templateName">String that identifies the template. Not unique. Normally the
		/// template name is used.</param>
		/// <param name="isChecked">true if the check state is to be set to checked, false if the check
		/// state is to be unchecked.</param>
		public void CheckAllChildNodes(string templateName, bool isChecked) 
		{
			TreeNode templateNode = FindTemplateNode(templateName);
			CheckAllChildNodes(templateNode, isChecked);
		}
 
		/// <summary>
		/// Check/Uncheck a node and all child nodes.
		/// </summary>
		/// <param name="node">TreeNode object representing the node to check/uncheck.</param>
		/// <param name="isChecked">The check state to set; true == checked, false == unchecked.</param>
		private void CheckAllChildNodes(TreeNode node, bool isChecked)
		{
			// A plain bool, not a count. Any nested helper clears it on return, so only changes
			// made before that point are silenced.
			ignoreCheckEvents = true;

			PerformCheckAllChildNodes(node, isChecked);

			ignoreCheckEvents = false;
		}
 
		/// <summary>
		/// Check/Uncheck a node and all child nodes.
		/// </summary>
		/// <param name="node">TreeNode object representing the node to check/uncheck.</param>
		/// <param name="isChecked">The check state to set; true == checked, false == unchecked.</param>
		private void PerformCheckAllChildNodes(TreeNode node, bool isChecked)
		{
			// Sets only the children, recursively, not the node itself; callers have already set
			// the node's own state.
			if ((node == null) || (node.Nodes == null))
			{
				return;
			}

			foreach (TreeNode curNode in node.Nodes)
			{
				curNode.Checked = isChecked;
				if (0 < curNode.Nodes.Count)
				{
					PerformCheckAllChildNodes(curNode, isChecked);
				}
			}
		}

		//-Public methods---------------------------------------------------------------------------
		/// <summary>
		/// Check/Uncheck the whole template i.e containing node and all child nodes. As opposed to other methods
		/// this method does not check the checkstate of template containing node based on child nodes 
		/// since this confilcs with the check on/off on child nodes in stage when templates are read from XML and
		/// no child nodes are selected.
		/// </summary>
		/// <param name="templateName">String that identifies the template. Not unique. Normally the
		/// template name is used.</param>
		/// <param name="duplicateIsChecked">Checkstate for duplicated node.</param>
		/// <param name="spikeIsChecked">Checkstate for spike node.</param>
		/// <param name="blankIsChecked">Checkstate for blank node.</param>
		/// <param name="dilutionIsChecked">Checkstate for dilution node.</param>
		/// <param name="mdlIsChecked">Checkstate for mdl node.</param>
		/// <param name="holdingtimeIsChecked">Checkstate for holdingtime node.</param>
		public void UpdateChecksForTemplate(string templateName, bool duplicateIsChecked, bool spikeIsChecked, bool blankIsChecked, bool dilutionIsChecked, bool mdlIsChecked, bool holdingtimeIsChecked)
		{
			TreeNode templateNode = FindTemplateNode(templateName);

			// The six child changes raise neither AfterCheck handling nor the per-check events.
			ignoreCheckEvents = true;

			PerformCheckChildNode(templateNode, NodeType.DUPLICATE_NODE, duplicateIsChecked);
			PerformCheckChildNode(templateNode, NodeType.SPIKE_NODE, spikeIsChecked);
			PerformCheckChildNode(templateNode, NodeType.BLANK_NODE, blankIsChecked);
			PerformCheckChildNode(templateNode, NodeType.DILUTION_NODE, dilutionIsChecked);
			PerformCheckChildNode(templateNode, NodeType.MDL_NODE, mdlIsChecked);
			PerformCheckChildNode(templateNode, NodeType.HOLDINGTIME_NODE, holdingtimeIsChecked);
	
			// The template's own box is then derived from the six children, as in
			// PerformUpdateChecksForNode.
			UpdateChecksForNode(templateNode);

			ignoreCheckEvents = false;
		}

		public void CheckChildNode(TreeNode node, NodeType nodeType, bool isChecked)
		{
			ignoreCheckEvents = true;

			// Unlike UpdateChecksForTemplate, the template's box is not recomputed here.
			PerformCheckChildNode(node, nodeType, isChecked);

			ignoreCheckEvents = false;
		}

		/// <summary>
		/// Check single node
		/// </summary>
		/// <param name="templateNode">Template node in witch to look for the sibling node.</param>
		/// <param name="nodeType">Type that identifies the sibling node to be checked.</param>
		/// <param name="isChecked">Check state to be set, true==checked, false==unchecked.</param>
		private void PerformCheckChildNode(TreeNode templateNode, NodeType nodeType, bool isChecked) 
		{
			// Changes the first child whose Tag equals nodeType. Children without a Tag are
			// skipped, and a null template does nothing.
			if (templateNode == null)
			{
				return;
			}

			foreach (TreeNode curNode in templateNode.Nodes)
			{
				NodeType curNodeType = NodeType.INVALID_NODE;
				if (curNode.Tag != null)
				{
					curNodeType = (NodeType) curNode.Tag;
					if (nodeType == curNodeType)
					{
						curNode.Checked = isChecked;
						return;
					}
				}
			}
		}
 
		//-Public methods---------------------------------------------------------------------------
		/// <summary>
		/// Update the checkstate of the containing node so that it correctly reflects the checkstate of its
		/// children nodes.
		/// </summary>
		/// <param name="templateName">String that identifies the template. Not unique. Normally the
		/// template name is used.</param>
		public void UpdateChecksForTemplate(string templateName)
		{
			TreeNode templateNode = FindTemplateNode(templateName);
			UpdateChecksForNode(templateNode);
		}
 
		//-Private methods--------------------------------------------------------------------------
		/// <summary>
		/// Update the checkstate of a containing node and eventually all parent nodes so that checkstate correctly
		/// reflects the checkstate of the other nodes.
		/// </summary>
		/// <param name="node">TreeNode to be analyzed.</param>
		private void UpdateChecksForNode(TreeNode node)
		{
			// Suppresses AfterCheck while the containing node's box is changed, so the change does
			// not cascade back down to its children.
			ignoreCheckEvents = true;

			PerformUpdateChecksForNode(node);

			ignoreCheckEvents = false;
		}
 
		//-Private methods--------------------------------------------------------------------------
		/// <summary>
		/// Update the checkstate of a containing node and eventually all parent nodes so that checkstate correctly
		/// reflects the checkstate of the containing node.
		/// </summary>
		/// <param name="node">TreeNode to be analyzed.</param>
		private void PerformUpdateChecksForNode(TreeNode node)
		{
			if (node == null)
			{
				return;
			}

			if (node.Nodes == null)
			{
				return;
			}

			// Checked only when every child is checked; any mix, or all unchecked, gives
			// unchecked. Example: 6 of 6 checked gives checked, 5 of 6 gives unchecked. Only this
			// node is updated; its parents are not.
			bool checkedStatusParameter = node.Nodes[0].Checked;
			bool checkedStatusResult = true;
			foreach (TreeNode curNode in node.Nodes)
			{
				if(checkedStatusParameter != curNode.Checked)
				{
					checkedStatusResult = false;
					break;
				}
			}

			if (checkedStatusResult)
			{
				node.Checked = checkedStatusParameter;
			} 
			else
			{
				node.Checked = false;
			}
		}
 
		#endregion

		#region -- TreeView eventhandlers.

		/// <summary>
		/// This event is fired just before check state is changed. This way the caller has a chance to abbort further processing.
		/// </summary>
		private void treeView_BeforeCheck(object sender, TreeViewCancelEventArgs e)
		{
			// Programmatic changes made while the flag is set reach no BeforeCheck subscriber.
			if (this.ignoreCheckEvents)
			{
				return;
			}

			if (BeforeCheck != null)
			{
				BeforeCheck(this, e.Node.Text, e.Node.Checked);
			}
		}

		/// <summary>
		/// This event is fired after check state is changed.
		/// </summary>
		private void treeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// The Tag test comes first because the switch below casts Tag to NodeType.
			if(e.Node.Tag == null)
			{
				return;
			}

			if (this.ignoreCheckEvents)
			{
				return;
			}

			string nodeName = null;
			AfterCheckEventHandler eventHandler = null;
			switch ((NodeType)e.Node.Tag)
			{
				case NodeType.TEMPLATE_NODE:
					// A template's new state is pushed down to all its check nodes with events
					// suppressed, so only AfterTemplateCheck is raised.
					CheckAllChildNodes(e.Node, e.Node.Checked);

					// Changing SelectedNode here also runs the treeView select handlers and raises
					// their events.
					this.treeView.SelectedNode = e.Node;

					nodeName = e.Node.Text;
					eventHandler = AfterTemplateCheck;
					break;
				case NodeType.DUPLICATE_NODE:
					// A check-node change recomputes the template's box. The event below carries
					// the template name, not the check node's label.
					UpdateChecksForNode(e.Node.Parent);

					this.treeView.SelectedNode = e.Node;

					nodeName = e.Node.Parent.Text;
					eventHandler = AfterDuplicateCheck;
					break;

				case NodeType.SPIKE_NODE:
					UpdateChecksForNode(e.Node.Parent);

					this.treeView.SelectedNode = e.Node;

					nodeName = e.Node.Parent.Text;
					eventHandler = AfterSpikeCheck;
					break;

				case NodeType.DILUTION_NODE:
					UpdateChecksForNode(e.Node.Parent);

					this.treeView.SelectedNode = e.Node;

					nodeName = e.Node.Parent.Text;
					eventHandler = AfterDilutionCheck;
					break;

				case NodeType.BLANK_NODE:
					UpdateChecksForNode(e.Node.Parent);

					this.treeView.SelectedNode = e.Node;

					nodeName = e.Node.Parent.Text;
					eventHandler = AfterBlankCheck;
					break;

				case NodeType.MDL_NODE:
					UpdateChecksForNode(e.Node.Parent);

					this.treeView.SelectedNode = e.Node;

					nodeName = e.Node.Parent.Text;
					eventHandler = AfterMDLCheck;
					break;

				case NodeType.HOLDINGTIME_NODE:
					UpdateChecksForNode(e.Node.Parent);

					this.treeView.SelectedNode = e.Node;

					nodeName = e.Node.Parent.Text;
					eventHandler = AfterHoldingTimeCheck;
					break;

				default:
					nodeName = null;
					eventHandler = null;
					break;
			}

			if (eventHandler != null && nodeName != null)
			{
				eventHandler(this, nodeName, e.Node.Checked);
			}
		}

		private void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			if (this.lastSelectedNode != null)
			{
				// Highlighting is drawn with BackColor and ForeColor, so the previous node's
				// colors must be restored by hand.
				this.lastSelectedNode.BackColor = SystemColors.Window;
				this.lastSelectedNode.ForeColor = SystemColors.WindowText;
				this.lastSelectedNode			= null;
			}
			
			if ( BeforeSelect != null )
			{
				string nodeName = e.Node.Text;
				// A leaf reports its template's name, matching the After*Select events.
				if(e.Node.Nodes.Count <= 0)
				{
					nodeName = e.Node.Parent.Text; 
				}
				BeforeSelect(this, nodeName, e.Node.Checked);
			}
		}
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if(e.Node.Tag == null)
			{
				return;
			}

			NodeType selectedNodeType = (NodeType)e.Node.Tag;
			// Remembered for the next BeforeSelect to unhighlight, and used as the lookup shortcut
			// in FindTemplateNode.
			this.lastSelectedNode = e.Node;
			e.Node.BackColor = SystemColors.Highlight;
			e.Node.ForeColor = SystemColors.HighlightText;

			string nodeName = null;
			AfterSelectEventHandler eventHandler = null;
			switch (selectedNodeType)
			{
				case NodeType.TEMPLATE_NODE:
					nodeName = e.Node.Text;
					eventHandler = AfterTemplateSelect;
					break;

				case NodeType.DUPLICATE_NODE:
					nodeName = e.Node.Parent.Text;
					eventHandler = AfterDuplicateSelect;
					break;

				case NodeType.SPIKE_NODE:
					nodeName = e.Node.Parent.Text;
					eventHandler = AfterSpikeSelect;
					break;

				case NodeType.BLANK_NODE:
					nodeName = e.Node.Parent.Text;
					eventHandler = AfterBlankSelect;
					break;

				case NodeType.DILUTION_NODE:
					nodeName = e.Node.Parent.Text;
					eventHandler = AfterDilutionSelect;
					break;

				case NodeType.MDL_NODE:
					nodeName = e.Node.Parent.Text;
					eventHandler = AfterMDLSelect;
					break;

				case NodeType.HOLDINGTIME_NODE:
					nodeName = e.Node.Parent.Text;
					eventHandler = AfterHoldingTimeSelect;
					break;

				default:
					nodeName = null;
					eventHandler = null;
					break;
			}

			if (eventHandler != null && nodeName != null)
			{
				eventHandler(this, nodeName, e.Node.Checked);
			}
		}

		private void treeView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Expanding a template also selects it, which raises the select events.
			this.treeView.SelectedNode = e.Node;
		}
		#endregion

		#region -- Events.

		/// <summary>
		/// Load eventhandler.
		/// </summary>
		private void TLabQualityTemplateTreeViewControl_Load(object sender, System.EventArgs e)
		{
			TResourceManager manager = TResourceManager.GetInstance();
			duplicateNodeString		= manager.GetResource(TResourceManager.LanguageResources.CHECK_DUPLICATES);
			spikeNodeString			= manager.GetResource(TResourceManager.LanguageResources.CHECK_SPIKES);
			blankNodeString			= manager.GetResource(TResourceManager.LanguageResources.CHECK_BLANKS);
			dilutionNodeString		= manager.GetResource(TResourceManager.LanguageResources.CHECK_DILUTION);
			mdlNodeString			= manager.GetResource(TResourceManager.LanguageResources.CHECK_MDL);
			holdingtimeNodeString	= manager.GetResource(TResourceManager.LanguageResources.CHECK_HOLDINGTIME);

			// Without write access the checkboxes are hidden, so the user cannot change any check.
			if(!TAccessControlManager.GetInstance().LabQualityWriteAccessControl)
			{
				this.treeView.CheckBoxes = false;
			}
		}

		/// <summary>
		/// Updates checkstate for template.
		/// </summary>
		public void UpdateTemplatesCheckingFirstTime(Hashtable all_templ)
		{
			for(int i =0 ;i<this.treeView.Nodes.Count;i++)
			{
				string Template_name = this.treeView.Nodes[i].Text.Trim();
				
				if(all_templ.ContainsKey(Template_name))
				{
					if((bool)(all_templ[Template_name]) == true)
					{
						// Events are not suppressed here. AfterCheck cascades the check to the
						// template's children, selects the template and raises AfterTemplateCheck.
						this.treeView.Nodes[i].Checked = true;
					}
				}				
			}
			
			// Ends with the first template selected, whatever the checks did to the selection.
			if (this.treeView.Nodes.Count > 0)
			{
				this.treeView.SelectedNode = this.treeView.Nodes[0];
			}
		}
		
		#endregion
	}
}

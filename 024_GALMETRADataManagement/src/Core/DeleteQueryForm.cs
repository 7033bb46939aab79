/*
 * Shows a query's name above a tree of the records that depend on it, grouped by category, and
 * lets the user delete the selected records or all of them. The constructor adds one top-level
 * node per dictionary key and one child per record, and stores each record's IQueryDependency in
 * the child's Tag. Both toolbar buttons go through the recursive Delete, which calls Delete on
 * each tagged record and removes nodes that end up empty.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core
{
	public class DeleteQueryForm : Form
	{
		private IContainer components;
		private Label label1;
		private TreeView treeView;
		private Panel panel1;
		private ToolStrip toolStrip;
		private ToolStripLabel labelQueryName;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton buttonDeleteSelected;
		private ToolStripButton buttonDeleteAll;
		private Button buttonCancel;
		private Button button2;

		public DeleteQueryForm(IQueryRecord queryToDelete, IReadOnlyDictionary<string, List<IQueryDependency>> dependencies)
		{
			InitializeComponent();
			buttonDeleteSelected.Click += ButtonDeleteSelected_Click;
			buttonDeleteAll.Click += ButtonDeleteAll_Click;

			labelQueryName.Text = queryToDelete.Name;

			foreach (string category in dependencies.Keys)
			{
				var categoryNode = treeView.Nodes.Add(category);

				foreach (var record in dependencies[category])
					categoryNode.Nodes.Add(new TreeNode(record.Name) { Tag = record });
			}

			treeView.ExpandAll();
		}

		/// <summary>
		/// Deletes the selected item, or every item of a selected category.
		/// </summary>
		private void ButtonDeleteSelected_Click(object sender, EventArgs e)
		{
			if (treeView.SelectedNode != null)
				Delete(treeView.SelectedNode);
		}

		private void ButtonDeleteAll_Click(object sender, EventArgs e)
		{
			// The node list is copied with ToList because Delete removes nodes from treeView.Nodes
			// while this loop runs.
			foreach (TreeNode category in treeView.Nodes.Cast<TreeNode>().ToList())
				Delete(category);
		}

		/// <summary>
		/// Deletes the node's item and its children's items; a node whose items are all gone is
		/// taken from the list.
		/// </summary>
		private static void Delete(TreeNode node)
		{
			try
			{
				// Children are handled first, so a category node, which has no Tag, is removed
				// once all its records are gone. A child whose deletion throws stays in the tree,
				// and so its parent stays too.
				foreach (TreeNode child in node.Nodes.Cast<TreeNode>().ToList())
					Delete(child);
				(node.Tag as IQueryDependency)?.Delete();
				if (node.Nodes.Count == 0)
					node.Remove();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(DeleteQueryForm));
			label1 = new Label();
			treeView = new TreeView();
			panel1 = new Panel();
			toolStrip = new ToolStrip();
			labelQueryName = new ToolStripLabel();
			toolStripSeparator1 = new ToolStripSeparator();
			buttonDeleteSelected = new ToolStripButton();
			buttonDeleteAll = new ToolStripButton();
			buttonCancel = new Button();
			button2 = new Button();
			panel1.SuspendLayout();
			toolStrip.SuspendLayout();
			SuspendLayout();

			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";

			resources.ApplyResources(treeView, "treeView");
			treeView.Name = "treeView";

			resources.ApplyResources(panel1, "panel1");
			panel1.Controls.Add(treeView);
			panel1.Controls.Add(toolStrip);
			panel1.Name = "panel1";

			toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip.Items.AddRange(new ToolStripItem[] { labelQueryName, toolStripSeparator1, buttonDeleteSelected, buttonDeleteAll });
			resources.ApplyResources(toolStrip, "toolStrip");
			toolStrip.Name = "toolStrip";

			labelQueryName.Name = "labelQueryName";
			resources.ApplyResources(labelQueryName, "labelQueryName");

			toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");

			buttonDeleteSelected.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(buttonDeleteSelected, "buttonDeleteSelected");
			buttonDeleteSelected.Name = "buttonDeleteSelected";

			buttonDeleteAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(buttonDeleteAll, "buttonDeleteAll");
			buttonDeleteAll.Name = "buttonDeleteAll";

			resources.ApplyResources(buttonCancel, "buttonCancel");
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Name = "buttonCancel";
			buttonCancel.UseVisualStyleBackColor = true;

			resources.ApplyResources(button2, "button2");
			button2.DialogResult = DialogResult.OK;
			button2.Name = "button2";
			button2.UseVisualStyleBackColor = true;

			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(button2);
			Controls.Add(buttonCancel);
			Controls.Add(panel1);
			Controls.Add(label1);
			Name = "DeleteQueryForm";
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			toolStrip.ResumeLayout(false);
			toolStrip.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}

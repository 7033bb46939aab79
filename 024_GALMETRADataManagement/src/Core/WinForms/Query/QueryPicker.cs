using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.Core.WinForms.Query
{
    /// <summary>
    /// Tree of the queries of every registered <see cref="QuerySource"/> (saved queries, union
    /// queries, dynamic station groups, sample sets), each source under its own root node with its
    /// folders, as the project tree shows them. Picking only: nothing is renamed, moved or deleted.
    /// </summary>
    public class QueryPicker : UserControl, IProjectTreeListener<QueryItem>, IProjectTreeListener<IFolder>
    {
        private ProjectTreeControl projectTreeControl;
        private QueryItem m_query;

        /// <summary>
        /// Raised when a query or a folder is selected.
        /// </summary>
        public event EventHandler QuerySelected;

        /// <summary>
        /// Raised when a query is double-clicked.
        /// </summary>
        public event EventHandler QueryActivated;

        public QueryPicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The selected query; null when a folder, a root node or nothing is selected.
        /// </summary>
        [Browsable(false)]
        public QueryItem Query
        {
            get { return m_query; }
        }

        /// <summary>
        /// Fills the tree from the registered query sources. queryFilter, when given, limits the
        /// queries shown to those names (folders are always shown).
        /// </summary>
        public void BuildTree(bool showToolStrip, List<string> queryFilter)
        {
            projectTreeControl.ToolStripVisible = showToolStrip;
            projectTreeControl.UltraTree.Nodes.Clear();
            m_query = null;

            foreach (QuerySource source in QuerySource.GetAllSources())
            {
                if (!source.SupportsProjectTree)
                {
                    continue;
                }

                IProjectTreeFolder<QueryItem> root = projectTreeControl.CreateProjectTreeNode<QueryItem>(source.ProjectTreeName,
                    source.ProjectTreeImageKey, this, this);
                source.PopulateTreeNode(root, false, queryFilter);
            }
        }

        #region IProjectTreeListener<QueryItem>

        public void ProjectTreeItemActivated(QueryItem item)
        {
            m_query = item;
            QueryActivated?.Invoke(this, EventArgs.Empty);
        }

        public void ProjectTreeItemSelected(QueryItem item)
        {
            m_query = item;
            QuerySelected?.Invoke(this, EventArgs.Empty);
        }

        public void DeleteProjectTreeItem(QueryItem item)
        {
            // The picker does not delete queries.
        }

        public void RenameProjectTreeItem(QueryItem item)
        {
            // The picker does not rename queries.
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(QueryItem item)
        {
            return null;
        }

        public void MoveItemToFolder(QueryItem item, IFolder folder)
        {
            // Dragging is switched off in the picker.
        }

        #endregion

        #region IProjectTreeListener<IFolder>

        public void ProjectTreeItemActivated(IFolder item)
        {
        }

        public void ProjectTreeItemSelected(IFolder item)
        {
            m_query = null;
            QuerySelected?.Invoke(this, EventArgs.Empty);
        }

        public void DeleteProjectTreeItem(IFolder item)
        {
        }

        public void RenameProjectTreeItem(IFolder item)
        {
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            return null;
        }

        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
        }

        #endregion

        private void InitializeComponent()
        {
            this.projectTreeControl = new ProjectTreeControl();
            this.SuspendLayout();
            // 
            // projectTreeControl
            // 
            this.projectTreeControl.Dock = DockStyle.Fill;
            this.projectTreeControl.Name = "projectTreeControl";
            this.projectTreeControl.UltraTree.AllowDrop = false;
            // 
            // QueryPicker
            // 
            this.Controls.Add(this.projectTreeControl);
            this.Name = "QueryPicker";
            this.Size = new System.Drawing.Size(300, 350);
            this.ResumeLayout(false);
        }
    }
}

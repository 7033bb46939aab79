/*
 * Shows the station folders and station groups from BaseServices as one tree, and reports
 * selection and double-click through events. Reload rebuilds the whole tree from scratch: first
 * the folders, nested under their parent folders, then the groups that pass the type filters,
 * placed under their folders. Each node's Tag holds the folder or group itself, which the
 * selection properties read back. Reload runs from OnLoad and again whenever a filter property is
 * set, so changing a filter after load refreshes the tree at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Tree of the project's station folders and station groups (BaseServices.Stations), filtered
    /// by group type; with ShowFoldersOnly it lists the folders alone, to pick where a new group
    /// goes.
    /// </summary>
    public class StationGroupPicker : UserControl
    {
        private readonly TreeView treeView;
        private bool m_showAllStationsGroup = true;
        private bool m_showDynamicStationGroups = true;
        private bool m_showStaticStationGroups = true;
        private bool m_showFoldersOnly;

        /// <summary>
        /// Raised when the selection changes.
        /// </summary>
        public event EventHandler StationGroupSelected;

        /// <summary>
        /// Raised when a group is double-clicked.
        /// </summary>
        public event EventHandler StationGroupActivated;

        public StationGroupPicker()
        {
            treeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            // This also fires for folder nodes; listeners then find SelectedStationGroup null.
            treeView.AfterSelect += (s, e) => StationGroupSelected?.Invoke(this, EventArgs.Empty);
            treeView.NodeMouseDoubleClick += (s, e) =>
            {
                // Only group nodes raise StationGroupActivated; double-clicking a folder only
                // toggles its expansion.
                if (e.Node.Tag is IStationGroup)
                {
                    StationGroupActivated?.Invoke(this, EventArgs.Empty);
                }
            };
            Controls.Add(treeView);
        }

        [DefaultValue(true)]
        public bool ShowAllStationsGroup
        {
            get { return m_showAllStationsGroup; }
            // Each filter setter rebuilds the tree, so setting several filters in a row reloads
            // several times. Before the handle exists, Reload returns at once and nothing is lost.
            set { m_showAllStationsGroup = value; Reload(); }
        }

        [DefaultValue(true)]
        public bool ShowDynamicStationGroups
        {
            get { return m_showDynamicStationGroups; }
            set { m_showDynamicStationGroups = value; Reload(); }
        }

        [DefaultValue(true)]
        public bool ShowStaticStationGroups
        {
            get { return m_showStaticStationGroups; }
            set { m_showStaticStationGroups = value; Reload(); }
        }

        [DefaultValue(false)]
        public bool ShowFoldersOnly
        {
            get { return m_showFoldersOnly; }
            set { m_showFoldersOnly = value; Reload(); }
        }

        /// <summary>
        /// The selected group; null when a folder or nothing is selected.
        /// </summary>
        [Browsable(false)]
        public IStationGroup SelectedStationGroup
        {
            get { return treeView.SelectedNode?.Tag as IStationGroup; }
        }

        /// <summary>
        /// The selected folder, or the folder of the selected group; null for the top level.
        /// </summary>
        [Browsable(false)]
        public IFolder SelectedFolder
        {
            get
            {
                TreeNode node = treeView.SelectedNode;
                // Walks up from the selected node to the nearest folder node. A group at the top
                // level has no folder ancestor, so it yields null, the same as having no
                // selection.
                while (node != null && !(node.Tag is IFolder))
                {
                    node = node.Parent;
                }
                return node?.Tag as IFolder;
            }
        }

        /// <summary>
        /// The names of all the project's station groups, shown or not.
        /// </summary>
        public List<string> GetGroupNames()
        {
            return BaseServices.Stations.GetAllStationGroups(true).Select(g => g.Name).ToList();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Reload();
        }

        private bool IsShown(IStationGroup group)
        {
            // Any type other than AllStations and Dynamic is governed by the static-group filter.
            switch (group.Type)
            {
                case StationGroupType.AllStations:
                    return m_showAllStationsGroup;
                case StationGroupType.Dynamic:
                    return m_showDynamicStationGroups;
                default:
                    return m_showStaticStationGroups;
            }
        }

        private void Reload()
        {
            // Filled once the control is on a form (and again when a filter changes then).
            if (!IsHandleCreated || DesignMode)
            {
                return;
            }

            treeView.BeginUpdate();
            try
            {
                treeView.Nodes.Clear();
                List<IFolder> folders = BaseServices.Folders.GetFolderList((int)ModuleId.Station);
                // Every folder gets its node before any node is attached, so a child listed before
                // its parent still finds that parent. Duplicate folder ids make ToDictionary
                // throw.
                var folderNodes = folders.ToDictionary(f => f.Id, f => new TreeNode(f.Name) { Tag = f });
                foreach (IFolder folder in folders)
                {
                    TreeNode parent;
                    // A folder whose parent id is missing, or not in the list, becomes a root node
                    // rather than being dropped.
                    if (folder.ParentFolderId.HasValue && folderNodes.TryGetValue(folder.ParentFolderId.Value, out parent))
                    {
                        parent.Nodes.Add(folderNodes[folder.Id]);
                    }
                    else
                    {
                        treeView.Nodes.Add(folderNodes[folder.Id]);
                    }
                }

                if (!m_showFoldersOnly)
                {
                    // Groups are added after folders, so inside a folder they follow its
                    // subfolders. A group whose folder id is unknown or absent goes to the top
                    // level.
                    foreach (IStationGroup group in BaseServices.Stations.GetAllStationGroups(true).Where(IsShown))
                    {
                        var node = new TreeNode(group.Name) { Tag = group };
                        TreeNode folderNode;
                        if (group.FolderId.HasValue && folderNodes.TryGetValue(group.FolderId.Value, out folderNode))
                        {
                            folderNode.Nodes.Add(node);
                        }
                        else
                        {
                            treeView.Nodes.Add(node);
                        }
                    }
                }
                // Every node is expanded so groups are visible without the user opening folders.
                treeView.ExpandAll();
            }
            finally
            {
                // EndUpdate sits in finally so that a failing service call does not leave the tree
                // with painting suspended.
                treeView.EndUpdate();
            }
        }
    }
}

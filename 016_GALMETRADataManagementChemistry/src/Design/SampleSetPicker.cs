/*
 * Builds a tree of sample sets, arranged in their folders, and optionally a separate branch of
 * station groups, for picking one of them. Reload rebuilds the whole tree. It runs on Load and
 * whenever IncludeStationGroups or SampleSetType changes, but only after the control's handle
 * exists, unless forced. The selected set or group is saved before a rebuild and found again
 * afterwards by id and kind through ProjectTreeItemSelected, which searches every node
 * depth-first. Only nodes tagged with an IStationGroup count as a selection; folder and root nodes
 * give null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    /// <summary>
    /// Tree of the project's sample sets in their folders (static, dynamic or both, by
    /// SampleSetType), with the station groups under their own node when IncludeStationGroups is
    /// set.
    /// </summary>
    public class SampleSetPicker : UserControl
    {
        private readonly TreeView treeView;
        private bool m_includeStationGroups;
        private SampleSetTypes m_sampleSetType = SampleSetTypes.All;

        /// <summary>
        /// Raised when the selection changes.
        /// </summary>
        public event EventHandler SampleSetSelected;

        /// <summary>
        /// Raised when a set or group is double-clicked.
        /// </summary>
        public event EventHandler SampleSetActivated;

        public SampleSetPicker()
        {
            // HideSelection off keeps the selected node highlighted when focus moves to another
            // control.
            treeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            // Raised for every node, including folders and root nodes, so handlers must expect
            // SelectedSampleSet to be null.
            treeView.AfterSelect += (s, e) => SampleSetSelected?.Invoke(this, EventArgs.Empty);
            treeView.NodeMouseDoubleClick += (s, e) =>
            {
                // Double-clicking a folder or root node only toggles it in the tree and raises
                // nothing.
                if (e.Node.Tag is IStationGroup)
                {
                    SampleSetActivated?.Invoke(this, EventArgs.Empty);
                }
            };
            Controls.Add(treeView);
        }

        [DefaultValue(false)]
        public bool IncludeStationGroups
        {
            get { return m_includeStationGroups; }
            // Changing either filter rebuilds the tree at once, as long as the handle already
            // exists.
            set { m_includeStationGroups = value; Reload(); }
        }

        [DefaultValue(SampleSetTypes.All)]
        public SampleSetTypes SampleSetType
        {
            get { return m_sampleSetType; }
            set { m_sampleSetType = value; Reload(); }
        }

        /// <summary>
        /// The selected sample set or station group; null when a folder or nothing is selected.
        /// </summary>
        [Browsable(false)]
        public IStationGroup SelectedSampleSet
        {
            get { return treeView.SelectedNode?.Tag as IStationGroup; }
        }

        /// <summary>
        /// Selects the node of the given set or group (matched by id and kind), as when it is
        /// picked in the project tree.
        /// </summary>
        public void ProjectTreeItemSelected(IStationGroup sampleSet)
        {
            if (sampleSet == null)
            {
                return;
            }
            if (treeView.Nodes.Count == 0)
            {
                // Forces a build when the tree is still empty, such as before the control has been
                // shown, so the node can be found.
                Reload(true);
            }
            // Sample sets and station groups are matched by kind as well as id: a sample set with
            // Id 5 and a station group with Id 5 are told apart by IsStationGroup.
            var node = AllNodes(treeView.Nodes).FirstOrDefault(n => n.Tag is IStationGroup group && group.Id == sampleSet.Id && group.IsStationGroup == sampleSet.IsStationGroup);
            if (node != null)
            {
                treeView.SelectedNode = node;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                Reload();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Walks the tree depth-first, each node before its children, so matches near the top of
        /// the tree come first.
        /// </summary>
        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (var child in AllNodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        private bool IsShown(IStationGroup sampleSet)
        {
            // Only sample sets go through this filter; station groups are always listed. For
            // example, with StaticOnly a dynamic set is left out and a static one kept, and All
            // falls through to the default.
            switch (m_sampleSetType)
            {
                case SampleSetTypes.StaticOnly:
                    return !sampleSet.IsDynamic;
                case SampleSetTypes.DynamicOnly:
                    return sampleSet.IsDynamic;
                default:
                    return true;
            }
        }

        private void Reload(bool force = false)
        {
            // Filled once the control is on a form (and again when a filter changes then).
            if ((!IsHandleCreated && !force) || DesignMode)
            {
                return;
            }

            // Read before Clear, since clearing the nodes drops the selection; it is selected
            // again after the rebuild.
            var selected = SelectedSampleSet;
            // BeginUpdate suspends redrawing while nodes are added, and the finally block makes
            // sure EndUpdate runs even if a service call throws.
            treeView.BeginUpdate();
            try
            {
                treeView.Nodes.Clear();
                // Sample sets are the chemistry feature's: their tables stand in the project only with it.
                if (Licensing.Instance.ChemistryFeatureAvailable())
                {
                    var setsNode = new TreeNode(Resources.SampleSets ?? "Sample Sets");
                    treeView.Nodes.Add(setsNode);
                    List<IFolder> folders = BaseServices.Folders.GetFolderList((int)ModuleId.Sample);
                    // Every folder node is created before any is attached, so a child folder finds
                    // its parent's node whatever order the list comes in; duplicate folder ids
                    // would make ToDictionary throw.
                    var folderNodes = folders.ToDictionary(f => f.Id, f => new TreeNode(f.Name) { Tag = f });
                    foreach (IFolder folder in folders)
                    {
                        TreeNode parent;
                        // A folder without a parent, or whose parent is not in the list, goes
                        // directly under the Sample Sets root.
                        if (folder.ParentFolderId.HasValue && folderNodes.TryGetValue(folder.ParentFolderId.Value, out parent))
                        {
                            parent.Nodes.Add(folderNodes[folder.Id]);
                        }
                        else
                        {
                            setsNode.Nodes.Add(folderNodes[folder.Id]);
                        }
                    }

                    // Sets are added in name order within each folder; a set with no folder, or an
                    // unknown one, goes under the root node.
                    foreach (IStationGroup sampleSet in ChemistryServices.Samples.GetSampleSets().Where(IsShown).OrderBy(s => s.Name))
                    {
                        var node = new TreeNode(sampleSet.Name) { Tag = sampleSet };
                        TreeNode folderNode;
                        if (sampleSet.FolderId.HasValue && folderNodes.TryGetValue(sampleSet.FolderId.Value, out folderNode))
                        {
                            folderNode.Nodes.Add(node);
                        }
                        else
                        {
                            setsNode.Nodes.Add(node);
                        }
                    }
                }

                if (m_includeStationGroups)
                {
                    var groupsNode = new TreeNode(Resources.StationGroups ?? "Station Groups");
                    treeView.Nodes.Add(groupsNode);
                    // Station groups are listed flat under their own root node, without folders.
                    foreach (IStationGroup group in BaseServices.Stations.GetAllStationGroups(true))
                    {
                        groupsNode.Nodes.Add(new TreeNode(group.Name) { Tag = group });
                    }
                }
                // Everything is expanded so nested sets can be seen without opening folders by
                // hand.
                treeView.ExpandAll();
            }
            finally
            {
                treeView.EndUpdate();
            }
            // The saved selection is restored by id and kind, so it survives the rebuild if the
            // same set or group is still listed.
            if (selected != null)
            {
                ProjectTreeItemSelected(selected);
            }
        }
    }
}

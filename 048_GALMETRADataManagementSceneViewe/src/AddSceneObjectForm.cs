/*
 * A dialog for choosing what to add to a scene: station groups, cross sections and plume files
 * from the current project, plus files picked from disk. Project items sit in the left tree and
 * chosen items in the right tree, each under a category node. Moving a node between the trees only
 * marks which side an item belongs on; RebuildTrees then recreates both trees from the project
 * services, leaving out items the scene already holds. The geometry type passed in limits which
 * categories are shown and, for file types, makes the form open the file picker on load and close
 * at once. After OK, callers read the choices through GetFiles, GetStationGroups and
 * GetCrossSections.
 */
namespace GALMETRA.DataManagement.SceneViewerModule {
    using global::GALMETRA.Common;
    using global::GALMETRA.DataManagement.Core;
    using global::GALMETRA.DataManagement.Core.CrossSections;
    using global::GALMETRA.DataManagement.Core.Services;
    using global::GALMETRA.DataManagement.SceneViewerModule.Geometries;
    using Infragistics.Win.UltraWinTree;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    public partial class AddSceneObjectForm : Form {
        /// <summary>
        /// Links each project category node to its scene counterpart (the reverse map is below), so
        /// a moved item can find the category it goes into on the other side. Both maps hold all
        /// three pairs, even when a category is not shown in the trees.
        /// </summary>
        Dictionary<UltraTreeNode, UltraTreeNode> m_projectToSceneNodes = new Dictionary<UltraTreeNode, UltraTreeNode>();
        Dictionary<UltraTreeNode, UltraTreeNode> m_sceneToProjectNodes = new Dictionary<UltraTreeNode, UltraTreeNode>();
        /// <summary>
        /// Scene-side category nodes. Their children are the user's choices and are read by the
        /// getters and by RebuildTrees, so they exist even when they are not added to the tree.
        /// </summary>
        UltraTreeNode m_sceneStationGroupsNode;
        UltraTreeNode m_sceneCrossSectionsNode;
        UltraTreeNode m_scenePlumeNode;
        UltraTreeNode m_projectStationGroupsNode;
        UltraTreeNode m_projectCrossSectionsNode;
        UltraTreeNode m_projectPlumeNode;
        /// <summary>
        /// Used only to leave out station groups, cross sections and plumes that the scene already
        /// contains.
        /// </summary>
        Scene m_scene;
        IGeometryImageProvider m_imageProvider;
        /// <summary>
        /// Unknown shows all three categories and offers every file filter; any other value narrows
        /// the trees, the file filter and the layout set in the Load handler.
        /// </summary>
        GeometryType m_geometryType = GeometryType.Unknown;

        /// <summary>
        /// List box entries come first, in list order, followed by the plume paths chosen in the
        /// scene tree. Plume node tags hold full file paths, set in RebuildTrees.
        /// </summary>
        public List<string> GetFiles() {
            List<string> list = new List<string>();
            foreach(var item in listBoxFiles.Items) {
                var file = item as string;
                list.Add(file);
            }
            foreach(var item in m_scenePlumeNode.Nodes) {
                list.Add(item.Tag.ToString());
            }
            return list;
        }

        /// <summary>
        /// Tags of scene station-group nodes are the IStationGroup objects set in RebuildTrees. If
        /// nothing was moved to the scene side, or the category was hidden, the list is empty.
        /// </summary>
        public List<IStationGroup> GetStationGroups() {
            var list = new List<IStationGroup>();
            foreach(var item in m_sceneStationGroupsNode.Nodes) {
                list.Add(item.Tag as IStationGroup);
            }
            return list;
        }

        /// <summary>
        /// Same pattern as GetStationGroups, reading ICrossSection tags from the scene
        /// cross-section category.
        /// </summary>
        public List<ICrossSection> GetCrossSections() {
            var list = new List<ICrossSection>();
            foreach(var item in m_sceneCrossSectionsNode.Nodes) {
                list.Add(item.Tag as ICrossSection);
            }
            return list;
        }

        public AddSceneObjectForm(Scene scene, IGeometryImageProvider imageProvider)
            : this(scene, imageProvider, GeometryType.Unknown) {
        }

        /// <summary>
        /// The fields must be set before InitializeTrees runs, because it reads the geometry type
        /// and image provider. InitializeComponent must come first, because the tree controls it
        /// fills are created there.
        /// </summary>
        public AddSceneObjectForm(Scene scene, IGeometryImageProvider imageProvider, GeometryType geometryType) {
            m_scene = scene;
            m_imageProvider = imageProvider;
            m_geometryType = geometryType;
            InitializeComponent();
            InitializeTrees();
        }

        /// <summary>
        /// Creates the three category nodes for each tree, adds only the categories that match the
        /// geometry type, records the pairings, then fills both trees through RebuildTrees.
        /// </summary>
        void InitializeTrees() {
            // trees
            // Scene Objects
            m_sceneStationGroupsNode = new UltraTreeNode("STATIONGROUPS", Properties.Resources.LabelSceneTreeStationGroups);
            m_sceneStationGroupsNode.LeftImages.Add(m_imageProvider.GetImage(GeometryType.StaticStationGroup));
            m_sceneStationGroupsNode.CheckedState = CheckState.Checked;
            m_sceneCrossSectionsNode = new UltraTreeNode("CROSSSECTION", Properties.Resources.LabelSceneTreeCrossSections);
            m_sceneCrossSectionsNode.LeftImages.Add(m_imageProvider.GetImage(GeometryType.CrossSection));
            m_sceneCrossSectionsNode.CheckedState = CheckState.Checked;
            m_scenePlumeNode = new UltraTreeNode("PLUME", Properties.Resources.LabelSceneTreePlumes);
            m_scenePlumeNode.LeftImages.Add(m_imageProvider.GetImage(GeometryType.Plume));
            m_scenePlumeNode.CheckedState = CheckState.Checked;
            // For example, GeometryType.CrossSection passes only the second of these three checks,
            // so each tree shows just the cross-section category.
            if(m_geometryType == GeometryType.Unknown || m_geometryType == GeometryType.StaticStationGroup) {
                ultraTreeSceneObjects.Nodes.Add(m_sceneStationGroupsNode);
            }

            if(m_geometryType == GeometryType.Unknown || m_geometryType == GeometryType.CrossSection) {
                ultraTreeSceneObjects.Nodes.Add(m_sceneCrossSectionsNode);
            }

            if(m_geometryType == GeometryType.Unknown || m_geometryType == GeometryType.Plume) {
                ultraTreeSceneObjects.Nodes.Add(m_scenePlumeNode);
            }

            // Project Items
            m_projectStationGroupsNode = new UltraTreeNode("STATIONGROUPS", Properties.Resources.LabelSceneTreeStationGroups);
            m_projectStationGroupsNode.LeftImages.Add(m_imageProvider.GetImage(GeometryType.StaticStationGroup));
            m_projectStationGroupsNode.CheckedState = CheckState.Checked;
            m_projectCrossSectionsNode = new UltraTreeNode("CROSSSECTION", Properties.Resources.LabelSceneTreeCrossSections);
            m_projectCrossSectionsNode.LeftImages.Add(m_imageProvider.GetImage(GeometryType.CrossSection));
            m_projectCrossSectionsNode.CheckedState = CheckState.Checked;
            m_projectPlumeNode = new UltraTreeNode("PLUME", Properties.Resources.LabelSceneTreePlumes);
            m_projectPlumeNode.LeftImages.Add(m_imageProvider.GetImage(GeometryType.Plume));
            m_projectPlumeNode.CheckedState = CheckState.Checked;

            if(m_geometryType == GeometryType.Unknown || m_geometryType == GeometryType.StaticStationGroup) {
                ultraTreeProjectObjects.Nodes.Add(m_projectStationGroupsNode);
            }

            if(m_geometryType == GeometryType.Unknown || m_geometryType == GeometryType.CrossSection) {
                ultraTreeProjectObjects.Nodes.Add(m_projectCrossSectionsNode);
            }
            if(m_geometryType == GeometryType.Unknown || m_geometryType == GeometryType.Plume) {
                ultraTreeProjectObjects.Nodes.Add(m_projectPlumeNode);
            }

            m_projectToSceneNodes.Add(m_projectStationGroupsNode, m_sceneStationGroupsNode);
            m_projectToSceneNodes.Add(m_projectCrossSectionsNode, m_sceneCrossSectionsNode);
            m_projectToSceneNodes.Add(m_projectPlumeNode, m_scenePlumeNode);
            m_sceneToProjectNodes.Add(m_sceneStationGroupsNode, m_projectStationGroupsNode);
            m_sceneToProjectNodes.Add(m_sceneCrossSectionsNode, m_projectCrossSectionsNode);
            m_sceneToProjectNodes.Add(m_scenePlumeNode, m_projectPlumeNode);

            // This runs with all scene categories empty, so every item not already in the scene
            // starts on the project side.
            RebuildTrees();
        }

        /// <summary>
        /// On a modal dialog, setting DialogResult closes the form. The Cancel handler below works
        /// the same way.
        /// </summary>
        private void dialogButtonStripManager1_OkClicked(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
        }

        private void dialogButtonStripManager1_CancelClicked(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Builds the filter from the geometry type. Types without a filter of their own, such as
        /// SiteMap, fall through to the combined filter.
        /// </summary>
        private void toolStripButtonAddFiles_Click(object sender, EventArgs e) {
            try {
                var dialog = new OpenFileDialog();
                dialog.Multiselect = true;
                if(m_geometryType == GeometryType.Image) {
                    dialog.Filter = Properties.Resources.ImageFilesFilter;
                } else if(m_geometryType == GeometryType.DxfFile) {
                    dialog.Filter = Properties.Resources.DxfFilesFilter;
                } else if(m_geometryType == GeometryType.ShapeFile) {
                    dialog.Filter = Properties.Resources.ShapeFileFilter;
                } else if(m_geometryType == GeometryType.Surface) {
                    dialog.Filter = Properties.Resources.GridFilterAll;
                } else {
                    dialog.Filter = string.Join("|", new[] {
                        Properties.Resources.AllFilesFilter,
                        Properties.Resources.DxfFilesFilter,
                        Properties.Resources.GridFilterAll,
                        Properties.Resources.ImageFilesFilter,
                        Properties.Resources.ShapeFileFilter
                    });
                }

                // Each chosen file is checked against the patterns in the active filter string.
                // Files that fail are not added and are listed together in a single message.
                if(dialog.ShowDialog() == DialogResult.OK) {
                    var notSelected = new List<string>();
                    foreach(var fileName in dialog.FileNames) {
                        if(ValidFileExtension(dialog.Filter, fileName)) {
                            listBoxFiles.Items.Add(fileName);
                        } else {
                            notSelected.Add(fileName);
                        }
                    }
                    if(notSelected.Count > 0) {
                        Messaging.ShowInformationMessage(string.Format(Properties.Resources.NotSupportedExtensionSelected, string.Join(Environment.NewLine, notSelected)));
                    }
                }

                // After the list gets its first entries, the first one is selected. An existing
                // selection is left unchanged.
                if(listBoxFiles.Items.Count > 0 && listBoxFiles.SelectedIndex < 0) {
                    listBoxFiles.SelectedIndex = 0;
                }
            } catch(Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Splits the filter on '|' and ';', so descriptions and patterns become separate tokens,
        /// and only tokens starting with '*' are used as patterns. For example,
        /// "Images|*.png;*.jpg" gives "*.png" and "*.jpg"; these become ".png" and ".jpg" after the
        /// asterisks are removed, and "a.PNG" matches because the comparison ignores case.
        /// </summary>
        bool ValidFileExtension(string filter, string fileName) {
            var extensions = filter.Split(new[] { '|', ';' }, StringSplitOptions.RemoveEmptyEntries);
            var ext = System.IO.Path.GetExtension(fileName);
            foreach(var extension in extensions) {
                if(extension.StartsWith("*") && extension.Replace("*", "").Equals(ext,StringComparison.OrdinalIgnoreCase)) {
                    return true;
                }
            }
            return false;
        }

        private void toolStripButtonDeleteFiles_Click(object sender, EventArgs e) {
            try {
                // Goes from the highest selected index down, so each removal does not shift the
                // indices still to be removed. For example, with items 1 and 3 selected, 3 is
                // removed first and then 1.
                for(var i = listBoxFiles.SelectedIndices.Count - 1; i >= 0; i--) {
                    listBoxFiles.Items.RemoveAt(listBoxFiles.SelectedIndices[i]);
                }

            } catch(Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void toolStripButtonAddProjectObject_Click(object sender, EventArgs e) {
            try {
                // Copies the selection into an array first, so the loop does not depend on
                // SelectedNodes while nodes are being moved out of the tree.
                var nodes = new UltraTreeNode[ultraTreeProjectObjects.SelectedNodes.Count];
                for(var i = 0; i < nodes.Length; i++) {
                    nodes[i] = ultraTreeProjectObjects.SelectedNodes[i];
                }
                foreach(var node in nodes) {
                    AddNodeToSceneTree(node);
                }
                // Skips the rebuild when nothing was selected.
                if(nodes.Length != 0) {
                    RebuildTrees();
                }
            } catch(Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Only level-1 nodes, the items under a category, are moved; a selected category node is
        /// ignored. The moved node is thrown away by the next RebuildTrees, which only reads its
        /// Tag to decide which side the item belongs on.
        /// </summary>
        void AddNodeToSceneTree(UltraTreeNode node) {
            if(node.Level == 1) {
                var sceneNode = m_projectToSceneNodes[node.Parent];
                node.Remove();
                sceneNode.Nodes.Add(node);
                sceneNode.ExpandAll();
            }
        }

        private void toolStripButtonRemoveSceneObject_Click(object sender, EventArgs e) {
            try {
                var nodes = new UltraTreeNode[ultraTreeSceneObjects.SelectedNodes.Count];
                for(var i = 0; i < nodes.Length; i++) {
                    nodes[i] = ultraTreeSceneObjects.SelectedNodes[i];
                }
                foreach(var node in nodes) {
                    RemoveNodeFromSceneTree(node);
                }
                if(nodes.Length != 0) {
                    RebuildTrees();
                }
            } catch(Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Mirror of AddNodeToSceneTree. The item goes back under the matching project category,
        /// and RebuildTrees then recreates it there.
        /// </summary>
        void RemoveNodeFromSceneTree(UltraTreeNode node) {
            if(node.Level == 1) {
                var projectNode = m_sceneToProjectNodes[node.Parent];
                node.Remove();
                projectNode.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Records the identities of the items now on the scene side (Id for station groups and
        /// cross sections, file path for plumes), then clears all six categories and fills them
        /// again from current project data. Each item that is not already in the scene goes to the
        /// scene side if its identity was recorded, and to the project side otherwise. This keeps
        /// the user's choices across rebuilds and picks up any changes in the project.
        /// </summary>
        void RebuildTrees() {
            var existingStationGroups = new List<int>();
            foreach(var node in m_sceneStationGroupsNode.Nodes) {
                existingStationGroups.Add(((node.Tag as IStationGroup) as IGroupedItem).Id);
            }
            var existingCrossSections = new List<int>();
            foreach(var node in m_sceneCrossSectionsNode.Nodes) {
                existingCrossSections.Add(((node.Tag as ICrossSection) as IGroupedItem).Id);
            }
            var existingPlume = new List<string>();
            foreach(var node in m_scenePlumeNode.Nodes) {
                existingPlume.Add(node.Tag.ToString());
            }

            // Clearing must come after the identities are recorded, because the recorded lists are
            // the only memory of the user's choices.
            m_sceneStationGroupsNode.Nodes.Clear();
            m_sceneCrossSectionsNode.Nodes.Clear();
            m_scenePlumeNode.Nodes.Clear();
            m_projectStationGroupsNode.Nodes.Clear();
            m_projectCrossSectionsNode.Nodes.Clear();
            m_projectPlumeNode.Nodes.Clear();

            // These queries are deferred, so each Contains call below walks the scene's collection
            // again.
            var stationGroupsInScene = m_scene.StationGroups.Select(x => (x.StationGroup as IGroupedItem).Id);
            var crossSectionsInScene = m_scene.CrossSections.Select(x => (x.CrossSectionFile as IGroupedItem).Id);
            var plumesInScene = m_scene.Plumes.Select(x => x.SourceFilePath);

            foreach(var stationGroup in BaseServices.Stations.GetAllStationGroups()) {
                if(!stationGroupsInScene.Contains(stationGroup.Id)) {
                    UltraTreeNode node;
                    if(existingStationGroups.Contains(stationGroup.Id)) {
                        // Each rebuild creates new nodes with fresh Guid keys, so keys never clash
                        // with nodes from an earlier rebuild. Nodes are matched only by Tag
                        // identity.
                        node = m_sceneStationGroupsNode.Nodes.Add(Guid.NewGuid().ToString(), stationGroup.Name);
                    } else {
                        node = m_projectStationGroupsNode.Nodes.Add(Guid.NewGuid().ToString(), stationGroup.Name);
                    }
                    node.Tag = stationGroup;
                    // The icon is picked in this order: the all-stations group first, then static
                    // groups, and any other type uses the dynamic icon.
                    if(stationGroup.IsAllStationsGroup()) {
                        node.LeftImages.Add(m_imageProvider.GetImage(GeometryType.AllStationsGroup));
                    } else if(stationGroup.Type == StationGroupType.Static) {
                        node.LeftImages.Add(m_imageProvider.GetImage(GeometryType.StaticStationGroup));
                    } else {
                        node.LeftImages.Add(m_imageProvider.GetImage(GeometryType.DynamicStationGroup));
                    }
                }
            }
            foreach(var crossSection in ModuleServices.CrossSections.GetCrossSections()) {
                if(!crossSectionsInScene.Contains(crossSection.Id)) {
                    UltraTreeNode node;
                    if(existingCrossSections.Contains(crossSection.Id)) {
                        node = m_sceneCrossSectionsNode.Nodes.Add(Guid.NewGuid().ToString(), crossSection.Name);
                    } else {
                        node = m_projectCrossSectionsNode.Nodes.Add(Guid.NewGuid().ToString(), crossSection.Name);
                    }
                    node.Tag = crossSection;
                    node.LeftImages.Add(m_imageProvider.GetImage(GeometryType.CrossSection));
                }
            }
            // Plume candidates are the *.nc files in the "Plumes" subfolder of the project folder.
            // If that folder is missing, there are no plume items. Paths are compared as exact
            // strings with the scene's source paths and the recorded list.
            var plumeFolder = System.IO.Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "Plumes");
            if(System.IO.Directory.Exists(plumeFolder)) {
                foreach(var plumeFile in System.IO.Directory.EnumerateFiles(plumeFolder, "*.nc")) {
                    if(!plumesInScene.Contains(plumeFile)) {
                        UltraTreeNode node;
                        if(existingPlume.Contains(plumeFile)) {
                            node = m_scenePlumeNode.Nodes.Add(Guid.NewGuid().ToString(), System.IO.Path.GetFileNameWithoutExtension(plumeFile));
                        } else {
                            node = m_projectPlumeNode.Nodes.Add(Guid.NewGuid().ToString(), System.IO.Path.GetFileNameWithoutExtension(plumeFile));
                        }
                        node.Tag = plumeFile;
                        node.LeftImages.Add(m_imageProvider.GetImage(GeometryType.Plume));
                    }
                }
            }

            // Expanding
            if(m_geometryType == GeometryType.StaticStationGroup) {
                m_projectStationGroupsNode.Expanded = true;
            }
            if(m_geometryType == GeometryType.CrossSection) {
                m_projectCrossSectionsNode.Expanded = true;
            }
            if(m_geometryType == GeometryType.Plume) {
                m_projectPlumeNode.Expanded = true;
            }
        }

        /// <summary>
        /// GetNodeFromPoint returns null when the click is not on a node. A double-click on a
        /// category node is ignored by AddNodeToSceneTree but still triggers a rebuild. Errors here
        /// are only logged, not shown.
        /// </summary>
        private void ultraTreeProjectObjects_MouseDoubleClick(object sender, MouseEventArgs e) {
            try {
                var node = ultraTreeProjectObjects.GetNodeFromPoint(e.X, e.Y);
                if(node == null) {
                    return;
                }
                AddNodeToSceneTree(node);
                RebuildTrees();
            } catch(Exception ex) {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Double-click counterpart for the scene tree: moves the clicked item back to the project
        /// side.
        /// </summary>
        private void ultraTreeSceneObjects_MouseDoubleClick(object sender, MouseEventArgs e) {
            try {
                var node = ultraTreeSceneObjects.GetNodeFromPoint(e.X, e.Y);
                if(node == null) {
                    return;
                }
                RemoveNodeFromSceneTree(node);
                RebuildTrees();
            } catch(Exception ex) {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// For tree-based types, the file panel is collapsed. For file types, the project-items
        /// tree is hidden and the file picker opens at once. Setting DialogResult during Load then
        /// closes the dialog: OK if at least one file was chosen, Cancel otherwise. Unknown keeps
        /// both panels open.
        /// </summary>
        private void AddSceneObjectForm_Load(object sender, EventArgs e) {
            try {
                switch(m_geometryType) {
                    case GeometryType.StaticStationGroup:
                    case GeometryType.CrossSection:
                    case GeometryType.Plume:
                        splitContainerMain.Panel2Collapsed = true;
                        break;
                    case GeometryType.SiteMap:
                    case GeometryType.DxfFile:
                    case GeometryType.Image:
                    case GeometryType.ShapeFile:
                    case GeometryType.Surface:
                        splitContainer.Panel1Collapsed = true;
                        toolStripButtonAddFiles_Click(this, new EventArgs());
                        DialogResult = listBoxFiles.Items.Count > 0 ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
                        break;
                    default:
                        break;
                }
            } catch(Exception ex) {
                Logger.LogException(ex);
            }
        }
    }
}

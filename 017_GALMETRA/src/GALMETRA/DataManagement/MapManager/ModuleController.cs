/*
 * Connects the map module to the shell. Load registers the module buttons and menu items, creates
 * the MapService singleton and adds a hidden maps root node to the project tree. When a project
 * opens, OnProjectOpened creates the folder manager and context menu, shows the root node and
 * fills it through RebuildTreeNode, which reads folders and maps from the services and places each
 * under its parent folder or the root. The tree's selection callbacks store the chosen map or
 * folder in m_currentMap and m_currentFolder, and the context-menu handlers act on those fields.
 * Maps with Version above 0, or any map in a 64-bit process, open in the map viewer; other maps go
 * through the OpenMapProject path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MapManager.Services;
using GALMETRA.DataManagement.MapManager.Views;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.MapManager.Data;
using Properties = GALMETRA.DataManagement.MapManager.Properties;
using ProjectTreeProperties = GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// One instance serves as the listener for map nodes and folder nodes in the project tree, as
    /// the project settings listener and as the host of the maps root node. The ProjectListener
    /// base supplies the OnProjectOpened and OnProjectClosed overrides below.
    /// </summary>
    public class ModuleController : ProjectListener, ISimpleModule, IProjectTreeListener<IMapFile>, IProjectTreeListener<IFolder>, IProjectSettingsListener, IProjectTreeRootNodeHost
    {
        /// <summary>
        /// Image key for maps with Version 1 or higher. It is registered with the project tree in
        /// Initialize and chosen per map in RebuildTreeNode.
        /// </summary>
        private readonly string m_mapImageKey = "MapImage";
        /// <summary>
        /// Image key for maps with Version below 1, chosen in RebuildTreeNode.
        /// </summary>
        private readonly string m_classicMapImageKey = "ClassicMapImage";
        /// <summary>
        /// Stays null until a project opens. The new, rename and delete folder handlers and both
        /// folder-item callbacks call through it.
        /// </summary>
        private IFolderManager m_folderManager;

        /// <summary>
        /// Tells EnableDisableMenus which kind of tree node the context menu was opened for: the
        /// root node, a map or a folder.
        /// </summary>
        public enum SelectedItem
        {
            Root,
            Map,
            Folder
        }

        /// <summary>
        /// These items are rebuilt in CreateMapContextMenu each time a project opens and are null
        /// before that, so EnableDisableMenus can only run once a project is open.
        /// </summary>
        private ToolStripMenuItem m_newFolderToolStripMenuItem;
        private ToolStripMenuItem m_renameFolderToolStripMenuItem;
        private ToolStripMenuItem m_deleteFolderToolStripMenuItem;
        private ToolStripMenuItem m_newToolStripMenuItem;
        private ToolStripMenuItem m_openToolStripMenuItem;
        private ToolStripMenuItem m_openInMapViewerToolStripMenuItem;
        private ToolStripMenuItem m_deleteToolStripMenuItem;
        private ToolStripMenuItem m_refreshToolStripMenuItem;
        private ToolStripMenuItem m_renameToolStripMenuItem;
        private ToolStripMenuItem m_collapseToolStripMenuItem;
        private ToolStripMenuItem m_expandToolStripMenuItem;

        /// <summary>
        /// Stays null when the map manager module is not registered, so OnProjectOpened and
        /// OnProjectClosed check it for null before use.
        /// </summary>
        private ToolStripButton m_mapManagerButton;
        private ToolStripMenuItem m_mapManagerMenuItem;

        /// <summary>
        /// One menu serves both map nodes and folder nodes. Each GetProjectTreeItemContextMenu call
        /// adjusts which items are visible and then returns this same instance.
        /// </summary>
        private ContextMenuStrip m_projectTreeMenu = new ContextMenuStrip();
        private IProjectTreeFolder<IMapFile> m_projectTreeRoot;
        /// <summary>
        /// Selecting a map clears m_currentFolder, and selecting a folder clears this field, so at
        /// most one of them is set after a selection. Activating a folder leaves this field
        /// unchanged.
        /// </summary>
        private IMapFile m_currentMap;
        private IFolder m_currentFolder;
        /// <summary>
        /// Both delegates are kept in fields so the controller holds the same instances it passes
        /// to MapService.SetupEventHandlers.
        /// </summary>
        private AddStationsDelegate m_addStationsDelegate;
        private DelStationsDelegate m_delStationsDelegate;
        private ToolStripButton m_mapViewerButton;
        private ToolStripMenuItem m_mapViewerMenuItem;

        /// <summary>
        /// The call order matters. AddServices creates MapService.Instance before InitMembers uses
        /// it, and Initialize registers this object as the tree-node host once the module buttons
        /// and menu items exist.
        /// </summary>
        public void Load()
        {
            // Calls the ApplicationSettingsBase.Upgrade method on this module's settings when the
            // shell reports that user settings need upgrading.
            if (ShellApplication.UpgradeUserSettings)
            {
                Properties.Settings.Default.Upgrade();
            }

            CreateModuleInfo();
            AddServices();
            ExtendMenu();
            AddViews();
            Initialize();
            InitMembers();
        }

        private void CreateModuleInfo()
        {
            // Create the standard Map Manager module
            ModuleIdentity module = new ModuleIdentity
            {
                Name = Properties.Resources.MapManager,
                Icon = Properties.Resources.earth_32,
                AllowOnStartup = false,
                AllowOnToolStrip = true,
                Id = "MapManager"
            };

            // The map manager tab button shows the create-or-open dialog and never opens a tab.
            module.ShowTab = () =>
            {
                CreateOrOpenMap();
            };

            // The map manager module is registered and gets a button only when the product short
            // name is not "AQC" and the process is 32-bit. In every other case m_mapManagerButton
            // stays null.
            if (!Product.CurrentProduct.ShortName.Equals("AQC") && !Environment.Is64BitProcess)
            {
                module.Register();
                m_mapManagerButton = CoreServices.Shell.AddModuleButton(module);
            }

            // Create the Map Viewer module
            module = new ModuleIdentity
            {
                Name = Properties.Resources.MapViewerTitle,
                Icon = Resources.Mapping.ModuleIcon,
                AllowOnStartup = true,
                AllowOnToolStrip = true,
                Id = "MapViewer"
            };

            // With a null argument the viewer is opened without a target folder.
            // NewMapMenuItem_Click passes the selected folder instead.
            module.ShowTab = () =>
            {
                MapService.Instance.OpenNewMapViewer(null);
            };

            // The map viewer module is registered whatever the product or process bitness.
            module.Register();
            m_mapViewerButton = CoreServices.Shell.AddModuleButton(module);
        }

        private void Initialize()
        {
            CoreServices.Project.AddProjectTreeImage(Resources.Mapping.MapFileIcon, m_mapImageKey);
            CoreServices.Project.AddProjectTreeImage(Resources.Mapping.ClassicMapFileIcon, m_classicMapImageKey);

            // The controller passes itself as the host and as the listener for map and folder
            // events. The node is hidden until OnProjectOpened shows it.
            m_projectTreeRoot = CoreServices.Project.CreateProjectTreeNode<IMapFile>(ProjectTreeProperties.Resources.MapsNode, m_mapImageKey, this as IProjectTreeRootNodeHost, this, this, null);
            m_projectTreeRoot.Hide();

            CoreServices.Project.RegisterProjectSettings(this);
            // Each online sharing launch adds a new map settings control to the sharing settings
            // host.
            CoreServices.Shell.OnlineSharingLaunching += OnlineSharingLaunchingHandler;
        }

        private void AddServices()
        {
            MapService.Instance = new MapService(CoreServices.QueryExecuter);
            // Every map collection change from the service rebuilds the whole tree. Errors are
            // logged and shown here and are not passed back to the service.
            MapService.Instance.MapCollectionUpdated += Instance_MapCollectionUpdated;
        }

        private void Instance_MapCollectionUpdated(object sender, EventArgs e)
        {
            try
            {
                RebuildTreeNode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ExtendMenu()
        {
            m_mapManagerMenuItem = new ToolStripMenuItem("&Map Manager");
            m_mapManagerMenuItem.Image = Properties.Resources.earth_16;
            m_mapManagerMenuItem.Click += MapMenuItem_Click;
            // The menu item is created in every case but is added to the shell only under the same
            // product and bitness condition as the module button. It starts disabled until a
            // project opens.
            if (!Product.CurrentProduct.ShortName.Equals("AQC") && !Environment.Is64BitProcess)
            {
                CoreServices.Shell.AddModuleMenuItem(m_mapManagerMenuItem);
            }
            m_mapManagerMenuItem.Enabled = false;

            m_mapViewerMenuItem = new ToolStripMenuItem(Properties.Resources.MapViewerTitle);
            m_mapViewerMenuItem.Image = Resources.Mapping.MapFileIcon;
            m_mapViewerMenuItem.Click += MapViewerMenuItem_Click;
            // Disabled until OnProjectOpened enables it.
            m_mapViewerMenuItem.Enabled = false;
            CoreServices.Shell.AddModuleMenuItem(m_mapViewerMenuItem);
        }

        private void AddViews()
        {
            new MapQueryExtensionProvider().Register();
        }

        private void InitMembers()
        {
            // In a 64-bit process no station-group delegates are created or registered with
            // MapService.
            if (Environment.Is64BitProcess)
            {
                return;
            }

            m_addStationsDelegate = new AddStationsDelegate(OnAddStationsToGroup);
            m_delStationsDelegate = new DelStationsDelegate(OnDelStationsFromGroup);

            MapService.Instance.SetupEventHandlers(m_addStationsDelegate, m_delStationsDelegate);
        }

        /// <summary>
        /// Called on every project open. It builds fresh items and clears the shared menu before
        /// adding them, so reopening a project does not add the items twice. The three folder items
        /// come from the folder manager with this controller's click handlers attached.
        /// </summary>
        public void CreateMapContextMenu(IFolderManager folderManager)
        {
            m_newFolderToolStripMenuItem = folderManager.GetNewFoldersPopupItem(NewFolderToolStripMenuItem_Click);
            m_renameFolderToolStripMenuItem = folderManager.GetRenameFoldersPopupItem(RenameFolderToolStripMenuItem_Click);
            m_deleteFolderToolStripMenuItem = folderManager.GetDeleteFoldersPopupItem(DeleteFolderToolStripMenuItem_Click);

            this.m_newToolStripMenuItem = new ToolStripMenuItem();
            this.m_newToolStripMenuItem.Text = Properties.Resources.ContextMenuNew;
            this.m_newToolStripMenuItem.Name = "_newToolStripMenuItem";
            this.m_newToolStripMenuItem.Click += NewMapMenuItem_Click;

            this.m_openToolStripMenuItem = new ToolStripMenuItem();
            this.m_openToolStripMenuItem.Text = Properties.Resources.ContextMenuOpen;
            this.m_openToolStripMenuItem.Name = "_openToolStripMenuItem";
            this.m_openToolStripMenuItem.Click += OpenToolStripMenuItem_Click;

            #region "Only show this at your own risk tool"
            // EnableDisableMenus shows this item only for a selected map whose Version is 0.
            this.m_openInMapViewerToolStripMenuItem = new ToolStripMenuItem { Text = "Open in Map Viewer" };
            this.m_openInMapViewerToolStripMenuItem.Click += new EventHandler((o, s) =>
            {
                OpenMapProjectInMapViewer();
            });
            #endregion "Only show this at your own risk tool"

            this.m_deleteToolStripMenuItem = new ToolStripMenuItem();
            this.m_deleteToolStripMenuItem.Text = Properties.Resources.ContextMenuDelete;
            this.m_deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.m_deleteToolStripMenuItem.Click += DeleteToolStripMenuItem_Click;

            this.m_refreshToolStripMenuItem = new ToolStripMenuItem();
            this.m_refreshToolStripMenuItem.Text = Properties.Resources.ContextMenuRefresh;
            this.m_refreshToolStripMenuItem.Name = "_refreshToolStripMenuItem";
            this.m_refreshToolStripMenuItem.Click += RefreshToolStripMenuItem_Click;

            this.m_renameToolStripMenuItem = new ToolStripMenuItem();
            this.m_renameToolStripMenuItem.Text = Properties.Resources.ContextMenuRename;
            this.m_renameToolStripMenuItem.Name = "_renameToolStripMenuItem";
            this.m_renameToolStripMenuItem.Click += RenameToolStripMenuItem_Click;

            this.m_collapseToolStripMenuItem = new ToolStripMenuItem();
            this.m_collapseToolStripMenuItem.Text = Properties.Resources.ContextMenuCollapse;
            this.m_collapseToolStripMenuItem.Name = "collapseToolStripMenuItem";
            this.m_collapseToolStripMenuItem.Click += CollapseToolStripMenuItem_Click;

            this.m_expandToolStripMenuItem = new ToolStripMenuItem();
            this.m_expandToolStripMenuItem.Text = Properties.Resources.ContextMenuExpand;
            this.m_expandToolStripMenuItem.Name = "expandToolStripMenuItem";
            this.m_expandToolStripMenuItem.Click += ExpandToolStripMenuItem_Click;

            // Clearing first removes the items left from an earlier project open.
            this.m_projectTreeMenu.Items.Clear();
            this.m_projectTreeMenu.Items.AddRange(new ToolStripItem[] {
                                                 this.m_newToolStripMenuItem,
                                                 this.m_openToolStripMenuItem,
                                                 this.m_openInMapViewerToolStripMenuItem,
                                                 this.m_renameToolStripMenuItem,
                                                 this.m_deleteToolStripMenuItem,
                                                 new ToolStripSeparator(),
                                                 this.m_newFolderToolStripMenuItem,
                                                 this.m_renameFolderToolStripMenuItem,
                                                 this.m_deleteFolderToolStripMenuItem,
                                                 new ToolStripSeparator(),
                                                 this.m_refreshToolStripMenuItem,
                                                 this.m_expandToolStripMenuItem,
                                                 this.m_collapseToolStripMenuItem});
            // In a 64-bit process the item is taken out of the menu but stays assigned, so
            // EnableDisableMenus can still set its Visible property.
            if (Environment.Is64BitProcess)
            {
                m_projectTreeMenu.Items.Remove(m_openInMapViewerToolStripMenuItem);
            }
        }

        private void ExpandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Expand and collapse act on the maps root node, not on the node the menu was
                // opened for.
                m_projectTreeRoot.Expand();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CollapseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_projectTreeRoot.Collapse();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RenameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // When m_currentMap is null, for example after a folder was selected,
                // RenameProjectTreeItem returns without doing anything.
                RenameProjectTreeItem(m_currentMap);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RefreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RebuildTreeNode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Goes through the same confirmation and open-map check as the tree's own delete
                // request. Here the error message is shown but not logged.
                DeleteProjectTreeItem(m_currentMap);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Reuses the activation path, so the map opens exactly as it does on a
                // double-click. m_currentMap is set again to the same map.
                ProjectTreeItemActivated(m_currentMap);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void NewMapMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // When the chemistry feature is licensed, or the process is 64-bit, a new map
                // viewer opens for the selected folder. Otherwise the create-or-open dialog is
                // shown.
                if (Licensing.Instance.ChemistryFeatureAvailable() || Environment.Is64BitProcess)
                {
                    MapService.Instance.OpenNewMapViewer(m_currentFolder);
                }
                else
                {
                    CreateOrOpenMap();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The folder manager calls this before it deletes a folder. It deletes every map in the
        /// folder, recurses into each subfolder, and then removes the folder record itself, so
        /// children go before parents. For example, folder A with map m1 and subfolder B holding
        /// map m2 is removed in the order m1, m2, B, A. Both loops run from the last index down, so
        /// the indices stay valid if the lists shrink during deletion. It returns true whenever no
        /// exception is thrown.
        /// </summary>
        private bool DeleteFolderItems(int folderId)
        {
            IProjectTreeFolder<IMapFile> folder = m_projectTreeRoot.GetSubFolder(folderId);
            for (int i = folder.Items.Count - 1; i >= 0; i--)
            {
                IProjectTreeItem<IMapFile> item = folder.Items[i];
                MapService.Instance.DeleteMap(item.Item);
            }
            for (int i = folder.Folders.Count - 1; i >= 0; i--)
            {
                IProjectTreeFolder<IMapFile> subFolder = folder.Folders[i];
                DeleteFolderItems(subFolder.Item.Id);
            }
            // The folder record is deleted under the map module's id, matching the id used by
            // GetFolderList in RebuildTreeNode.
            BaseServices.Folders.DeleteFolder(folder.Item, (int)ModuleId.Map);
            
            return true;
        }

        private void DeleteFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(m_currentFolder);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        private void RenameFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RenameProjectTreeItem(m_currentFolder);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        private void NewFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A null result means no folder was created, so the tree is left as it is.
                IFolder newFolder = m_folderManager.CreateFolder(m_currentFolder);
                if (newFolder == null) return;
                // The tree is rebuilt before the lookup below, so the new folder's node exists
                // when GetSubFolder searches for it.
                RebuildTreeNode();

                m_currentFolder = newFolder;
                if (m_currentFolder?.Id != null)
                {
                    // The new node is expanded and selected only if the rebuilt tree contains it.
                    IProjectTreeFolder<IMapFile> folder = m_projectTreeRoot.GetSubFolder(m_currentFolder.Id);
                    if (folder != null)
                    {
                        folder.Expand();
                        folder.Select();
                    }
                }
                else
                {
                    m_projectTreeRoot.Expand();
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        public void OnlineSharingLaunchingHandler(object sender, OnlineSharingLaunchingEventArgs e)
        {
            try
            {
                Views.OnlineSharing.MapSettingsControl settingsControl = new Views.OnlineSharing.MapSettingsControl();
                e.SettingsHost.AddSettingsControl(settingsControl);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void MapMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CreateOrOpenMap();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void MapViewerMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                MapService.Instance.OpenNewMapViewer(null);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Sets the map manager's visibility from the project's classic-module support, creates the
        /// folder manager with DeleteFolderItems as its pre-delete callback, builds the context
        /// menu, then shows and fills the tree and enables the map viewer. Any exception stops the
        /// remaining steps at the point where it is thrown.
        /// </summary>
        protected override void OnProjectOpened()
        {
            try
            {
                if (CoreServices.Data.General.ClassicModulesSupported)
                {
                    if (m_mapManagerButton != null)
                    {
                        m_mapManagerButton.Visible = true;
                        m_mapManagerButton.Enabled = true;
                    }
                    if (m_mapManagerMenuItem != null)
                    {
                        m_mapManagerMenuItem.Visible = true;
                        m_mapManagerMenuItem.Enabled = true;
                    }
                }
                else
                {
                    if (m_mapManagerButton != null)
                    {
                        m_mapManagerButton.Visible = false;
                    }
                    if (m_mapManagerMenuItem != null)
                    {
                        m_mapManagerMenuItem.Visible = false;
                    }
                }

                // The folder manager works on the map table under the map module id.
                // DeleteFolderItems is the callback it runs before it removes a folder.
                m_folderManager = CoreServices.Project.GetFolderManager(KnownTables.Map, ModuleId.Map, new DeleteItemsBeforeDeleteFolder(DeleteFolderItems));

                CreateMapContextMenu(m_folderManager);

                m_projectTreeRoot.Show();
                RebuildTreeNode();

                if (m_mapViewerButton != null)
                {
                    m_mapViewerButton.Enabled = true;
                }

                if (m_mapViewerMenuItem != null)
                {
                    m_mapViewerMenuItem.Enabled = true;
                }
            }
            catch (DirectoryNotFoundException)
            {
                Directory.CreateDirectory(MapService.Instance.MapFolder);
            }
            catch (AccessViolationException ex)
            {
                // Adds the map folder path to the access-denied message shown to the user.
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.AccessToMapFolderDenied + MapService.Instance.MapFolder);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgErrorRefreshingTreeview);
            }
        }

        /// <summary>
        /// Disables the module buttons and menu items, drops the current selection and empties and
        /// hides the root node, so the maps node is hidden while no project is open.
        /// </summary>
        protected override void OnProjectClosed()
        {
            if (m_mapManagerButton != null) { m_mapManagerButton.Enabled = false; }
            if (m_mapManagerMenuItem != null) { m_mapManagerMenuItem.Enabled = false; }

            if (m_mapViewerButton != null) { m_mapViewerButton.Enabled = false; }
            if (m_mapViewerMenuItem != null) { m_mapViewerMenuItem.Enabled = false; }

            m_currentFolder = null;
            m_currentMap = null;
            // The null-conditional calls allow a close before Initialize has created the root
            // node.
            m_projectTreeRoot?.Clear();
            m_projectTreeRoot?.Hide();
        }

        private void OnAddStationsToGroup(int idGroup)
        {
            try
            {
                throw new NotImplementedException("No way to currently handle adding stations to a group from the map... which I didn't know you could do.");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void OnDelStationsFromGroup(int idGroup)
        {
            try
            {
                throw new NotImplementedException("No way to currently handle adding stations to a group from the map... which I didn't know you could do.");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region Public Members

        /// <summary>
        /// Rebuilds the whole maps subtree and keeps the user's expanded folders. It records the
        /// expanded folder ids, clears the node, adds folders and then maps, and restores the
        /// expansion state at the end. The finally block resets the cursor and the status text even
        /// when loading fails.
        /// </summary>
        public void RebuildTreeNode()
        {
            Cursor saveCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                CoreServices.Shell.SetStatusText(Properties.Resources.LoadingMapsMessage);
                List<int> expandedFolderIds = m_projectTreeRoot.GetExpandedFolderIds();
                m_projectTreeRoot.Clear();

                IList<IFolder> folders = BaseServices.Folders.GetFolderList((int)ModuleId.Map);
                // Folders are placed in the order GetFolderList returns them. A folder whose
                // parent node is not in the tree yet is added at the root. For example, a child
                // listed before its parent ends up under the root node.
                foreach (IFolder folder in folders)
                {
                    if (folder.ParentFolderId.HasValue)
                    {
                        IProjectTreeFolder<IMapFile> parentFolder = m_projectTreeRoot.GetSubFolder(folder.ParentFolderId.Value);
                        if (parentFolder != null) parentFolder.AddFolder(folder.Name, folder);
                        else m_projectTreeRoot.AddFolder(folder.Name, folder);
                    }
                    else
                    {
                        m_projectTreeRoot.AddFolder(folder.Name, folder);
                    }
                }

                // Maps are added after all folders, so every folder node already exists when a
                // map's FolderId is looked up.
                IList<IMapFile> maps = MapService.Instance.GetMaps();
                Logger.LogMessage($"Retrieved {maps.Count} maps from the database.", LoggingLevel.Debug);
                foreach (IMapFile map in maps)
                {
                    string key = m_mapImageKey;
                    // A map with Version 0 gets the classic image key. A map with Version 1 or
                    // higher keeps the standard key.
                    if (map.Version < 1)
                    {
                        key = m_classicMapImageKey;
                    }

                    if (map.FolderId.HasValue)
                    {
                        IProjectTreeFolder<IMapFile> folder = m_projectTreeRoot.GetSubFolder(map.FolderId.Value);
                        // A map whose folder node is not found is added at the root, so it stays
                        // visible.
                        if (folder != null) folder.AddItem(map.Name, map, key);
                        else m_projectTreeRoot.AddItem(map.Name, map, key);
                    }
                    else
                    {
                        m_projectTreeRoot.AddItem(map.Name, map, key);
                    }
                }

                // Folder ids that no longer exist after the rebuild cannot match a node.
                m_projectTreeRoot.RestoreExpandedState(expandedFolderIds);
            }
            finally
            {
                Cursor.Current = saveCursor;
                CoreServices.Shell.ResetStatusText();
            }
        }

        // Added 7-24-2014 to handle map primarily from map viewer map manager 
        private string GetFileNameWithPath(string name)
        {
            // Returns the file path of the first map whose name matches, ignoring case under the
            // current culture. It returns an empty string when no map matches.
            // RenameProjectTreeItem uses it to find a classic map's file.
            IList<IMapFile> maps = MapService.Instance.GetMaps();
            foreach (IMapFile map in maps)
            {
                if (map.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return map.FilePath;
                }
            }
            return "";
        }

        /// <summary>
        /// Collects the current map names for the dialog, then either opens the chosen map's
        /// project file or creates a new map project. Names are checked by ValidateMapName while
        /// the dialog is open. The dialog is disposed in the finally block on every path.
        /// </summary>
        private void CreateOrOpenMap()
        {
            IList<IMapFile> maps = MapService.Instance.GetMaps();
            string[] mapNameSource = new string[maps.Count];
            for (int i = 0; i < maps.Count; i++)
            {
                mapNameSource[i] = maps[i].Name;
            }

            CreateOrOpenInputBox cooib = new CreateOrOpenInputBox(mapNameSource);
            cooib.ValidationDelegate = ValidateMapName;

            try
            {
                cooib.FormTitle = Properties.Resources.CreateOrOpenFormTitle;
                cooib.HelpTopicName = "map_manager.htm";
                cooib.RadioButtonCreateText = Properties.Resources.CreateOrOpenFormCreateText;
                cooib.RadioButtonOpenText = Properties.Resources.CreateOrOpenFormOpenText;
                if (cooib.ShowDialog() == DialogResult.OK)
                {
                    string fileName;
                    if (cooib.UserChooseOpen)
                    {
                        // An empty FilePath is reported to the user instead of being opened.
                        fileName = MapService.Instance.GetMapFileByName(cooib.OpenValue).FilePath;
                        if (string.IsNullOrEmpty(fileName))
                        {
                            Messaging.ShowErrorMessage("Map file name is empty.");
                        }
                        else
                        {
                            OpenMapProject(fileName);
                        }
                    }
                    else if (m_new_value_ok)
                    {
                        // This branch runs only when the most recent ValidateMapName call accepted
                        // its value. The trimmed name becomes the file name in the map folder, so
                        // "  River " gives "River.vmp". The map is added with a null folder and
                        // the tree is rebuilt so it appears.
                        string name = cooib.CreateValue.Trim();
                        fileName = Path.Combine(MapService.Instance.MapFolder, name + ".vmp");
                        MapService.Instance.NewMapProjectWithName(fileName);
                        MapService.Instance.AddMap(name, null);
                        RebuildTreeNode();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                cooib.Dispose();
            }
        }
        /// <summary>
        /// Holds the result of the latest ValidateMapName call. It starts as true, so the create
        /// branch runs if validation was never called.
        /// </summary>
        private bool m_new_value_ok = true;
        /// <summary>
        /// Trims the value and rejects it when it is empty or when it matches an existing map name,
        /// ignoring case. If both checks fail, the in-use message replaces the empty-name message.
        /// For example, " Lake " when a map named "lake" exists returns false with MapNameInUse.
        /// The result is also stored in m_new_value_ok for CreateOrOpenMap.
        /// </summary>
        private bool ValidateMapName(string value, out string errorMessage)
        {
            bool ok = true;
            string name = value.Trim();
            errorMessage = "";
            if (name.Length <= 0)
            {
                errorMessage = Properties.Resources.MapNameCannotBeEmpty;
                ok = false;
            }

            if (MapExists(name))
            {
                errorMessage = Properties.Resources.MapNameInUse;
                ok = false;
            }

            m_new_value_ok = ok;
            return (ok);
        }

        /// <summary>
        /// Fetches the map list again on every call and compares names without regard to case under
        /// the invariant culture.
        /// </summary>
        private bool MapExists(string name)
        {
            IList<IMapFile> maps = MapService.Instance.GetMaps();
            foreach (IMapFile map in maps)
            {
                if (map.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private void OpenMapProjectInMapViewer()
        {
            // Opens the selected map through MapService.OpenMap, the same call used for maps with
            // Version above 0.
            MapService.Instance.OpenMap(m_currentMap);
        }

        /// <summary>
        /// If the map manager is already running it is brought to the foreground before the project
        /// is opened.
        /// </summary>
        private void OpenMapProject(string file)
        {
            if (MapService.Instance.IsMapMngRunning())
            {
                MapService.Instance.BringMapMngToForeground();
            }

            MapService.Instance.OpenMapProject(file);
        }

        /// <summary>
        /// Returns an empty string in a 64-bit process or when the map manager is not running.
        /// DeleteProjectTreeItem reads an empty string as no map being open.
        /// </summary>
        private string GetCurrentMapProject()
        {
            string mapProjFile = "";
            if (!Environment.Is64BitProcess)
            {
                if (MapService.Instance.IsMapMngRunning())
                {
                    mapProjFile = MapService.Instance.GetCurrentMapProject();
                }
            }

            return mapProjFile;
        }

        /// <summary>
        /// Clears m_currentMap when it refers to the deleted map, so later menu commands do not act
        /// on it. A failure is rethrown with the map's name and the original exception as the inner
        /// exception.
        /// </summary>
        private void DeleteMap(IMapFile map)
        {
            try
            {
                MapService.Instance.DeleteMap(map);

                if (m_currentMap == map)
                {
                    m_currentMap = null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Error in delete file '{map.Name}'", ex);
            }
        }

        /// <summary>
        /// Sets the visibility of the shared menu's items for the kind of node clicked. New map,
        /// new folder and refresh are always shown. Open, rename and delete show only for a map,
        /// and rename and delete folder only for a folder. Expand and collapse are not changed
        /// here. For example, a folder node hides every map command apart from new.
        /// </summary>
        void EnableDisableMenus(SelectedItem item)
        {
            m_newToolStripMenuItem.Visible = true;
            m_openToolStripMenuItem.Visible = item == SelectedItem.Map;
            // Also needs m_currentMap to be set with Version equal to 0.
            m_openInMapViewerToolStripMenuItem.Visible = item == SelectedItem.Map && m_currentMap != null && m_currentMap.Version == 0;
            m_deleteToolStripMenuItem.Visible = item == SelectedItem.Map;
            m_renameToolStripMenuItem.Visible = item == SelectedItem.Map;

            m_newFolderToolStripMenuItem.Visible = true;
            m_renameFolderToolStripMenuItem.Visible = item == SelectedItem.Folder;
            m_deleteFolderToolStripMenuItem.Visible = item == SelectedItem.Folder;

            m_refreshToolStripMenuItem.Visible = true;
        }

        #endregion

        #region IProjectSettingsListener Members

        public void GetProjectSettings(ISettingsHost settingsHost)
        {
            try
            {
                // The settings control is added only when the project uses a local coordinate
                // system or a coordinate system whose Id is at least 1. Otherwise the method
                // returns without adding anything.
                if (!CoreServices.Projection.IsLocalCoordinateSystem && CoreServices.Projection.ProjectCoordinateSystem.Id < 1)
                {
                    return;
                }

                settingsHost.AddSettingsControl(new Views.Settings.MapSettingsControl());
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region IProjectTreeListener<IFolder> Members

        public void ProjectTreeItemActivated(IFolder item)
        {
            // Activating a folder records it but leaves m_currentMap as it was.
            m_currentFolder = item;
        }

        public void ProjectTreeItemSelected(IFolder item)
        {
            m_currentFolder = item;
            m_currentMap = null;
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            // A null item stands for the maps root node.
            if (item == null) EnableDisableMenus(SelectedItem.Root);
            else EnableDisableMenus(SelectedItem.Folder);
            return m_projectTreeMenu;
        }

        /// <summary>
        /// The folder is moved in the folder service first, then the object's ParentFolderId is
        /// updated to match. A null target folder leaves ParentFolderId null, which places the
        /// folder under the root.
        /// </summary>
        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            BaseServices.Folders.MoveFolderToFolder(item, folder);
            item.ParentFolderId = folder?.Id;
        }
        #endregion

        #region IProjectTreeListener<IMapFile> Members

        /// <summary>
        /// Records the map and then opens it. A map with Version above 0, or any map in a 64-bit
        /// process, opens through MapService.OpenMap. A map with Version 0 or lower opens its
        /// FilePath through OpenMapProject.
        /// </summary>
        public void ProjectTreeItemActivated(IMapFile item)
        {
            m_currentMap = item;

            if (item.Version > 0 ||
                Environment.Is64BitProcess)
            {
                MapService.Instance.OpenMap(item);
            }
            else
            {
                OpenMapProject(item.FilePath);
            }
        }

        public void ProjectTreeItemSelected(IMapFile item)
        {
            m_currentMap = item;
            m_currentFolder = null;
        }

        /// <summary>
        /// Returns without action for a null map or an empty file path. It also refuses to delete
        /// the map whose file the running map manager has open, comparing paths without regard to
        /// case. Otherwise it asks for confirmation, deletes the map and rebuilds the tree.
        /// </summary>
        public void DeleteProjectTreeItem(IMapFile item)
        {
            if (item == null)
            {
                return;
            }

            string fileName = item.FilePath;
            if (fileName == string.Empty)
            {
                return;
            }

            // The warning message uses the file name without directory or extension, so
            // "Maps\River.vmp" shows as "River".
            string name = Path.GetFileNameWithoutExtension(fileName);

            string currentMapProj = this.GetCurrentMapProject();
            if (currentMapProj != string.Empty && currentMapProj.Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
            {
                Messaging.ShowWarningMessage(String.Format(Properties.Resources.MapIsOpened, name));
                return;
            }

            // Any answer other than Yes cancels the delete.
            var dr = Messaging.ShowYesNoMessage(string.Format(Properties.Resources.DeleteConfirmation, item.Name), false);
            if (dr != DialogResult.Yes)
            {
                return;
            }

            this.DeleteMap(item);

            RebuildTreeNode();
        }

        /// <summary>
        /// Shows an input box that rejects empty names and the names of other maps, with a limit of
        /// 50 characters. Maps with Version above 0 are renamed through MapService. For a classic
        /// map, the file is renamed and the Name attribute inside it is updated, then the tree is
        /// rebuilt.
        /// </summary>
        public void RenameProjectTreeItem(IMapFile item)
        {
            if (item == null)
            {
                return;
            }

            using (InputBox inputBox = new InputBox(CoreServices.Help))
            {
                List<string> names = new List<string>();
                var mapNames = MapService.Instance.GetMaps();
                foreach (var mapName in mapNames)
                {
                    // The comparison is case-sensitive, so only the map's own exact name is left
                    // out of the restricted list. Renaming "River" to "river" passes this list and
                    // is then dropped by the case-insensitive check below.
                    if (!mapName.Name.Equals(item.Name))
                        names.Add(mapName.Name);
                }

                inputBox.ValueRequiredErrorMessage = Properties.Resources.MapNameCannotBeEmpty;
                inputBox.RestrictedValuesErrorMessage = Properties.Resources.MapNameInUse;
                inputBox.RestrictedValues = names;
                inputBox.Text = Properties.Resources.inputBoxTitleForRename;
                inputBox.DescriptionText = Properties.Resources.inputBoxDescriptionText;
                inputBox.Value = item.Name;
                inputBox.TextMaxLength = 50;
                inputBox.HelpTopicName = "scene_viewer.htm";

                if (inputBox.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // A new name that differs only in letter case counts as unchanged and is ignored.
                if (inputBox.Value.Equals(item.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }

                if (item.Version > 0)
                {   
                    // The early return skips the RebuildTreeNode call used by the classic branch.
                    MapService.Instance.RenameMap(item, inputBox.Value);
                    return;
                }
                else
                {
                    //rename 6-7-2014 to support map classic rename
                    string newFile = UtilFile.RenameFile(GetFileNameWithPath(item.Name), inputBox.Value);
                    // An empty string from RenameFile means the file was not renamed. The XML file
                    // is then left untouched.
                    if (newFile.Equals(""))
                    {
                        Messaging.ShowInformationMessage("Map File could not be renamed");
                        return;
                    }
                    // Writes the new name into the Name attribute of the "root" element in the
                    // renamed file, so the file's content matches its new name.
                    UtilXML.RenameAttribute(newFile, "root", "Name", inputBox.Value);                    
                }
                RebuildTreeNode();
                m_projectTreeRoot.Expand();
            }
        }
        #endregion

        #region IProjectTreeListener<IMapFolder> Members

        /// <summary>
        /// Returns without action when the folder or its tree node is missing. The folder manager
        /// gets the number of direct children (maps plus subfolders) and runs DeleteFolderItems
        /// before it removes the folder. Only a true result clears the current folder and rebuilds
        /// the tree.
        /// </summary>
        public void DeleteProjectTreeItem(IFolder item)
        {
            if (item == null) { return; }

            IProjectTreeFolder<IMapFile> folder = m_projectTreeRoot.GetSubFolder(item.Id);
            if (folder == null) { return; }
            if (m_folderManager.DeleteFolder(item, folder.Items.Count + folder.Folders.Count))
            {
                if (m_currentFolder == item) { m_currentFolder = null; }
                RebuildTreeNode();
                folder.Expand();
            }
        }

        public void RenameProjectTreeItem(IFolder item)
        {
            if (item == null) { return; }
            // The tree is rebuilt only when the folder manager reports that the rename happened.
            if (m_folderManager.RenameFolder(item)) RebuildTreeNode();
        }

        /// <summary>
        /// Map nodes always get the map set of items, including Open in Map Viewer when the map's
        /// Version is 0.
        /// </summary>
        public ContextMenuStrip GetProjectTreeItemContextMenu(IMapFile item)
        {
            EnableDisableMenus(SelectedItem.Map);
            return m_projectTreeMenu;
        }

        public void MoveItemToFolder(IMapFile item, IFolder folder)
        {
            // Moves the map's record into the folder through the folder service, using the map
            // table and the map's Id. The tree changes when it is next rebuilt.
            BaseServices.Folders.MoveItemIntoFolder(KnownTables.Map, item.Id, folder);
        }

        #endregion
    }
}

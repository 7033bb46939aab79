/*
 * Connects the 3D scene viewer to the shell and the project tree: it registers a module button and
 * menu item, owns one tree root node that holds scene folders and scene files, and builds the
 * shared context menu for that node. Load must run once first, calling CreateModuleInfo,
 * ExtendMenu and Initialize in that order. When a project opens, OnProjectOpening updates and
 * migrates scene data, fetches the folder manager, builds the context menu, shows the root and
 * fills it. The tree's selection callbacks record m_currentFolder or m_current3DScene, and the
 * menu handlers act on whichever is set. RebuildTreeNode redraws the whole tree and runs after
 * each change and on every SceneCollectionModified event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.SceneViewerModule.Properties;
using GALMETRA.DataManagement.SceneViewerModule.Services;
using GALMETRA.DataManagement.SceneViewerModule.Views;
using GALMETRA.V3D.Backbone.Utility;


namespace GALMETRA.DataManagement.SceneViewerModule
{
    /// <summary>
    /// Serves as the listener for both node kinds under one root: the tree calls the IFolder or the
    /// I3DSceneFile overloads of the listener methods, depending on the node the user works with.
    /// </summary>
    public class ModuleController : ProjectListener,
        ISimpleModule,
        IProjectTreeListener<IFolder>,
        IProjectTreeListener<I3DSceneFile>,
        IProjectTreeRootNodeHost
    {
        /// <summary>
        /// Image key registered in Initialize; the scene root node and every scene item use the
        /// other key below.
        /// </summary>
        private readonly string m_3DViewImageKey = "3DViewImage";
        /// <summary>
        /// Used for the root node in Initialize and for each scene item added by RebuildTreeNode.
        /// </summary>
        private readonly string m_3DSceneImageKey = "3DSceneImage";

        /// <summary>
        /// Stays null until OnProjectOpening fetches it, so the folder handlers that dereference it
        /// need a project to be open.
        /// </summary>
        private IFolderManager m_sceneFolderManager = null;
        /// <summary>
        /// Set by Create3DSceneContextMenu from the folder manager; the three folder items are
        /// replaced on every project opening.
        /// </summary>
        private ToolStripMenuItem m_newFolderToolStripMenuItem;
        private ToolStripMenuItem m_renameFolderToolStripMenuItem;
        private ToolStripMenuItem m_deleteFolderToolStripMenuItem;
        /// <summary>
        /// Kept so the module button can be enabled or disabled as projects open and close.
        /// </summary>
        private ToolStripButton m_3DSceneToolStripButton;
        private ToolStripMenuItem m_3DSceneMenuItem;
        private ToolStripMenuItem m_new3DSceneToolStripMenuItem;
        /// <summary>
        /// The scene and tree items below are created anew on each project opening;
        /// EnableDisable3DSceneContextMenu dereferences them, so the menu cannot be requested
        /// before a project has opened.
        /// </summary>
        private ToolStripMenuItem m_openSceneToolStripMenuItem;
        private ToolStripMenuItem m_deleteSceneToolStripMenuItem;
        private ToolStripMenuItem m_refreshSceneToolStripMenuItem;
        private ToolStripMenuItem m_renameSceneToolStripMenuItem;
        private ToolStripMenuItem m_collapseSceneToolStripMenuItem;
        private ToolStripMenuItem m_expandSceneToolStripMenuItem;
        private ToolStripMenuItem m_openSceneFolderInExplorerToolStripMenuItem;

        /// <summary>
        /// Created once in Initialize and kept for the module's lifetime; it is hidden and cleared
        /// while no project is open.
        /// </summary>
        private IProjectTreeFolder<I3DSceneFile> m_sceneTreeRoot;
        /// <summary>
        /// Folder selected in the tree; null while a scene is selected. Selecting a scene clears
        /// it, and selecting a folder clears m_current3DScene.
        /// </summary>
        private IFolder m_currentFolder;
        /// <summary>
        /// Held in a field so its visibility can follow the open-in-explorer item, which the
        /// unnamed separators in the menu cannot.
        /// </summary>
        private ToolStripSeparator m_openInExplorerSeparator = new ToolStripSeparator();
        /// <summary>
        /// One menu instance is returned for the root, folders and scenes; only item visibility
        /// differs between them.
        /// </summary>
        private ContextMenuStrip m_3dSceneContextMenu = new ContextMenuStrip();

        [System.Runtime.InteropServices.DllImport(@"Explorer3D\Explorer3DWrapper.dll", EntryPoint = "launch")]
        public extern static void launch(string classic_conn_str, int project_id, string project_folder, string selected_name);

        /// <summary>
        /// Target of the open, rename and delete scene commands; null when a folder or nothing is
        /// selected.
        /// </summary>
        private I3DSceneFile m_current3DScene;
        /// <summary>
        /// Entry point called by the shell. Settings are upgraded before anything reads them, and
        /// the menu item must exist before any project event touches it.
        /// </summary>
        public void Load()
        {
            // Carries settings over from an earlier install when the shell asks for an upgrade.
            if (ShellApplication.UpgradeUserSettings)
            {
                Properties.Settings.Default.Upgrade();
            }

            CreateModuleInfo();
            ExtendMenu();
            Initialize();
        }

        private void CreateModuleInfo()
        {
            // ShowTab runs the same handler as the menu item, passing a null event argument.
            var moduleIdentity = new ModuleIdentity()
            {
                Name = Properties.Resources.SceneViewerModuleName,
                Icon = Resources.explorer3D_32,
                AllowOnStartup = false,
                AllowOnToolStrip = true,
                Id = "SceneViewer",
                ShowTab = () => { Launch3DSceneClickHandler(this, null); }
            };
            moduleIdentity.Register();

            // The returned button is stored so the project open and close handlers can toggle it.
            m_3DSceneToolStripButton = CoreServices.Shell.AddModuleButton(moduleIdentity);
        }

        /// <summary>
        /// Re-entrance guard for Launch3DSceneClickHandler.
        /// </summary>
        private bool isOpeningScene = false;
        private void Initialize()
        {
            CoreServices.Project.AddProjectTreeImage(Resources.explorer3D_16, m_3DSceneImageKey);
            CoreServices.Project.AddProjectTreeImage(Resources.explorer3D_C_16, m_3DViewImageKey);
            // Lets other tree nodes get the Add to scene submenu built by CreateToolStripMenuItem.
            CoreServices.Project.ProjectTreeContextMenuOpening += OnProjectTreeNodeRightClickMenuItems;
            CoreServices.Shell.ProgramSettingsLaunching += ProgramSettingsLaunchingHandler;

            // Any change to the scene collection redraws the tree. Errors are shown here instead
            // of being passed back into SceneManager's event raise.
            SceneManager.Instance.SceneCollectionModified += (s, e) =>
            {
                try
                {
                    RebuildTreeNode();
                }
                catch(Exception ex)
                {
                    Messaging.LogAndShowErrorMessage(ex);
                }
            };

            // This controller is passed as the folder listener, the scene listener and the root
            // node host.
            m_sceneTreeRoot = CoreServices.Project.CreateProjectTreeNode<I3DSceneFile>(Properties.Resources.ProjectTreeSceneNode, m_3DSceneImageKey, this, this, this);
            // Hidden until OnProjectOpening shows it.
            m_sceneTreeRoot.Hide();

            // Sets a static reader, so all JSON reading through JsonReader goes to Json.NET from
            // this point on.
            JsonReader.Reader = new NewtonSoftJsonReader();
        }
        /// <summary>
        /// Adapts Json.NET's untyped DeserializeObject to the IJsonReader interface.
        /// </summary>
        private class NewtonSoftJsonReader : IJsonReader
        {
            public object DeserializeObject(string jsonString, Type targetType)
            {
                // Returns an object of targetType that callers must cast.
                return Newtonsoft.Json.JsonConvert.DeserializeObject(jsonString, targetType);
            }
        }

        private void ExtendMenu()
        {
            m_3DSceneMenuItem = new ToolStripMenuItem(Properties.Resources.SceneViewerModuleName);
            m_3DSceneMenuItem.Image = Resources.explorer3D_16;
            m_3DSceneMenuItem.Click += Launch3DSceneClickHandler;

            CoreServices.Shell.AddModuleMenuItem(m_3DSceneMenuItem);
            // Added disabled; OnProjectOpening enables it and OnProjectClosed disables it again.
            m_3DSceneMenuItem.Enabled = false;
        }

        /// <summary>
        /// Runs on each project opening with that project's folder manager. The folder items come
        /// from the manager, with this class's handlers bound to them; the scene and tree items are
        /// built here.
        /// </summary>
        public void Create3DSceneContextMenu(IFolderManager folderManager)
        {
            m_newFolderToolStripMenuItem = folderManager.GetNewFoldersPopupItem(NewFolderToolStripMenuItem_Click);
            m_renameFolderToolStripMenuItem = folderManager.GetRenameFoldersPopupItem(RenameFolderToolStripMenuItem_Click);
            m_deleteFolderToolStripMenuItem = folderManager.GetDeleteFoldersPopupItem(DeleteFolderToolStripMenuItem_Click);

            m_new3DSceneToolStripMenuItem = new ToolStripMenuItem();
            m_new3DSceneToolStripMenuItem.Text = Properties.Resources.ContextMenuNewScene;
            m_new3DSceneToolStripMenuItem.Name = "m_new3DSceneToolStripMenuItem";
            m_new3DSceneToolStripMenuItem.Click += Launch3DSceneClickHandler;

            m_openSceneToolStripMenuItem = new ToolStripMenuItem();
            m_openSceneToolStripMenuItem.Text = Properties.Resources.ContextMenuOpen;
            m_openSceneToolStripMenuItem.Name = "m_openSceneToolStripMenuItem";
            m_openSceneToolStripMenuItem.Click += OpenSceneToolStripMenuItem_Click;

            m_deleteSceneToolStripMenuItem = new ToolStripMenuItem();
            m_deleteSceneToolStripMenuItem.Text = Properties.Resources.ContextMenuDelete;
            m_deleteSceneToolStripMenuItem.Name = "deleteToolStripMenuItem";
            m_deleteSceneToolStripMenuItem.Click += DeleteSceneToolStripMenuItem_Click;

            m_renameSceneToolStripMenuItem = new ToolStripMenuItem();
            m_renameSceneToolStripMenuItem.Text = Properties.Resources.ContextMenuRename;
            m_renameSceneToolStripMenuItem.Name = "m_renameSceneToolStripMenuItem";
            m_renameSceneToolStripMenuItem.Click += RenameSceneToolStripMenuItem_Click;

            m_refreshSceneToolStripMenuItem = new ToolStripMenuItem();
            m_refreshSceneToolStripMenuItem.Text = Properties.Resources.ContextMenuRefresh;
            m_refreshSceneToolStripMenuItem.Name = "m_refreshSceneToolStripMenuItem";
            m_refreshSceneToolStripMenuItem.Click += RefreshSceneToolStripMenuItem_Click;

            m_collapseSceneToolStripMenuItem = new ToolStripMenuItem();
            m_collapseSceneToolStripMenuItem.Text = Properties.Resources.ContextMenuCollapse;
            m_collapseSceneToolStripMenuItem.Name = "m_collapseSceneToolStripMenuItem";
            m_collapseSceneToolStripMenuItem.Click += CollapseSceneToolStripMenuItem_Click;

            m_expandSceneToolStripMenuItem = new ToolStripMenuItem();
            m_expandSceneToolStripMenuItem.Text = Properties.Resources.ContextMenuExpand;
            m_expandSceneToolStripMenuItem.Name = "m_expandSceneToolStripMenuItem";
            m_expandSceneToolStripMenuItem.Click += ExpandSceneToolStripMenuItem_Click;

            m_openSceneFolderInExplorerToolStripMenuItem = new ToolStripMenuItem();
            m_openSceneFolderInExplorerToolStripMenuItem.Text = Properties.Resources.OpenFolderInExplorer;
            m_openSceneFolderInExplorerToolStripMenuItem.Name = "m_openSceneFolderInExplorerToolStripMenuItem";
            m_openSceneFolderInExplorerToolStripMenuItem.Click += OpenSceneFolderInExplorerToolStripMenuItem_Click;

            // Clearing first stops repeated project openings from stacking duplicate items into
            // the reused menu.
            m_3dSceneContextMenu.Items.Clear();
            // Grouped as scene commands, folder commands, open in explorer, then tree view
            // commands. New scene, new folder, refresh, expand and collapse are never hidden by
            // EnableDisable3DSceneContextMenu.
            m_3dSceneContextMenu.Items.AddRange(new ToolStripItem[] {
                    m_new3DSceneToolStripMenuItem,
                    m_openSceneToolStripMenuItem,
                    m_renameSceneToolStripMenuItem,
                    m_deleteSceneToolStripMenuItem,
                    new ToolStripSeparator(),
                    m_newFolderToolStripMenuItem,
                    m_renameFolderToolStripMenuItem,
                    m_deleteFolderToolStripMenuItem,
                    m_openInExplorerSeparator,
                    m_openSceneFolderInExplorerToolStripMenuItem,
                    new ToolStripSeparator(),
                    m_refreshSceneToolStripMenuItem,
                    m_expandSceneToolStripMenuItem,
                    m_collapseSceneToolStripMenuItem
                });
        }

        /// <summary>
        /// Opens the scene folder through the shell, since Process.Start on a directory path opens
        /// it in Windows Explorer.
        /// </summary>
        private void OpenSceneFolderInExplorerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string folderPath = SceneManager.Instance._3DSceneFolderPath;
                // Needs a non-blank path that exists; otherwise the user sees a message that
                // includes the path, which may be blank.
                if (string.IsNullOrWhiteSpace(folderPath) == false && Directory.Exists(folderPath))
                {
                    Process.Start(folderPath);
                }
                else
                {
                    Messaging.ShowInformationMessage(String.Format(Resources.UnableToOpenFolder, folderPath));
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged; the user gets no error dialog.
                Logger.LogException(ex);
            }
        }

        private void ExpandSceneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_sceneTreeRoot.Expand();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CollapseSceneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_sceneTreeRoot.Collapse();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Redraws the tree from the database and SceneManager, the same as a collection change
        /// does.
        /// </summary>
        private void RefreshSceneToolStripMenuItem_Click(object sender, EventArgs e)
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

        /// <summary>
        /// A null m_current3DScene makes RenameProjectTreeItem return without a message.
        /// </summary>
        private void RenameSceneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RenameProjectTreeItem(m_current3DScene);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// With no scene selected, Delete3DScene shows the no-item-selected message.
        /// </summary>
        private void DeleteSceneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(m_current3DScene);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void OpenSceneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The wait cursor is reset in the finally block, even when OpenScene throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (m_current3DScene != null)
                {
                    SceneManager.Instance.OpenScene(m_current3DScene);
                }
                else
                {
                    Messaging.ShowInformationMessage(Resources.msgNoItemSelected);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Works like the scene folder handler but uses the 3D view folder path and does not check
        /// that the directory exists.
        /// </summary>
        private void OpenFolderInExplorerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string folderPath = SceneManager.Instance._3DViewFolderPath;
                if (string.IsNullOrWhiteSpace(folderPath) == false)
                {
                    Process.Start(folderPath);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Kinds of tree node a context menu can be requested for.
        /// </summary>
        public enum SelectedItem
        {
            Root, Folder, _3DScene
        }
        /// <summary>
        /// Shows scene commands only for a scene and folder rename or delete only for a folder.
        /// Open in explorer and its separator show for the root and scenes but not folders. For
        /// example, with a folder selected: open, delete and rename scene are hidden, rename and
        /// delete folder are shown, and open in explorer is hidden.
        /// </summary>
        private void EnableDisable3DSceneContextMenu(SelectedItem item)
        {
            m_openSceneToolStripMenuItem.Visible = (item == SelectedItem._3DScene);
            m_deleteSceneToolStripMenuItem.Visible = (item == SelectedItem._3DScene);
            m_renameSceneToolStripMenuItem.Visible = (item == SelectedItem._3DScene);

            m_renameFolderToolStripMenuItem.Visible = (item == SelectedItem.Folder);
            m_deleteFolderToolStripMenuItem.Visible = (item == SelectedItem.Folder);

            m_openSceneFolderInExplorerToolStripMenuItem.Visible = !(item == SelectedItem.Folder);
            m_openInExplorerSeparator.Visible = !(item == SelectedItem.Folder);
        }

        /// <summary>
        /// Asks for confirmation with a stronger message when the scene is open. The scene is
        /// deleted and the tree redrawn only on Yes.
        /// </summary>
        private void Delete3DScene(I3DSceneFile item)
        {
            if (item != null)
            {
                string deleteSceneMessage = string.Format(Resources.Delete3DScene, item.Name);
                if (SceneManager.Instance.IsSceneOpen(item) == true)
                {
                    deleteSceneMessage = string.Format(Resources.DeleteOpen3DScene, item.Name);
                }
                if (Messaging.ShowYesNoMessage(deleteSceneMessage) == DialogResult.Yes)
                {
                    SceneManager.Instance.DeleteScene(item);
                    RebuildTreeNode();
                }
            }
            else
            {
                Messaging.ShowInformationMessage(Resources.msgNoItemSelected);
            }
        }

        /// <summary>
        /// Rebuilds the whole root node: the cursor is saved and restored, the nodes are cleared,
        /// then folders and then scenes are added again.
        /// </summary>
        public void RebuildTreeNode()
        {
            Cursor cursor = Cursor.Current;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var expandedFolderIds = m_sceneTreeRoot.GetExpandedFolderIds();

                // Every old node object is discarded, so callers must look nodes up again by id
                // after this returns.
                m_sceneTreeRoot.Clear();

                var moduleId = (int)ModuleId._3DScene;
                var folders = BaseServices.Folders.GetFolderList(moduleId);
                // A parent is found only if it was added earlier in this loop, so the placement
                // depends on the order GetFolderList returns. For example, folder 7 with parent 3
                // goes under 3 only if 3 came first; otherwise it lands under the root.
                foreach (var folder in folders)
                {
                    if (folder.ParentFolderId != null)
                    {
                        var parentFolder = m_sceneTreeRoot.GetSubFolder((int)folder.ParentFolderId);
                        if (parentFolder != null)
                        {
                            parentFolder.AddFolder(folder.Name, folder);
                        }
                        else
                        {
                            // A folder whose parent node isn't found is placed at the root, so it
                            // still appears.
                            m_sceneTreeRoot.AddFolder(folder.Name, folder);
                        }
                    }
                    else
                    {
                        m_sceneTreeRoot.AddFolder(folder.Name, folder);
                    }
                }
                // Scenes are added after all folders so every folder node can be found; a scene
                // whose FolderId matches no node goes to the root.
                foreach (var scene in SceneManager.Instance.GetProjectScenes())
                {
                    if (scene.FolderId != null)
                    {
                        var parentFolder = m_sceneTreeRoot.GetSubFolder((int)scene.FolderId);
                        if (parentFolder != null)
                        {
                            parentFolder.AddItem(scene.Name, scene, m_3DSceneImageKey);
                        }
                        else
                        {
                            m_sceneTreeRoot.AddItem(scene.Name, scene, m_3DSceneImageKey);
                        }
                    }
                    else
                    {
                        m_sceneTreeRoot.AddItem(scene.Name, scene, m_3DSceneImageKey);
                    }
                }
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// The folder handlers show the full exception text but do not log it.
        /// </summary>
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

        /// <summary>
        /// Creates a folder under the selected folder. It returns early when creation yields null,
        /// for example on a cancelled dialog.
        /// </summary>
        private void NewFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var newFolder = m_sceneFolderManager.CreateFolder(m_currentFolder);
                if (newFolder == null)
                {
                    return;
                }
                RebuildTreeNode();

                // The new folder becomes current, and its fresh node is looked up by id after the
                // rebuild so it can be expanded and selected.
                m_currentFolder = newFolder;
                if (m_currentFolder != null)
                {
                    var currentFolder = m_sceneTreeRoot.GetSubFolder(m_currentFolder.Id);
                    if (currentFolder != null)
                    {
                        currentFolder.Expand();
                        currentFolder.Select();
                    }
                }
                else
                {
                    m_sceneTreeRoot.Expand();
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Callback given to the folder manager for deleting a folder with contents. It deletes the
        /// folder's scenes, recurses into subfolders, then removes the folder record, and always
        /// returns true. For example, folder A holding scene s1 and subfolder B holding s2 deletes
        /// s1, then s2 and B, then A. It reads the tree nodes, so the tree must match the data.
        /// </summary>
        private bool DeleteSceneFolderItems(int folderId)
        {
            var folder = m_sceneTreeRoot.GetSubFolder(folderId);
            foreach (var item in folder.Items)
            {
                SceneManager.Instance.DeleteScene(item.Item);
            }
            foreach (var subFolder in folder.Folders)
            {
                DeleteSceneFolderItems(subFolder.Item.Id);
            }

            BaseServices.Folders.DeleteFolder(folder.Item, (int)ModuleId._3DScene);
            return true;
        }

        /// <summary>
        /// Deletes a folder through the folder manager, passing its child count for the
        /// confirmation. For example, 2 scenes plus 1 subfolder passes 3.
        /// </summary>
        private void DeleteFolder(IFolder folder)
        {
            try
            {
                if (folder == null)
                {
                    return;
                }
                var folderNode = m_sceneTreeRoot.GetSubFolder(folder.Id);
                if (folderNode == null)
                {
                    return;
                }

                if (m_sceneFolderManager.DeleteFolder(folder, folderNode.Items.Count + folderNode.Folders.Count) == true)
                {
                    // The current folder is cleared so that later commands don't target the
                    // deleted folder.
                    if (m_currentFolder == folder)
                    {
                        m_currentFolder = null;
                    }
                    RebuildTreeNode();
                    if (folderNode != null)
                    {
                        // folderNode is the node from before the rebuild, which RebuildTreeNode
                        // has already removed from the tree.
                        folderNode.Expand();
                    }
                }
            }
            catch (Exception ex)
            {
                // folder is non-null here, because a null folder returns before anything can
                // throw.
                Messaging.LogAndShowErrorMessage(ex, string.Format(Resources.UnableToDeleteFolder, folder.Name));
            }
        }

        /// <summary>
        /// isOpeningScene blocks re-entry while a scene is being opened, for example a second
        /// click during a long open. It is reset in the catch as well, so a failure does not lock
        /// the command.
        /// </summary>
        private void Launch3DSceneClickHandler(object sender, EventArgs e)
        {
            try
            {
                if (isOpeningScene == false)
                {
                    isOpeningScene = true;
                    // The new scene goes into the selected folder; with a scene or the root
                    // selected, m_currentFolder is null. The empty string is passed as the name.
                    var newScene = SceneManager.Instance.OpenNewScene(m_currentFolder, "");
                    isOpeningScene = false;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                isOpeningScene = false;
            }
        }

        /// <summary>
        /// Order matters: the database is updated before old 3D view files are converted, the
        /// folder manager is fetched before the context menu is built, and the root is shown before
        /// it is filled.
        /// </summary>
        protected override void OnProjectOpening()
        {
            try
            {
                m_3DSceneToolStripButton.Enabled = true;
                m_3DSceneMenuItem.Enabled = true;
                m_3DSceneToolStripButton.Visible = true;
                m_3DSceneMenuItem.Visible = true;

                SceneManager.Instance.UpdateDatabase();
                try
                {
                    // A failed migration only informs the user; opening continues.
                    SceneManager.Instance.Convert3DViewFilesIntoSceneFiles();
                }
                catch(Exception ex)
                {
                    Messaging.ShowInformationMessage(Resources._3DViewMigrationFailed, ex);
                }

                // DeleteSceneFolderItems is handed over so the manager can delete a folder's
                // contents.
                m_sceneFolderManager = CoreServices.Project.GetFolderManager(KnownTables.ModuleData, ModuleId._3DScene, DeleteSceneFolderItems);
                Create3DSceneContextMenu(m_sceneFolderManager);

                m_sceneTreeRoot.Show();
                try
                {
                    RebuildTreeNode();
                }
                catch(DirectoryNotFoundException directoryNotFoundException)
                {
                    // When the scene folder is missing, it is created and the error logged. The
                    // tree is not rebuilt again here, so it keeps whatever was added before the
                    // exception until the next refresh or collection change.
                    Directory.CreateDirectory(SceneManager.Instance._3DSceneFolderPath);
                    Logger.LogException(directoryNotFoundException);
                }
                catch(AccessViolationException accessViolation)
                {
                    // The message appends the folder path to the resource text.
                    System.Windows.Forms.MessageBox.Show(Resources.AccessTo3DSceneFolderDenied + SceneManager.Instance._3DSceneFolderPath);
                    Logger.LogException(accessViolation);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Disables but does not hide the module button and menu item, and clears both selections
        /// so no command acts on objects from the closed project.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                m_3DSceneToolStripButton.Enabled = false;
                m_3DSceneMenuItem.Enabled = false;
                m_currentFolder = null;
                m_current3DScene = null;

                m_sceneTreeRoot.Hide();
                m_sceneTreeRoot.Clear();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region Implements for ISimpleModule
        /// <summary>
        /// Runs each time the settings dialog opens and adds a new settings control each time.
        /// </summary>
        public void ProgramSettingsLaunchingHandler(object sender, SettingsLaunchingEventArgs e)
        {
            try
            {
                var settingsControl = new SceneViewerSettingsControl();
                e.SettingsHost.AddSettingsControl(settingsControl);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region Implements for IProjectTreeListener<IFolder>

        /// <summary>
        /// Supplies the Add to scene submenu for the node being right-clicked; e.RootNode picks its
        /// wording.
        /// </summary>
        public void OnProjectTreeNodeRightClickMenuItems(object sender, ContextMenuStripEventArgs e)
        {
            var toolStripMenuItem = CreateToolStripMenuItem(e.SelectedObjects, e.RootNode);
            e.ToolStripMenuItemForProjectTree = toolStripMenuItem;
        }

        /// <summary>
        /// Activation only records the folder, while selection below also clears the scene.
        /// </summary>
        public void ProjectTreeItemActivated(IFolder item)
        {
            m_currentFolder = item;
        }

        public void ProjectTreeItemSelected(IFolder item)
        {
            m_currentFolder = item;
            m_current3DScene = null;
        }

        /// <summary>
        /// A null item stands for the scene root node, which gets the Root visibility set.
        /// </summary>
        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            try
            {
                if (item == null)
                {
                    EnableDisable3DSceneContextMenu(SelectedItem.Root);
                }
                else
                {
                    EnableDisable3DSceneContextMenu(SelectedItem.Folder);
                }
                return m_3dSceneContextMenu;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return null;
            }
        }

        /// <summary>
        /// Moves a folder under another folder through the shared folder service.
        /// </summary>
        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            BaseServices.Folders.MoveFolderToFolder(item, folder);
        }

        #endregion Implements for IProjectTreeListener<IFolder>



        #region Implements for IProjectTreeListener<I3DSceneFile>

        /// <summary>
        /// Activating a scene records it and opens it.
        /// </summary>
        public void ProjectTreeItemActivated(I3DSceneFile item)
        {
            try
            {
                m_current3DScene = item;
                SceneManager.Instance.OpenScene(m_current3DScene);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void ProjectTreeItemSelected(I3DSceneFile item)
        {
            m_current3DScene = item;
            m_currentFolder = null;
        }

        public void DeleteProjectTreeItem(I3DSceneFile item)
        {
            Delete3DScene(item);
        }

        /// <summary>
        /// Renames through an input box that checks the name with SceneFileValidation and allows up
        /// to 50 characters. It returns without change on cancel or an unchanged name.
        /// </summary>
        public void RenameProjectTreeItem(I3DSceneFile item)
        {
            if (item == null)
            {
                return;
            }
            using (var input = new InputBox(CoreServices.Help))
            {
                input.Text = Properties.Resources.inputBoxTitleForRenameScene;
                input.DescriptionText = Properties.Resources.inputBoxDescriptionText;
                input.AddValidation(new SceneFileValidation());

                var oldName = item.Name;
                input.Value = oldName;
                input.TextMaxLength = 50;
                input.HelpTopicName = "scene_viewer.htm";
                if (input.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                if (input.Value == oldName)
                {
                    return;
                }

                // The database record is renamed before the file. A blank result from RenameFile
                // counts as failure, shows the error and skips the rebuild.
                SceneManager.Instance.Rename3DScene(item.Id, input.Value);
                if (string.IsNullOrWhiteSpace(UtilFile.RenameFile(item.FileName, input.Value)))
                {
                    Messaging.ShowErrorMessage(String.Format(Resources.UnableToRenameScene, oldName));
                    return;
                }
                
                RebuildTreeNode();
                m_sceneTreeRoot.Expand();
            }
        }

        /// <summary>
        /// Rebuilds after DeleteFolder even if the user declined or the delete failed.
        /// </summary>
        public void DeleteProjectTreeItem(IFolder item)
        {
            if (item == null)
            {
                return;
            }

            DeleteFolder(item);
            RebuildTreeNode();
        }

        /// <summary>
        /// Renaming is left to the folder manager, and the tree is redrawn afterwards.
        /// </summary>
        public void RenameProjectTreeItem(IFolder item)
        {
            if (item == null)
            {
                return;
            }

            m_sceneFolderManager.RenameFolder(item);
            RebuildTreeNode();
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(I3DSceneFile item)
        {
            try
            {
                EnableDisable3DSceneContextMenu(SelectedItem._3DScene);

                return m_3dSceneContextMenu;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return null;
            }
        }

        /// <summary>
        /// Moves the scene record, keyed by its id, in the module data table.
        /// </summary>
        public void MoveItemToFolder(I3DSceneFile item, IFolder folder)
        {
            BaseServices.Folders.MoveItemIntoFolder(KnownTables.ModuleData, item.Id, folder);
        }
        #endregion Implements for IProjectTreeListener<I3DSceneFile>

        #region Submenu for AddToViewMenuItem in Tree Root Node.
        /// <summary>
        /// Builds the Add to scene submenu: its label depends on rootNode, its first entry creates
        /// a new scene, and then one entry follows for each scene. Each Tag holds a tuple of the
        /// target scene (null for new) and the selected objects, which the shared click handler
        /// reads.
        /// </summary>
        private ToolStripMenuItem CreateToolStripMenuItem(List<object> selectedObjects, bool rootNode)
        {
            var addTo3DViewMenuItem = new ToolStripMenuItem("addTo3DViewMenuItem");
            if (rootNode)
            {
                addTo3DViewMenuItem.Text = Properties.Resources.ContextMenuAddAllToScene;
            }
            else
            {
                addTo3DViewMenuItem.Text = Properties.Resources.ContextMenuAddToScene;
            }

            var subItems = new List<ToolStripMenuItem>();

            var newMenuItem = new ToolStripMenuItem("NewScene");
            newMenuItem.Text = Properties.Resources.ContextMenuNewScene;
            newMenuItem.Tag = new Tuple<I3DSceneFile, List<object>>(null, selectedObjects);
            subItems.Add(newMenuItem);
            newMenuItem.Click += SceneToolStripMenuItem_Click;

            foreach (var scene in GetProjectScenes())
            {
                newMenuItem = new ToolStripMenuItem(scene.Name);
                newMenuItem.Tag = new Tuple<I3DSceneFile, List<object>>(scene, selectedObjects);

                subItems.Add(newMenuItem);
                newMenuItem.Click += SceneToolStripMenuItem_Click;
            }
            addTo3DViewMenuItem.DropDownItems.AddRange(subItems.ToArray());

            return addTo3DViewMenuItem;
        }

        /// <summary>
        /// Merges project scenes and open scenes, keeping the first of each name. For example,
        /// project {A, B} and open {B, C} give A, B, C, where B is the project instance. Each Where
        /// finishes before its AddRange, so duplicate names within one list are both kept.
        /// </summary>
        private List<I3DSceneFile> GetProjectScenes()
        {
            List<I3DSceneFile> sceneList = new List<I3DSceneFile>();
            List<I3DSceneFile> unOpenedScenes = SceneManager.Instance.GetProjectScenes();
            List<I3DSceneFile> openScenes = SceneManager.Instance.GetOpenedScenes();
            sceneList.AddRange(unOpenedScenes.Where(scene => !sceneList.Select(sl => sl.Name).ToList().Contains(scene.Name)).ToList());
            sceneList.AddRange(openScenes.Where(scene => !sceneList.Select(sl => sl.Name).ToList().Contains(scene.Name)).ToList());

            return sceneList;
        }
        /// <summary>
        /// A null scene in the Tag creates a new scene at the root. Otherwise the scene is opened
        /// if needed. The selected objects are then added to it.
        /// </summary>
        private void SceneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var data = (sender as ToolStripMenuItem).Tag as Tuple<I3DSceneFile, List<object>>;
                I3DSceneFile scene = data.Item1;
                if (data.Item1 == null)
                {
                    scene = SceneManager.Instance.OpenNewScene(null, "");
                }
                else
                {
                    if (SceneManager.Instance.IsSceneOpen(data.Item1) == false)
                    {
                        SceneManager.Instance.OpenScene(data.Item1);
                    }
                }
                SceneManager.Instance.Open3DViewObjectInSelectedScene(data.Item2, scene);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion Submenu for AddToViewMenuItem in Tree Root Node.
    }
}

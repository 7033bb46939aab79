using GALMETRA.DataManagement.Core.Data;
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using GALMETRA.DataManagement.Resources;
using GALMETRA.DataManagement.ProjectManager;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.CrossSectionViewer.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.CrossSectionViewer.Services;
using GALMETRA.DataManagement.Core.Constants;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MapManager.Services;
using Microsoft.Practices.CompositeUI.EventBroker;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;

namespace GALMETRA.DataManagement.CrossSectionViewer
{
    using ContextMenuStripEventArgs = GALMETRA.DataManagement.Core.Services.ContextMenuStripEventArgs;

    /// <summary>
    /// This class contains the functions provided by the CrossSection (Editor) module.
    /// </summary>
    public class ModuleController : WorkItemController
        , IProjectTreeListener<ICrossSection>
        , IProjectTreeListener<IFolder>
        , IProjectTreeRootNodeHost
        , IProjectSettingsListener
    {
        #region Constants

        /// <summary>
        /// Constant to hold the key of the image to be added to the project tree image list
        /// </summary>
        private readonly string m_crossSectionImageKey = "CrossSectionImage";

        #endregion Constants

        #region Enums

        /// <summary>
        /// An enumeration of the possible selections in the project tree.
        /// </summary>
        public enum SelectedItem
        {
            /// <summary>
            /// The root node of the project tree is selected.
            /// </summary>
            Root,

            /// <summary>
            /// One of the object nodes in the project tree is selected.
            /// </summary>
            CrossSection,

            /// <summary>
            /// One of the subfolder nodes in the project tree is selected.
            /// </summary>
            Folder
        };

        #endregion Enums

        #region Fields

        private IFolderManager m_folderManager;

        private ToolStripMenuItem m_newFolderToolStripMenuItem;
        private ToolStripMenuItem m_renameFolderToolStripMenuItem;
        private ToolStripMenuItem m_deleteFolderToolStripMenuItem;

        private ContextMenuStrip m_projectTreeMenu = new ContextMenuStrip();

        private ToolStripMenuItem m_crossSectionEditorMenuItem;
        private ToolStripMenuItem m_crossSectionViewerMenuItem;
        private ToolStripMenuItem m_openToolStripMenuItem;
        private ToolStripMenuItem m_openInViewerToolStripMenuItem;
        private ToolStripMenuItem m_renameToolStripMenuItem;
        private ToolStripMenuItem m_deleteToolStripMenuItem;
        private ToolStripSeparator m_separator1ToolStripMenuItem;
        private ToolStripMenuItem m_refreshToolStripMenuItem;
        private ToolStripMenuItem m_collapseToolStripMenuItem;
        private ToolStripMenuItem m_expandToolStripMenuItem;
        private ToolStripButton m_crossSectionEditorToolStripButton;
        private ToolStripButton m_crossSectionViewerToolStripButton;

        private IProjectTreeFolder<ICrossSection> m_projectTreeRoot;
        private ICrossSection m_currentCrossSection;
        private IFolder m_currentFolder;
        private bool m_isProjectTreeRootSelected;
        private bool m_showCrossSectionViewer;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Get or set the Folder Manager
        /// </summary>
        internal IFolderManager FolderManager
        {
            get => m_folderManager;
            set => m_folderManager = value;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// This function performs the necessary actions to run the CrossSection (Editor) module.
        /// </summary>
        public override void Run()
        {
            // This flag is read once at startup. Changing the setting needs a restart before the
            // viewer menus and buttons reflect it.
            m_showCrossSectionViewer = RegisteryInfoAccessor.ShowPreReleaseModules;
            CreateModuleInfo();
            AddServices();
            ExtendMenu();
            Initialize();
        }

        #region Class-level methods

        /// <summary>
        /// This function creates the module identity
        /// </summary>
        private void CreateModuleInfo()
        {
            // The editor is registered only in a 32-bit process. In 64-bit a detached button
            // stands in, so later code can set Visible and Enabled on it without null checks.
            if (!Environment.Is64BitProcess)
            {
                ModuleIdentity moduleIdentity
                    = new ModuleIdentity
                    {
                        Name = Properties.Resources.CrossSectionEditorTitle,
                        Icon = Resources.CrossSection.ModuleIcon,
                        AllowOnStartup = false,
                        AllowOnToolStrip = true,
                        Id = "CrossSectionEditor"
                    };

                // Set the delegate method that will invoke the desired method when the user double-clicks on this module in the All Modules Panel
                moduleIdentity.ShowTab = () => OpenCrossSection();
                moduleIdentity.Register();

                m_crossSectionEditorToolStripButton = CoreServices.Shell.AddModuleButton(moduleIdentity);
            }
            else
            {
                m_crossSectionEditorToolStripButton = new ToolStripButton();
            }

            // The viewer button exists only when pre-release modules are enabled. Any code that
            // touches m_crossSectionViewerToolStripButton must check m_showCrossSectionViewer
            // first.
            if (m_showCrossSectionViewer)
            {
                ModuleIdentity crossSectionViewerModuleIdentity
                    = new ModuleIdentity
                    {
                        Name = Properties.Resources.CrossSectionViewerTitle,
                        Icon = Properties.Resources.cross_section_32,
                        AllowOnStartup = true,
                        AllowOnToolStrip = true,
                        Id = "CrossSectionView"
                    };

                // Set the delegate method that will invoke the desired method when the user double-clicks on this module in the All Modules Panel
                crossSectionViewerModuleIdentity.ShowTab = () => OpenCrossSectionViewer();
                crossSectionViewerModuleIdentity.Register();

                m_crossSectionViewerToolStripButton = CoreServices.Shell.AddModuleButton(crossSectionViewerModuleIdentity);
            }
        }

        /// <summary>
        /// Gets the selection menu item from file folder manager and adds to the module view menu
        /// </summary>
        /// <param name="item">Selected Item type</param>
        /// <returns>Selected context menu for cross-section</returns>
        private ContextMenuStrip EnableDisableMenu(SelectedItem item)
        {
            // The whole context menu is rebuilt on every request, and the folder items are fetched
            // again from the folder manager. The folder manager must therefore be set, which
            // happens in OnProjectOpened, before the tree can ask for a menu.
            CreateContextMenu(m_folderManager);
            // hide the open option if not a cross section
            m_openToolStripMenuItem.Visible
                = item == SelectedItem.CrossSection;

            // In a 32-bit process "Open in viewer" is shown only for file-backed cross sections
            // with the viewer enabled. In 64-bit it is shown only for cross sections.
            if (!Environment.Is64BitProcess)
            {
                m_openInViewerToolStripMenuItem.Visible
                    = item == SelectedItem.CrossSection
                      && m_currentCrossSection is ICrossSectionFile
                      && m_showCrossSectionViewer;
            }
            else
            {
                m_openInViewerToolStripMenuItem.Visible
                    = item == SelectedItem.CrossSection;
            }

            m_deleteToolStripMenuItem.Visible
                = item == SelectedItem.CrossSection;

            m_renameToolStripMenuItem.Visible
                = item == SelectedItem.CrossSection;

            m_separator1ToolStripMenuItem.Visible
                = item == SelectedItem.CrossSection;

            m_refreshToolStripMenuItem.Visible = true;

            m_newFolderToolStripMenuItem.Visible = true;

            m_renameFolderToolStripMenuItem.Visible
                = item == SelectedItem.Folder;

            m_deleteFolderToolStripMenuItem.Visible
                = item == SelectedItem.Folder;

            return SetContextMenu();
        }

        /// <summary>
        /// This function performs module-specific initialization steps including
        /// registering for event notifications.
        /// </summary>
        private void Initialize()
        {
            CoreServices.Project.AddProjectTreeImage(Properties.Resources.cross_section_16, m_crossSectionImageKey);
            
            // The root node is created with this controller as the listener for both cross
            // sections and folders, so the tree calls back into the IProjectTreeListener methods
            // below. It starts hidden and is shown only once a project that supports classic
            // modules is opened.
            m_projectTreeRoot
                = CoreServices.Project.CreateProjectTreeNode<ICrossSection>(ProjectManager.Properties.Resources.CrossSectionsNode,
                        m_crossSectionImageKey, this, this, this, null);

            m_projectTreeRoot.Hide();

            CrossSectionService.Instance.OnCrossSectionsModified += RefreshStationGroupTreeHandler;
            CoreServices.Project.RegisterProjectSettings(this);
        }

        /// <summary>
        /// The project settings show the viewer's page (axes, topology, legend of the project's sections).
        /// </summary>
        public void GetProjectSettings(ISettingsHost settingsHost)
        {
            settingsHost.AddSettingsControl(new Views.ProjectSettings.ProjectCrossSectionSettingsControl());
        }

        /// <summary>
        /// This function is to register and instantiate the cross section
        /// related services
        /// </summary>
        private void AddServices()
        {
            // The service must exist before Initialize subscribes to its OnCrossSectionsModified
            // event, which is why Run calls AddServices first.
            CrossSectionService.Instance = new CrossSectionService(CoreServices.QueryExecuter);
        }

        /// <summary>
        /// Sets the submenus and buttons for the module.
        /// </summary>
        private void ExtendMenu()
        {
            m_crossSectionEditorMenuItem = new ToolStripMenuItem("&Cross Section Editor");
            m_crossSectionEditorMenuItem.Image = Properties.Resources.cross_section_32;
            m_crossSectionEditorMenuItem.Click += LaunchCrossSectionEditorClickHandler;
            if (!Environment.Is64BitProcess)
            {
                CoreServices.Shell.AddModuleMenuItem(m_crossSectionEditorMenuItem);
            }
            m_crossSectionEditorMenuItem.Enabled = false;

            m_crossSectionViewerMenuItem = new ToolStripMenuItem("&Cross Section Viewer");
            m_crossSectionViewerMenuItem.Image = Resources.CrossSection.ModuleIcon;
            m_crossSectionViewerMenuItem.Click += LaunchCrossSectionViewerClickHandler;
            CoreServices.Shell.AddModuleMenuItem(m_crossSectionViewerMenuItem);
            m_crossSectionViewerMenuItem.Visible = m_showCrossSectionViewer;
            m_crossSectionViewerMenuItem.Enabled = false;
        }

        /// <summary>
        /// This function is to get context menu from list of files
        /// </summary>
        /// <param name="folderManager">folder manager for a cross-section <see cref="IFolderManager"/> </param>
        public void CreateContextMenu(IFolderManager folderManager)
        {
            m_newFolderToolStripMenuItem = folderManager.GetNewFoldersPopupItem(NewFolderToolStripMenuItem_Click);
            m_renameFolderToolStripMenuItem = folderManager.GetRenameFoldersPopupItem(RenameFolderToolStripMenuItem_Click);
            m_deleteFolderToolStripMenuItem = folderManager.GetDeleteFoldersPopupItem(DeleteFolderToolStripMenuItem_Click);

            m_openToolStripMenuItem = new ToolStripMenuItem
            {
                Text = Properties.Resources.ContextMenuOpen,
                Name = "_openToolStripMenuItem"
            };
            m_openToolStripMenuItem.Click += OpenToolStripMenuItem_Click;

            m_openInViewerToolStripMenuItem = new ToolStripMenuItem
            {
                Text = Properties.Resources.ContextMenuCrossSectionViewer,
                Name = "_openInViewerToolStripMenuItem"
            };
            m_openInViewerToolStripMenuItem.Click += CrossSectionViewerMenuItem_Click;

            m_deleteToolStripMenuItem = new ToolStripMenuItem
            {
                Text = Properties.Resources.ContextMenuDelete,
                Name = "_deleteToolStripMenuItem"
            };
            m_deleteToolStripMenuItem.Click += DeleteToolStripMenuItem_Click;

            m_separator1ToolStripMenuItem
                = new ToolStripSeparator
                {
                    Name = "_separator1ToolStripMenuItem"
                };

            m_refreshToolStripMenuItem = new ToolStripMenuItem
            {
                Text = Properties.Resources.ContextMenuRefresh,
                Name = "_refreshToolStripMenuItem"
            };
            m_refreshToolStripMenuItem.Click += RefreshToolStripMenuItem_Click;

            m_renameToolStripMenuItem = new ToolStripMenuItem
            {
                Text = Properties.Resources.ContextMenuRename,
                Name = "_renameToolStripMenuItem"
            };
            m_renameToolStripMenuItem.Click += RenameToolStripMenuItem_Click;

            m_collapseToolStripMenuItem = new ToolStripMenuItem
            {
                Text = Properties.Resources.ContextMenuCollapse,
                Name = "collapseToolStripMenuItem"
            };
            m_collapseToolStripMenuItem.Click += CollapseToolStripMenuItem_Click;

            m_expandToolStripMenuItem = new ToolStripMenuItem
            {
                Text = Properties.Resources.ContextMenuExpand,
                Name = "expandToolStripMenuItem"
            };
            m_expandToolStripMenuItem.Click += ExpandToolStripMenuItem_Click;

            m_projectTreeMenu.Items.Clear();
            m_projectTreeMenu.Items.AddRange(new ToolStripItem[]
            {
                m_openToolStripMenuItem,
                m_openInViewerToolStripMenuItem,
                m_renameToolStripMenuItem,
                m_deleteToolStripMenuItem,
                m_separator1ToolStripMenuItem,
                m_newFolderToolStripMenuItem,
                m_renameFolderToolStripMenuItem,
                m_deleteFolderToolStripMenuItem,
                new ToolStripSeparator(),
                m_refreshToolStripMenuItem,
                m_expandToolStripMenuItem,
                m_collapseToolStripMenuItem
            });
        }

        private void CrossSectionViewerMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                CrossSectionService.Instance.OpenCrossSection(m_currentCrossSection);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// This function is to set context menu
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip SetContextMenu()
        {
            ContextMenuStrip ctxMenuForCrossSection = new ContextMenuStrip();
            // Add cross section's module context menu
            if (m_projectTreeMenu.Items.Count > 0)
            {
                // The items are copied into an array before AddRange. A ToolStripItem belongs to
                // one owner, so adding it to the new strip moves it out of m_projectTreeMenu.
                // Iterating the live collection while it shrinks would skip items.
                ToolStripItem[] menuItems = new ToolStripItem[m_projectTreeMenu.Items.Count];
                m_projectTreeMenu.Items.CopyTo(menuItems, 0);
                ctxMenuForCrossSection.Items.AddRange(menuItems);
            }

            try
            {
                // Add shared context menu for other module accessing the cross section
                ContextMenuStripEventArgs e = new ContextMenuStripEventArgs();
                e.RootNode = m_isProjectTreeRootSelected;

                List<ICrossSection> selectedCrossSections = GetCurrentSelectedCrossSections();
                e.SelectedObjects.AddRange(selectedCrossSections);

                // Other modules can hook this event to add their own entry for the selected cross
                // sections. If they set one, it is appended after a separator. A failure here is
                // reported, and the module's own menu is still returned.
                CoreServices.Project.NotifyProjectTreeContextMenuListeners(e);

                if (e.ToolStripMenuItemForProjectTree != null)
                {
                    ctxMenuForCrossSection.Items.AddRange(new ToolStripItem[]
                    {
                        new ToolStripSeparator(),
                        e.ToolStripMenuItemForProjectTree
                    });
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.ShowErrorMessage(ex.Message);
            }

            return ctxMenuForCrossSection;
        }

        /// <summary>
        /// This function is to get cross section list
        /// </summary>
        /// <returns></returns>
        private List<ICrossSection> GetCurrentSelectedCrossSections()
        {
            List<ICrossSection> selectedCrossSections = new List<ICrossSection>();

            // The selection is root, then folder, then single cross section, in that order. A
            // folder selection yields every cross section in that folder, and an empty selection
            // yields an empty list.
            if (m_isProjectTreeRootSelected)
            {
                selectedCrossSections.AddRange(CrossSectionService.Instance.GetCrossSections());
            }
            else
            {
                if (m_currentFolder != null)
                {
                    selectedCrossSections.AddRange(CrossSectionService.Instance.GetCrossSections(m_currentFolder.Id));
                }
                else
                {
                    if (m_currentCrossSection != null)
                    {
                        selectedCrossSections.Add(m_currentCrossSection);
                    }
                }
            }
            return selectedCrossSections;
        }

        private void ExpandToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_projectTreeRoot.Expand();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CollapseToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_projectTreeRoot.Collapse();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RenameToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                RenameProjectTreeItem(m_currentCrossSection);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void DeleteFolderToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(m_currentFolder);
            }
            catch (Exception ex)
            {
                Common.Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        private void RenameFolderToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                RenameProjectTreeItem(m_currentFolder);
            }
            catch (Exception ex)
            {
                Common.Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        private void NewFolderToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                IFolder newFolder = m_folderManager.CreateFolder(m_currentFolder);

                if (newFolder is null)
                {
                    // Cancelled creat new folder form.
                    return;
                }

                // The tree is rebuilt before the new folder is looked up, because GetSubFolder
                // only finds nodes that exist after the refresh.
                RefreshCrossSectionTreeView();

                m_currentFolder = newFolder;
                // The new folder becomes the current selection. When it has no id, the root is
                // expanded instead, since the node cannot be located.
                if (m_currentFolder?.Id != null)
                {
                    IProjectTreeFolder<ICrossSection> folder = m_projectTreeRoot.GetSubFolder(m_currentFolder.Id);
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
                Common.Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Refreshes the cross section tree when the cross sections have been modified.
        /// </summary>
        public void RefreshStationGroupTreeHandler(object sender, System.EventArgs e)
        {
            try
            {
                RefreshCrossSectionTreeView();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The project tree asks the root node to be built again.
        /// </summary>
        public void RebuildTreeNode()
        {
            RefreshCrossSectionTreeView();
        }

        /// <summary>
        /// This function populates the cross section tree view.
        /// </summary>
        private void RefreshCrossSectionTreeView()
        {
            // Display Wait Cursor
            Cursor existingCursor = Cursor.Current;
            // The previous cursor is restored and the status text is reset in finally, so even a
            // failed load never leaves the wait cursor showing.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                CoreServices.Shell.SetStatusText(Properties.Resources.LoadingCrossSectionNodes);

                ////Retrieve the displayed tree state.
                List<int> folderIds = m_projectTreeRoot.GetExpandedFolderIds();

                // Delete any preexisting nodes
                m_projectTreeRoot.Clear();

                // Need to retrieve the folder list first so that we can determine which
                // cross sections are contained in which folders.
                IList<IFolder> folders = BaseServices.Folders.GetFolderList((int)ZALNEVEXModule.CrossSection);

                // Create the subfolders recursively to retain the heirarchy
                foreach (IFolder folder in folders)
                {
                    // Folders whose parent node is not found yet go under the root, so the tree
                    // nests correctly only if the list returns each parent before its children. A
                    // missing or later parent flattens the child to the root instead of dropping
                    // it.
                    if (folder.ParentFolderId.HasValue)
                    {
                        IProjectTreeFolder<ICrossSection> parent = m_projectTreeRoot.GetSubFolder(folder.ParentFolderId.Value);
                        if (parent != null)
                        {
                            parent.AddFolder(folder.Name, folder);
                        }
                        else
                        {
                            m_projectTreeRoot.AddFolder(folder.Name, folder);
                        }
                    }
                    else
                    {
                        m_projectTreeRoot.AddFolder(folder.Name, folder);
                    }
                }
                List<ICrossSection> crossSections = CrossSectionService.Instance.GetCrossSections();

                // Now add each cross section to its appropriate folder (or to the root if its folder is not found)
                foreach (ICrossSection crossSection in crossSections)
                {
                    // Cross sections are added only after every folder exists, so any folder id
                    // can be resolved. A cross section whose folder id is unknown goes under the
                    // root rather than being lost.
                    if (crossSection.FolderId.HasValue)
                    {
                        IProjectTreeFolder<ICrossSection> parent = m_projectTreeRoot.GetSubFolder(crossSection.FolderId.Value);
                        if (parent != null)
                        {
                            parent.AddItem(crossSection.Name, crossSection, m_crossSectionImageKey);
                        }
                        else
                        {
                            m_projectTreeRoot.AddItem(crossSection.Name, crossSection, m_crossSectionImageKey);
                        }
                    }
                    else
                    {
                        m_projectTreeRoot.AddItem(crossSection.Name, crossSection, m_crossSectionImageKey);
                    }
                }

                //Restore the expanded tree states
                m_projectTreeRoot.RestoreExpandedState(folderIds);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // Restore the default cursor.
                Cursor.Current = existingCursor;
                CoreServices.Shell.ResetStatusText();
            }
        }

        /// <summary>
        /// This function opens and displays the Cross Section Editor with the selected cross section
        /// </summary>
        private void OpenCrossSection()
        {
            List<string> allNamesList = new List<string>();

            // Get List of cross sections
            List<ICrossSection> crossSections = CrossSectionService.Instance.GetCrossSections();

            // *** NOTE:  This loop build the list of names to be used to populate the drop-down.
            //            If this list of names is also to be used as a restricted list (i.e.
            //            new name cannot be same as an existing name), then PLEASE REMEMBER to 
            //            convert the allNamesList to upper-case!!!!
            //            i.e      allNamesList.Add(crossSections[i].Name.ToUpper());
            for (int i = 0; i < crossSections.Count; i++)
            {
                string xsName = crossSections[i].Name;

                allNamesList.Add(xsName);
            }

            // With no saved cross sections an error is shown instead of an empty picker.
            if (allNamesList.Count == 0)
            {
                Common.Messaging.ShowErrorMessage(Properties.Resources.NoAvailableCrossSections);
                return;
            }

            OpenInputBox inputForOpen = new OpenInputBox(allNamesList, string.Empty);
            inputForOpen.Title = Properties.Resources.OpenViewTitle;
            inputForOpen.Label = Properties.Resources.OpenAnExisting;
            inputForOpen.HelpTopicName = "cross_section_editor.htm";

            if (inputForOpen.ShowDialog() == DialogResult.OK)
            {
                string selectName = inputForOpen.SelectedValue;
                // The name is trimmed before it is compared, and the first cross section whose
                // name matches exactly is opened. If nothing matches, nothing happens.
                if (!selectName.Trim().Equals(string.Empty))
                {
                    for (int i = 0; i < crossSections.Count; i++)
                    {
                        if (crossSections[i].Name == selectName.Trim())
                        {
                            OpenCrossSectionById(crossSections[i].Id);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function opens and displays the Cross Section Viewer with a new cross section
        /// </summary>
        private void OpenCrossSectionViewer()
        {
            List<string> allNamesList = new List<string>();

            // Get List of cross sections
            List<ICrossSection> crossSections = CrossSectionService.Instance.GetCrossSections();

            for (int i = 0; i < crossSections.Count; i++)
            {
                string xSectionName = crossSections[i].Name;

                allNamesList.Add(xSectionName);
            }

            if (allNamesList.Count == 0)
            {
                Common.Messaging.ShowErrorMessage(Properties.Resources.NoAvailableCrossSections);
                return;
            }
            // Existing cross sections are only counted here. The viewer always opens a new cross
            // section, and it refuses when the project has none.
            CrossSectionService.Instance.OpenNewCrossSection();
        }

        private void OpenCrossSectionById(int id)
        {
            MapService.Instance.OpenCrossSection(id);
        }

        private void OpenCrossSection(ICrossSection crossSection)
        {
            // The cross section is chosen by m_currentCrossSection, while the argument supplies
            // only the id for the map path. File-backed cross sections open through the map
            // service in 32-bit processes, and all others open through the cross section service.
            if (m_currentCrossSection != null)
            { 
                if (m_currentCrossSection is ICrossSectionFile && !Environment.Is64BitProcess)
                {
                    OpenCrossSectionById(crossSection.Id);
                }
                else
                {
                    CrossSectionService.Instance.OpenCrossSection(m_currentCrossSection);
                }
            }
        }

        /// <summary>
        /// This function deletes all the cross sections in a folder that is about to be 
        /// deleted.
        /// </summary>
        /// <param name="folderId">The id of the folder to be deleted.</param>
        private bool DeleteFolderItems(int folderId)
        {
            IProjectTreeFolder<ICrossSection> folderNode = m_projectTreeRoot.GetSubFolder(folderId);

            // First delete all of the objects
            for (int i = folderNode.Items.Count - 1; i >= 0; i--)
            {
                IProjectTreeItem<ICrossSection> item = folderNode.Items[i];

                CrossSectionService.Instance.DeleteCrossSection(item.Item);
            }

            // Now delete all the subfolders
            for (int i = folderNode.Folders.Count - 1; i >= 0; i--)
            {
                IProjectTreeFolder<ICrossSection> subfolderNode = folderNode.Folders[i];

                // Delete all objects and subfolders in the subfolder
                // (This is a recursive function)
                DeleteFolderItems(subfolderNode.Item.Id);
            }

            // Now delete the folder from the Folder table
            BaseServices.Folders.DeleteFolder(folderNode.Item, (int)ZALNEVEXModule.CrossSection);

            // Return true to indicate that it is all right to delete this folder.
            return true;
        }

        /// <summary>
        /// This function is to delete a folder based on folder id
        /// </summary>
        /// <param name="folder"></param>
        private void DeleteFolder(IFolder folder)
        {
            try
            {
                if (folder == null)
                {
                    return;
                }

                IProjectTreeFolder<ICrossSection> folderNode = m_projectTreeRoot.GetSubFolder(folder.Id);
                if (folderNode == null)
                {
                    return;
                }

                // The count covers only direct children, both items and subfolders. For example, 3
                // cross sections and 2 subfolders gives 5, which the folder manager receives with
                // the delete request.
                int itemCount = folderNode.Items.Count + folderNode.Folders.Count;

                if (m_folderManager.DeleteFolder(folder, itemCount))
                {
                    // The selection is cleared when it points at the deleted folder, so later
                    // actions such as "new folder" do not target a folder that no longer exists.
                    if (m_currentFolder == folder)
                    {
                        m_currentFolder = null;
                    }
                    RefreshCrossSectionTreeView();
                    // folderNode was taken before the refresh, and Clear discards the old nodes.
                    // The Expand call therefore acts on a node that is no longer in the rebuilt
                    // tree.
                    folderNode?.Expand();
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex, string.Format(Properties.Resources.UnableToDeleteFolder, folder.Name));
            }
        }

        /// <summary>
        /// This function handles the click event on the "Cross Section Editor" button and Cross Section Editor menu item.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The event arguments.</param>
        private void LaunchCrossSectionEditorClickHandler(object sender, EventArgs e)
        {
            try
            {
                OpenCrossSection();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// This function handles the click event on the "Cross Section Viewer" button and Cross Section Viewer menu item.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The event arguments.</param>
        private void LaunchCrossSectionViewerClickHandler(object sender, EventArgs e)
        {
            try
            {
                OpenCrossSectionViewer();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion Class-level methods

        #region Event handlers

        /// <summary>
        /// This function handles the ProjectTreeReload event and refreshes the
        /// cross section tree.
        /// </summary>
        [EventSubscription("ProjectTreeReload", ThreadOption.UserInterface)]
        public void UpdateTreeViewNode(object sender, Core.EventArgs<string> e)
        {
            try
            {
                // A reload from another module takes the same path as the Refresh menu item.
                RefreshToolStripMenuItem_Click(sender, null);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// This function is called whenever a database connect, create or open
        /// project operation is successfully completed.
        /// </summary>
        protected override void OnProjectOpened()
        {
            try
            {
                // In a 64-bit process without the viewer there is nothing to enable, so the
                // buttons stay in their disabled state.
                if (Environment.Is64BitProcess && !m_showCrossSectionViewer)
                {
                    return;
                }

                if (CoreServices.Data.General.ClassicModulesSupported)
                {
                    // Enable Cross Section Editor's Run buttons and menus
                    m_crossSectionEditorToolStripButton.Visible = true;
                    m_crossSectionEditorMenuItem.Visible = true;
                    m_crossSectionEditorToolStripButton.Enabled = true;
                    m_crossSectionEditorMenuItem.Enabled = true;

                    // The folder manager is given DeleteFolderItems as its callback, so deleting a
                    // folder also removes its contents through this controller.
                    m_folderManager = CoreServices.Project.GetFolderManager(
                        KnownTables.CrossSection,
                        ModuleId.CrossSection,
                        DeleteFolderItems
                        );
                    CreateContextMenu(m_folderManager);
                    m_projectTreeRoot.Show();
                    RefreshCrossSectionTreeView();
                }
                else
                {
                    m_crossSectionEditorToolStripButton.Visible = false;
                    m_crossSectionEditorMenuItem.Visible = false;
                    m_projectTreeRoot.Hide();
                }

                // Enable Cross Section Viewer's Run buttons and menus
                if (m_showCrossSectionViewer)
                {
                    m_crossSectionViewerToolStripButton.Enabled = true;
                    m_crossSectionViewerMenuItem.Enabled = true;
                }
            }
            catch (DirectoryNotFoundException dirEx)
            {
                // Ensure the sub-directory exists when a workspace is switched.
                Directory.CreateDirectory(CrossSectionService.Instance.CrossSectionFolder);
                GALMETRA.Common.Logger.LogException(dirEx);
            }
            catch (AccessViolationException ae)
            {
                Common.Messaging.LogAndShowErrorMessage(
                    ae, Properties.Resources.AccessToXSectionFolderDenied
                    + CrossSectionService.Instance.CrossSectionFolder);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// This function is called whenever a database that is open is closed.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                m_crossSectionEditorToolStripButton.Enabled = false;
                m_crossSectionEditorMenuItem.Enabled = false;
                m_crossSectionViewerMenuItem.Enabled = false;

                if (m_showCrossSectionViewer)
                {
                    m_crossSectionViewerToolStripButton.Enabled = false;
                    m_crossSectionViewerMenuItem.Enabled = false;
                }

                // The selection is cleared on close so that no handler acts on objects from the
                // closed project. The tree is then hidden and emptied.
                m_currentFolder = null;
                m_currentCrossSection = null;

                //Hide the project tree
                m_projectTreeRoot.Hide();
                m_projectTreeRoot.Clear();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// This function handles the Click event on the Refresh popup menu item.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The arguments for the event.</param>
        private void RefreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RefreshCrossSectionTreeView();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgErrorFaildToRefresh);
            }
        }

        /// <summary>
        /// This function handles the Click event on the Delete popup menu item.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The arguments for the event.</param>
        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(m_currentCrossSection);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgErrorDeletingCrossSection);
            }
        }

        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_currentCrossSection == null) { return; }
                OpenCrossSection(m_currentCrossSection);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion Event handlers

        #region IProjectTreeListener

        /// <summary>
        /// Handle the Project Tree Items Double Click Event
        /// </summary>
        /// <param name="item">The tree item</param>
        public void ProjectTreeItemActivated(ICrossSection item)
        {
            try
            {
                m_currentCrossSection = item;
                // The current selection is set first because OpenCrossSection decides the open
                // path from m_currentCrossSection.
                OpenCrossSection(m_currentCrossSection);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Handles the Cross Section Selected event of the project tree.
        /// </summary>
        /// <param name="item">The First Cross Section item</param>
        public void ProjectTreeItemSelected(ICrossSection item)
        {
            // Selecting a cross section clears the folder and root selection.
            // GetCurrentSelectedCrossSections checks the folder first, so a stale folder would
            // otherwise win.
            m_isProjectTreeRootSelected = false;
            m_currentCrossSection = item;
            m_currentFolder = null;
        }

        /// <summary>
        /// This function is to delete a cross section item
        /// </summary>
        /// <param name="item"></param>
        public void DeleteProjectTreeItem(ICrossSection item)
        {
            if (item == null)
            {
                return;
            }

            DialogResult reply = Common.Messaging.ShowYesNoMessage(string.Format(Properties.Resources.msgDeleteCrossSection, item.Name), false);
            if (reply != DialogResult.Yes)
            {
                return;
            }

            CrossSectionService.Instance.DeleteCrossSection(item);

            // The reference is compared rather than the id, so the selection is cleared only when
            // the deleted object is the one selected. The tree itself refreshes through the
            // OnCrossSectionsModified event.
            if (item == m_currentCrossSection)
            {
                m_currentCrossSection = null;
            }
        }

        /// <summary>
        /// This function is to rename a cross section item
        /// </summary>
        /// <param name="item"></param>
        public void RenameProjectTreeItem(ICrossSection item)
        {
            if (item == null)
            {
                return;
            }

            using (InputBox renameInput = new InputBox(CoreServices.Help))
            {
                renameInput.Text = Properties.Resources.inputBoxTitleForRenameCrossSection;
                renameInput.DescriptionText = Properties.Resources.inputBoxDescriptionText;
                renameInput.ValueRequiredErrorMessage = Properties.Resources.errMsgNameCannotBeEmpty;
                renameInput.RestrictedValuesErrorMessage = Properties.Resources.errMsgNameAlreadyExists;

                List<string> restrictList = new List<string>();
                // The item's own name is left out of the restricted list, so keeping the name
                // passes validation. The comparison is case-sensitive, so a name differing only in
                // case is allowed.
                foreach (ICrossSection c in CrossSectionService.Instance.GetCrossSections())
                {
                    if (!item.Name.Equals(c.Name))
                    {
                        restrictList.Add(c.Name);
                    }
                }

                renameInput.RestrictedValues = restrictList;
                renameInput.HelpTopicName = "Cross_Section_Editor.htm";
                renameInput.TextMaxLength = 50;
                renameInput.Value = item.Name;
                if (renameInput.ShowDialog() == DialogResult.OK)
                {
                    // An unchanged name returns early to avoid a needless rename and tree rebuild.
                    if (renameInput.Value.Equals(item.Name))
                    {
                        return;
                    }
                    CrossSectionService.Instance.RenameCrossSection(item, renameInput.Value);
                    RefreshCrossSectionTreeView();
                    m_projectTreeRoot.Expand();
                }
            }
        }

        #endregion IProjectTreeListener

        #region IProjectTreeListener<IFolder>

        /// <summary>
        /// This function is to delete a folder from project
        /// </summary>
        /// <param name="item"></param>
        public void DeleteProjectTreeItem(IFolder item)
        {
            if (item == null)
            {
                return;
            }

            DeleteFolder(item);
        }

        /// <summary>
        /// This function is to rename a folder from project
        /// </summary>
        /// <param name="item"></param>
        public void RenameProjectTreeItem(IFolder item)
        {
            if (item == null)
            {
                return;
            }
            if (m_folderManager.RenameFolder(item))
            {
                RefreshCrossSectionTreeView();
            }
        }

        /// <summary>
        /// This function is to get context menu
        /// </summary>
        /// <param name="item">The item for which to get the context menu.</param>
        /// <returns></returns>
        public ContextMenuStrip GetProjectTreeItemContextMenu(ICrossSection item)
        {
            return EnableDisableMenu(SelectedItem.CrossSection);
        }

        /// <summary>
        /// This function is to move file item (cross section) to a folder
        /// </summary>
        /// <param name="item">The first item</param>
        /// <param name="folder">The folder to move to</param>
        public void MoveItemToFolder(ICrossSection item, IFolder folder)
        {
            // The tree is not refreshed here. The new position shows after the next refresh.
            BaseServices.Folders.MoveItemIntoFolder(KnownTables.CrossSection, item.Id, folder);
        }

        #endregion IProjectTreeListener<ICrossSection>

        #region IProjectTreeListener<IFolder>

        /// <summary>
        /// Handles the Folder Activated event of the project tree.
        /// </summary>
        /// <param name="item"></param>
        public void ProjectTreeItemActivated(IFolder item)
        {
            m_currentFolder = item;
        }

        /// <summary>
        /// Handles the Folder Selected event of the project tree.
        /// </summary>
        /// <param name="item"></param>
        public void ProjectTreeItemSelected(IFolder item)
        {
            m_currentFolder = item;
            // Selecting a folder clears the cross section, so the cross section menu actions have
            // nothing to act on.
            m_currentCrossSection = null;
        }

        /// <summary>
        /// Returns a context menu for the specified folder
        /// </summary>
        /// <param name="item">Folder or Root Object</param>
        /// <returns>TheContext Menu</returns>
        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            // A null folder means the root node. Remembering this changes which cross sections are
            // passed to other modules' menu hooks.
            if ( item == null )
            {
                m_isProjectTreeRootSelected = true;
                return EnableDisableMenu(SelectedItem.Root);
            }
            m_isProjectTreeRootSelected = false;
            return EnableDisableMenu(SelectedItem.Folder);
        }

        /// <summary>
        /// Moves an folder to the specified folder.
        /// </summary>
        /// <param name="item">The first item.</param>
        /// <param name="folder">The folder to move to.</param>
        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            // This allows to move the folder in to another folder.
            BaseServices.Folders.MoveFolderToFolder(item, folder);
            // The tree is rebuilt after the move so the folder shows under its new parent, and the
            // root is expanded to keep the new position visible.
            RefreshCrossSectionTreeView();
            m_projectTreeRoot.Expand();
        }

        #endregion IProjectTreeListener<IFolder>

        #endregion Methods
    }
}

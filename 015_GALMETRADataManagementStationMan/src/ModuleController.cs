/*
 * Plugs a station-group module into a host shell. It registers three tabs (station list, station
 * data, non-station data), each with a toolbar button and a View menu entry, and it keeps a
 * project-tree branch of station groups and folders in step with the station service. Load runs
 * first: it registers the tabs, builds the hidden tree root and subscribes to group changes.
 * Opening a project shows and rebuilds the tree and then activates a default group, and closing a
 * project clears it again. Tree callbacks store the current folder and the selected group in
 * fields, and the context-menu builders and command handlers read those fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using static GALMETRA.DataManagement.Core.AnonymousUsageAPI;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.StationManager
{
    /// <summary>
    /// Serves as listener and host for two kinds of tree entries, station groups and folders.
    /// Methods with the same name are overloaded on IStationGroup and IFolder, so the tree's
    /// callback picks the overload by the type of the entry.
    /// </summary>
    public class ModuleController : ProjectListener, ISimpleModule, IProjectTreeListener<IStationGroup>, IProjectTreeListener<IFolder>, IProjectTreeRootNodeHost
    {
        /// <summary>
        /// Template strip whose items are recreated by CreateStationContextMenu before each menu is
        /// shown. SetContextMenu moves those items into a new strip, so this strip is refilled
        /// every time rather than kept populated.
        /// </summary>
        private ContextMenuStrip m_projectTreeMenu = new ContextMenuStrip();
        /// <summary>
        /// Null until a project opens, because OnProjectOpening obtains it.
        /// CreateStationContextMenu dereferences it, so context menus depend on a project being
        /// open.
        /// </summary>
        private IFolderManager m_folderManager;
        private ToolStripMenuItem m_newFolderToolStripMenuItem;
        private ToolStripMenuItem m_renameFolderToolStripMenuItem;
        private ToolStripMenuItem m_deleteFolderToolStripMenuItem;
        private ToolStripMenuItem m_newStaticToolStripMenuItem;
        private ToolStripMenuItem m_newDynamicToolStripMenuItem;
        private ToolStripMenuItem m_editDynamicToolStripMenuItem;
        private ToolStripMenuItem m_renameToolStripMenuItem;
        private ToolStripMenuItem m_deleteToolStripMenuItem;
        private ToolStripMenuItem m_refreshToolStripMenuItem;
        private ToolStripMenuItem m_collapseToolStripMenuItem;
        private ToolStripMenuItem m_expandToolStripMenuItem;

        /// <summary>
        /// Buttons returned by the shell when the modules are registered. They are enabled in
        /// OnProjectOpened and disabled in OnProjectClosed.
        /// </summary>
        private ToolStripButton m_stationListButton;
        private ToolStripButton m_stationDataButton;
        private ToolStripButton m_nonStationDataButton;

        internal IFolderManager FolderManager
        {
            get { return m_folderManager; }
            set { m_folderManager = value; }
        }

        /// <summary>
        /// Created in Initialize, so it stays null if Load fails before that step. Almost every
        /// tree operation here uses it without a null check.
        /// </summary>
        private IProjectTreeFolder<IStationGroup> m_projectTreeRoot;
        /// <summary>
        /// Folder that new groups and new folders are created in. Folder selection or activation
        /// sets it. Selecting a group, closing the project, or deleting this same folder sets it
        /// back to null.
        /// </summary>
        private IFolder m_currentFolder;
        /// <summary>
        /// Group last selected or activated in the tree. Rename, delete and edit-dynamic commands
        /// act on it, and selecting a folder does not clear it.
        /// </summary>
        private IStationGroup m_selectedStationGroup;
        /// <summary>
        /// Cleared only while Stations_StationGroupsChanged re-activates the active group's node,
        /// so that activation does not force the station list tab open.
        /// </summary>
        private bool m_showStationListAfterActivate = true;
        /// <summary>
        /// True when the folder context menu was requested with a null folder, which means the root
        /// node. GetCurrentSelectedStationGroups then reports every group.
        /// </summary>
        private bool m_isProjectTreeRootSelected;

        /// <summary>
        /// Entry point run once by the host. The steps run in order, and any exception is logged
        /// and shown. A failure skips the remaining steps; for example, if CreateModuleInfo throws,
        /// the tree root is never created.
        /// </summary>
        public void Load()
        {
            try
            {
                if (ShellApplication.UpgradeUserSettings)
                {
                    // Carries stored user settings forward into the current settings store, and
                    // only when the shell reports that this is needed.
                    Properties.Settings.Default.Upgrade();
                }

                // The toolbar buttons created here are kept in fields so the project lifecycle
                // methods can enable and disable them.
                CreateModuleInfo();
                ExtendMenu();
                Initialize(); // have to initialize a few things
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.msgErrorInitializingStationModule);
            }
        }

        #region Initialization & Menu Creation

        /// <summary>
        /// Each registered identity pairs an Id with a ShowTab delegate. The same Id string is the
        /// tab key used by the matching ShowForm method, so the toolbar button and the View menu
        /// end up on the same tab.
        /// </summary>
        private void CreateModuleInfo()
        {
            ModuleIdentity module;
            module = new ModuleIdentity();
            module.Name = Properties.Resources.StationListViewTitle;
            module.Icon = Properties.Resources.pin2_blue_32;
            module.AllowOnStartup = true;
            module.AllowOnToolStrip = true;
            // Must match the key passed to SelectTab and CreateModuleForm in
            // ShowFormStationListView. OnProjectOpening also selects this key.
            module.Id  ="StationList";
            module.ShowTab = () => ShowFormStationListView();
            module.Register();
            m_stationListButton = CoreServices.Shell.AddModuleButton(module);

            module = new ModuleIdentity();
            module.Name = Properties.Resources.StationDataTabSpaceName;
            module.Icon = Properties.Resources.table_pin2_32;
            module.AllowOnStartup = true;
            module.AllowOnToolStrip = true;
            module.Id = "StationData";
            module.ShowTab = () => ShowFormStationDataView();
            module.Register();
            m_stationDataButton = CoreServices.Shell.AddModuleButton(module);

            module = new ModuleIdentity();
            module.Name = Properties.Resources.NonStationDataViewTitle;
            module.Icon = Properties.Resources.table_link_delete_32;
            module.AllowOnStartup = true;
            module.AllowOnToolStrip = true;
            module.Id = "NonStationData";
            module.ShowTab = () => ShowFormNonStationDataView();
            module.Register();
            m_nonStationDataButton = CoreServices.Shell.AddModuleButton(module);
        }

        /// <summary>
        /// Adds the View menu entries in this call order: station data, station list, non-station
        /// data.
        /// </summary>
        private void ExtendMenu()
        {
            CreateViewStationDataMenuItem();
            CreateViewStationListMenuItem();
            CreateViewNonStationDataMenuItem();
        }

        /// <summary>
        /// The image keys registered here are the same strings RebuildTreeNode passes to AddItem,
        /// so renaming a key in one place only breaks the tree icons.
        /// </summary>
        private void Initialize()
        {
            CoreServices.Project.AddProjectTreeImage(Properties.Resources.pin2_blue_16, "StaticStationGroup");
            CoreServices.Project.AddProjectTreeImage(Properties.Resources.pin2_green_16, "DynamicStationGroup");
            CoreServices.Project.AddProjectTreeImage(Properties.Resources.pin2_purple_16, "AllStationsGroup");
            // The controller itself is passed into three of the arguments; the class implements
            // the listener and root-host interfaces through which the tree calls back.
            m_projectTreeRoot = CoreServices.Project.CreateProjectTreeNode<Core.IStationGroup>(Properties.Resources.StationGroupsNode, "StaticStationGroup", this, this, this, null);
            // The root stays hidden until OnProjectOpening shows it, so no group tree appears
            // without an open project.
            m_projectTreeRoot.Hide();

            // Registers the station-group query source, which NewDynamicToolStripMenuItem_Click
            // hands to the query builder.
            QuerySource.Register(StationGroupQuerySource.Instance);

            // Whenever the station service raises this event, the whole tree is rebuilt and the
            // active group's node is activated again.
            BaseServices.Stations.StationGroupsChanged += new EventHandler(Stations_StationGroupsChanged);
        }

        /// <summary>
        /// Builds new menu item objects on every call; it runs on project opening and again before
        /// every context menu. The three folder items come from the folder manager wired to this
        /// controller's handlers. All items start visible, and the SetStatusFor methods set
        /// visibility after calling this.
        /// </summary>
        public void CreateStationContextMenu(IFolderManager folderManager)
        {
            m_newFolderToolStripMenuItem = folderManager.GetNewFoldersPopupItem(NewFolderToolStripMenuItem_Click);
            m_renameFolderToolStripMenuItem = folderManager.GetRenameFoldersPopupItem(RenameFolderToolStripMenuItem_Click);
            m_deleteFolderToolStripMenuItem = folderManager.GetDeleteFoldersPopupItem(DeleteFolderToolStripMenuItem_Click);

            m_newStaticToolStripMenuItem = new ToolStripMenuItem();
            m_newStaticToolStripMenuItem.Text = Properties.Resources.ContextMenuNewStatic;
            m_newStaticToolStripMenuItem.Name = "newStaticToolStripMenuItem";
            m_newStaticToolStripMenuItem.Click += new EventHandler(NewStaticToolStripMenuItem_Click);
            m_newDynamicToolStripMenuItem = new ToolStripMenuItem();
            m_newDynamicToolStripMenuItem.Text = Properties.Resources.ContextMenuNewDynamic;
            m_newDynamicToolStripMenuItem.Name = "newDynamicToolStripMenuItem";
            m_newDynamicToolStripMenuItem.Click += new EventHandler(NewDynamicToolStripMenuItem_Click);
            m_editDynamicToolStripMenuItem = new ToolStripMenuItem();
            m_editDynamicToolStripMenuItem.Text = Properties.Resources.ContextMenuEditDynamic;
            m_editDynamicToolStripMenuItem.Name = "editDynamicToolStripMenuItem";
            m_editDynamicToolStripMenuItem.Click += new EventHandler(EditDynamicToolStripMenuItem_Click);
            m_renameToolStripMenuItem = new ToolStripMenuItem();
            m_renameToolStripMenuItem.Text = Properties.Resources.ContextMenuRename;
            m_renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            m_renameToolStripMenuItem.Click += new EventHandler(RenameToolStripMenuItem_Click);
            m_deleteToolStripMenuItem = new ToolStripMenuItem();
            m_deleteToolStripMenuItem.Text = Properties.Resources.ContextMenuDelete;
            m_deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            m_deleteToolStripMenuItem.Click += new EventHandler(DeleteToolStripMenuItem_Click);
            m_refreshToolStripMenuItem = new ToolStripMenuItem();
            m_refreshToolStripMenuItem.Text = Properties.Resources.ContextMenuRefresh;
            m_refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            m_refreshToolStripMenuItem.Click += new EventHandler(RefreshToolStripMenuItem_Click);
            m_collapseToolStripMenuItem = new ToolStripMenuItem();
            m_collapseToolStripMenuItem.Text = Properties.Resources.ContextMenuCollapse;
            m_collapseToolStripMenuItem.Name = "collapseToolStripMenuItem";
            m_collapseToolStripMenuItem.Click += new EventHandler(CollapseToolStripMenuItem_Click);
            m_expandToolStripMenuItem = new ToolStripMenuItem();
            m_expandToolStripMenuItem.Text = Properties.Resources.ContextMenuExpand;
            m_expandToolStripMenuItem.Name = "expandToolStripMenuItem";
            m_expandToolStripMenuItem.Click += new EventHandler(ExpandToolStripMenuItem_Click);

            // Clearing first keeps repeated calls from piling up copies of the items.
            m_projectTreeMenu.Items.Clear();
            // Layout: group commands, a separator, folder commands, a separator, then refresh,
            // expand and collapse for the whole tree.
            m_projectTreeMenu.Items.AddRange(new ToolStripItem[] { m_newStaticToolStripMenuItem, 
                m_newDynamicToolStripMenuItem, m_editDynamicToolStripMenuItem, 
                m_renameToolStripMenuItem, m_deleteToolStripMenuItem, new ToolStripSeparator(), 
                m_newFolderToolStripMenuItem, m_renameFolderToolStripMenuItem, m_deleteFolderToolStripMenuItem, new ToolStripSeparator(), 
                m_refreshToolStripMenuItem, m_expandToolStripMenuItem, m_collapseToolStripMenuItem});
        }

        #endregion

        #region Context Menu Event Handlers

        /// <summary>
        /// Acts on m_currentFolder, which the folder selection callbacks set when the user
        /// right-clicks or picks a folder.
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
        /// Creates a folder under m_currentFolder through the folder manager. A null result leaves
        /// all state unchanged. Otherwise the new folder becomes current, and its tree node is
        /// expanded and selected if the tree already contains it.
        /// </summary>
        private void NewFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                IFolder folder = m_folderManager.CreateFolder(m_currentFolder);
                if (folder == null)
                {
                    return;
                }

                m_currentFolder = folder;
                if (m_currentFolder?.Id != null)
                {
                    // Can be null if the tree does not contain the new folder's node yet; in that
                    // case only m_currentFolder changes.
                    IProjectTreeFolder<Core.IStationGroup> subFolder = m_projectTreeRoot.GetSubFolder(m_currentFolder.Id);
                    if (subFolder != null)
                    {
                        subFolder.Expand();
                        subFolder.Select();
                    }
                }
            }
            catch (Exception exc)
            {
                Messaging.ShowErrorMessage(exc.ToString());
            }
        }

        private void ExpandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Expand and collapse always act on the root, not on the node that was
                // right-clicked.
                m_projectTreeRoot.Expand();
            }
            catch (Exception exc)
            {
                Messaging.ShowErrorMessage(exc.Message);
            }
        }

        private void CollapseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_projectTreeRoot.Collapse();
            }
            catch (Exception exc)
            {
                Messaging.ShowErrorMessage(exc.Message);
            }
        }

        private void RefreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Rebuilds from the services and restores which folders were expanded, so Refresh
                // keeps the user's layout.
                RebuildTreeNode();
            }
            catch (Exception exc)
            {
                Messaging.ShowErrorMessage(exc.Message);
            }
        }

        private void RenameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A null m_selectedStationGroup is handled by the overload, which returns without
                // prompting.
                RenameProjectTreeItem(m_selectedStationGroup);
            }
            catch (Exception exc)
            {
                Messaging.ShowErrorMessage(exc.Message);
            }
        }

        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(m_selectedStationGroup);
            }
            catch (Exception exc)
            {
                Messaging.ShowErrorMessage(exc.Message);
            }
        }

        /// <summary>
        /// Opens the sample set editor for a designed group that has a source sample set. Any other
        /// group opens the query builder on a query item built from the group. With no selected
        /// group, nothing happens.
        /// </summary>
        private void EditDynamicToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_selectedStationGroup == null) { return; }
                if (m_selectedStationGroup.IsDesigned && m_selectedStationGroup.Design.SourceConditionSampleSet != null)
                {
                    ChemistryServices.Samples.OpenSampleSetEditor(m_selectedStationGroup.Design.SourceConditionSampleSet);
                }
                else
                {
                    CoreServices.QueryBuilder.OpenQueryBuilder(new StationQueryItem(m_selectedStationGroup));
                }
            }
            catch (Exception exc)
            {
                Messaging.ShowErrorMessage(exc.Message);
            }
        }

        /// <summary>
        /// Opens the query builder with a new query tied to the station-group source and to
        /// m_currentFolder, then expands the root and switches to the query builder tab.
        /// </summary>
        private void NewDynamicToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                QueryItem qi;
                CoreServices.QueryBuilder.OpenQueryBuilderWithNewQuery(StationGroupQuerySource.Instance, m_currentFolder, out qi);
                m_projectTreeRoot.Expand();
                CoreServices.Shell.SelectTab("QueryBuilder");
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc, Properties.Resources.msgCannotLoadModule);
            }
        }

        /// <summary>
        /// Prompts for a name of at most 50 characters and returns on Cancel. It then validates the
        /// name and creates a group in m_currentFolder, with the true argument as the second
        /// parameter of CreateNewStationGroup. The root is expanded only when creation returns a
        /// group.
        /// </summary>
        private void NewStaticToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string groupName = "";
                using (InputBox prompt = new InputBox(CoreServices.Help))
                {
                    prompt.Text = Properties.Resources.InputBoxTitleAddStaticStationGroup;
                    prompt.DescriptionText = Properties.Resources.InputBoxDescriptionStationGroupName;
                    prompt.AcceptLetterOrDigitOnly = false;
                    prompt.TextMaxLength = 50;
                    prompt.HelpTopicName = @"station_list_tab.htm";
                    if (prompt.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    groupName = prompt.Value;
                }

                // IsValidStationGroupName shows its own error message, so this method only needs
                // to return.
                if (!IsValidStationGroupName(groupName))
                {
                    return;
                }

                if (BaseServices.Stations.CreateNewStationGroup(groupName, true, m_currentFolder) != null)
                {
                    m_projectTreeRoot.Expand();
                }
            }
            catch (Exception exc)
            {
                Messaging.ShowErrorMessage(exc.Message);
            }
        }

        #endregion

        #region Context Menu Creation

        /// <summary>
        /// Menu for a folder, or for the root when isRoot is true. Group-specific commands are
        /// hidden, and rename and delete folder are hidden on the root only. Example:
        /// right-clicking the root shows new static, new dynamic (subject to the product check),
        /// new folder, refresh, expand and collapse.
        /// </summary>
        private ContextMenuStrip SetStatusForContextMenuForFolder(bool isRoot)
        {
            CreateStationContextMenu(m_folderManager);
            m_newStaticToolStripMenuItem.Visible = true;
            // New dynamic is hidden when the current product's short name equals "AQC" exactly,
            // because Equals here is case-sensitive.
            m_newDynamicToolStripMenuItem.Visible = !Product.CurrentProduct.ShortName.Equals("AQC");
            m_editDynamicToolStripMenuItem.Visible = false;
            m_renameToolStripMenuItem.Visible = false;
            m_deleteToolStripMenuItem.Visible = false;
            m_newFolderToolStripMenuItem.Visible = true;
            m_renameFolderToolStripMenuItem.Visible = !isRoot;
            m_deleteFolderToolStripMenuItem.Visible = !isRoot;
            return SetContextMenu();
        }

        /// <summary>
        /// Menu for a station group. Folder rename and delete are hidden, edit dynamic shows only
        /// for a dynamic group, and rename and delete are hidden on the All Stations node.
        /// </summary>
        private ContextMenuStrip SetStatusForContextMenuForItem()
        {
            CreateStationContextMenu(m_folderManager);
            m_newStaticToolStripMenuItem.Visible = true;

            m_newDynamicToolStripMenuItem.Visible = !Product.CurrentProduct.ShortName.Equals("AQC");
            m_editDynamicToolStripMenuItem.Visible = false;
            m_renameToolStripMenuItem.Visible = false;
            m_deleteToolStripMenuItem.Visible = false;
            m_newFolderToolStripMenuItem.Visible = true;
            m_renameFolderToolStripMenuItem.Visible = false;
            m_deleteFolderToolStripMenuItem.Visible = false;
            // With no selected group, the result is false and edit dynamic stays hidden.
            bool isDynamicStationGroup = m_selectedStationGroup != null 
                ? m_selectedStationGroup.Type == StationGroupType.Dynamic
                : false;
            m_editDynamicToolStripMenuItem.Visible = isDynamicStationGroup;

            bool isAllStationsNodeSelected = IsAllStationsNodeSelected();
            m_renameToolStripMenuItem.Visible = !isAllStationsNodeSelected;
            m_deleteToolStripMenuItem.Visible = !isAllStationsNodeSelected;
            return SetContextMenu();
        }

        /// <summary>
        /// Builds the strip that is actually returned to the tree. It also lets other modules add
        /// one extra item through NotifyProjectTreeContextMenuListeners; a failure in that step is
        /// shown, but the base menu is still returned.
        /// </summary>
        private ContextMenuStrip SetContextMenu()
        {
            ContextMenuStrip contextMenu = new ContextMenuStrip();

            if (m_projectTreeMenu.Items.Count > 0)
            {
                // The items are copied to an array first because adding a ToolStripItem to another
                // strip takes it out of its previous owner, which shrinks m_projectTreeMenu.Items
                // during the transfer.
                ToolStripItem[] items = new ToolStripItem[m_projectTreeMenu.Items.Count];
                m_projectTreeMenu.Items.CopyTo(items, 0);
                contextMenu.Items.AddRange(items);
            }

            try
            {
                ContextMenuStripEventArgs cmsArgs = new ContextMenuStripEventArgs();
                // The root flag and the group list tell other modules which groups the menu
                // applies to.
                cmsArgs.RootNode = m_isProjectTreeRootSelected;
                List<IStationGroup> stationGroups = GetCurrentSelectedStationGroups();
                cmsArgs.SelectedObjects.AddRange(stationGroups);

                CoreServices.Project.NotifyProjectTreeContextMenuListeners(cmsArgs);
                if (cmsArgs.ToolStripMenuItemForProjectTree != null)
                {
                    contextMenu.Items.AddRange(new ToolStripItem[] { new ToolStripSeparator(), cmsArgs.ToolStripMenuItemForProjectTree });
                }
            }
            catch (Exception exc)
            {
                Messaging.ShowErrorMessage(exc.Message);
            }

            return contextMenu;
        }

        /// <summary>
        /// Picks the groups the menu concerns. On the root it takes every group, with a current
        /// folder it takes that folder's groups, and otherwise it takes just
        /// m_selectedStationGroup. A null selected group is added as is.
        /// </summary>
        private List<IStationGroup> GetCurrentSelectedStationGroups()
        {
            List<IStationGroup> stationGroups = new List<IStationGroup>();
            if (m_isProjectTreeRootSelected)
            {
                stationGroups.AddRange(BaseServices.Stations.GetAllStationGroups());
            }
            else if (m_currentFolder != null)
            {
                stationGroups.AddRange(StationModel.Instance.GetStationGroups(m_currentFolder.Id));
            }
            else
            {
                stationGroups.Add(m_selectedStationGroup);
            }

            return stationGroups;
        }

        #endregion

        #region Event Handlers


        /// <summary>
        /// Rebuilds the tree, then looks up the active group's node by name and activates it. That
        /// keeps the highlighted node in step with the service's active group after adds, renames
        /// or deletes.
        /// </summary>
        private void Stations_StationGroupsChanged(object sender, EventArgs e)
        {
            try
            {
                RebuildTreeNode();

                if (m_projectTreeRoot == null) { return; }
                IStationGroup activeStationGroup = BaseServices.Stations.ActiveStationGroup;
                // Tree items are keyed by group name in RebuildTreeNode, so a lookup by name finds
                // the same node.
                IProjectTreeItem<Core.IStationGroup> projectTreeNode = m_projectTreeRoot.GetItem((activeStationGroup as IGroupedItem).Name);
                if (projectTreeNode != null)
                {
                    // Cleared around Activate so ProjectTreeItemActivated skips opening the
                    // station list view for this automatic re-activation.
                    m_showStationListAfterActivate = false;
                    projectTreeNode.Activate();
                    m_showStationListAfterActivate = true;
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        #endregion

        #region Project open, opening, closing

        /// <summary>
        /// Runs before the project is fully open. It selects the station list tab, points the
        /// station model at the project template, gets the folder manager, builds the menu, then
        /// shows and fills the tree. Database-related failures get their own message, and the
        /// status text is always reset.
        /// </summary>
        protected override void OnProjectOpening()
        {
            try
            {
                CoreServices.Shell.SetStatusText(Properties.Resources.LoadingModule);

                //显示一个默认的界面
                CoreServices.Shell.SelectTab("StationList");

                try
                {
                    StationModel.Instance.ProjectTemplate = BaseServices.TemplateService.Template;
                    // DeleteFolderItems is handed over as the callback used when a folder's
                    // contents must be deleted.
                    m_folderManager = CoreServices.Project.GetFolderManager(KnownTables.StationGroup, ModuleId.Station, DeleteFolderItems);
                    // This must come after the folder manager is assigned, because it asks that
                    // manager for the folder menu items.
                    CreateStationContextMenu(m_folderManager);
                    m_projectTreeRoot.Show();
                    RebuildTreeNode();
                }
                catch (Exception exc)
                {
                    Messaging.LogAndShowErrorMessage(exc, Properties.Resources.msgErrUpdatingDB);
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc, Properties.Resources.msgErrorFaildToRefresh);
            }
            finally
            {
                CoreServices.Shell.ResetStatusText();
            }
        }

        /// <summary>
        /// Activates the last used group, or the All Stations group, and then enables the three
        /// module buttons. A failure in SelectDefaultStationGroup skips the enabling, because both
        /// steps share one try block.
        /// </summary>
        protected override void OnProjectOpened()
        {
            try
            {
                SelectDefaultStationGroup();

                // enable module menu
                m_stationListButton.Enabled = true;
                m_stationDataButton.Enabled = true;
                m_nonStationDataButton.Enabled = true;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc, Properties.Resources.msgErrorFaildToRefresh);
            }
            finally
            {
                CoreServices.Shell.ResetStatusText();
            }
        }

        /// <summary>
        /// Undoes the opening steps: it drops the template and the current folder, disables the
        /// buttons, and empties and hides the tree.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                StationModel.Instance.ProjectTemplate = null;
                m_currentFolder = null;

                // disable module menu
                m_stationListButton.Enabled = false;
                m_stationDataButton.Enabled = false;
                m_nonStationDataButton.Enabled = false;

                m_projectTreeRoot.Clear();
                m_projectTreeRoot.Hide();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// For each table that has fields in GridSettings.UnhiddenFields, it builds a grid control
        /// for the table, makes those columns visible in the first band and saves the grid
        /// settings. The saved layout then keeps them visible. A null map returns at once, and
        /// tables with an empty list are skipped.
        /// </summary>
        protected override void OnProjectClosing()
        {
            if (GridSettings.UnhiddenFields == null)
            {
                return;
            }

            foreach (Table table in GridSettings.UnhiddenFields.Keys)
            {
                if (GridSettings.UnhiddenFields[table].Count != 0)
                {
                    UserControlTable userControlTable = new UserControlTable(table, null);
                    foreach (Field field in GridSettings.UnhiddenFields[table])
                    {
                        // Columns are found by field name in band 0, so this needs a column of
                        // that name to exist in the grid's first band.
                        userControlTable.UltraGrid.DisplayLayout.Bands[0].Columns[field.Name].Hidden = false;
                    }

                    userControlTable.SaveGridSettings();
                }
            }
        }
        #endregion

        #region Non-Interface Methods
        /// <summary>
        /// The three handlers below back the View menu entries and only add logging of errors
        /// around the ShowForm methods.
        /// </summary>
        private void OpenStationListViewHandler(object sender, EventArgs e)
        {
            try
            {
                ShowFormStationListView();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void OpenStationDataViewHandler(object sender, EventArgs e)
        {
            try
            {
                ShowFormStationDataView();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }
        private void OpenNonStationDataViewHandler(object sender, EventArgs e)
        {
            try
            {
                ShowFormNonStationDataView();
            }
            catch (Exception exc)
            {
            	Messaging.LogAndShowErrorMessage(exc);
            }
        }
        /// <summary>
        /// Compares the selected group's name with the All Stations resource name, ignoring case
        /// with current-culture rules. Returns false when no group is selected.
        /// </summary>
        private bool IsAllStationsNodeSelected()
        {
            if (m_selectedStationGroup == null)
            {
                return false;
            }

            return (m_selectedStationGroup as IGroupedItem).Name.Equals(Properties.Resources.AllStationsNode, StringComparison.CurrentCultureIgnoreCase);
        }


        // displays station data view tab and set focus to it.
        private void ShowFormStationDataView()
        {
            // SelectTab returns false when no tab with this key exists yet. Only then is a new
            // view created, so repeated clicks reuse one tab.
            if (!CoreServices.Shell.SelectTab("StationData"))
            {
                CoreServices.Shell.CreateModuleForm(new StationDataView(), "StationData", Properties.Resources.StationDataViewTitle, true, AnonymousUsageAPI.Module.StationData);
            }
        }

        // displays nonstation data view tab and set focus to it.
        private void ShowFormNonStationDataView()
        {
            if (!CoreServices.Shell.SelectTab("NonStationData"))
            {
                CoreServices.Shell.CreateModuleForm(new NonStationDataView(), "NonStationData", Properties.Resources.NonStationDataViewTitle, true, AnonymousUsageAPI.Module.NonStationData);
            }
        }

        // displays station list view tab and set focus to it.
        private void ShowFormStationListView()
        {
            if (!CoreServices.Shell.SelectTab("StationList"))
            {
                CoreServices.Shell.CreateModuleForm(new StationManagerView(), "StationList", Properties.Resources.StationListViewTitle, true, AnonymousUsageAPI.Module.StationManager);
            }
        }

        /// <summary>
        /// Each View menu entry opens the same tab as the matching toolbar button, through the same
        /// ShowForm method.
        /// </summary>
        private void CreateViewStationListMenuItem()
        {
            ToolStripMenuItem viewStationListMenuItem = new ToolStripMenuItem(Properties.Resources.StationListMenuOption);
            viewStationListMenuItem.Image = Properties.Resources.pin2_blue_16;
            viewStationListMenuItem.Click += OpenStationListViewHandler;
            CoreServices.Shell.AddViewMenuItem(viewStationListMenuItem);
        }

        private void CreateViewStationDataMenuItem()
        {
            ToolStripMenuItem viewStationDataMenuItem = new ToolStripMenuItem(Properties.Resources.StationDataMenuOption);
            viewStationDataMenuItem.Image = Properties.Resources.table_16;
            viewStationDataMenuItem.Click += OpenStationDataViewHandler;
            CoreServices.Shell.AddViewMenuItem(viewStationDataMenuItem);
        }

        private void CreateViewNonStationDataMenuItem()
        {
            ToolStripMenuItem viewNonStationDataMenuItem = new ToolStripMenuItem(Properties.Resources.NonStationDataMenuOption);
            viewNonStationDataMenuItem.Image = Properties.Resources.link_delete_16;
            viewNonStationDataMenuItem.Click += OpenNonStationDataViewHandler;
            CoreServices.Shell.AddViewMenuItem(viewNonStationDataMenuItem);
        }

        #endregion

        #region Show and ReDraw the Menu Tree
        /// <summary>
        /// Needs m_projectTreeRoot from Initialize. Expanded folder ids are read before Clear and
        /// restored at the end, so a rebuild does not collapse the user's folders. The steps are:
        /// capture the expanded state, clear, add folders, add every group under its folder,
        /// restore.
        /// </summary>
        public void RebuildTreeNode()
        {
            // save expansion state for restoration after the rebuild
            List<int> expandedFolderIds = m_projectTreeRoot.GetExpandedFolderIds();
            m_projectTreeRoot.Clear();

            List<IFolder> folders = BaseServices.Folders.GetFolderList(1);
            m_projectTreeRoot.PopulateFolders(folders);
            // Each group gets an image key chosen by its type and is placed either in its folder
            // node or directly under the root.
            foreach (Core.IStationGroup stationGroup in BaseServices.Stations.GetAllStationGroups(true))
            {
                // The image key defaults to the static icon. Only the AllStations and Dynamic types
                // get other icons, and these keys must match the ones registered in Initialize.
                string groupType = "StaticStationGroup";
                if (stationGroup.Type == StationGroupType.AllStations)
                {
                    groupType = "AllStationsGroup";
                }
                else if (stationGroup.Type == StationGroupType.Dynamic)
                {
                    groupType = "DynamicStationGroup";
                }

                // A group whose FolderId has no matching folder node falls back to the root.
                // Example: FolderId 7 with no folder 7 in the list still shows at the top level
                // instead of vanishing.
                if (stationGroup.FolderId != null)
                {
                    IProjectTreeFolder<Core.IStationGroup> folder = m_projectTreeRoot.GetSubFolder((int)stationGroup.FolderId);
                    if (folder != null)
                    {
                        folder.AddItem(stationGroup.Name, stationGroup, groupType);
                    }
                    else
                    {
                        m_projectTreeRoot.AddItem(stationGroup.Name, stationGroup, groupType);
                    }
                }
                else
                {
                    m_projectTreeRoot.AddItem(stationGroup.Name, stationGroup, groupType);
                }
            }

            m_projectTreeRoot.RestoreExpandedState(expandedFolderIds);
        }

        
        /// <summary>
        /// Rejects a blank or whitespace name and the All Stations name, compared
        /// case-insensitively. It also rejects a name GetStationGroupByName already finds. Each
        /// rejection shows a message and returns false. Example: "all stations" fails when the
        /// resource name differs only in case.
        /// </summary>
        private bool IsValidStationGroupName(string name)
        {
            // "All" meaning "All Stations" is not valid
            if (string.IsNullOrWhiteSpace(name) || string.Compare(name, Properties.Resources.AllStationsNode, true) == 0)
            {
                Messaging.ShowErrorMessage(Properties.Resources.msgErrorStationGroupNameInvalid);
                return false;
            }

            // can not be a duplicate
            if (Core.Services.BaseServices.Stations.GetStationGroupByName(name, false) != null)
            {
                Messaging.ShowErrorMessage(Properties.Resources.msgErrorStationGroupNameAlreadyExists);
                return false;
            }

            return true;
        }
        // determines if the node is a station group node
        private bool IsStationGroupNode(TreeNode node, out string groupName)
        {
            // The out value is set before any return, so callers always receive a string.
            groupName = "";
            if (node == null)
            {
                return false;
            }

            if (node.Tag is IStationGroup)
            {
                groupName = (node.Tag as IStationGroup).Name;
                return true;
            }
            else if (node.Tag is IStationGroup)
            {
                groupName = (node.Tag as IStationGroup).Name;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the last active group name and falls back to the All Stations group when that name
        /// is blank or has no tree node. It then expands the root and activates the node, which
        /// goes through ProjectTreeItemActivated and sets the active group. With no node at all, it
        /// only logs a warning. Exceptions pass up to OnProjectOpened, and the status text is reset
        /// either way.
        /// </summary>
        private void SelectDefaultStationGroup()
        {
            try
            {
                string groupName = Core.Services.BaseServices.Stations.GetLastActiveStationGroupName();
                IProjectTreeItem<IStationGroup> node = m_projectTreeRoot.GetItem(groupName);
                if (string.IsNullOrWhiteSpace(groupName) || node == null)
                {
                    groupName = (Core.Services.BaseServices.Stations.AllStationsGroup as IGroupedItem).Name;
                    node = m_projectTreeRoot.GetItem(groupName);
                }

                CoreServices.Shell.SetStatusText(String.Format(Properties.Resources.LoadingDefaultStationGroup, groupName));
                if (node != null)
                {
                    m_projectTreeRoot.Expand();
                    node.Activate();
                }
                else
                {
                    Logger.LogWarning("No station group selected after opening project! Could not find station group: " + groupName);
                }
            }
            finally
            {
                CoreServices.Shell.ResetStatusText();
            }
        }

        // delete recursively
        private bool DeleteFolderItems(int folderId)
        {
            // Deletes depth first: the folder's groups, then each subfolder by recursion, then the
            // folder itself. Loops run from the last index down, so indexes stay valid if a
            // deletion shrinks a collection. Example: groups A and B plus subfolder S holding C
            // deletes B, A, C, S, then the folder.
            IProjectTreeFolder<IStationGroup> folder = m_projectTreeRoot.GetSubFolder(folderId);

            for (int i = folder.Items.Count - 1; i >= 0; i--)
            {
                IProjectTreeItem<IStationGroup> stationItem = folder.Items[i];
                BaseServices.Stations.DeleteStationGroup(stationItem.Item);
            }

            for (int i = folder.Folders.Count - 1; i >= 0; i--)
            {
                IProjectTreeFolder<IStationGroup> subFolder = folder.Folders[i];
                DeleteFolderItems(subFolder.Item.Id);
            }

            // The folder row is deleted only after everything it contained, so no group or
            // subfolder is left pointing at a removed folder.
            BaseServices.Folders.DeleteFolder(folder.Item, 1);
            return true;
        }

        /// <summary>
        /// Passes the folder's child count to the folder manager, which decides whether to delete.
        /// On success it clears m_currentFolder if that folder was deleted.
        /// </summary>
        private void DeleteFolder(IFolder folder)
        {
            try
            {
                if (folder == null)
                {
                    return;
                }

                IProjectTreeFolder<IStationGroup> projectTreeFolder = m_projectTreeRoot.GetSubFolder(folder.Id);
                // The count is direct groups plus direct subfolders. Example: 2 groups and 1
                // subfolder give 3.
                if (m_folderManager.DeleteFolder(folder, projectTreeFolder.Items.Count + projectTreeFolder.Folders.Count))
                {
                    if (m_currentFolder == folder)
                    {
                        m_currentFolder = null;
                    }

                    if (projectTreeFolder != null)
                    {
                        projectTreeFolder.Expand();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, string.Format(Properties.Resources.UnableToDeleteFolder, folder.Name));
            }
        }
        #endregion


        #region Implementation of IProjectTreeHost<IStationGroup>

        /// <summary>
        /// A group was right-clicked, so the root flag is cleared before the item menu is built.
        /// </summary>
        public ContextMenuStrip GetProjectTreeItemContextMenu(IStationGroup item)
        {
            m_isProjectTreeRootSelected = false;
            return SetStatusForContextMenuForItem();
        }

        public void MoveItemToFolder(IStationGroup item, IFolder folder)
        {
            // Moves the group by its Id in the station group table into the target folder.
            BaseServices.Folders.MoveItemIntoFolder(KnownTables.StationGroup, item.Id, folder);
        }

        /// <summary>
        /// Asks for confirmation with the group's name and deletes only on Yes. The root is
        /// expanded only when the service reports success.
        /// </summary>
        public void DeleteProjectTreeItem(IStationGroup item)
        {
            if (item == null) { return; }

            string name = (item as IGroupedItem).Name;
            if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.msgConfirmDeletion, name), false) == DialogResult.Yes)
            {
                if (BaseServices.Stations.DeleteStationGroup(item))
                {
                    m_projectTreeRoot.Expand();
                }
            }
        }

        /// <summary>
        /// Prompts with the current name filled in. After Cancel, a failed validation, or the All
        /// Stations node being selected, nothing changes. IsAllStationsNodeSelected reads
        /// m_selectedStationGroup, the group last selected or activated in the tree.
        /// </summary>
        public void RenameProjectTreeItem(IStationGroup item)
        {
            IStationGroup stationGroupToRename = item;
            if (stationGroupToRename == null) { return; }

            string groupName = "";
            using (InputBox prompt = new InputBox(CoreServices.Help))
            {
                prompt.Text = Properties.Resources.InputBoxTitleRenameStationGroup;
                prompt.DescriptionText = Properties.Resources.InputBoxDescriptionStationGroupName;
                prompt.Value = (stationGroupToRename as IGroupedItem).Name;
                prompt.AcceptLetterOrDigitOnly = false;
                prompt.TextMaxLength = 50;
                prompt.HelpTopicName = @"station_list_tab.htm";
                if (prompt.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                groupName = prompt.Value;
            }

            if (!IsValidStationGroupName(groupName))
            {
                return;
            }

            if (!IsAllStationsNodeSelected() &&
                BaseServices.Stations.RenameStationGroup(stationGroupToRename, groupName))
            {
                m_projectTreeRoot.Expand();
            }
        }

        #endregion

        #region Implementation of IProjectTreeHost<IFolder>
        /// <summary>
        /// Folder deletion goes through DeleteFolder, which handles confirmation through the folder
        /// manager and reports errors.
        /// </summary>
        public void DeleteProjectTreeItem(IFolder item)
        {
            if (item == null) { return; }
            DeleteFolder(item);
        }

        public void RenameProjectTreeItem(IFolder item)
        {
            if (item == null) { return; }
            // Renaming is left entirely to the folder manager.
            m_folderManager.RenameFolder(item);
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            // The tree passes null for the root node, and that null sets both the root flag and
            // the root menu layout.
            m_isProjectTreeRootSelected = (item == null);
            return SetStatusForContextMenuForFolder(m_isProjectTreeRootSelected);
        }

        /// <summary>
        /// The service moves the folder, then the in-memory ParentFolderId is updated to match. A
        /// null target gives a null parent.
        /// </summary>
        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            BaseServices.Folders.MoveFolderToFolder(item, folder);
            item.ParentFolderId = folder?.Id;
        }

        public void ProjectTreeItemActivated(IFolder item)
        {
            // Activating or selecting a folder makes it the target for new groups and folders.
            m_currentFolder = item;
        }

        public void ProjectTreeItemSelected(IFolder item)
        {
            m_currentFolder = item;
        }
        #endregion

        #region Implementation of IProjectTreeListener<IStationGroup>

        /// <summary>
        /// Remembers the group. For a non-null group, it may first open the station list view,
        /// depending on the user setting and the m_showStationListAfterActivate flag. Then it makes
        /// the group active in the station service.
        /// </summary>
        public void ProjectTreeItemActivated(IStationGroup stationGroup)
        {
            m_selectedStationGroup = stationGroup;
            if (stationGroup != null)
            {
                if (m_showStationListAfterActivate 
                    && UserSettings.Default.StationGroupActivationMode == StationGroupActivationMode.ShowStationListView)
                {
                    ShowFormStationListView();
                }
                BaseServices.Stations.SetActiveStationGroup(stationGroup);
            }
        }

        /// <summary>
        /// Clears m_currentFolder so folder-scoped commands and GetCurrentSelectedStationGroups
        /// stop using a folder picked earlier.
        /// </summary>
        public void ProjectTreeItemSelected(IStationGroup stationGroup)
        {
            m_selectedStationGroup = stationGroup;
            m_currentFolder = null;
        }

        #endregion
    }
}

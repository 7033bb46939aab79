/*
 * Adds an online sharing section to the module menu and the project tree, and opens the export
 * dialog from both. Run builds a disabled menu item and a hidden root node. Opening a project
 * creates the folder manager and the context menu, then shows and fills the tree; closing the
 * project hides the tree again. The tree selection callbacks store the current folder or
 * configuration in two fields, and the context menu handlers act on whatever those fields hold.
 * Every change rebuilds the whole tree by clearing it and re-adding folders first, then
 * configurations.
 */
using Microsoft.Practices.CompositeUI.EventBroker;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Net;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.Infrastructure.Library.Utility;
using GALMETRA.DataManagement.OnlineSharing.Data;
using GALMETRA.DataManagement.OnlineSharing.Services;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.OnlineSharing
{
    /// <summary>
    /// The same instance is passed for three of the arguments of CreateProjectTreeNode in AddViews,
    /// so this class receives the callbacks for folder nodes and for configuration nodes, and also
    /// rebuilds the root node.
    /// </summary>
    public class ModuleController : WorkItemController,
                                    IProjectTreeListener<IFolder>,
                                    IProjectTreeListener<IOnlineSharingConfiguration>,
                                    IProjectTreeRootNodeHost
    {
        #region Fields

        /// <summary>
        /// Module menu entry that opens the dialog for a new configuration. OnProjectOpened enables
        /// it and OnProjectClosed disables it again.
        /// </summary>
        ToolStripMenuItem m_exportOnlineSharingMenuItem;
        readonly string m_onlineSharingImageKey = "OnlineSharing";
        /// <summary>
        /// These context menu items are created in CreateOnlineSharingContextMenu on each project
        /// opening. They stay null until the first project opens, and
        /// EnableDisableOnlineSharingContextMenu dereferences them.
        /// </summary>
        ToolStripMenuItem m_newOnlineSharingConfigurationToolStripMenuItem;
        ToolStripMenuItem m_openOnlineSharingConfigurationToolStripMenuItem;
        ToolStripMenuItem m_deleteOnlineSharingConfigurationToolStripMenuItem;
        ToolStripMenuItem m_renameOnlineSharingConfigurationToolStripMenuItem;
        ToolStripMenuItem m_openPublishedAddressToolStripMenuItem;
        ToolStripMenuItem m_collapseFolderToolStripMenuItem;
        ToolStripMenuItem m_expandFolderToolStripMenuItem;
        ToolStripMenuItem m_newFolderToolStripMenuItem;
        ToolStripMenuItem m_renameFolderToolStripMenuItem;
        ToolStripMenuItem m_deleteFolderToolStripMenuItem;
        /// <summary>
        /// One context menu instance is returned for every node kind. Only the visibility of its
        /// items is switched for each request.
        /// </summary>
        ContextMenuStrip m_onlineSharingContextMenu = new ContextMenuStrip();
        /// <summary>
        /// Created once in AddViews. After that it is only shown, hidden and cleared, never
        /// recreated.
        /// </summary>
        IProjectTreeFolder<IOnlineSharingConfiguration> m_onlineSharingRoot;
        /// <summary>
        /// Selecting a folder sets this field and clears m_currentOnlineSharingSettings, and
        /// selecting a configuration does the reverse. Selecting the root passes a null folder,
        /// which leaves both fields null.
        /// </summary>
        IFolder m_currentFolder;
        IOnlineSharingConfiguration m_currentOnlineSharingSettings;
        /// <summary>
        /// Obtained again on each project opening. It supplies the three folder menu items and
        /// performs folder create, rename and delete.
        /// </summary>
        IFolderManager m_onlineSharingFolderManager;

        /// <summary>
        /// The kind of node the context menu is being prepared for. Root is chosen when the folder
        /// callback receives a null item.
        /// </summary>
        public enum SelectedItem
        {
            Root,
            Folder,
            Configuration
        }

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// AddViews must run before any project opens, because OnProjectOpening calls Show on the
        /// root node that AddViews creates.
        /// </summary>
        public override void Run()
        {
            this.ExtendMenu();
            this.ExtendToolStrip();
            this.AddViews();

        }

        #endregion Public Methods

        #region Private Methods

        void ExtendMenu()
        {
            this.m_exportOnlineSharingMenuItem = new ToolStripMenuItem("Online &Sharing");
            this.m_exportOnlineSharingMenuItem.Enabled = false;
            this.m_exportOnlineSharingMenuItem.Image = Properties.Resources.environment_16;
            // Opens the dialog with no configuration, so the dialog creates a new one and places
            // it in m_currentFolder.
            this.m_exportOnlineSharingMenuItem.Click += new EventHandler(this.ExportOnlineSharingMenuItem_Click);

            CoreServices.Shell.AddModuleMenuItem(this.m_exportOnlineSharingMenuItem);
        }

        void ExtendToolStrip()
        {
        }

        void AddViews()
        {
            // The icon is registered under the key first, because the root node and every
            // configuration item refer to it only by that key.
            CoreServices.Project.AddProjectTreeImage(Properties.Resources.environment_16, this.m_onlineSharingImageKey);

            this.m_onlineSharingRoot = CoreServices.Project.CreateProjectTreeNode<IOnlineSharingConfiguration>(Properties.Resources.OnlineSharingNode,
                                                                                            this.m_onlineSharingImageKey,
                                                                                            this,
                                                                                            this,
                                                                                            this,
                                                                                            null
                                                                                            );
            // Stays hidden until OnProjectOpening shows it.
            this.m_onlineSharingRoot.Hide();
        }


        /// <summary>
        /// Runs on every project opening. It recreates all items and clears the menu before adding
        /// them, so the menu never collects duplicates.
        /// </summary>
        public void CreateOnlineSharingContextMenu(IFolderManager folderManager)
        {
            // These three items come from the folder manager and route their clicks back to this
            // controller's handlers.
            this.m_newFolderToolStripMenuItem = folderManager.GetNewFoldersPopupItem(NewFolderToolStripMenuItem_Click);
            this.m_renameFolderToolStripMenuItem = folderManager.GetRenameFoldersPopupItem(RenameFolderToolStripMenuItem_Click);
            this.m_deleteFolderToolStripMenuItem = folderManager.GetDeleteFoldersPopupItem(DeleteFolderToolStripMenuItem_Click);

            this.m_newOnlineSharingConfigurationToolStripMenuItem = new ToolStripMenuItem();
            this.m_newOnlineSharingConfigurationToolStripMenuItem.Text = Properties.Resources.ContextMenuNewConfiguration;
            this.m_newOnlineSharingConfigurationToolStripMenuItem.Name = "m_newOnlineSharingConfigurationToolStripMenuItem";
            // Uses the same handler as the module menu item: the dialog opens with no
            // configuration and is given the current folder as the target.
            this.m_newOnlineSharingConfigurationToolStripMenuItem.Click += new EventHandler(this.ExportOnlineSharingMenuItem_Click);

            this.m_openOnlineSharingConfigurationToolStripMenuItem = new ToolStripMenuItem();
            this.m_openOnlineSharingConfigurationToolStripMenuItem.Text = Properties.Resources.ContextMenuOpen;
            this.m_openOnlineSharingConfigurationToolStripMenuItem.Name = "m_openOnlineSharingConfigurationToolStripMenuItem";
            this.m_openOnlineSharingConfigurationToolStripMenuItem.Click += new EventHandler(this.OpenOnlineSharingConfigurationToolStripMenuItem_Click);

            this.m_openPublishedAddressToolStripMenuItem = new ToolStripMenuItem();
            // Has no click handler. It only serves as the parent of a dropdown that is filled with
            // publish links each time the menu opens on a configuration.
            this.m_openPublishedAddressToolStripMenuItem.Text = Properties.Resources.ContextMenuLaunchBrowser;
            this.m_openPublishedAddressToolStripMenuItem.Name = "m_openPublishedAddressToolStripMenuItem";

            this.m_deleteOnlineSharingConfigurationToolStripMenuItem = new ToolStripMenuItem();
            this.m_deleteOnlineSharingConfigurationToolStripMenuItem.Text = Properties.Resources.ContextMenuDelete;
            this.m_deleteOnlineSharingConfigurationToolStripMenuItem.Name = "m_deleteOnlineSharingConfigurationToolStripMenuItem";
            this.m_deleteOnlineSharingConfigurationToolStripMenuItem.Click += new EventHandler(this.DeleteOnlineSharingToolStripMenuItem_Click);

            this.m_renameOnlineSharingConfigurationToolStripMenuItem = new ToolStripMenuItem();
            this.m_renameOnlineSharingConfigurationToolStripMenuItem.Text = Properties.Resources.ContextMenuRename;
            this.m_renameOnlineSharingConfigurationToolStripMenuItem.Name = "m_renameOnlineSharingConfigurationToolStripMenuItem";
            this.m_renameOnlineSharingConfigurationToolStripMenuItem.Click += new EventHandler(this.RenameOnlineSharingToolStripMenuItem_Click);

            this.m_collapseFolderToolStripMenuItem = new ToolStripMenuItem();
            this.m_collapseFolderToolStripMenuItem.Text = Properties.Resources.ContextMenuCollapse;
            this.m_collapseFolderToolStripMenuItem.Name = "m_collapseFolderToolStripMenuItem";
            this.m_collapseFolderToolStripMenuItem.Click += new EventHandler(this.CollapseOnlineSharingStripMenuItem_Click);

            this.m_expandFolderToolStripMenuItem = new ToolStripMenuItem();
            this.m_expandFolderToolStripMenuItem.Text = Properties.Resources.ContextMenuExpand;
            this.m_expandFolderToolStripMenuItem.Name = "m_expandFolderToolStripMenuItem";
            this.m_expandFolderToolStripMenuItem.Click += new EventHandler(this.ExpandOnlineSharingToolStripMenuItem_Click);

            m_onlineSharingContextMenu.Items.Clear();
            m_onlineSharingContextMenu.Items.AddRange(new ToolStripItem[] { this.m_newOnlineSharingConfigurationToolStripMenuItem,
                                                                     this.m_openOnlineSharingConfigurationToolStripMenuItem,
                                                                     this.m_openPublishedAddressToolStripMenuItem,
                                                                     this.m_renameOnlineSharingConfigurationToolStripMenuItem,
                                                                     this.m_deleteOnlineSharingConfigurationToolStripMenuItem,
                                                                     new ToolStripSeparator(),
                                                                     this.m_newFolderToolStripMenuItem,
                                                                     this.m_renameFolderToolStripMenuItem,
                                                                     this.m_deleteFolderToolStripMenuItem,
                                                                     new ToolStripSeparator(),
                                                                     this.m_expandFolderToolStripMenuItem,
                                                                     this.m_collapseFolderToolStripMenuItem});
        }


        /// <summary>
        /// Sets item visibility for the node kind the menu is opening on. New configuration, new
        /// folder, expand and collapse are never changed here and stay visible.
        /// </summary>
        void EnableDisableOnlineSharingContextMenu(SelectedItem item)
        {
            m_openOnlineSharingConfigurationToolStripMenuItem.Visible = item == SelectedItem.Configuration;
            m_deleteOnlineSharingConfigurationToolStripMenuItem.Visible = item == SelectedItem.Configuration;
            m_renameOnlineSharingConfigurationToolStripMenuItem.Visible = item == SelectedItem.Configuration;

            if (item == SelectedItem.Configuration)
            {
                this.m_openPublishedAddressToolStripMenuItem.Visible = true;

                try
                {
                    // Cleared on every call, so links from a configuration that was clicked
                    // earlier don't remain under this one.
                    this.m_openPublishedAddressToolStripMenuItem.DropDownItems.Clear();
                    // Sort descending by date
                    var settings = OnlineSharingSettings.Deserialize(this.m_currentOnlineSharingSettings.Data);
                    // Sorts by publish time, newest first. For example, a link published at time
                    // t2 later than t1 is listed above the t1 link.
                    var sorted = from entry in settings.PublishLinks orderby entry.Value descending select entry;
                    int i = 0;
                    foreach (var link in sorted)
                    {
                        // The label shows only the publish time. The URL held in Key is the value
                        // passed to Process.Start when the item is clicked.
                        var text = string.Format(Properties.Resources.PublishLinkLabel, link.Value.ToString());
                        var linkMenuItem = new ToolStripMenuItem() { Text = text };
                        // In C# 5 and later the foreach variable is a fresh variable in each
                        // iteration, so each menu item's lambda opens its own link.
                        linkMenuItem.Click += (o, s) => System.Diagnostics.Process.Start(link.Key);
                        m_openPublishedAddressToolStripMenuItem.DropDownItems.Add(linkMenuItem);
                        // The counter is incremented after each add, so the list stops at five
                        // items. With seven links, i reaches 5 after the fifth add and the loop
                        // breaks.
                        if (++i >= 5) break;
                    }
                }
                catch (Exception exc)
                {
                    Logger.LogException(exc);
                }

                // Reached when there are no links or when reading them failed. A disabled
                // placeholder item says the configuration has not been published.
                if (this.m_openPublishedAddressToolStripMenuItem.DropDownItems.Count == 0)
                {
                    var m_noPublishedAddressToolStripMenuItem = new ToolStripMenuItem() { Text = Properties.Resources.OnlineSharingHasNotBeenPublished, Enabled = false };
                    this.m_openPublishedAddressToolStripMenuItem.DropDownItems.Add(m_noPublishedAddressToolStripMenuItem);
                }
            }
            else
            {
                this.m_openPublishedAddressToolStripMenuItem.Visible = false;
            }

            // A folder shows the folder rename and delete items. The root shows neither.
            m_renameFolderToolStripMenuItem.Visible = item == SelectedItem.Folder;
            m_deleteFolderToolStripMenuItem.Visible = item == SelectedItem.Folder;
        }

        #region Context Menu Event Handling

        void ExpandOnlineSharingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Expands the whole online sharing root, whichever node the menu was opened on.
                this.m_onlineSharingRoot.Expand();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void CollapseOnlineSharingStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.m_onlineSharingRoot.Collapse();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void RenameOnlineSharingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Acts on the configuration stored by the last selection. RenameProjectTreeItem
                // returns quietly if that value is null.
                RenameProjectTreeItem(this.m_currentOnlineSharingSettings);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void DeleteOnlineSharingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(this.m_currentOnlineSharingSettings);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void OpenOnlineSharingConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The finally block restores the cursor after the modal dialog closes, and also if
            // launching throws.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                LaunchOnlineSharing(this.m_currentOnlineSharingSettings);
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

        void ExportOnlineSharingMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                LaunchOnlineSharing();
            }
            catch (Microsoft.Practices.CompositeUI.EventBroker.EventTopicException ex)
            {
                // This gives the user a better report about errors thrown on the Online Sharing app (Eg. not responding or internal error)
                Messaging.LogAndShowErrorMessage(ex.Exceptions[0]);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion Context Menu Event Handling

        protected override void OnProjectOpening()
        {
            try
            {
                // Binds folder handling to the online sharing table and module. When a folder is
                // deleted, the manager calls back DeleteOnlineSharingFolder.
                this.m_onlineSharingFolderManager = CoreServices.Project.GetFolderManager(KnownTables.OnlineSharing, ModuleId.OnlineSharing, DeleteOnlineSharingFolder);
                // The menu needs this opening's folder manager, so it is built here, before the
                // root is shown and filled.
                CreateOnlineSharingContextMenu(this.m_onlineSharingFolderManager);
                this.m_onlineSharingRoot.Show();
                RefreshOnlineSharingTree();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectOpened()
        {
            try
            {
                m_exportOnlineSharingMenuItem.Enabled = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectClosed()
        {
            try
            {
                m_exportOnlineSharingMenuItem.Enabled = false;
                // Only hides the root and leaves its nodes in place. The next opening clears them
                // through RefreshOnlineSharingTree.
                this.m_onlineSharingRoot.Hide();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Launch the Online Sharing app. Raises an event on any error.
        /// </summary>
        void LaunchOnlineSharing(IOnlineSharingConfiguration configuration = null)
        {
            // A null configuration opens the form for creating a new one. The form is disposed
            // once the modal dialog returns.
            using (var form = new FormExportOnlineSharing(configuration))
            {
                // Rebuilds the tree whenever the form reports that configurations changed, so new
                // or renamed entries appear while the dialog is still open.
                form.OnConfigurationsModified += (s, e) => RefreshOnlineSharingTree();

                // Only a new configuration takes the current folder. An existing configuration
                // keeps its own folder.
                if (configuration == null)
                    form.ConfigurationFolder = this.m_currentFolder;

                form.AddSettingsControl(new ProjectSettingsControl());

                // Subscribers of this global topic can add pages to the form. An exception from a
                // subscriber reaches ExportOnlineSharingMenuItem_Click, which catches
                // EventTopicException and shows the first inner exception.
                WorkItem.RootWorkItem.EventTopics["OnlineSharingLaunching"].Fire(this,
                    new OnlineSharingLaunchingEventArgs(form), null, PublicationScope.Global);
                // The modules that add their pages through the shell service (the query builder's
                // queries and charts, the map manager's maps) get the host from it.
                CoreServices.Shell.GetOnlineSharingControls(form);

                // Mark the feature as used, for analytics
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.OnlineSharing, "Opened");

                // Blocks until the dialog closes. The Closed action is sent only when ShowDialog
                // returns without throwing.
                form.ShowDialog();

                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.OnlineSharing, "Closed");
            }
        }

        #region ProjectTree
        #region IProjectTreeItemHandler<IOnlineSharingSetting>
        /// <summary>
        /// Activating a configuration node stores it as current and opens it in the dialog straight
        /// away.
        /// </summary>
        public void ProjectTreeItemActivated(IOnlineSharingConfiguration item)
        {

            try
            {
                this.m_currentOnlineSharingSettings = item;
                LaunchOnlineSharing(this.m_currentOnlineSharingSettings);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Clearing the folder means that a new configuration launched afterwards is given no
        /// folder.
        /// </summary>
        public void ProjectTreeItemSelected(IOnlineSharingConfiguration item)
        {
            this.m_currentOnlineSharingSettings = item;
            this.m_currentFolder = null;
        }

        public void DeleteProjectTreeItem(IOnlineSharingConfiguration item)
        {
            if (item == null)
                return;

            // The confirmation defaults to No. The configuration is deleted and the tree rebuilt
            // only when the user answers Yes.
            if (Messaging.ShowYesNoMessage(String.Format(Properties.Resources.DeleteConfigurationConfirmation, item.Name), false) == DialogResult.Yes)
            {
                ConfigurationManager.DeleteConfiguration(item);
                RefreshOnlineSharingTree();
            }
        }
        public void RenameProjectTreeItem(IOnlineSharingConfiguration item)
        {
            if (item == null)
                return;

            using (var inputBox = new InputBox(CoreServices.Help))
            {
                List<string> currentNames = new List<string>();

                // get a list of current online sharing setting names excluding our own
                foreach (IOnlineSharingConfiguration settings in ConfigurationManager.GetProjectConfigurations())
                {
                    // Exact, case-sensitive comparison. Any other configuration with exactly the
                    // same name as this one is also left out of the restricted list.
                    if (!settings.Name.Equals(item.Name))
                        currentNames.Add(settings.Name);
                }

                inputBox.RestrictedValuesErrorMessage = Properties.Resources.ConfigurationNameExists;
                inputBox.RestrictedValues = currentNames;
                inputBox.Text = Properties.Resources.RenameConfiguration;
                inputBox.DescriptionText = Properties.Resources.Name;
                inputBox.Value = item.Name;
                // New names are limited to 50 characters.
                inputBox.TextMaxLength = 50;

                if (inputBox.ShowDialog() == DialogResult.OK)
                {
                    // An unchanged name skips the rename and the tree rebuild.
                    if (inputBox.Value.Equals(item.Name))
                        return;

                    ConfigurationManager.RenameConfiguration(item, inputBox.Value);
                    RefreshOnlineSharingTree();
                    // The rebuild clears the tree, so the root is expanded to keep the renamed
                    // item visible.
                    this.m_onlineSharingRoot.Expand();
                }
            }
        }

        #endregion IProjectTreeItemHandler<IOnlineSharingSetting>

        #region IProjectTreeContainerHandler<IFolder>

        public void DeleteProjectTreeItem(IFolder item)
        {
            if (item == null)
                return;

            // DeleteFolder asks for confirmation through the folder manager and rebuilds the tree
            // itself when the folder is deleted. The rebuild here runs in either case.
            DeleteFolder(item);
            RefreshOnlineSharingTree();
        }

        public void RenameProjectTreeItem(IFolder item)
        {
            if (item == null)
                return;

            this.m_onlineSharingFolderManager.RenameFolder(item);
            RefreshOnlineSharingTree();
        }

        /// <summary>
        /// Returns the shared menu after switching it to configuration mode. On failure it returns
        /// null, so no menu is shown.
        /// </summary>
        public ContextMenuStrip GetProjectTreeItemContextMenu(IOnlineSharingConfiguration item)
        {
            try
            {
                EnableDisableOnlineSharingContextMenu(SelectedItem.Configuration);
                return m_onlineSharingContextMenu;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return null;
            }
        }

        public void MoveItemToFolder(IOnlineSharingConfiguration item, IFolder folder)
        {
            // Moves the configuration by its Id within the online sharing table.
            BaseServices.Folders.MoveItemIntoFolder(KnownTables.OnlineSharing, item.Id, folder);
        }

        #region Context Menu Event Handling

        void DeleteFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteProjectTreeItem(this.m_currentFolder);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        void RenameFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RenameProjectTreeItem(this.m_currentFolder);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        void NewFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IFolder newFolder = null;
            try
            {
                // The current folder is null after the root or a configuration was selected. A
                // null result ends the handler without a rebuild.
                newFolder = this.m_onlineSharingFolderManager.CreateFolder(this.m_currentFolder);
                if (newFolder == null)
                    return;

                RefreshOnlineSharingTree();

                // The new folder becomes current, so a New configuration that follows lands inside
                // it.
                this.m_currentFolder = newFolder;

                // The rebuild replaced every node, so the new folder's node is looked up again by
                // Id before it is expanded and selected.
                if (this.m_currentFolder?.Id != null)
                {
                    var folder = this.m_onlineSharingRoot.GetSubFolder(this.m_currentFolder.Id);
                    if (folder != null)
                    {
                        folder.Expand();
                        folder.Select();
                    }
                }
                else
                {
                    this.m_onlineSharingRoot.Expand();
                }

            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.ToString());
            }
        }

        #endregion // Context Menu Event Handling


        #endregion IProjectTreeContainerHandler<IFolder>

        #region Refresh Project Tree

        private void RefreshOnlineSharingTree()
        {
            // The previous cursor is saved and restored rather than reset, so callers that already
            // show a wait cursor keep it.
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                this.m_onlineSharingRoot.GetExpandedFolderIds();

                // Full rebuild: every node is removed, then folders and configurations are added
                // again from storage.
                this.m_onlineSharingRoot.Clear();

                // Add Folders

                #region Folders

                var folders = BaseServices.Folders.GetFolderList((int)ZALNEVEXModule.OnlineSharing);

                // A parent is found only if it was added earlier in this loop. For a list [B with
                // parent A, A], B is added under the root, because A is not in the tree yet.
                foreach (var folder in folders)
                {
                    if (folder.ParentFolderId != null)
                    {
                        var parentFolder = this.m_onlineSharingRoot.GetSubFolder((int)folder.ParentFolderId);

                        if (parentFolder != null)
                            parentFolder.AddFolder(folder.Name, folder);
                        else
                            this.m_onlineSharingRoot.AddFolder(folder.Name, folder);
                    }
                    else
                    {
                        this.m_onlineSharingRoot.AddFolder(folder.Name, folder);
                    }
                }

                #endregion Folders


                // Add OnlineSharing configurations

                foreach (IOnlineSharingConfiguration setting in ConfigurationManager.GetProjectConfigurations())
                {
                    // Configurations are added after all folders so that every folder node can be
                    // found. A FolderId whose folder is not found places the configuration under
                    // the root.
                    if (setting.FolderId != null)
                    {
                        var folder = this.m_onlineSharingRoot.GetSubFolder((int)setting.FolderId);

                        if (folder != null)
                            folder.AddItem(setting.Name, setting, this.m_onlineSharingImageKey);
                        else
                            this.m_onlineSharingRoot.AddItem(setting.Name, setting, this.m_onlineSharingImageKey);
                    }
                    else
                    {
                        this.m_onlineSharingRoot.AddItem(setting.Name, setting, this.m_onlineSharingImageKey);
                    }
                }
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// The project tree reloads its root nodes through their hosts.
        /// </summary>
        public void RebuildTreeNode()
        {
            RefreshOnlineSharingTree();
        }
        #endregion Refresh Project Tree
        #endregion ProjectTree

        #region FolderManager
        /// <summary>
        /// Callback given to the folder manager. It deletes every configuration in the displayed
        /// folder, then each subfolder depth-first, then the folder record. It works from the tree
        /// nodes, so anything not shown in the tree is not visited.
        /// </summary>
        private bool DeleteOnlineSharingFolder(int folderId)
        {
            var folder = this.m_onlineSharingRoot.GetSubFolder(folderId);

            foreach (var item in folder.Items)
            {
                ConfigurationManager.DeleteConfiguration(item.Item);
            }

            foreach (var sub in folder.Folders)
            {
                this.DeleteOnlineSharingFolder(sub.Item.Id);
            }

            // Delete the folder from tables
            BaseServices.Folders.DeleteFolder(folder.Item, (int)ZALNEVEXModule.OnlineSharing);

            return true;
        }
        /// <summary>
        /// Deletes a folder and all the items belonging to it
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

                // Only a folder shown in the tree can be deleted here. A folder that is not shown
                // returns without any prompt.
                var displayedFolder = this.m_onlineSharingRoot.GetSubFolder(folder.Id);

                if (displayedFolder == null)
                {
                    // Folder does not exist
                    return;
                }

                // Passes the number of direct children, for example 2 configurations plus 1
                // subfolder gives 3. Everything below runs only when the manager reports the
                // folder deleted.
                if (this.m_onlineSharingFolderManager.DeleteFolder(folder, displayedFolder.Items.Count + displayedFolder.Folders.Count))
                {
                    // Clears the selection when it pointed at the deleted folder, so later folder
                    // commands don't target it.
                    if (this.m_currentFolder == folder)
                        this.m_currentFolder = null;

                    RefreshOnlineSharingTree();

                    if (displayedFolder != null)
                    {
                        displayedFolder.Expand();
                    }
                }
            }
            catch (Exception ex)
            {
                // folder is non-null here, because a null folder returns before any call that
                // could throw, so its name can go in the message.
                Messaging.LogAndShowErrorMessage(ex, String.Format(Properties.Resources.UnableToDeleteFolder, folder.Name));
            }
        }
        #endregion FolderManager

        #region IProjectHierarchyItemHandler<IFolder>
        public void ProjectTreeItemActivated(IFolder item)
        {
            // Activation stores the folder but leaves the selected configuration as it was. Only
            // selection clears it.
            this.m_currentFolder = item;
        }

        public void ProjectTreeItemSelected(IFolder item)
        {
            this.m_currentFolder = item;
            this.m_currentOnlineSharingSettings = null;
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            try
            {
                // A null folder stands for the root node itself, which gets neither folder rename
                // nor folder delete.
                if (item == null)
                    EnableDisableOnlineSharingContextMenu(SelectedItem.Root);
                else
                    EnableDisableOnlineSharingContextMenu(SelectedItem.Folder);

                return m_onlineSharingContextMenu;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return null;
            }
        }

        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            BaseServices.Folders.MoveFolderToFolder(item , folder);
            // Keeps the moved folder's parent Id in memory in line with storage; it becomes null
            // when the folder is moved to the top level.
            item.ParentFolderId = folder?.Id;
        }
        #endregion IProjectHierarchyItemHandler<IFolder>
        #endregion
    }
}

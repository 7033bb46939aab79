/*
 * Shows one module's items in the project tree, grouped into folders, and supplies one shared
 * context menu with item, folder and view actions. Subclasses provide the module id, the item
 * label, the item list, and how items are created and activated. The constructor creates a hidden
 * root node and registers this object as its host and listener. Show must run before any menu is
 * requested or any folder action is used, because it creates the folder manager and the menu
 * entries. Tree events arrive through the IProjectTreeListener members, which record the selected
 * item. After each change the whole tree is rebuilt from the services.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Net;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Helper class to display folders containing custom project tree nodes.
    /// </summary>
    public abstract class ProjectTreeManager<T> : IContextMenuHandler, IProjectTreeRootNodeHost, IProjectTreeListener<T> where T : IGroupedItem
    {
        /// <summary>
        /// One strip serves item, folder and root right-clicks; the GetMenuFor* methods only toggle
        /// entry visibility on this instance, so the strip reflects whichever method ran last.
        /// </summary>
        ContextMenuStrip m_treeMenu = new ContextMenuStrip();
        /// <summary>
        /// Item that the context menu's Open, Rename and Delete entries act on; set on each tree
        /// selection or activation.
        /// </summary>
        protected T m_selectedItem;
        /// <summary>
        /// Root node holding folders and items; RebuildTreeNode clears and refills it.
        /// </summary>
        IProjectTreeFolder<T> m_treeRoot;
        /// <summary>
        /// Holds the folder selection; the SelectedFolder property reads and writes through it.
        /// </summary>
        FolderTreeListener m_folderTreeListener;
        /// <summary>
        /// Stays null until Show calls CreateTreeContextMenu, so GetMenuFor* fails before Show has
        /// run.
        /// </summary>
        ToolStripMenuItem m_openMenuItem;
        ToolStripMenuItem m_deleteMenuItem;
        ToolStripMenuItem m_renameMenuItem;
        ToolStripMenuItem m_deleteFolderMenuItem;
        ToolStripMenuItem m_renameFolderMenuItem;
        /// <summary>
        /// Assigned in Show; MakeNewFolder, RenameActiveFolder and DeleteActiveFolder use it and
        /// depend on Show having run first.
        /// </summary>
        IFolderManager m_folderManager;

        /// <summary>
        /// Selects the folder list RebuildTreeNode loads and the folder manager Show requests; also
        /// scopes the name lookup used when renaming.
        /// </summary>
        protected abstract ModuleId ModuleId { get; }
        /// <summary>
        /// Inserted into confirmation, rename and "new" menu texts through string.Format.
        /// </summary>
        protected abstract string ItemName { get; }
        public abstract void NewItem();
        protected abstract void ActivateItem(T item);
        protected abstract List<T> GetAllItems();
        protected string DefaultImageKey { get; private set; }

        /// <summary>
        /// ProjectTreeItemSelected sets this to null, so selecting an item drops the folder
        /// selection; the folder rename and delete handlers return early when it is null.
        /// </summary>
        private IFolder SelectedFolder
        {
            get
            {
                return m_folderTreeListener.SelectedFolder;
            }
            set
            {
                m_folderTreeListener.SelectedFolder = value;
            }
        }

        public ProjectTreeManager(string rootNodeCaption, string imageKey)
        {
            DefaultImageKey = imageKey;

            m_folderTreeListener = new FolderTreeListener(this);
            // This object is passed twice, as the root node host and as the item listener, with
            // the folder listener third.
            m_treeRoot = CoreServices.Project.CreateProjectTreeNode<T>(rootNodeCaption, imageKey, this, this, m_folderTreeListener);

            // The node stays hidden until Show; the strip created on the next line has no entries
            // until Show fills it.
            m_treeRoot.Hide();
            m_treeMenu = new ContextMenuStrip();
        }

        /// <summary>
        /// Repopulates the project tree
        /// </summary>
        public void RebuildTreeNode()
        {
            // Expanded folder ids are captured before Clear discards node state, then reapplied at
            // the end so open folders stay open after a refresh.
            List<int> expandedFolderIds = m_treeRoot.GetExpandedFolderIds();
            m_treeRoot.Clear();

            // Folders are populated before items because each item finds its folder node by id
            // through GetSubFolder.
            List<IFolder> folders = BaseServices.Folders.GetFolderList((int)ModuleId);
            m_treeRoot.PopulateFolders(folders);

            foreach (T item in GetAllItems())
            {
                string sImageKey = GetImageKey(item);
                // Items without a folder id, or whose GetSubFolder lookup returns null, are added
                // to the root, so no item is left out of the tree.
                if (item.FolderId.HasValue)
                {
                    IProjectTreeFolder<T> folder = m_treeRoot.GetSubFolder(item.FolderId.Value);
                    if (folder != null)
                    {
                        folder.AddItem(item.Name, item, sImageKey);
                    }
                    else
                    {
                        m_treeRoot.AddItem(item.Name, item, sImageKey);
                    }
                }
                else
                {
                    m_treeRoot.AddItem(item.Name, item, sImageKey);
                }
            }

            m_treeRoot.RestoreExpandedState(expandedFolderIds);
        }

        public void Show()
        {
            // DeleteFolderItems is handed to the folder manager as a callback for removing a
            // folder's contents; each Show call requests a new manager and builds new menu
            // entries.
            m_folderManager = CoreServices.Project.GetFolderManager(KnownTables.ModuleData, ModuleId, DeleteFolderItems);
            CreateTreeContextMenu(m_folderManager);

            m_treeRoot.Show();
        }

        public void Hide()
        {
            m_treeRoot.Hide();
        }

        /// <summary>
        /// Shows the item entries and hides the folder ones; New, New folder, Refresh, Expand and
        /// Collapse are never toggled and stay visible in all three menus.
        /// </summary>
        public ContextMenuStrip GetMenuForItem()
        {
            m_openMenuItem.Visible = true;
            m_renameMenuItem.Visible = true;
            m_deleteMenuItem.Visible = true;
            m_renameFolderMenuItem.Visible = false;
            m_deleteFolderMenuItem.Visible = false;

            return m_treeMenu;
        }

        /// <summary>
        /// Hides every item and folder entry, leaving only the creation and view entries.
        /// </summary>
        public ContextMenuStrip GetMenuForRoot()
        {
            m_openMenuItem.Visible = false;
            m_renameMenuItem.Visible = false;
            m_deleteMenuItem.Visible = false;
            m_renameFolderMenuItem.Visible = false;
            m_deleteFolderMenuItem.Visible = false;

            return m_treeMenu;
        }

        public ContextMenuStrip GetMenuForFolder()
        {
            m_openMenuItem.Visible = false;
            m_renameMenuItem.Visible = false;
            m_deleteMenuItem.Visible = false;
            m_renameFolderMenuItem.Visible = true;
            m_deleteFolderMenuItem.Visible = true;

            return m_treeMenu;
        }

        /// <summary>
        /// Called once per item during RebuildTreeNode; override to vary the icon by item.
        /// </summary>
        protected virtual string GetImageKey(T item)
        {
            return DefaultImageKey;
        }

        /// <summary>
        /// Hook run after an item is removed from storage, both for a single delete and for each
        /// item removed with a folder.
        /// </summary>
        protected virtual void ProjectItemDeleted(T item)
        {
        }

        #region IProjectTreeListener<T> Members

        /// <summary>
        /// Records the item first, so later menu actions target it; exceptions are logged and shown
        /// instead of reaching the tree control.
        /// </summary>
        void IProjectTreeListener<T>.ProjectTreeItemActivated(T item)
        {
            try
            {
                m_selectedItem = item;
                if (m_selectedItem != null)
                {
                    ActivateItem(m_selectedItem);
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        void IProjectTreeListener<T>.ProjectTreeItemSelected(T item)
        {
            try
            {
                m_selectedItem = item;
                // Clearing the folder keeps folder rename and delete from acting on a folder
                // chosen earlier.
                SelectedFolder = null;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// A null item returns without a prompt. On Yes the item is deleted through the project
        /// service, the tree is rebuilt, the root is expanded, and only then is ProjectItemDeleted
        /// called with the deleted item.
        /// </summary>
        void IProjectTreeListener<T>.DeleteProjectTreeItem(T item)
        {
            if (item == null)
            {
                return;
            }

            string sItemName = item.Name;
            if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.ConfirmDeleteProjectTreeItem, sItemName, ItemName)) == DialogResult.Yes)
            {
                BaseServices.Projects.DeleteProjectItem(item);
                RebuildTreeNode();
                m_treeRoot.Expand();
                ProjectItemDeleted(item);
            }
        }

        void IProjectTreeListener<T>.RenameProjectTreeItem(T item)
        {
            if (item == null)
            {
                return;
            }

            // These names become restricted values, so the input box rejects an entered name that
            // is already in the list.
            List<string> existingNames = BaseServices.Projects.GetProjectTreeItemNames(ModuleId, item.Name);

            using (InputBox inputBox = new InputBox())
            {
                inputBox.Text = Properties.Resources.RenameProjectTreeItemTitle;
                inputBox.DescriptionText = string.Format(Properties.Resources.RenameProjectTreeItemText, ItemName);
                inputBox.Value = item.Name;
                inputBox.RestrictedValues.AddRange(existingNames);
                inputBox.RestrictedValuesErrorMessage = string.Format(Properties.Resources.RenameProjectTreeItemExists, ItemName);
                inputBox.TextMaxLength = 50;

                // Cancel or an unchanged name ends here with no service call or rebuild. Example:
                // for item "A", entering "A" returns, while "B" renames; string.Equals is
                // case-sensitive, so "a" also renames.
                if ((inputBox.ShowDialog() != DialogResult.OK) || item.Name.Equals(inputBox.Value))
                {
                    return;
                }

                BaseServices.Projects.RenameProjectItem(item, inputBox.Value);
                RebuildTreeNode();
                m_treeRoot.Expand();
            }
        }

        ContextMenuStrip IProjectTreeListener<T>.GetProjectTreeItemContextMenu(T item)
        {
            try
            {
                return GetMenuForItem();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
                // Returning null gives the tree no menu for this right-click.
                return null;
            }
        }

        void IProjectTreeListener<T>.MoveItemToFolder(T item, IFolder folder)
        {
            try
            {
                // Only storage is updated with the item's Id; the tree is not rebuilt here.
                BaseServices.Folders.MoveItemIntoFolder(KnownTables.ModuleData, item.Id, folder);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }
        #endregion

        /// <summary>
        /// Menu handlers reach the explicit interface members through a cast on this; exceptions
        /// are logged and shown.
        /// </summary>
        void DeleteActiveItem()
        {
            try
            {
                ((IProjectTreeListener<T>)this).DeleteProjectTreeItem(m_selectedItem);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        void RenameActiveItem()
        {
            try
            {
                ((IProjectTreeListener<T>)this).RenameProjectTreeItem(m_selectedItem);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        void MakeNewFolder()
        {
            try
            {
                // Passes the current folder selection, which may be null, as the parent of the new
                // folder.
                IFolder folder = m_folderManager.CreateFolder(m_folderTreeListener.SelectedFolder);
                if (folder == null)
                {
                    // A null result means no folder was created, so the tree is left as it is.
                    return;
                }

                if (folder != null)
                {
                    // After the rebuild the new folder's node is looked up by id, then expanded
                    // and selected.
                    RebuildTreeNode();
                    IProjectTreeFolder<T> node = m_treeRoot.GetSubFolder(folder.Id);
                    if (node != null)
                    {
                        node.Expand();
                        node.Select();
                    }
                }
            }
            catch (Exception exc)
            {
                // Folder handlers show the full exception text; item handlers use
                // LogAndShowErrorMessage.
                Messaging.ShowErrorMessage(exc.ToString());
            }
        }

        void RenameActiveFolder()
        {
            try
            {
                if (SelectedFolder == null)
                {
                    return;
                }

                // The tree is rebuilt only when the folder manager reports the rename succeeded.
                if (m_folderManager.RenameFolder(SelectedFolder))
                {
                    RebuildTreeNode();
                }
            }
            catch (Exception exc)
            {
                Messaging.ShowErrorMessage(exc.ToString());
            }
        }

        /// <summary>
        /// Deletes the items of a folder that is about to be deleted with its contents.
        /// </summary>
        bool DeleteFolderItems(int folderId)
        {
            // Deletes only the items directly in the folder node and runs the deletion hook for
            // each; subfolders' items are not iterated here. Returns true in every case that
            // finishes.
            foreach (IProjectTreeItem<T> treeItem in m_treeRoot.GetSubFolder(folderId).Items)
            {
                BaseServices.Projects.DeleteProjectItem(treeItem.Item);
                ProjectItemDeleted(treeItem.Item);
            }
            return true;
        }

        void DeleteActiveFolder()
        {
            try
            {
                if (SelectedFolder == null)
                {
                    return;
                }

                IProjectTreeFolder<T> node = m_treeRoot.GetSubFolder(SelectedFolder.Id);
                // The folder manager receives the count of direct children, for example 3 items
                // plus 1 subfolder gives 4.
                if (m_folderManager.DeleteFolder(SelectedFolder, (node.Items.Count + node.Folders.Count)))
                {
                    // The deleted folder can no longer be selected, so the selection is cleared
                    // before the rebuild.
                    SelectedFolder = null;
                    RebuildTreeNode();
                }
            }
            catch (Exception exc)
            {
                Messaging.ShowErrorMessage(exc.ToString());
            }
        }

        void CreateTreeContextMenu(Infrastructure.Interface.IFolderManager folderManager)
        {
            // The three folder entries come from the folder manager, which receives the click
            // handlers to attach.
            ToolStripMenuItem folderMenuItem = folderManager.GetNewFoldersPopupItem(delegate(object s, EventArgs e) { MakeNewFolder(); });

            m_renameFolderMenuItem = folderManager.GetRenameFoldersPopupItem(delegate(object s, EventArgs e) { RenameActiveFolder(); });
            m_deleteFolderMenuItem = folderManager.GetDeleteFoldersPopupItem(delegate(object s, EventArgs e) { DeleteActiveFolder(); });

            m_openMenuItem = new ToolStripMenuItem();
            m_openMenuItem.Text = Properties.Resources.ConextMenuOpen;
            // Reads m_selectedItem when clicked, not when the menu is built.
            m_openMenuItem.Click += delegate(object s, EventArgs e) { ActivateItem(m_selectedItem); };

            ToolStripMenuItem newMenuItem = new ToolStripMenuItem();
            newMenuItem.Text = string.Format(Properties.Resources.ConextMenuNewProjectTreeItem, ItemName);
            newMenuItem.Click += delegate(object s, EventArgs e) { NewItem(); };

            m_renameMenuItem = new ToolStripMenuItem();
            m_renameMenuItem.Text = Properties.Resources.ContextMenuRename;
            m_renameMenuItem.Click += delegate(object s, EventArgs e) { RenameActiveItem(); };

            m_deleteMenuItem = new ToolStripMenuItem();
            m_deleteMenuItem.Text = Properties.Resources.ContextMenuDelete;
            m_deleteMenuItem.Click += delegate(object s, EventArgs e) { DeleteActiveItem(); };

            ToolStripMenuItem menuRefresh = new ToolStripMenuItem();
            menuRefresh.Text = Properties.Resources.ContextMenuRefresh;
            menuRefresh.Click += delegate(object s, EventArgs e) { RebuildTreeNode(); };
      
            ToolStripMenuItem menuCollapse = new ToolStripMenuItem();
            menuCollapse.Text = Properties.Resources.ContextMenuCollapse;
            menuCollapse.Click += delegate(object s, EventArgs e) { m_treeRoot.Collapse(); };

            ToolStripMenuItem menuExpand = new ToolStripMenuItem();
            menuExpand.Text = Properties.Resources.ContextMenuExpand;
            menuExpand.Click += delegate(object s, EventArgs e) { m_treeRoot.Expand(); };

            // Clearing first makes a repeated Show replace the entries rather than append a second
            // set.
            m_treeMenu.Items.Clear();
            m_treeMenu.Items.AddRange(new ToolStripItem[]
            {
                m_openMenuItem,
                newMenuItem,
                m_renameMenuItem,
                m_deleteMenuItem,
                new ToolStripSeparator(),
                folderMenuItem,
                m_renameFolderMenuItem,
                m_deleteFolderMenuItem,
                new ToolStripSeparator(),
                menuRefresh,
                menuExpand,
                menuCollapse
            });
        }
    }
}

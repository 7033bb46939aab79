/*
 * Handles project-tree events for folders on behalf of a context-menu owner. Selecting or
 * activating a folder records it in SelectedFolder. Context menus come from the parent handler,
 * and drag-moves go through the folder service before the item's local parent id is updated.
 * Errors are logged and shown rather than thrown, and delete and rename do nothing.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.Core
{
    class FolderTreeListener : IProjectTreeListener<IFolder>
    {
        #region Constructor

        private IContextMenuHandler m_parent;

        public FolderTreeListener(IContextMenuHandler parent)
        {
            m_parent = parent;
        }

        #endregion Constructor

        #region Properties

        public IFolder SelectedFolder { get; set; }

        #endregion Properties

        #region Methods

        public void ProjectTreeItemActivated(IFolder item)
        {
            try
            {
                SelectedFolder = item;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void ProjectTreeItemSelected(IFolder item)
        {
            try
            {
                SelectedFolder = item;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IFolder item)
        {
            try
            {
                // A null item means the tree root was clicked, so the root menu is used instead of
                // the folder menu.
                if (item == null)
                {
                    return m_parent.GetMenuForRoot();
                }
                
                return m_parent.GetMenuForFolder();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);

                return null;
            }
        }

        public void MoveItemToFolder(IFolder item, IFolder folder)
        {
            try
            {
                // The service move runs first; if it throws, the catch skips the next line and
                // ParentFolderId keeps its old value.
                BaseServices.Folders.MoveFolderToFolder(item, folder);

                // A null target folder sets ParentFolderId to null rather than throwing.
                item.ParentFolderId = folder?.Id;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void DeleteProjectTreeItem(IFolder item)
        {
                
        }

        public void RenameProjectTreeItem(IFolder item)
        {

        }

        #endregion Methods
    }
}

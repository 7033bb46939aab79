using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Project;

namespace GALMETRA.DataManagement.Infrastructure.Interface
{
    /// <summary>
    /// Creates, renames and deletes the project tree folders of one module, and gives the
    /// matching context menu items.
    /// </summary>
    public interface IFolderManager
    {
        ToolStripMenuItem GetNewFoldersPopupItem(EventHandler handler);

        ToolStripMenuItem GetRenameFoldersPopupItem(EventHandler handler);

        ToolStripMenuItem GetDeleteFoldersPopupItem(EventHandler handler);

        /// <summary>
        /// Asks for a name and creates the folder; null when cancelled.
        /// </summary>
        IFolder CreateFolder(IFolder parentFolder = null);

        bool RenameFolder(IFolder folder);

        bool DeleteFolder(IFolder folder, int itemsCount);
    }
}

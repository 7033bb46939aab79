using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Project;

namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// Receives what the user does with the project tree nodes of items of type
    /// <typeparamref name="T"/>.
    /// </summary>
    public interface IProjectTreeListener<T>
    {
        void ProjectTreeItemActivated(T item);

        void ProjectTreeItemSelected(T item);

        void DeleteProjectTreeItem(T item);

        void RenameProjectTreeItem(T item);

        ContextMenuStrip GetProjectTreeItemContextMenu(T item);

        void MoveItemToFolder(T item, IFolder folder);
    }
}

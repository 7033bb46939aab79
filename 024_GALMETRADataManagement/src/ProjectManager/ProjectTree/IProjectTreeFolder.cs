using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Project;

namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// A folder node of the project tree (a module's root node or one of its folders), holding
    /// items of type <typeparamref name="T"/> and sub-folders.
    /// </summary>
    public interface IProjectTreeFolder<T> : IProjectTreeItem<IFolder>, IExpandableCollapsible
    {
        List<IProjectTreeFolder<T>> Folders { get; }

        List<IProjectTreeItem<T>> Items { get; }

        IProjectTreeItem<T> AddItem(string text, T value, string imageKey);

        IProjectTreeFolder<T> AddFolder(string text, IFolder folder);

        IProjectTreeFolder<T> AddFolder(string text, IFolder folder, string imageKey);

        void RemoveFolder(IProjectTreeFolder<T> groupToRemove);

        void RemoveItem(IProjectTreeItem<T> itemToRemove);

        void Clear();

        void Expand();

        bool Expanded { get; }

        void Collapse();

        /// <summary>
        /// The folder node with the given folder id, searched in the whole sub-tree; null if none.
        /// </summary>
        IProjectTreeFolder<T> GetSubFolder(int folderId);

        /// <summary>
        /// The item node with the given text, searched in the whole sub-tree; null if none.
        /// </summary>
        IProjectTreeItem<T> GetItem(string name);

        void Hide();

        void Show();

        /// <summary>
        /// The id of the folder; -1 for a root node.
        /// </summary>
        int FolderId { get; }

        void PopulateFolders(List<IFolder> folders);

        List<int> GetExpandedFolderIds();

        void RestoreExpandedState(List<int> expandedFolderIds);
    }
}

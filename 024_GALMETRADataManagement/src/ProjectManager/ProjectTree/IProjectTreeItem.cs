using GALMETRA.Common;

namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// A node of the project tree that stands for one item.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public interface IProjectTreeItem<T> : IActivable, IRenamable, IDeletable, IMovable, ISubTypeContainer
    {
        string Text { get; set; }

        T Item { get; set; }

        string ImageKey { get; }
    }
}

using GALMETRA.DataManagement.Core.Project;

namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// The project tree control, in which each module adds its root node.
    /// </summary>
    public interface IProjectTree
    {
        IProjectTreeFolder<T> CreateProjectTreeNode<T>(string nodeName, string imageKey, IProjectTreeListener<T> listener, IProjectTreeListener<IFolder> folderListener, IFolder folder = null);
    }
}

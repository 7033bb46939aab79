namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// Owner of a root node of the project tree, asked to rebuild it when the tree is reloaded.
    /// </summary>
    public interface IProjectTreeRootNodeHost
    {
        void RebuildTreeNode();
    }
}

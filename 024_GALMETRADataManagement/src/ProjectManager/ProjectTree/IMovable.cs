namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// A project tree node that can be dragged from one folder node to another.
    /// </summary>
    public interface IMovable
    {
        /// <summary>
        /// Called after the node was dropped: both arguments are the folder nodes.
        /// </summary>
        void Moved(object fromFolder, object toFolder);
    }
}

namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// A project tree node that can be renamed (F2).
    /// </summary>
    public interface IRenamable
    {
        void Rename();
    }
}

namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// A project tree node that can be deleted (Delete key).
    /// </summary>
    public interface IDeletable
    {
        void Delete();
    }
}

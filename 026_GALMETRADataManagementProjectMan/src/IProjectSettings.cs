namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// The project settings dialog, as its presenter sees it.
    /// </summary>
    public interface IProjectSettings
    {
    }
}

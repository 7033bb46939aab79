namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// The AQC classic import page, as its presenter sees it.
    /// </summary>
    public interface IAQCImport
    {
    }
}

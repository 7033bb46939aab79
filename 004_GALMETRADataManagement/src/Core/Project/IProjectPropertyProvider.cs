/*
 * Reads and writes project properties as string values keyed by name.
 */
namespace GALMETRA.DataManagement.Core.Project
{
    public interface IProjectPropertyProvider
    {
        string GetProjectProperty(string propertyName);
        void SetProjectProperty(string propertyName, string propertyValue);
    }
}

/*
 * Declares the project-level contract: a flag and the current IProject for the open project, calls
 * that read a project file or connect to or disconnect from an IProject, rename and delete of
 * grouped items, tree-name listing per module, and project listing from connection parameters.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Project;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface ICoreProjectService
    {
        bool ProjectIsOpen { get; }
        IProject CurrentProject { get; }

        void ReadProjectFile(string projectFilePath);

        void ConnectToProject(IProject project);

        void DeleteProjectItem(IGroupedItem groupedItem);

        void RenameProjectItem(IGroupedItem groupedItem, string newName);

        List<string> GetProjectTreeItemNames(ModuleId moduleId, string excludeName);

        List<IProject> GetProjects(string dataSourceType, string server, string database, string userName, string password);

        void DisconnectProject();
    }
}

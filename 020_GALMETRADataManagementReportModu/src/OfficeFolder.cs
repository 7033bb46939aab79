/*
 * Describes one directory on disk as a tree folder. Its name comes from the last path segment and
 * its Id from the hash of that name.
 */
using GALMETRA.DataManagement.Core.Project;
using System.IO;

namespace GALMETRA.DataManagement.ReportModule
{
    public class OfficeFolder : GALMETRA.DataManagement.Core.Project.IFolder
    {
        public int Id { get; private set; }

        public string Name { get; set; }

        public int? ParentFolderId { get; set; }

        public string FolderPath { get; set; }

        public OfficeFolder(string folderPath)
        {
            FolderPath = folderPath;
            Name = Path.GetFileName(folderPath);
            // The Id depends only on the name, so folders with the same name share an Id, and
            // setting Name later does not change it.
            Id = Name.GetHashCode();
        }
    }
}

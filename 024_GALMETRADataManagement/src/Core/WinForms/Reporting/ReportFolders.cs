/*
 * Wraps file-system folders and Office report files in the IFolder and IOfficeReport shapes, and
 * builds the paths where Office reports and templates live. A folder's Id comes only from its last
 * path segment.
 */
using System.IO;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Reporting;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.Core.WinForms.Reporting
{
    internal class OfficeFolder : IFolder
    {
        public OfficeFolder(string folderPath)
        {
            FolderPath = folderPath;
            // Takes the last segment, so "C:\Data\Reports" gives "Reports"; a path ending in a
            // separator gives an empty name.
            Name = Path.GetFileName(folderPath);
            // Hashes the name rather than the full path, so folders with equal last segments under
            // different parents get the same Id.
            Id = Name.GetHashCode();
        }

        public int Id { get; private set; }

        public string Name { get; set; }

        public int? ParentFolderId { get; set; }

        public string FolderPath { get; set; }
    }

    internal class OfficeReport : IOfficeReport
    {
        /// <summary>
        /// Set once in the constructor; IsTemplate exposes it read-only.
        /// </summary>
        private readonly bool m_isTemplate;

        public OfficeReport(string name, string path, bool isTemplate)
        {
            Name = name;
            FilePath = path;
            m_isTemplate = isTemplate;
        }

        public string Name { get; set; }

        public string FilePath { get; set; }

        public bool IsTemplate
        {
            get { return m_isTemplate; }
        }
    }

    public class ReportFolders
    {
        public static string GetOfficeReportFolder(string rootFolder)
        {
            // A null, empty or whitespace root yields an empty string rather than a relative
            // "Reports" path.
            if (!string.IsNullOrWhiteSpace(rootFolder))
                return Path.Combine(rootFolder, "Reports");

            return string.Empty;
        }

        public static string OfficeTemplatesFolder
        {
            get { return Path.Combine(FilesAndFolders.TemplatesFolder, "Office"); }
        }
    }
}

/*
 * Works out where Office files live: a "Reports" subfolder of a project folder, and an "Office"
 * subfolder of the shared templates folder.
 */
using GALMETRA.DataManagement.Infrastructure.Library;
using System.IO;

namespace GALMETRA.DataManagement.ReportModule
{
    public class ReportFolders
    {
        public static string GetOfficeReportFolder(string rootFolder)
        {
            // A null, empty or whitespace root gives an empty string instead of a relative
            // "Reports" path.
            if (!string.IsNullOrWhiteSpace(rootFolder))
            {
                return Path.Combine(rootFolder, "Reports");
            }
            else
            {
                return string.Empty;
            }
        }

        public static string OfficeTemplatesFolder
        {
            get
            {
                return Path.Combine(FilesAndFolders.TemplatesFolder, @"Office");
            }
        }
    }
}

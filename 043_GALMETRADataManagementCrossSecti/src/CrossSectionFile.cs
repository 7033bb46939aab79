/*
 * Extends a cross section with a stored folder path and builds its full file path.
 */
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.CrossSections;
using System.IO;

namespace GALMETRA.DataManagement.CrossSectionViewer
{
    public class CrossSectionFile : CrossSection, ICrossSectionFile
    {
        public string Path { get; set; }

        public string FullPath
        {
            get
            {
                // Swaps the project placeholder for the current project folder, then joins
                // "{Name}.vcp": "$(cur_prj)\sec" with name "A" gives "<project folder>\sec\A.vcp".
                return
                    System.IO.Path.Combine(Path.Replace("$(cur_prj)", CoreServices.Project.CurrentProject.ProjectFolderPath), 
                        $"{Name}.vcp");
            }
        }
    }
}

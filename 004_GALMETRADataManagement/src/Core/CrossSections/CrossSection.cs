/*
 * Defines a cross-section record, new while Id is -1 and grouped when FolderId is set, plus a file
 * variant that builds its full path.
 */
using System;
using System.IO;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    class CrossSection : ICrossSection, IGroupedItem
    {
        public int Id { get; set; } = -1;
        public int ProjectId { get; set; }
        public string Name { get; set; }
        public int? FolderId { get; set; }
        public bool IsGrouped => FolderId.HasValue;

        public override string ToString()
        {
            return Name;
        }

        public bool IsNew => Id == -1;
    }

    class CrossSectionFile : CrossSection, ICrossSectionFile
    {
        public string Path { get; set; }
        /// <summary>
        /// Swaps $(cur_prj) in Path for the current project folder, then appends Name plus .vcp.
        /// </summary>
        public string FullPath => System.IO.Path.Combine(Path.Replace("$(cur_prj)", BaseServices.Projects.CurrentProject.ProjectFolderPath), Name + ".vcp");
    }
}

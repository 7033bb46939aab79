/*
 * Holds one cross-section's record: its id, project, name and optional folder. An id of -1 marks a
 * record not yet saved, and a non-null folder marks it as grouped.
 */
using GALMETRA.DataManagement.CrossSectionViewer.Data;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.CrossSectionViewer
{
    public class CrossSection : ICrossSection, IGroupedItem
    {
        public int Id { get; set; } = -1;
        public int ProjectId { get; set; }
        public string Name { get; set; }
        public int? FolderId { get; set; }
        public bool IsGrouped => FolderId != null;
        public override string ToString() { return Name; }
        public bool IsNew => Id == -1;
    }
}

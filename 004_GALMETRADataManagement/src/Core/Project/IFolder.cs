/*
 * A folder with a read-only id, an editable name and an optional parent folder id.
 */
namespace GALMETRA.DataManagement.Core.Project
{
    public interface IFolder
    {
        int Id { get; }
        string Name { get; set; }
        int? ParentFolderId { get; set; }
    }
}

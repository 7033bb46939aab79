namespace GALMETRA.DataManagement.Core.Project
{
    /// <summary>
    /// A project folder as FolderService reads and creates it: its id, name and parent folder.
    /// </summary>
    public class FolderRecord : IFolder
    {
        public FolderRecord(int id, string name, int? parentFolderId)
        {
            Id = id;
            Name = name;
            ParentFolderId = parentFolderId;
        }

        public int Id { get; private set; }

        public string Name { get; set; }

        /// <summary>
        /// Null for a folder at the root.
        /// </summary>
        public int? ParentFolderId { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}

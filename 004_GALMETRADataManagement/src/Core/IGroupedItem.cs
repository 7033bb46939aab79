namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Represents an item.  This interface is used by the StationGroup classes,
    /// mainly for the purpose of Project Organization.
    /// </summary>
    public interface IGroupedItem
    {
        int Id { get; set; }
        /// <summary>
        /// Null means the item is not in any folder.
        /// </summary>
        int? FolderId { get; set; }
        string Name { get; set; }
    }
}

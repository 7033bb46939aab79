namespace GALMETRA.DataManagement.Infrastructure.Interface
{
    /// <summary>
    /// Deletes a module's items in the folder (and its sub-folders) before the folder itself is
    /// deleted; returns false when they could not be deleted.
    /// </summary>
    public delegate bool DeleteItemsBeforeDeleteFolder(int folderId);
}

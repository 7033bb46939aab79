/*
 * Mutable record of a named online-sharing configuration in a project, with its data as a string.
 * It is grouped exactly when FolderId is set.
 */
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.OnlineSharing
{
    internal class OnlineSharingConfiguration : IOnlineSharingConfiguration, IGroupedItem
    {
        public int ProjectId { get; set; }
        public int Id { get; set; }
        public int? FolderId { get; set; }
        public string Name { get; set; }
        public string Data { get; set; }
        public bool IsGrouped => FolderId.HasValue;
    }
}

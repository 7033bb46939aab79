/*
 * Contract for a stored online sharing configuration: owning project id plus its data string.
 */
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.OnlineSharing
{
	public interface IOnlineSharingConfiguration : IGroupedItem
    {
        int ProjectId { get; }
        string Data { get; set; }
    }
}

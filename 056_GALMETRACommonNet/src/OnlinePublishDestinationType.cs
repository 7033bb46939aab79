/*
 * Kinds of publish destination; a new PublishDestinationInfo starts as Folder.
 */
namespace GALMETRA.Common.Net
{
    public enum OnlinePublishDestinationType
    {
        Folder,
        PublicFTP,
        SWSFTP
    }
}

/*
 * Holds a publish destination description, created with the project and exposed through a
 * getter-only property.
 */
using GALMETRA.Common.Net;

namespace GALMETRA.DataManagement.OnlineSharing
{
    public class PublishProject
    {
        private readonly PublishDestinationInfo m_destinationInfo;

        public PublishProject()
        {
            m_destinationInfo = new PublishDestinationInfo();
        }

        public PublishDestinationInfo DestinationInfo => m_destinationInfo;
    }
}

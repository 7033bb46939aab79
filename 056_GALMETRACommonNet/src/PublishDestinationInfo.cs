/*
 * Describes one publish target: its destination type, local folder, FTP connection settings, and
 * the host and base folder split out of the site address. A new instance is a Folder target with
 * an empty local folder and default connection settings.
 */
using System;

namespace GALMETRA.Common.Net
{
    [Serializable]
    public class PublishDestinationInfo
    {
        public PublishDestinationInfo()
        {
            DestinationType = OnlinePublishDestinationType.Folder;
            FTPSite = new FTPConnectionInfo();
            LocalFolder = string.Empty;
        }

        public OnlinePublishDestinationType DestinationType { get; set; }

        public FTPConnectionInfo FTPSite { get; set; }

        public string LocalFolder { get; set; }

        public string LinkFolder { get; set; }

        public string FtpHost { get; set; }

        public string FtpFolder { get; set; }

        public void CopyFrom(PublishDestinationInfo data)
        {
            if (data != null)
            {
                DestinationType = data.DestinationType;
                LocalFolder = data.LocalFolder;
                // Copies into the existing FTPSite rather than sharing the source's instance.
                FTPSite.CopyFrom(data.FTPSite);
                LinkFolder = data.LinkFolder;
                FtpHost = data.FtpHost;
            }
        }
    }
}

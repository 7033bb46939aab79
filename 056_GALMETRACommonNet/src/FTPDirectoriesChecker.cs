/*
 * Makes sure each folder in a list exists under the destination's base folder, creating any that
 * are missing through an SshNetWrapper connection. The constructor works on its own copy of the
 * destination info and splits the site address into a host part and a base folder.
 * CheckDirectories then walks the list and reports status to the optional listener. Abandon, which
 * may be called from another thread, stops the walk before the next folder or before a create.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.Common.Net
{
    public class FTPDirectoriesChecker
    {
        private const string FTPProtocolPrefix = "ftp://";
        private const string ConnectionGroup = "DefaultGroup";
        private PublishDestinationInfo m_destinationInfo;
        private string m_ftpURLPrefix;        
        private IStatusListener m_listener;
        /// <summary>
        /// Volatile so that a stop requested by Abandon on another thread is seen by the loop in
        /// CheckDirectories.
        /// </summary>
        private volatile bool m_canContinue;

        public FTPDirectoriesChecker(PublishDestinationInfo ftpInfo, IStatusListener listner)
        {
            m_canContinue = true;

            m_listener = listner;

            // Working on a copy keeps the host and folder rewrites below from changing the
            // caller's PublishDestinationInfo.
            m_destinationInfo = new PublishDestinationInfo();
            m_destinationInfo.CopyFrom(ftpInfo);

            m_ftpURLPrefix = ConstructFtpUrlPrefix();

            m_destinationInfo.FtpHost = m_ftpURLPrefix.Substring(FTPProtocolPrefix.Length);//Ex: myhost/usr/www/users/http/testpublish2/Preview/
            int index = m_destinationInfo.FtpHost.IndexOf('/');
            m_destinationInfo.LinkFolder = m_destinationInfo.FtpHost.Substring(index, m_destinationInfo.FtpHost.Length - index); //will remove front part so there just have folder name
            m_destinationInfo.FtpHost = m_destinationInfo.FtpHost.Substring(0, index);
        }

        public void CheckDirectories(List<string> directoryList, SshNetWrapper request)
        {
            int count = (directoryList == null) ? 0 : directoryList.Count;
            for (int i = 0; i < count; i++)
            {
                if (!m_canContinue)
                {
                    break;
                }
                string path = directoryList[i];

                if (m_listener != null)
                {
                    string message = string.Format("Checking folder '{0}' on FTP server...", path);
                    m_listener.SetStatusText(message);
                }

                // LinkFolder "/usr/www/" and entry "Preview" give "/usr/www/Preview"; TrimEnd
                // avoids a doubled slash.
                path = m_destinationInfo.LinkFolder.TrimEnd('/') + '/' + path;

                if (!request.PathExists(path))
                {
                    if (!m_canContinue)
                    {
                        break;
                    }
                    request.CreateFTPFolder(path);
                }
            }
        }

        public void Abandon()
        {
            m_canContinue = false;
        }

        private string ConstructFtpUrl(string path)
        {
            return string.Format("{0}{1}", m_ftpURLPrefix, path);
        }

        private string ConstructFtpUrlPrefix()
        {
            string sitePrefix = m_destinationInfo.FTPSite.FTPSite.Trim();
            if (!sitePrefix.ToLower().StartsWith(FTPProtocolPrefix))
            {
                sitePrefix = FTPProtocolPrefix + sitePrefix;
            }

            if (sitePrefix.LastIndexOf('/') != (sitePrefix.Length - 1))
            {
                sitePrefix = sitePrefix + "/";
            }

            return sitePrefix;
        }
    }

}

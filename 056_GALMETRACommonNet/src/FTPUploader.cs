/*
 * Uploads local files, given as paths relative to a root folder, into the destination's LinkFolder
 * through an SshNetWrapper connection, keeping each file's relative subfolder. UploadFiles reports
 * each file to the optional listener and hands it to UploadFile, which maps it to a remote folder.
 * Abandon stops the loop before the next file but does not interrupt one already being sent.
 * Unlike FTPDirectoriesChecker, this class keeps the destination info by reference and reads
 * LinkFolder exactly as the caller set it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace GALMETRA.Common.Net
{

    /// <summary>
    /// Uploads local files into the remote publish folder
    /// through an SFTP connection.
    /// </summary>
    public class FTPUploader
    {
        private const string FTPProtocolPrefix = "ftp://";
        private const string ConnectionGroup = "DefaultGroup";
        private const int BufferSize = 8192;

        private PublishDestinationInfo m_ftpInfo;
        private string m_ftpURLPrefix;
        private NetworkCredential m_credential;

        private IStatusListener m_listener;
        private volatile bool m_canContinue = true;
        
        public FTPUploader(PublishDestinationInfo ftpInfo, IStatusListener listner)
        {
            // Because this is kept by reference, later changes the caller makes to LinkFolder show
            // up in uploads.
            m_ftpInfo = ftpInfo;
            m_ftpURLPrefix = ConstructFtpUrlPrefix();

            m_credential = new NetworkCredential(m_ftpInfo.FTPSite.UserName, m_ftpInfo.FTPSite.Password);

            m_listener = listner;
        }

        /// <summary>
        /// Upload a bunch of files to the remote publish directory.
        /// </summary>
        public void UploadFiles(string srcRootFolder, List<string> files, SshNetWrapper request)
        {

            int count = (files == null) ? 0 : files.Count;
            for (int i = 0; i < count; i++)
            {
                if (!m_canContinue)
                {
                    break;
                }

                if (m_listener != null)
                {
                    string message = string.Format("Uploading file {0}...", files[i]);
                    m_listener.SetStatusText(message);
                }
                UploadFile(srcRootFolder, files[i], request);
            }
        }

        /// <summary>
        /// Uploads a locally referened file to the remote directory.
        /// Will overwrite the remote file if it already exists
        /// </summary>
        public void UploadFile(string strRoot, string file, SshNetWrapper request)
        {
            string localFile = Path.Combine(strRoot, file);
            // A local file that does not exist is skipped with no error and no status message.
            if (!File.Exists(localFile))
            {
                return;
            }

            string remoteFile = "";

            // Example: for img\a.png the last backslash is at index 3, which gives the remote
            // subfolder "img". For a.png (index -1) or \a.png (index 0) the subfolder stays empty,
            // so the file goes straight into LinkFolder.
            int pos = file.LastIndexOf('\\');
            if (pos > 0)
            {
                remoteFile = file.Substring(0, pos);
            }

            request.UploadFile(localFile, UtilPath.UriCombine(m_ftpInfo.LinkFolder, remoteFile));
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
            string sitePrefix = m_ftpInfo.FTPSite.FTPSite.Trim();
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

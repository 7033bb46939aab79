/*
 * Holds the settings for one FTP connection (site, credentials, port and a web address) as a
 * serializable value that can be overwritten field by field from another instance.
 */
using System;

namespace GALMETRA.Common.Net
{
    [Serializable]
    public class FTPConnectionInfo
    {
        private string m_ftpSite;
        private string m_user;
        private string m_password;
        private int m_port;
        private string m_webURL;

        /// <summary>
        /// Defaults are a bare protocol prefix for the site, empty credentials, the standard FTP
        /// control port 21 and a bare http prefix for the web address.
        /// </summary>
        public FTPConnectionInfo()
        {
            m_ftpSite = "ftp://";
            m_user = "";
            m_password = "";
            m_port = 21;
            m_webURL = "http://";
        }

        public string FTPSite
        {
            get {  return m_ftpSite; }
            set {  m_ftpSite = value; }
        }

        public string UserName
        {
            get { return m_user; }
            set { m_user = value; }
        }

        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        public int Port
        {
            get { return m_port; }
            set { m_port = value; }
        }

        public string WebURL
        {
            get { return m_webURL; }
            set { m_webURL = value; }
        }

        public void CopyFrom(FTPConnectionInfo data)
        {
            // A null source leaves every field unchanged instead of clearing it.
            if (data != null)
            {
                m_ftpSite = data.FTPSite;
                m_user = data.UserName;
                m_password = data.Password;
                m_port = data.Port;
                m_webURL = data.WebURL;
            }
        }
    }
}

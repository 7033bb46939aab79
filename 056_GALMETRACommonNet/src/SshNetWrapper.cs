using System;
using System.Text;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using System.IO;
using Renci.SshNet.Common;
using GALMETRA.Common.Net.Properties;

namespace GALMETRA.Common.Net
{
    /// <summary>
    /// The SshNetWrapper will download/upload/create/delete file or folder from an SFTP server.
    /// Reference to this link to know how to use SshNET
    /// https://github.com/sshnet/SSH.NET/wiki/Getting-started#I-want-to-connect-to-an-SFTP-server
    /// https://github.com/sshnet/SSH.NET/wiki/SFTP-examples#how-do-i-download-a-file
    /// </summary>
    public class SshNetWrapper
    {
        private SftpClient m_sftpClient;
        private String m_hostName;
        private String m_userName;
        private String m_password;
        /// <summary>
        /// These Operation details is the detail when the server try to connect and execute the operation
        /// Help when trace log on these operation.
        /// </summary>
        public StringBuilder LogInfo { get; private set; }

        /// <summary>
        /// This constructor will init client connection to the host.
        /// </summary>
        public SshNetWrapper(string hostName, int port, string userName, string password)
        {
            m_hostName = hostName;
            m_userName = userName;
            m_password = password;
            m_sftpClient = new SftpClient(hostName, port, userName, password);
            LogInfo = new StringBuilder();
        }

        /// <summary>
        /// This function try to connect to the host server with an operation timeout 30s
        /// </summary>
        public void Connect()
        {
            // Authentication and timeout failures are logged and rethrown as
            // UnauthorizedAccessException and ConnectionException; any other error passes through
            // unchanged.
            try
            {
                m_sftpClient.OperationTimeout = new TimeSpan(0, 0, 30);
                m_sftpClient.Connect();
                LogInfo.AppendLine(string.Format("Connected to {0}", m_hostName));
            }
            catch (SshAuthenticationException ssae)
            {
                Logger.LogException(ssae);
                throw new UnauthorizedAccessException(Resources.AutheticationError);
            }
            catch (SshOperationTimeoutException operationTO)
            {
                Logger.LogException(operationTO);
                throw new ConnectionException(Resources.ConnectionTimeOut);
            }
        }
        /// <summary>
        /// This function let us close connecting object session
        /// </summary>
        public void Disconnect()
        {
            // Disposes the client, so this wrapper cannot connect again afterwards; a new instance
            // is needed.
            if (m_sftpClient != null)
            {
                if (m_sftpClient.IsConnected)
                {
                    m_sftpClient.Disconnect();
                }
                m_sftpClient.Dispose();
            }
        }
        /// <summary>
        /// This function return if a path is existed or not.
        /// </summary>
        /// <returns>true if exist on server or false</returns>
        public bool PathExists(string remotePath)
        {
            // Leading and trailing slashes are stripped, so "/usr/www/" is looked up as "usr/www",
            // relative to the session's current directory.
            var remoteDestination = remotePath.Trim(new[] { '/' });
            if (!m_sftpClient.IsConnected)
            {
                throw new ConnectionException(Resources.ConnectionIsClosed);
            }
            return m_sftpClient.Exists(remoteDestination);
        }

        /// <summary>
        /// This function allows is to create an ftp folder with some special mode
        /// </summary>
        /// <param name="folder">Folder path that need to create this one format
        /// 'some server path/folder name'. ex:/usr/www/users/publish/myproject</param>
        /// <param name="allowOverride">If folder existed before and allowOverride is true it will
        /// not create it but if allowOverride is false it will throw exception</param>
        public void CreateFTPFolder(string folder, bool allowOverride = false)
        {
            var remoteDestination = folder.Trim(new[] { '/' });
            if (!m_sftpClient.IsConnected)
            {
                throw new ConnectionException(Resources.ConnectionIsClosed);
            }

            // PathExists trims again, which has no effect on an already trimmed path.
            if (PathExists(remoteDestination))
            {
                if (!allowOverride)
                {
                    throw new DirectoryAlreadyExistsException(string.Format(Resources.FolderAlreadyExistOnServer, remoteDestination));
                }
            }
            else
            {
                m_sftpClient.CreateDirectory(remoteDestination);
            }
        }
        /// <summary>
        /// This function allows to upload single file to the SFTP server provided
        /// by the host
        /// </summary>
        /// <param name="localSourceFilePath">Local path on computer we will use C#
        /// IO functions for using that. ex:c:/sample/something.txt</param>
        /// <param name="remoteDestination">Destination path will upload to the server. ex
        /// :/usr/www/users/publish/myproject</param>
        public void UploadFile(string localSourceFilePath, string remoteDestination)
        {
            if (!m_sftpClient.IsConnected)
            {
                throw new ConnectionException(Resources.ConnectionIsClosed);
            }

            var remoteDes = remoteDestination.Trim(new[] { '/' });
            LogInfo.AppendLine(string.Format("Upload data. sync from {0} into {1}", localSourceFilePath, remoteDes));

            // change remote path as same as destination path
            var previousDirectory = m_sftpClient.WorkingDirectory;
            m_sftpClient.ChangeDirectory(remoteDes);

            LogInfo.AppendLine(string.Format("Changed directory to {0}", remoteDes));

            try
            {
                using (var fileStream = new FileStream(localSourceFilePath, FileMode.Open, FileAccess.Read))
                {
                    LogInfo.AppendLine(string.Format("Uploading {0} ({1:N0} bytes)",
                        localSourceFilePath, fileStream.Length));
                    
                    // Sets the client buffer on every upload, replacing any value set earlier.
                    m_sftpClient.BufferSize = 4096;
                    m_sftpClient.UploadFile(fileStream, Path.GetFileName(localSourceFilePath));
                }
            }
            finally
            {
                m_sftpClient.ChangeDirectory(previousDirectory);
            }
        }

        /// <summary>
        /// Copies only the files directly in remotePath, without recursing, and overwrites local
        /// files of the same name.
        /// </summary>
        public void DownloadData(string remotePath, string localPath)
        {
            if (!m_sftpClient.IsConnected)
            {
                throw new ConnectionException(Resources.ConnectionIsClosed);
            }
            var sourcePath = remotePath.Trim(new[] { '/' });

            LogInfo.AppendLine(string.Format("Download data. sync from {0} into {1}", sourcePath, localPath));

            // Now we can download folder depend on a pattern file
            var files = m_sftpClient.ListDirectory(sourcePath);
            foreach (var file in files)
            {
                // do not download directory here
                if (file.IsDirectory)
                {
                    continue;
                }
                var localFilePath = Path.Combine(localPath, file.Name);
                // only write files that land inside the local folder
                if (!IsInsideFolder(localPath, localFilePath))
                {
                    continue;
                }
                using (var fileStream = new FileStream(localFilePath, FileMode.Create))
                {
                    m_sftpClient.DownloadFile(file.FullName, fileStream);
                }
            }
        }

        /// <summary>
        /// A trailing separator is added so a sibling such as "C:\\out2" does not match the base
        /// "C:\\out"; comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string filePath)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The decimal number 777 is passed as is; Convert does not read it as octal.
        /// </summary>
        public void GiveWritePermission(string path)
        {
            string sourcePath = path.Trim(new[] { '/' });

            // Change permission to anyone can read, write and execute
            m_sftpClient.ChangePermissions(sourcePath, Convert.ToInt16(777));
        }

        /// <summary>
        /// This will delete any directory in public server
        /// </summary>
        public void DeleteDirectory(string remotePath)
        {
            var path = remotePath.Trim(new[] { '/' });
            if (!PathExists(path))
            {
                return;
            }
            var directories = m_sftpClient.ListDirectory(path);
            foreach (var directory in directories)
            {
                // Listings include the "." and ".." entries; following them would recurse forever
                // or climb above the target.
                if (directory.Name.Equals(".") || directory.Name.Equals(".."))
                {
                    continue;
                }
                var childPath = path + "/" + directory.Name;
                if (directory.IsDirectory)
                {
                    DeleteDirectory(childPath);
                }
                else
                {
                    m_sftpClient.DeleteFile(childPath);
                }
            }
            m_sftpClient.DeleteDirectory(path);
        }

        /// <summary>
        /// This will delete file in pulic server path
        /// </summary>
        public void DeleteFile(string remotePath)
        {
            var destination = remotePath.Trim(new[] { '/' });
            if (PathExists(destination))
            {
                m_sftpClient.DeleteFile(destination);
            }
        }
        /// <summary>
        /// This function uploads a copy of the specified directory into remote destination
        /// and create an new folder with destination name on the server
        /// </summary>
        /// <param name="localDirectory">The local directory path. ex:c:/sample/</param>
        /// <param name="remoteDestination">Destination directory path. ex:/usr/www/users/publish/folder_name</param>
        public void CopyFolderToFTPServer(string localDirectory, string remoteDestination)
        {
            // Like FTP the first charactor of the URI must not be /
            var destination = remoteDestination.Trim(new char[] { '/' });
            if (string.IsNullOrWhiteSpace(localDirectory))
            {
                throw new ArgumentException(Resources.LocalPathCannotBeNull);
            }

            if (string.IsNullOrWhiteSpace(destination))
            {
                throw new ArgumentException(Resources.RemotePathCannotBeNull);
            }

            if (!m_sftpClient.IsConnected)
            {
                throw new ConnectionException(Resources.ConnectionIsClosed);
            }

            LogInfo.AppendLine(string.Format("Upload data. sync from {0} into {1}", localDirectory, destination));

            // Upload the folder, And sync the file if it changed.
            m_sftpClient.SynchronizeDirectories(localDirectory, destination, "*.*");

            // Create Directory if it is not existed
            DirectoryInfo dirInfo = new DirectoryInfo(localDirectory);

            // Recurse sub directory.
            foreach (var subDir in dirInfo.GetDirectories())
            {
                var remoteDes = UtilPath.UriCombine(destination, subDir.Name);
                CreateFTPFolder(remoteDes, true);
                CopyFolderToFTPServer(subDir.FullName, remoteDes);
            }
        }
    }
}

/*
 * Uploads a local folder, and optionally one log file, to a remote server over an SshNetWrapper
 * connection on a background task, reporting progress and the final result through events. SetData
 * has to be called before Start or TotalSteps, because it records the source folder and
 * destination and enumerates the folders and files that TotalSteps counts. Start runs AsyncStart,
 * which connects, copies the folder, uploads the log file, then disconnects and raises
 * ProgressFinished. Abandon clears m_canContinue, which is checked between steps and exposed as
 * CancellationPending to the helper uploaders; these receive this object as their IStatusListener
 * and advance progress through SetStatusText.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GALMETRA.Common;
using GALMETRA.Common.Net;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.OnlineSharing.Properties;

namespace GALMETRA.DataManagement.OnlineSharing
{
    public class FTPTransferProcess : IProcess, IStatusListener
    {
        public FTPTransferProcess()
        {
            m_sourceFolders = new List<DirectoryInfo>();
            m_sourceFiles = new List<FileInfo>();
            m_ftpSubFolder = "";
        }

        public event ProgressEventHandler UpdateProgress;

        public event ProgressFinishedEventHandler ProgressFinished;

        /// <summary>
        ///     Starts the process.
        /// </summary>
        public void Start()
        {
            // The flag is set before task.Start so the task never reads a stale false left by an
            // earlier Abandon, which would make its first CheckCanContinue throw at once.
            var task = new System.Threading.Tasks.Task(() => AsyncStart());

            m_canContinue = true;
            task.Start();
        }

        /// <summary>
        ///     Gets the number of total steps this process will perform.
        /// </summary>
        public int TotalSteps
        {
            get
            {
                List<string> dirsWithoutRoot = GetDirectoryWithoutRootPath();

                // One extra step is counted when a sub folder name is set; for example, 10 files,
                // 3 directories and sub folder "proj" give 10 + 3 + 1 = 14.
                int nVirDirCnt = string.IsNullOrWhiteSpace(m_ftpSubFolder) ? 0 : 1;

                return m_sourceFiles.Count + dirsWithoutRoot.Count + nVirDirCnt;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the process is running.
        /// </summary>
        public bool IsRunning
        {
            get { return m_isRunning; }
        }

        /// <summary>
        ///     Abandons the process.
        /// </summary>
        public void Abandon()
        {
            // Only clears the flag; the background task stops at its next CheckCanContinue or when
            // the helpers read CancellationPending.
            m_canContinue = false;

            if (m_ftpDirChecker != null)
            {
                m_ftpDirChecker.Abandon();
                m_ftpDirChecker = null;
            }

            if (m_ftpUploader != null)
            {
                m_ftpUploader.Abandon();
                m_ftpUploader = null;
            }
        }

        /// <summary>
        ///     Used internally.
        /// </summary>
        public bool CancellationPending
        {
            get { return !m_canContinue; }
        }

        /// <summary>
        ///     Used internally.
        /// </summary>
        /// <param name="msg"></param>
        public void SetStatusText(string msg)
        {
            // The counter is raised before the event fires, so the first status message reports
            // progress 1, not 0.
            m_currentProgress++;
            FireEventUpdateStatus(msg);
        }
        /// <summary>
        ///     Used internally.
        /// </summary>
        public void ResetStatusText()
        {
        }
        public void SetData(string srcFolder, PublishDestinationInfo ftpInfo, string ftpSubFolder)
        {
            m_sourceFolder = srcFolder;
            m_destInfo = ftpInfo;
            m_ftpSubFolder = ftpSubFolder;

            // 初始化时，就将需要上传的数据进行枚举
            UtilPath.EnumEntitiesInFolder(m_sourceFolder, m_sourceFolders, m_sourceFiles);
        }

        public void SetUploadLogFileInfo(string urlLogFolder, string file)
        {
            m_uploadLogFolder = urlLogFolder;
            m_uploadLogFile = file;
        }

        private void AsyncStart()
        {
            bool bSucceeded = false;
            m_currentProgress = 0;

            m_isRunning = true;

            // Built from the destination's host, port, user name and password; nothing is sent
            // before Connect.
            var request = new SshNetWrapper(
                m_destInfo.FtpHost,
                m_destInfo.FTPSite.Port,
                m_destInfo.FTPSite.UserName,
                m_destInfo.FTPSite.Password);

            try
            {
                request.Connect();

                CheckCanContinue();

                CheckCanContinue();
                TransferFiles(request);

                CheckCanContinue();
                TransferLogFile(request);

                // Reached only if every step completed; any exception leaves bSucceeded false.
                bSucceeded = true;
            }
            catch (TerminationException)
            {
                // do nothing.
            }
            catch (DirectoryAlreadyExistsException dirExistsException)
            {
                Messaging.ShowErrorMessage(dirExistsException, String.Format(Resources.UnableToOverridePublishedFiles, m_ftpSubFolder));
            }
            catch (Exception e)
            {
                Messaging.LogAndShowErrorMessage(e, e.Message);
            }
            finally
            {
                // Runs on success, abandon and error alike, including when Connect itself threw.
                request.Disconnect();
            }

            // Cleared before the finished event, so its handlers already see IsRunning as false.
            m_isRunning = false;

            // This runs on the background task's thread, so ProgressFinished handlers are called
            // there.
            FireEventProcessFinished(bSucceeded);
        }

        private void CheckCanContinue()
        {
            // Throwing unwinds AsyncStart to its TerminationException handler, skipping the
            // remaining steps.
            if (!m_canContinue)
                throw new TerminationException();
        }

        private void FireEventUpdateStatus(string strInfo)
        {
            if (UpdateProgress != null)
            {
                var info = new ProgressInfo();
                info.CurrentProgress = m_currentProgress;
                info.StatusInfo = strInfo;

                // Carries the shared m_currentProgress value at the time of the call, together
                // with the message.
                UpdateProgress(this, new EventArgs<ProgressInfo>(info));
            }
        }

        private void FireEventProcessFinished(bool bSuccessful)
        {
            ProgressFinished?.Invoke(this, new EventArgs<bool>(bSuccessful));
        }


        // 获取没有根目录的目录名
        // 即去除了根目录的信息
        private List<string> GetDirectoryWithoutRootPath()
        {
            List<string> result = new List<string>();

            // The source folder is matched without regard to case, but its length is removed from
            // the original text, so "C:\Data" with directory "c:\data\img" gives "\img". A
            // directory outside the source folder is added unchanged.
            string sourceFolderLower = m_sourceFolder.Trim();
            sourceFolderLower = sourceFolderLower.ToLower();
            int nSrcFolderLen = sourceFolderLower.Length;

            foreach (var dir in m_sourceFolders)
            {
                string fullDirectoryName = dir.FullName.Trim();
                if (fullDirectoryName.ToLower().StartsWith(sourceFolderLower))
                {
                    fullDirectoryName = fullDirectoryName.Remove(0, nSrcFolderLen);
                }
                result.Add(fullDirectoryName);
            }

            return result;
        }

        private string ConcatFtpURL(string root, string subfolder)
        {
            var url = "";

            if (string.IsNullOrWhiteSpace(subfolder))
            {
                url = root;
            }
            else
            {
                if (root.EndsWith("/"))
                {
                    // 包含最后的斜杠
                    url = string.Format("{0}{1}", root, subfolder);
                }
                else
                {
                    url = string.Format("{0}/{1}", root, subfolder);
                }
            }

            return url;
        }

        /// <summary>
        /// 读取FTP站点用户名下所有的目录以及文件，观察是否需要创建虚拟目录
        /// </summary>
        private void CheckSubDirectory(SshNetWrapper request)
        {
            if (string.IsNullOrWhiteSpace(m_ftpSubFolder))
                return;
            var ftpSubDirectories = new List<string>();
            ftpSubDirectories.Add(m_ftpSubFolder);

            // 创建目录必须逐层创建，不能跨度向目录，例如 project/data 必须先创建 project 的创建 data
            m_ftpDirChecker = new FTPDirectoriesChecker(m_destInfo, this);
            m_ftpDirChecker.CheckDirectories(ftpSubDirectories, request);

        }

        private void TransferFiles(SshNetWrapper request)
        {
            var urlLeft = m_destInfo.LinkFolder;
            // The whole source folder is copied in one call to the destination's LinkFolder path;
            // files are not uploaded one by one here.
            request.CopyFolderToFTPServer(m_sourceFolder, urlLeft);
        }

        private void TransferLogFile(SshNetWrapper request)
        {
            // Without a log file name, set through SetUploadLogFileInfo, this step does nothing.
            if (!NeedToUploadLogFile())
                return;

            var destInfo = new PublishDestinationInfo();
            destInfo.CopyFrom(m_destInfo);
            // Changed on a copy so that m_destInfo keeps the site and folder used for the main
            // transfer. The log goes to the folder of the log site on the connected host, split
            // off as the form splits the site for the published files: "srv/ZALNEVEXUploadInfo"
            // gives "/ZALNEVEXUploadInfo".
            destInfo.FTPSite.FTPSite = m_uploadLogFolder;
            // The scheme is removed first so that IndexOf finds the slash before the path and not
            // one of the two after "ftp:". If no slash remains, Substring throws, and AsyncStart
            // handles that as a general error.
            string logSite = m_uploadLogFolder.Replace("ftp://", "");
            destInfo.LinkFolder = logSite.Substring(logSite.IndexOf('/'));

            // Kept in the field so that Abandon can reach the running uploader.
            var ftpUploader = m_ftpUploader = new FTPUploader(destInfo, this);

            // UploadFile takes the local folder and the file name separately, so the full path is
            // split here.
            var file = Path.GetFileName(m_uploadLogFile);
            var dir = Path.GetDirectoryName(m_uploadLogFile);
            ftpUploader.UploadFile(dir, file, request);
        }

        private bool NeedToUploadLogFile()
        {
            return !string.IsNullOrWhiteSpace(m_uploadLogFile);
        }


        private int m_currentProgress;
        private string m_sourceFolder;
        private PublishDestinationInfo m_destInfo;
        private string m_ftpSubFolder;

        private List<FileInfo> m_sourceFiles;
        /// <summary>
        /// Filled by SetData through UtilPath.EnumEntitiesInFolder; only its count and entries are
        /// read after that.
        /// </summary>
        private readonly List<DirectoryInfo> m_sourceFolders;
        private FTPUploader m_ftpUploader;
        private FTPDirectoriesChecker m_ftpDirChecker;
        private bool m_isRunning;
        /// <summary>
        /// Volatile because Abandon writes it on the caller's thread while the background task
        /// reads it.
        /// </summary>
        private volatile bool m_canContinue;
        /// <summary>
        /// Empty by default, so no log upload happens unless SetUploadLogFileInfo is called.
        /// </summary>
        private string m_uploadLogFolder = "";
        private string m_uploadLogFile = "";
    }
}

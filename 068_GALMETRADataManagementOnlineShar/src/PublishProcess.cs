/*
 * Runs an online-sharing publish on a background task. It first extracts a scripts archive into
 * OutputFolder. Then each control in ModuleControls publishes itself through the IPublishProcess
 * members, which write data, HTML and icons under paths named after the current module title.
 * Every module that is not skipped keeps a Page node in an XML document saved as data/Pages.xml,
 * and its title, HTML link and icon path are spliced into placeholders in index.html. Abandon
 * clears a volatile flag that is checked only between steps, and ProgressFinished is raised from a
 * finally block with the success flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

using GALMETRA.Common;
using GALMETRA.Common.Net;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.OnlineSharing;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.OnlineSharing.Properties;

namespace GALMETRA.DataManagement.OnlineSharing
{

    public class PublishProcess : IProcess, IPublishProcess
    {
        /// <summary>
        /// File name of the page metadata, saved under the data folder of OutputFolder.
        /// </summary>
        public const string FilePublishMetaData = "Pages.xml";

        /// <summary>
        /// Used as the name of the general-info text file; set by Init.
        /// </summary>
        private string m_idUserLog = "";
        /// <summary>
        /// Title of the module whose Publish call is running. Every IPublishProcess path below is
        /// built from it, so those calls target that module.
        /// </summary>
        private string m_currentPublishTitle = string.Empty;
        /// <summary>
        /// Step counter sent in progress events. It goes up once for the scripts, once per module,
        /// and once after index.html is rewritten.
        /// </summary>
        private int m_currentProgress;
        /// <summary>
        /// Volatile because Abandon writes it from the caller's thread while the publish task reads
        /// it.
        /// </summary>
        private volatile bool m_canContinue;

        private readonly PublishGeneralInfo m_publishGeneralInfo;

        /// <summary>
        /// Defaults to true. It decides both whether the general-info file is written and what
        /// LogFilePath returns.
        /// </summary>
        public bool DestinationIsInHouse { get; set; } = true;

        /// <summary>
        /// Modules publish in list order, and that order is also the order of the pages and tabs.
        /// </summary>
        public List<OnlineSharingSettingsControl> ModuleControls { get; set; } = new List<OnlineSharingSettingsControl>();

        public PublishProcess()
        {
            m_publishGeneralInfo = new PublishGeneralInfo();
        }

        /// <summary>
        /// One step for the script copy, one per control, and one for the XML and index.html
        /// update; three controls give 5. Writing the user info adds no step.
        /// </summary>
        public int TotalSteps => ModuleControls.Count + 2;

        public void Init(string idUserLog)
        {
            m_idUserLog = idUserLog;
        }

        public event ProgressEventHandler UpdateProgress;
        public event ProgressFinishedEventHandler ProgressFinished;

        public void Start()
        {
            // The flag is set before the task starts, so the task's first CheckCanContinue cannot
            // see a false left by an earlier Abandon.
            var task = new Task(() => { AsyncStart(); });
            m_canContinue = true;
            task.Start();
        }

        public bool IsRunning { get; private set; }

        /// <summary>
        /// Only asks for a stop. The current step finishes, and the task then ends at the next
        /// CheckCanContinue without reporting success.
        /// </summary>
        public void Abandon()
        {
            m_canContinue = false;
        }

        public bool CancellationPending => !m_canContinue;

        public string OutputFolder { get; set; }

        //if user uploads log file, set LogFilePath to the uploadLogFilePath
        public string LogFilePath
        {
            // Empty for destinations that are not in-house. Otherwise it returns the general-info
            // file path, which is null until OutputUserInfo has run.
            get
            {
                var logFilePath = "";
                if (DestinationIsInHouse)
                {
                    logFilePath = m_publishGeneralInfo.UploadLogFile;
                }
                return logFilePath;
            }
        }

        private void AsyncStart()
        {
            // Stays false unless every step completes; this is the value ProgressFinished reports.
            var bSuccessful = false;

            IsRunning = true;
            m_currentProgress = 0;

            // Create XML
            var doc = new XmlDocument();
            // Root of the Pages document; each module gets a Page child under it.
            var xmlPages = doc.AppendRootNode("Pages");
            try
            {
                CheckCanContinue();
                FireEventUpdateStatus(Resources.PublishProcess_CopyScripts);
                CopyScripts();
                m_currentProgress ++;

                // Built as bracketed, quoted lists for index.html. They stay null until the first
                // module that is not skipped.
                StringBuilder pageNames = null;
                StringBuilder tabLinks = null;
                StringBuilder tabIcons = null;

                // Output each selected module
                foreach (var moduleControl in ModuleControls)
                {
                    CheckCanContinue();
                    FireEventUpdateStatus(string.Format(Resources.PublishingModule, moduleControl.Title));
                    m_currentProgress ++;

                    // Hard code the pages
                    m_currentPublishTitle = moduleControl.Title;
                    // Exposed as PagesEntry so the module's Publish call can add its own children
                    // to this Page node.
                    PagesEntry = xmlPages.AppendChildNode("Page");
                    PagesEntry.SaveXMLAttrValue("Type", m_currentPublishTitle);
                    PagesEntry.AppendChildNode("Title", m_currentPublishTitle);
                    PagesEntry.AppendChildNode("Label", m_currentPublishTitle);

                    // While this runs, the module writes its files through the IPublishProcess
                    // members, which use the title set above.
                    var eRet = moduleControl.Publish(this);
                    // Cancel from a module ends the whole publish silently, the same way Abandon
                    // does.
                    if (eRet == PublishResult.Cancel)
                    {
                        throw new TerminationException();
                    }

                    // A skipped module loses its Page node and gets no tab entries.
                    if (eRet == PublishResult.Skip)
                    {
                        // Remove the page entry
                        xmlPages.RemoveChild(PagesEntry);
                    }
                    else
                    {
                        // The first module opens each list and later ones are added after a
                        // separator. Titles A and B give ["A" ,"B"] once the closing bracket is
                        // added.
                        if (pageNames == null)
                        {
                            pageNames = new StringBuilder("[\"").Append(m_currentPublishTitle).Append("\"");
                            tabLinks = new StringBuilder("[\"./html/").Append(m_currentPublishTitle).Append(".html\"");
                            tabIcons = new StringBuilder("[\"./images/icons/").Append(m_currentPublishTitle).Append(".png\"");
                        }
                        else
                        {
                            pageNames.Append(" ,\"").Append(m_currentPublishTitle).Append("\"");
                            tabLinks.Append(" ,\"./html/").Append(m_currentPublishTitle).Append(".html\"");
                            tabIcons.Append(" ,\"./images/icons/").Append(m_currentPublishTitle).Append(".png\"");
                        }
                    }
                }

                pageNames.Append("]");
                tabLinks.Append("]");
                tabIcons.Append("]");

                CheckCanContinue();
                // The XML is saved only after all modules have run, because each module may have
                // added content to its Page node.
                FireEventUpdateStatus(Resources.PublishProcess_CreateXml);
                // Saved in the folder of the modules' data.
                UtilXML.SaveXml(Path.Combine(OutputFolder, "data", FilePublishMetaData), doc);

                // Update TAB info
                var strHtml = File.ReadAllText(Path.Combine(OutputFolder, "index.html"));
                // The three placeholders in index.html are replaced with the lists built above.
                strHtml = strHtml.Replace("$VAR_TAB_NAME_ARRAY$", pageNames.ToString());
                strHtml = strHtml.Replace("$VAR_TAB_LINK_ARRAY$", tabLinks.ToString());
                strHtml = strHtml.Replace("$VAR_TAB_ICON_ARRAY$", tabIcons.ToString());
                File.WriteAllText(Path.Combine(OutputFolder, "index.html"), strHtml);
                m_currentProgress++;

                // Output user info
                CheckCanContinue();
                // The general-info file is written only for in-house destinations, matching
                // LogFilePath.
                if (DestinationIsInHouse)
                {
                    FireEventUpdateStatus(Resources.PublishProcess_UploadInfo);
                    OutputUserInfo();
                }

                bSuccessful = true;
            }
            catch (TerminationException)
            {
                // Cancellation shows no error. The finally block still clears IsRunning and
                // reports failure.
                return;
            }
            catch (Exception eExp)
            {
                // Any other failure is logged and shown, then reported as unsuccessful.
                Common.Messaging.LogAndShowErrorMessage(eExp);
            }
            finally
            {
                IsRunning = false;

                FireEventProcessFinished(bSuccessful);
            }
        }

        /// <summary>
        /// Called between steps. The exception unwinds to the TerminationException handler in
        /// AsyncStart.
        /// </summary>
        private void CheckCanContinue()
        {
            if (!m_canContinue)
            {
                throw new TerminationException();
            }
        }

        /// <summary>
        /// Does nothing when there are no subscribers. It is raised on whatever thread runs the
        /// publish task.
        /// </summary>
        private void FireEventUpdateStatus(string strInfo)
        {
            if (UpdateProgress == null)
            {
                return;
            }

            ProgressInfo ppi = new ProgressInfo();
            ppi.CurrentProgress = m_currentProgress;
            ppi.StatusInfo = strInfo;
            UpdateProgress(this, new EventArgs<ProgressInfo>(ppi));
        }

        private void FireEventProcessFinished(bool bSuccessful)
        {
            ProgressFinished?.Invoke(this, new EventArgs<bool>(bSuccessful));
        }

        private void OutputUserInfo()
        {
            m_publishGeneralInfo.Export(OutputFolder, m_idUserLog);
        }

        /// <summary>
        /// Opens the scripts archive, named by the export core service, relative to the
        /// application's startup path and extracts it into OutputFolder.
        /// </summary>
        private void CopyScripts()
        {
            using (var zip = ZipFile.OpenRead(Path.Combine(Application.StartupPath, CoreServices.Export.OnlineSharingScriptsZipSource)))
            {
                zip.ExtractTo(OutputFolder);
            }
        }

        #region IPublishProcess

        public IProcess Process { get; set; }

        /// <summary>
        /// Copies into data/&lt;title&gt;, creating the folder if needed. File.Copy throws if a
        /// file with that name already exists there.
        /// </summary>
        public void PublishData(string dataFile)
        {
            var folder = Path.Combine(OutputFolder, "data", m_currentPublishTitle);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.Copy(dataFile, Path.Combine(folder, Path.GetFileName(dataFile)));
        }

        /// <summary>
        /// Each sub-folder is reduced to its name without extension and nested in order. For title
        /// Maps with sub-folders a/x.json and y, the folder is data/Maps/x/y. Only the name part of
        /// fileName is used, and an existing file is overwritten.
        /// </summary>
        public void PublishData(string dataContent, string fileName, params string[] subFolders)
        {
            var folder = Path.Combine(OutputFolder, "data", m_currentPublishTitle);
            if (subFolders != null)
            {
                foreach (var subFolder in subFolders)
                {
                    folder = Path.Combine(folder, Path.GetFileNameWithoutExtension(subFolder));
                }
            }

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            File.WriteAllText(Path.Combine(folder, Path.GetFileName(fileName)), dataContent);
        }

        /// <summary>
        /// Writes html/&lt;title&gt;.html, the page that this module's tab link points to.
        /// </summary>
        public void PublishRootHtml(string htmlData)
        {
            File.WriteAllText(Path.Combine(OutputFolder, "html", m_currentPublishTitle + ".html"), htmlData);
        }

        /// <summary>
        /// Keeps the source file name and throws if that file already exists in html.
        /// </summary>
        public void PublishHtml(string htmlFile)
        {
            File.Copy(htmlFile, Path.Combine(OutputFolder, "html", Path.GetFileName(htmlFile)));
        }

        /// <summary>
        /// Uses the same sub-folder nesting as PublishData, but nothing creates the folders here,
        /// so they must already exist.
        /// </summary>
        public void PublishHtml(string htmlContent, string fileName, params string[] subFolders)
        {
            var folder = Path.Combine(OutputFolder, "html");
            if (subFolders != null)
            {
                foreach (var subFolder in subFolders)
                {
                    folder = Path.Combine(folder, Path.GetFileNameWithoutExtension(subFolder));
                }
            }

            folder = Path.Combine(folder, Path.GetFileName(fileName));
            File.WriteAllText(folder, htmlContent);
        }

        public XmlNode PagesEntry { get; private set; }
        /// <summary>
        /// Relative path from html/ pages to the current module's data folder. PathFromDataToHtml
        /// leads back from data/&lt;title&gt; to html.
        /// </summary>
        public string PathFromHtmlToData => "../data/" + m_currentPublishTitle;

        public string PathFromDataToHtml => "../../html";

        /// <summary>
        /// Saves images/icons/&lt;title&gt;.png, the path listed in the tab icon list, creating the
        /// folder if needed.
        /// </summary>
        public void SetTabIcon(System.Drawing.Image image)
        {
            var folder = Path.Combine(OutputFolder, "images", "icons");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            var file = Path.Combine(folder, m_currentPublishTitle + ".png");
            image.Save(file, ImageFormat.Png);
        }

        #endregion
    }
}

/*
 * Turns a template file and a station table into JSON, uploads them with a packaged mobile site to
 * a remote server and records the resulting web link. The dialog first gets default destination
 * settings from UpdatePublishInfo and error messages from ValidateData. It passes the JSON from
 * CreateStationsJson to Publish, which hands all three inputs to a BackgroundWorker. On the worker
 * thread PublishMobileSite extracts the site package into the project folder, writes both JSON
 * files and the template into it, uploads the folder and saves the link through SaveLink. The
 * worker's progress and completion handlers report back to the view. m_webUrl is written on the
 * worker thread and read by the completion handler to give the view its final link.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Xml;
using GALMETRA.Common;
using GALMETRA.Common.Net;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.Infrastructure.Interface.Properties;
using GALMETRA.DataManagement.Infrastructure.Library;
using Messaging = GALMETRA.Common.Messaging;

namespace GALMETRA.DataManagement.ExportModule.Views
{
    /// <summary>
    /// Presenter layer for the Publish EDDs Dialog
    /// </summary>
    public class FormPublishEDDPresenter
    {
        /// <summary>
        /// Receives status text, progress, the enabled state of controls and the final link or
        /// error; the presenter only calls into it.
        /// </summary>
        private IFormPublishEDDInterface m_view;

        // Background worker used for publish process
        private BackgroundWorker m_backgroundWorker = null;

        /// <summary>
        /// Column read from each station row as the station name; ID_COLUMN supplies the station id
        /// and is left out of the per-column output.
        /// </summary>
        private const string NAME_COLUMN = "name";
        private const string ID_COLUMN = "ID";
        /// <summary>
        /// Used both as the template sheet name and as the table name in field lookups and in each
        /// output Column.
        /// </summary>
        private const string STATION = "station";
        /// <summary>
        /// Cleared at the start of each publish and set only after the local files are written, so
        /// a failure before that point leaves it empty.
        /// </summary>
        private string m_webUrl = "";
        /// <summary>
        /// Wires the worker events and builds the SWS connection from application settings once, so
        /// later settings changes do not reach this instance.
        /// </summary>
        public FormPublishEDDPresenter(IFormPublishEDDInterface view)
        {
            this.m_view = view;

            // Setup background worker for uploading in a non-blocking manor
            this.m_backgroundWorker = new BackgroundWorker();
            // Cancellation support must stay on, because CancelAsync in CancelBackgroundWorker
            // throws InvalidOperationException without it.
            m_backgroundWorker.WorkerReportsProgress = true;
            m_backgroundWorker.WorkerSupportsCancellation = true;
            this.m_backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
            this.m_backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
            this.m_backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);

            // Stored credentials are decrypted here and kept in memory for the life of the
            // presenter.
            string userName = Encryptor.GetInstance().DecryptString(WHWebServerSettings.Default.FTPUserNameEncrypted);
            string password = Encryptor.GetInstance().DecryptString(WHWebServerSettings.Default.FTPPasswordEncrypted);
            m_whFtpInfo = new FTPConnectionInfo();          
            m_whFtpInfo.FTPSite = WHWebServerSettings.Default.EDDFTPSite;
            m_whFtpInfo.WebURL = WHWebServerSettings.Default.EDDWebURL;
            m_whFtpInfo.Port = WHWebServerSettings.Default.Port;
            m_whFtpInfo.UserName = userName;
            m_whFtpInfo.Password = password;
        }

        /// <summary>
        /// Holds the SWS server connection; SwsFtpInfo gives out new instances filled from it,
        /// never this object itself.
        /// </summary>
        private FTPConnectionInfo m_whFtpInfo;

        private FTPConnectionInfo SwsFtpInfo
        {
            get
            {
                // A new instance per call means a PublishDestinationInfo that receives it never
                // shares the stored object.
                var fileInfo = new FTPConnectionInfo();
                fileInfo.CopyFrom(m_whFtpInfo);
                return fileInfo;
            }
        }

        /// <summary>
        /// Inserts data at the front of the saved link list and persists the whole list. It does
        /// nothing when the first saved entry already has the same LinkFolder and WebURL. The loop
        /// leaves after the first entry, so only that entry is compared: with a list [A, B] and
        /// data equal to B, data is still inserted, giving [data, A, B].
        /// </summary>
        public void SaveLink(PublishDestinationInfo data)
        {
            List<PublishDestinationInfo> webList = new List<PublishDestinationInfo>();
            webList = CoreServices.Export.GetWebLinkList();

            bool recordFound = false;
            if (webList.Count == 0)
            {
                recordFound = true;
            }
            else
            {
                foreach (PublishDestinationInfo info in webList)
                {
                    // string.Equals here is an ordinal, case-sensitive comparison, so "Site1" and
                    // "site1" count as different links.
                    if (info.LinkFolder.Equals(data.LinkFolder) && info.FTPSite.WebURL.Equals(data.FTPSite.WebURL))
                    {
                        break;
                    }
                    else
                    {
                        recordFound = true;
                        break;
                    }
                }
            }
            if (recordFound)
            {
                // The newest link goes to index 0.
                webList.Insert(0, data);
                CoreServices.Export.UpdateWebLinkList(webList);
            }
        }

        /// <summary>
        /// Resets the fields that belong to the chosen destination type; other types and other
        /// fields are left as they are.
        /// </summary>
        public void UpdatePublishInfo(PublishDestinationInfo publishInfo)
        {
            switch (publishInfo.DestinationType)
            {
                case OnlinePublishDestinationType.Folder:
                    publishInfo.LocalFolder = CoreServices.Export.MobileDataCollectionDefaultProjectFolder;
                    break;
                case OnlinePublishDestinationType.PublicFTP:
                    publishInfo.FTPSite.WebURL = "http://";
                    publishInfo.FTPSite.UserName = string.Empty;
                    publishInfo.FTPSite.Password = string.Empty;
                    break;
                case OnlinePublishDestinationType.SWSFTP:
                    // SWS destinations take the server connection, host and base folder from the
                    // stored settings rather than from user input.
                    publishInfo.FTPSite = SwsFtpInfo;
                    publishInfo.FtpHost = CoreServices.Export.WHFtpHost;
                    publishInfo.FtpFolder = CoreServices.Export.WHFtpMobileBaseFolder;
                    break;
            }
        }

        /// <summary>
        /// Builds one Station per table row from the station sheet of the template file and
        /// serializes them. A null table yields JSON with an empty Stations list.
        /// </summary>
        public string CreateStationsJson(DataTable stationGroupTable, string templateFileName)
        {
            var stationsList = new List<Station>();
            var dataTemplate = new DataTemplate();
            dataTemplate.LoadTemplate(templateFileName);
            var sheet = dataTemplate.GetSheet(STATION);

            // The thread culture is swapped and restored in finally so that the caller's culture
            // comes back even when a row throws.
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Row values are turned into text with ToString, which follows the current
                // culture: 3.5 becomes "3.5" under en-US but would be "3,5" under de-DE.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                if (stationGroupTable != null)
                {
                    foreach (DataRow row in stationGroupTable.Rows)
                    {
                        Station item = new Station(row[NAME_COLUMN].ToString(), row[ID_COLUMN].ToString());
                        foreach (DataColumn column in row.Table.Columns)
                        {
                            // The id column is skipped in any letter case ("id", "Id"), and only
                            // columns that the station sheet defines are written.
                            if (!column.ColumnName.ToUpper().Equals(ID_COLUMN.ToUpper()) && null != sheet.GetColumn(column.ColumnName, STATION))
                            {
                                // Name, data type, alias and list style come from the template
                                // service, so the output ColumnName is the field's name rather
                                // than the table's column name.
                                var field = BaseServices.TemplateService.GetFieldByName(STATION, column.ColumnName);
                                var col = new Column { TableName = STATION, ColumnName = field.Name, Type = field.DataType.ToString() };
                                // Image values become base64 text. If the conversion fails, for
                                // example on a DBNull cell (not null, but it casts to a null byte
                                // array), the error is logged, Value stays null and the column is
                                // still added.
                                if(field.DataType == Data.DataType.Image)
                                {
                                    try
                                    {
                                        if (row[column.ColumnName] != null)
                                        {
                                            col.Value = Convert.ToBase64String(row[column.ColumnName] as byte[]);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.LogException(ex, "Failed to convert image to base64 string during EDD publish");
                                    }
                                }
                                else
                                {
                                    col.Value = row[column.ColumnName].ToString();
                                }
                                col.Alias = field.Alias;
                                // Written as the strings "true" or "false", not JSON booleans; any
                                // list style other than None counts as a list.
                                col.IsList = (field.ListStyle == Data.ListStyle.None ? "false" : "true");
                                item.Columns.Add(col);
                            }
                        }
                        stationsList.Add(item);
                    }
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previousCulture;
            }
            ZALNEVEXStations stationObject = new ZALNEVEXStations() 
            { 
                Stations = stationsList,
                ZalnevexBuild = Properties.Resources.Build + ":" + System.Windows.Forms.Application.ProductVersion
            };
            // Compact output, no indentation.
            return JsonConvert.SerializeObject(stationObject, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Validate the publish destination settings
        /// </summary>
        /// <param name="data"></param>
        /// <returns>List of error messages</returns>
        public List<string> ValidateData(PublishDestinationInfo data)
        {
            // Every failing check adds its message, so several errors are reported together; an
            // empty list means the data passed. Destination types with no case here always pass.
            List<string> errorMessages = new List<string>();
            // validate all data fields
            switch (data.DestinationType)
            {
                case OnlinePublishDestinationType.Folder:
                    if (string.IsNullOrEmpty(data.LocalFolder))
                    {
                        errorMessages.Add(Properties.Resources.FileFolderEmpty);
                    }
                    break;
                // The public FTP and SWS types share these checks; only the link folder rules
                // differ between them.
                case OnlinePublishDestinationType.PublicFTP:
                case OnlinePublishDestinationType.SWSFTP:
                    if (string.IsNullOrEmpty(data.FTPSite.FTPSite))
                    {
                        errorMessages.Add(Properties.Resources.FtpAddressEmpty);
                    }

                    if (string.IsNullOrEmpty(data.FTPSite.UserName))
                    {
                        errorMessages.Add(Properties.Resources.UserNameEmpty);
                    }

                    if (string.IsNullOrEmpty(data.FTPSite.Password))
                    {
                        errorMessages.Add(Properties.Resources.PasswordEmpty);
                    }

                    if (string.IsNullOrEmpty(data.LinkFolder))
                    {
                        errorMessages.Add(Properties.Resources.WebLinkFolderEmpty);
                    }
                    else
                    {
                        // Trimming changes the caller's object, so "  site1 " passes as "site1",
                        // while spaces inside the name still fail.
                        data.LinkFolder = data.LinkFolder.Trim(); //Remove Start and ending unnescesary spaces (Allow to continue passing validation)
                        //No folders with spaces
                        if (data.LinkFolder.Contains(" "))
                        {
                            errorMessages.Add(Properties.Resources.BaseFolderSpaceError);
                        }

                        //No subfolders on SWS
                        if (data.DestinationType == OnlinePublishDestinationType.SWSFTP && data.LinkFolder.Contains("/"))
                        {
                            errorMessages.Add(Properties.Resources.LinkFolderSwsError);
                        }

                        // On public FTP nested folders are allowed, but a leading or trailing
                        // slash is rejected: "a/b" passes, "/a" and "a/" do not.
                        if (data.DestinationType == OnlinePublishDestinationType.PublicFTP)
                        {
                            //No starting with "/"
                            if (data.LinkFolder.Substring(0, 1) == "/")
                            {
                                errorMessages.Add(Properties.Resources.BaseFolderStarError);
                            }

                            //No ending with "/"
                            if (data.LinkFolder.Substring(data.LinkFolder.Length - 1, 1) == "/")
                            {
                                errorMessages.Add(Properties.Resources.BaseFolderEndError);
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(data.FTPSite.WebURL))
                    {
                        errorMessages.Add(Properties.Resources.WebUrlEmpty);
                    }

                    if (!data.FTPSite.WebURL.StartsWith("http://") && !data.FTPSite.WebURL.StartsWith("https://"))
                    {
                        errorMessages.Add(Properties.Resources.WebUrlStartError);
                    }

                    if (data.FTPSite.WebURL.EndsWith("/"))
                    {
                        errorMessages.Add(Properties.Resources.WebUrlEndError);
                    }

                    // Reuses the FTP address message, so an empty site and an empty host can show
                    // the same text twice.
                    if (string.IsNullOrEmpty(data.FtpHost))
                    {
                        errorMessages.Add(Properties.Resources.FtpAddressEmpty);
                    }

                    // A trailing slash on the host is rejected.
                    if (data.FtpHost.EndsWith("/"))
                    {
                        errorMessages.Add(Properties.Resources.WebHostEndError);
                    }
                    break;
            }
            return errorMessages;
        }
        /// <summary>
        /// Start publishing in the background
        /// </summary>
        /// <param name="data"></param>
        /// <param name="stationsJson"> JSON Object generated by CreateStationsJson method </param>
        /// <param name="eddTemplateFilePath"> EDD Template file path </param>
        public void Publish(PublishDestinationInfo data, string stationsJson, string eddTemplateFilePath)
        {
            // The array order (destination, stations JSON, template path) is the order
            // BackgroundWorker_DoWork reads it back in. RunWorkerAsync throws if a publish is
            // already running.
            m_backgroundWorker.RunWorkerAsync(new object[] {data, stationsJson, eddTemplateFilePath});
        }

        /// <summary>
        /// Takes XML text rather than a file path and returns indented JSON; Json.NET prefixes
        /// attribute names with "@".
        /// </summary>
        public string ConvertXMLToJson(string xmlFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlFile);
            return JsonConvert.SerializeXmlNode(doc, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Runs after the worker ends on every path, so controls are re-enabled first. An exception
        /// from the worker is shown, a clean finish passes the saved link to the view, and a
        /// cancelled run (including any false result from the publish) closes nothing.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Unlock controls
                m_view.ControlsEnabled = true;

                if (e.Error != null)
                {
                    // Error! Show Exception message
                    m_view.ShowInformationMessage(e.Error);
                }
                else if (!e.Cancelled)
                {
                    m_view.ConfirmAndClose(m_webUrl);
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc, exc.Message);
            }
        }

        /// <summary>
        /// A report without UserState keeps the current status text and updates only the progress
        /// bar.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                if (e.UserState != null)
                {
                    m_view.Status = e.UserState as string;
                }

                if (e.ProgressPercentage >= 0)
                {
                    m_view.Progress = e.ProgressPercentage;
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the array built in Publish.
            object[] param = e.Argument as object[];
            PublishDestinationInfo connectionInfo = param[0] as PublishDestinationInfo;
            // upload the file
            bool result = PublishMobileSite(connectionInfo, param[1] as string, param[2] as string, sender as BackgroundWorker);

            // A false result is reported as cancelled, so the completion handler neither confirms
            // nor shows a further error. Exceptions are not caught here and reach the completion
            // handler through e.Error.
            e.Cancel = !result;
        }

        /// <summary>
        /// Cancel the background worker if it exists and is busy
        /// </summary>
        /// <returns>true if it only attempted to cancel</returns>
        internal bool CancelBackgroundWorker()
        {
            // Returns true only when a cancel request was sent. The worker stops at its next
            // CancellationPending check, and completion arrives later through RunWorkerCompleted.
            if (null != m_backgroundWorker && m_backgroundWorker.IsBusy) //Background worker is busy
            {
                m_backgroundWorker.CancelAsync();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Publish Local EDD Template and Stations data to online source
        /// </summary>
        /// <param name="connectionInfo">Publish destination</param>
        /// <param name="stationsJson">Stations JSON</param>
        /// <param name="eddTemplateFilePath">EDD Template file path</param>
        /// <param name="bgWorker">Background worker reporting progress</param>
        private bool PublishMobileSite(PublishDestinationInfo connectionInfo, string stationsJson, string eddTemplateFilePath, BackgroundWorker bgWorker)
        {
            // exit if cancellation is pending
            if (null != bgWorker && bgWorker.CancellationPending)
            {
                // Each false return before the try skips the transfer log and disconnect, which
                // run only inside the try.
                return false;
            }

            // create local files
            if (null != bgWorker) bgWorker.ReportProgress(5, Properties.Resources.PublishingEDDTemplate);
            string jsonObject = "";
            // The template is read and converted before the try, so a missing or malformed file
            // goes straight to the worker's error without touching the server.
            using (StreamReader file = new StreamReader(eddTemplateFilePath))
            {
                string xmlFile = file.ReadToEnd();
                jsonObject = ConvertXMLToJson(xmlFile);
                // Removes every "@" in the JSON text, including any inside attribute or element
                // values, not only the attribute prefixes.
                jsonObject = jsonObject.Replace("@", ""); // remove the attribute symbol character
            }
            SshNetWrapper ftp = new SshNetWrapper(connectionInfo.FtpHost, connectionInfo.FTPSite.Port, connectionInfo.FTPSite.UserName, connectionInfo.FTPSite.Password);
            m_webUrl = string.Empty;
            try
            {
                // Deletes and re-extracts the local site package each time, so edits from an
                // earlier publish do not carry over.
                DirectoryInfo dir = MakeLocalMobileFolder();
                if (null == dir)
                {
                    // MakeLocalMobileFolder may already have shown its own message before this
                    // one.
                    Messaging.ShowInformationMessage(string.Format(Properties.Resources.CantFindMobileFolder, CoreServices.Export.MobileFolderName));
                    return false;
                }

                string indexFile = Path.Combine(dir.FullName, "index.html");
                if (File.Exists(indexFile))
                {
                    string indexFileText = File.ReadAllText(indexFile);
                    // Runs on the freshly extracted copy, so the title is changed once: LinkFolder
                    // "site1" turns "Mobile EDD" into "Mobile EDD (site1)".
                    indexFileText = indexFileText.Replace("Mobile EDD", "Mobile EDD (" + connectionInfo.LinkFolder + ")");
                    File.WriteAllText(indexFile, indexFileText);
                }

                CreateJSONFiles(dir.FullName, jsonObject, stationsJson);

                // Built from the link folder before the server base folder is prepended below;
                // moving this line after that step would put the base folder into the public URL.
                m_webUrl = UtilPath.UriCombine(connectionInfo.FTPSite.WebURL, connectionInfo.LinkFolder);

                // exit if cancellation is pending
                if (null != bgWorker && bgWorker.CancellationPending)
                {
                    return false;
                }

                // upload the folder
                if (null != bgWorker) bgWorker.ReportProgress(7);
                ftp.Connect();

                // Changes the caller's object: FtpFolder "mobile" and LinkFolder "site1" give
                // "mobile/site1". This path is used for the upload, for cleanup on error and by
                // SaveLink.
                connectionInfo.LinkFolder = connectionInfo.FtpFolder + "/" + connectionInfo.LinkFolder;
                ftp.CreateFTPFolder(connectionInfo.LinkFolder, false);

                // exit if cancellation is pending
                if (null != bgWorker && bgWorker.CancellationPending)
                {
                    return false;
                }

                // update progress
                if (null != bgWorker) bgWorker.ReportProgress(50, Properties.Resources.statusCopyingFiles);

                //Copy the EDD Template file to the folder for Publish
                File.Copy(eddTemplateFilePath, Path.Combine(dir.FullName, CoreServices.Export.MobileDataFolder, Path.GetFileName(eddTemplateFilePath)));

                // Uploads the whole local folder, JSON files and template included, to the remote
                // link folder.
                ftp.CopyFolderToFTPServer(dir.FullName, connectionInfo.LinkFolder);

                // exit if cancellation is pending
                if (null != bgWorker && bgWorker.CancellationPending)
                {
                    return false;
                }

                // update progress
                if (null != bgWorker) bgWorker.ReportProgress(90);

                string folderPath = UtilPath.UriCombine(connectionInfo.LinkFolder, CoreServices.Export.MobileDataFolder);
                ftp.GiveWritePermission(folderPath);

                // exit if cancellation is pending
                if (null != bgWorker && bgWorker.CancellationPending)
                {
                    return false;
                }

                // update progress
                if (null != bgWorker) bgWorker.ReportProgress(92);

                // exit if cancellation is pending
                if (null != bgWorker && bgWorker.CancellationPending)
                {
                    return false;
                }

                // update progress
                if (null != bgWorker) bgWorker.ReportProgress(98);
                // Replaces the web URL with the full link before saving, so the stored entry
                // points at the published site.
                connectionInfo.FTPSite.WebURL = m_webUrl;
                SaveLink(connectionInfo);

                // exit if cancellation is pending
                if (null != bgWorker && bgWorker.CancellationPending)
                {
                    return false;
                }

                // update progress
                if (null != bgWorker) bgWorker.ReportProgress(100);
                return true;
            }
            catch (System.Net.Sockets.SocketException sockEx)
            {
                // A socket failure shows a message and returns false, so the completion handler
                // shows nothing more; the remote folder is not removed on this path.
                Logger.LogException(sockEx);
                Messaging.ShowInformationMessage(Properties.Resources.ConnectionProblem);
                return false;
            }
            catch (DirectoryAlreadyExistsException)
            {
                // This catch comes before the general one so an already existing remote folder is
                // never deleted by the cleanup below.
                throw;
            }
            catch (Exception e)
            {
                // Cleanup failures are logged and dropped, so the original exception is the one
                // rethrown.
                try
                {
                    if (ftp.PathExists(connectionInfo.LinkFolder))
                    {
                        ftp.DeleteDirectory(connectionInfo.LinkFolder);
                    }
                }
                catch(Exception ex)
                {
                    Logger.LogException(ex, "Unable to clean server Directory " + connectionInfo.LinkFolder + " after exception when publishing");
                }
                string errMsg = string.Format("{0} --> Error on method PublishMobileSite", DateTime.Now.ToString());
                Logger.LogException(e, errMsg);
                // Rethrown to the worker, where it reaches the completion handler as e.Error.
                throw;
            }
            finally
            {
                // log all output from the transfer
                Logger.LogMessage(ftp.LogInfo.ToString(), LoggingLevel.Debug);
                
                // Runs on every exit from the try, including the early false returns.
                ftp.Disconnect();
            }
        }

        /// <summary>
        /// Writes both files at the root of the extracted site, replacing any files of the same
        /// names.
        /// </summary>
        private void CreateJSONFiles(string destination, string jsonEddTemplate, string jsonStations)
        {
            File.WriteAllText(Path.Combine(destination, CoreServices.Export.EDDTemplateJSONFileName), jsonEddTemplate);
            File.WriteAllText(Path.Combine(destination, CoreServices.Export.ZalnevexStationsFileName), jsonStations);
        }

        /// <summary>
        /// Delete a folder, clearing file attributes first
        /// </summary>
        /// <param name="path"></param>
        private static void ForceDeleteDirectory(string path)
        {
            // Clears attributes such as ReadOnly on the root and on every nested file and folder,
            // because a recursive delete fails on read-only files.
            var directory = new DirectoryInfo(path) { Attributes = FileAttributes.Normal };

            foreach (var info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
            {
                info.Attributes = FileAttributes.Normal;
            }

            directory.Delete(true);
        }

        /// <summary>
        /// Extract the mobile site package into the project folder
        /// </summary>
        /// <returns>The extracted folder, or null on failure</returns>
        private DirectoryInfo MakeLocalMobileFolder()
        {
            var project = CoreServices.Project.CurrentProject;
            if (null == project)
            {
                Messaging.ShowInformationMessage(Properties.Resources.ProjectNotOpened);
                return null;
            }

            // Must name an existing file; a missing package is reported and publishing stops.
            var zipPath = CoreServices.Export.MobileDataCollectionScriptsZipFile; // full file name and exact case

            if (!File.Exists(zipPath))
            {
                Messaging.ShowInformationMessage(string.Format(Properties.Resources.MobileZipFileError, zipPath));
                return null;
            }

            // The mobile folder name is used twice: project folder, then that name, then that name
            // again.
            var mobilePath = Path.Combine(project.ProjectFolderPath, CoreServices.Export.MobileFolderName, CoreServices.Export.MobileFolderName);
            if (Directory.Exists(mobilePath))
            {
                ForceDeleteDirectory(mobilePath); // if the folder already exists, delete it
            }

            Directory.CreateDirectory(mobilePath);
            // Extracts into the empty folder created just above.
            using (var archive = ZipFile.OpenRead(zipPath))
            {
                archive.ExtractTo(mobilePath);
            }

            return new DirectoryInfo(mobilePath);
        }

        /// <summary>
        /// Root object of the stations JSON; Json.NET writes its properties under these exact
        /// names.
        /// </summary>
        public class ZALNEVEXStations
        {
            public ZALNEVEXStations()
            {
                // Starts with an empty list, so a wrapper with no stations serializes Stations as
                // [] rather than null.
                Stations = new List<Station>();
            }

            public string ZalnevexBuild { get; set; }
            public List<Station> Stations { get; set; }
        }

        /// <summary>
        /// Structure to store station data in the stations JSON file
        /// </summary>
        public class Station
        {
            /// <summary>
            /// Columns exposes this list through a get-only property; items are added to it, and
            /// the list itself is never replaced.
            /// </summary>
            private readonly List<Column> m_fields = new List<Column>();

            public Station(string name, string id)
            {
                Name = name;
                Id = id;
            }

            public string Name { get; set; }
            public string Id { get; set; }
            public List<Column> Columns { get { return m_fields; } }
        }

        /// <summary>
        /// One station value plus its template metadata. Every property is text: Type holds the
        /// data type name from the template, and IsList holds "true" or "false".
        /// </summary>
        public class Column
        {
            public string TableName { get; set; }
            public string ColumnName { get; set; }
            public string Value { get; set; }
            public string Type { get; set; }
            public string Alias { get; set; }
            public string IsList { get; set; }

            public Column()
            { }
        }
    }
}

/*
 * Writes tabular data, given as a DataTable or an UltraGrid, to CSV, Excel, PDF, Access, XML or
 * HTML files, and supplies the fixed folder and file paths used for mobile data collection, online
 * sharing and Office template exports. The public Export overloads first run SelectFile, which
 * shows a save dialog and maps the chosen extension to an ExportFileType, then dispatch through
 * ExportDataTableToFile or ExportUltraGridToFile. Those two call into each other: a DataTable
 * bound for Excel or PDF is bound to a temporary grid, and a grid bound for any other non-CSV type
 * is copied back into a DataTable. Template exports hand the data to ExcelPrintReady, and the
 * m_showPivotHelp field, set by the table and pivot template calls, decides which help topic the
 * ExcelPrintReady help button opens. Web link lists are kept as an encrypted XML file in the
 * current project folder and are decrypted into a temporary file for reading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Documents.Excel;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using PrintReady;
using GALMETRA.Common;
using GALMETRA.Common.Net;
using GALMETRA.Common.Security;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms.Reporting;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ExportModule.Views;
using DataTable = System.Data.DataTable;
using Messaging = GALMETRA.Common.Messaging;

namespace GALMETRA.DataManagement.ExportModule.Services
{
    /// <summary>
    /// Service to manage exports 
    /// </summary>
    public class ExportService : IExportService
    {
        /// <summary>
        /// The EDD template json file name
        /// </summary>
        private const string EDD_TEMPLATE_JSON_FILENAME = "EddTemplate.json";

        /// <summary>
        /// The stations json file name
        /// </summary>
        private const string STATIONS_JSON_FILENAME = "ZalnevexStations.json";

        /// <summary>
        /// The online sharing folder
        /// </summary>
        private const string ONLINE_SHARING_FOLDER = "OnlineSharing";

        /// <summary>
        /// The online sharing zip file
        /// </summary>
        private const string ONLINE_SHARING_ZIP_FILE = "OnlineSharing.zip";

        /// <summary>
        /// The mobile data collection zip file
        /// </summary>
        private const string MOBILE_DATA_COLLECTION_ZIP_FILE = "MobileDataCollection.zip";

        /// <summary>
        /// The mobile data collection folder
        /// </summary>
        private const string MOBILE_DATA_COLLECTION_FOLDER = "MobileDataCollection";

        /// <summary>
        /// The mobile web folder
        /// </summary>
        private const string MOBILE_WEB_FOLDER = "WebFiles";

        /// <summary>
        /// The mobile data folder
        /// </summary>
        private const string MOBILE_DATA_FOLDER = "DATA";

        /// <summary>
        /// The mobile links
        /// </summary>
        private const string MOBILE_LINKS = "EddTemplateLinks";

        /// <summary>
        /// The links filename
        /// </summary>
        private const string LINKS_FILENAME = "EddLinks.xml";

        /// <summary>
        /// The wh ftp host
        /// </summary>
        private const string WH_FTP_HOST = "203.0.113.10";

        /// <summary>
        /// The wh ftp base folder
        /// </summary>
        private const string WH_FTP_BASE_FOLDER = "web/content/hgamobile";

        public ExportService()
        {
            // Hooks the static ExcelPrintReady help button event to this instance, so the
            // handler's choice of help topic follows this instance's m_showPivotHelp value from
            // the most recent template export.
            ExcelPrintReady.OnHelpButtonClicked += ExcelPrintReady_OnHelpButtonClicked;
        }

        /// <summary>
        /// Gets the web link list.
        /// </summary>
        /// <returns></returns>
        public List<PublishDestinationInfo> GetWebLinkList()
        {
            List<PublishDestinationInfo> infoList = new List<PublishDestinationInfo>();
            // MobileLinksProjectFolder reads CurrentProject.ProjectFolderPath, so without an open
            // project no path can be built; an empty list is returned before that property is
            // touched.
            if (CoreServices.Project.CurrentProject == null)
            {
                return infoList;
            }
            // The links folder is created even when no links file exists yet, so the folder is in
            // place before any list is saved into it.
            if (!Directory.Exists(CoreServices.Export.MobileLinksProjectFolder))
            {
                Directory.CreateDirectory(CoreServices.Export.MobileLinksProjectFolder);
            }
            // The links file is the project's MobileDataCollection\EddTemplateLinks folder joined
            // with EddLinks.xml, the same path UpdateWebLinkList writes to.
            var currentLinksFile = Path.Combine(CoreServices.Export.MobileLinksProjectFolder, CoreServices.Export.MobileLinksFileName);
            if (File.Exists(currentLinksFile))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<PublishDestinationInfo>));
                // Decrypted XML goes to a sibling file with the extension swapped, e.g.
                // EddLinks.xml gives EddLinks.temp, because the stored file itself stays encrypted
                // and is not readable as XML.
                var tempFileName = Path.ChangeExtension(currentLinksFile, "temp");
                try
                {
                    FileEncrypter.DecryptFile(currentLinksFile, tempFileName);
                    using (FileStream fs = File.OpenRead(tempFileName))
                    {
                        // A file that does not hold a serialized List<PublishDestinationInfo>
                        // makes Deserialize throw; that exception is not caught here and reaches
                        // the caller after the finally block has run.
                        var list = (List<PublishDestinationInfo>)serializer.Deserialize(fs);
                        infoList.AddRange(list);
                    }
                }
                finally
                {
                    // Runs whether decryption or deserialization succeeded or failed, so the plain
                    // XML copy is not left beside the encrypted file.
                    if (File.Exists(tempFileName))
                    {
                        File.Delete(tempFileName);
                    }
                }
            }
            return infoList;
        }

        /// <summary>
        /// Updates the web link list.
        /// </summary>
        /// <param name="links"></param>
        public void UpdateWebLinkList(List<PublishDestinationInfo> links)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<PublishDestinationInfo>));
            // Needs an open project, since MobileLinksProjectFolder dereferences CurrentProject;
            // File.Create truncates any existing links file, so the given list fully replaces the
            // stored one.
            var currentLinksFile = Path.Combine(CoreServices.Export.MobileLinksProjectFolder, CoreServices.Export.MobileLinksFileName);
            using (FileStream fs = File.Create(currentLinksFile))
            {
                serializer.Serialize(fs, links);
            }
            // The plain XML is written first and then handed to FileEncrypter under the same path,
            // which is the file GetWebLinkList later decrypts; calling the two in the other order
            // would have nothing to encrypt.
            FileEncrypter.EncryptFile(currentLinksFile);
        }

        /// <summary>
        /// Encrypts the user and password.
        /// </summary>
        /// <param name="infoList">The information list.</param>
        private void EncryptUserAndPassword(List<PublishDestinationInfo> infoList)
        {
            // Replaces each entry's FTP user name and password with their encrypted strings,
            // changing the objects in the list itself; every entry needs a non-null FTPSite or the
            // loop throws on that entry.
            foreach (var info in infoList)
            {
                info.FTPSite.UserName = Infrastructure.Library.Encryptor.GetInstance().EncryptString(info.FTPSite.UserName);
                info.FTPSite.Password = Infrastructure.Library.Encryptor.GetInstance().EncryptString(info.FTPSite.Password);
            }
        }



        /// <summary>
        /// Decrypts the user and password.
        /// </summary>
        /// <param name="infoList">The information list.</param>
        private void DecryptUserAndPassword(List<PublishDestinationInfo> infoList)
        {
            // Reverses EncryptUserAndPassword on the same objects using the same Encryptor
            // instance; running it on values that were not encrypted hands plain text to
            // DecryptString.
            foreach (var info in infoList)
            {
                info.FTPSite.UserName = Infrastructure.Library.Encryptor.GetInstance().DecryptString(info.FTPSite.UserName);
                info.FTPSite.Password = Infrastructure.Library.Encryptor.GetInstance().DecryptString(info.FTPSite.Password);
            }
        }

        /// <summary>
        /// Gets the name of the mobile data folder.
        /// </summary>
        /// <value>
        /// The name of the mobile data folder.
        /// </value>
        public string MobileDataFolder => MOBILE_DATA_FOLDER;

        /// <summary>
        /// Gets the name of the mobile web folder.
        /// </summary>
        /// <value>
        /// The name of the mobile web folder.
        /// </value>
        public string MobileWebFolder => MOBILE_WEB_FOLDER;

        /// <summary>
        /// Gets the name of the mobile folder
        /// </summary>
        /// <value>
        /// The name of the mobile folder.
        /// </value>
        public string MobileFolderName => MOBILE_DATA_COLLECTION_FOLDER;

        /// <summary>
        /// Gets the mobile links project folder.
        /// </summary>
        /// <value>
        /// The mobile links project folder.
        /// </value>
        public string MobileLinksProjectFolder => Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, Path.Combine(MOBILE_DATA_COLLECTION_FOLDER, MOBILE_LINKS));

        /// <summary>
        /// Gets the name of the mobile links file.
        /// </summary>
        /// <value>
        /// The name of the mobile links file.
        /// </value>
        public string MobileLinksFileName => LINKS_FILENAME;

        /// <summary>
        /// Gets the wh ftp host.
        /// </summary>
        /// <value>
        /// The wh ftp host.
        /// </value>
        public string WHFtpHost => WH_FTP_HOST;

        /// <summary>
        /// Gets the wh ftp mobile base folder.
        /// </summary>
        /// <value>
        /// The wh ftp mobile base folder.
        /// </value>
        public string WHFtpMobileBaseFolder => WH_FTP_BASE_FOLDER;

        /// <summary>
        /// Gets the name of the mobile data collection scripts zip file.
        /// </summary>
        /// <value>
        /// The name of the mobile data collection scripts zip file.
        /// </value>
        public string MobileDataCollectionScriptsZipFile => Path.Combine(Application.StartupPath, MOBILE_DATA_COLLECTION_ZIP_FILE);

        /// <summary>
        /// Gets the mobile data collection default project folder.
        /// </summary>
        /// <value>
        /// The mobile data collection default project folder.
        /// </value>
        public string MobileDataCollectionDefaultProjectFolder => Path.Combine(Path.Combine(Infrastructure.Library.UserSettings.Default.DefaultProjectsPath, MOBILE_DATA_COLLECTION_FOLDER), DateTime.Now.ToFileTimeUtc().ToString());

       
        /// <summary>
        /// Gets the edd template json file name.
        /// </summary>
        /// <value>
        /// The edd template json file name.
        /// </value>
        public string EDDTemplateJSONFileName => EDD_TEMPLATE_JSON_FILENAME;

        /// <summary>
        /// Gets the online sharing scripts zip source.
        /// </summary>
        /// <value>
        /// The online sharing scripts zip source.
        /// </value>
        public string OnlineSharingScriptsZipSource => Path.Combine(Application.StartupPath, ONLINE_SHARING_ZIP_FILE);

        /// <summary>
        /// Gets the online sharing default project folder.
        /// </summary>
        /// <value>
        /// The online sharing default project folder.
        /// </value>
        public string OnlineSharingDefaultProjectFolder => Path.Combine(Path.Combine(Infrastructure.Library.UserSettings.Default.DefaultProjectsPath, ONLINE_SHARING_FOLDER), DateTime.Now.ToFileTimeUtc().ToString());

        /// <summary>
        /// Gets the zalnevex stations file name.
        /// </summary>
        /// <value>
        /// The zalnevex stations file name.
        /// </value>
        public string ZalnevexStationsFileName => STATIONS_JSON_FILENAME;

        /// <summary>
        /// Gets the mobile data collection scripts folder.
        /// </summary>

        /// <value>
        /// The mobile data collection scripts folder.
        /// </value>
        public string MobileDataCollectionScriptsFolder => Path.Combine(Application.StartupPath, MOBILE_DATA_COLLECTION_FOLDER);
        /// <summary>
        /// Gets the online sharing scripts folder.
        /// </summary>
        /// <value>
        /// The online sharing scripts folder.
        /// </value>
        public string OnlineSharingScriptsFolder => Path.Combine(Application.StartupPath, ONLINE_SHARING_FOLDER);

        /// <summary>
        /// Gets the online sharing temporary folder.
        /// </summary>
        /// <value>
        /// The online sharing temporary folder.
        /// </value>
        public string OnlineSharingTemporaryFolder => Path.Combine(FilesAndFolders.TemporaryFolderPath, ONLINE_SHARING_FOLDER);

        /// <summary>
        /// Each Office template folder is a fixed subfolder of OfficeTemplatesFolderPath, declared
        /// at the end of the class; folder names do not always match property names, e.g.
        /// PPTBHLPTemplatesFolderPath ends in "PPT Well Profiles" and PPT3DViewTemplatesFolderPath
        /// in "PPT Scenes".
        /// </summary>
        public string ExcelChartsTemplatesFolderPath => Path.Combine(OfficeTemplatesFolderPath, "Excel Charts");
        public string ExcelTablesTemplatesFolderPath => Path.Combine(OfficeTemplatesFolderPath, "Excel Tables");
        public string ExcelPivotTablesTemplatesFolderPath => Path.Combine(OfficeTemplatesFolderPath, "Excel Pivot Tables");
        public string PPTBHLPTemplatesFolderPath => Path.Combine(OfficeTemplatesFolderPath, "PPT Well Profiles");
        public string PPTQueriesTemplatesFolderPath => Path.Combine(OfficeTemplatesFolderPath, "PPT Queries");
        public string PPTCrossSectionsTemplatesFolderPath => Path.Combine(OfficeTemplatesFolderPath, "PPT Cross Sections");
        public string PPTMapsTemplatesFolderPath => Path.Combine(OfficeTemplatesFolderPath, "PPT Maps");
        public string PPT3DViewTemplatesFolderPath => Path.Combine(OfficeTemplatesFolderPath, "PPT Scenes");
        public string WordCOCTemplatesFolderPath => Path.Combine(OfficeTemplatesFolderPath, "Word COC");
        public string WordEventPlansTemplatesFolderPath => Path.Combine(OfficeTemplatesFolderPath, "Word Event Plans");

        /// <summary>
        /// A fixed file name inside the Word Event Plans template folder; the path is only built
        /// here, and whether the file exists is not checked.
        /// </summary>
        public string WordEventPlansTemplatesFile => Path.Combine(WordEventPlansTemplatesFolderPath, "Event Plan Report.docx");

        /// <summary>
        /// Exports the specified data.
        /// </summary>
        /// <param name="data"></param>
        public void Export(DataTable data)
        {
            try
            {
                ExportFileType exportType;
                string fileName;

                // SelectFile returns false when the user cancels or an overwrite cannot go ahead,
                // so nothing is written in that case; an extension GetExportFileType does not know
                // throws ArgumentException, which the outer catch reports.
                if (SelectFile(out exportType, out fileName, Core.Properties.Resources.ExportUltraGridFilter))
                {
                    // The open prompt is shown only when the export reports success; a false
                    // result, such as for an Access export the user cancelled, ends the method
                    // silently.
                    if (ExportDataTableToFile(data, exportType, fileName))
                    {
                        if (Messaging.ShowYesNoMessage(string.Format(Core.Properties.Resources.fileExportedWantToOpen, fileName)) == DialogResult.Yes)
                        {
                            try
                            {
                                // Passing a file path to Process.Start opens it with the
                                // application the shell associates with its extension; a failure
                                // there is reported on its own, after the file has already been
                                // written.
                                Process.Start(fileName);
                            }
                            catch (Exception exc)
                            {
                                Messaging.LogAndShowErrorMessage(exc, Core.Properties.Resources.notPossibleOpenFile);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any other failure, from the dialog or the export itself, is logged and shown
                // here instead of being thrown to the caller.
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Exports the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="includeHiddenColumns">if set to <c>true</c> [include hidden columns].</param>
        public void Export(UltraGrid data, bool includeHiddenColumns)
        {
            // Uses the shared export filter from resources, so the dialog offers the same set of
            // types as the DataTable overload.
            Export(data, Core.Properties.Resources.ExportUltraGridFilter, includeHiddenColumns);
        }

        /// <summary>
        /// Exports the specified data.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dataTypefilter"></param>
        /// <param name="includeHiddenColumns"><see cref="bool"/></param>
        public void Export(UltraGrid data, string dataTypefilter, bool includeHiddenColumns)
        {
            // Assigned before the try so the catch block can read it; once SelectFile has run it
            // holds the chosen type, which decides how a failure is reported.
            ExportFileType exportType = ExportFileType.CSV;
            try
            {
                string fileName;

                if (!SelectFile(out exportType, out fileName, dataTypefilter))
                {
                    return;
                }

                if (!ExportUltraGridToFile(data, exportType, fileName, includeHiddenColumns))
                {
                    return;
                }

                if (Messaging.ShowYesNoMessage(string.Format(Core.Properties.Resources.fileExportedWantToOpen, fileName)) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start(fileName);
                    }
                    catch (Exception exc)
                    {
                        Messaging.LogAndShowErrorMessage(exc, Core.Properties.Resources.notPossibleOpenFile);
                    }
                }
            }
            catch (Exception exc)
            {
               
                // Failures with an MDB or ACCDB target are logged and shown with a help page about
                // installing the Access runtime engine, instead of the generic error dialog used
                // for every other type.
                if (exportType == ExportFileType.MDB || exportType == ExportFileType.ACCDB)
                {
                    Logger.LogException(exc);
                    CoreServices.Help.ShowInformationWithHelp(Core.Properties.Resources.FailedExportToAccess, "aqc_installing_access_runtime_engine.htm");
                }
                else
                {
                    Messaging.LogAndShowErrorMessage(exc);
                }
            }
        }

        /// <summary>
        /// Exports the data table to file without prompting for the extension
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="encoding"></param>
        /// <param name="promptToOpen">if set to <c>true</c> [prompt to open].</param>
        /// <returns>True if the file was created sucessfuly; otherwise false.</returns>
        public bool ExportDataTableToCSVFile(DataTable data, out string fileName, Encoding encoding, bool promptToOpen = true)
        {
            try
            {
                ExportFileType exportType;

                // The out fileName is always assigned here, since SelectFile sets it to an empty
                // string before showing the dialog.
                if (!SelectFile(out exportType, out fileName, Core.Properties.Resources.ExportUltraGridCSVFilter))
                    return false;

                // The target is forced to a .csv extension whatever type the dialog returned, e.g.
                // "report.xls" becomes "report.csv", and the data is then always written as CSV.
                if (!Path.HasExtension(fileName) || !Path.GetExtension(fileName).Equals(".csv", StringComparison.OrdinalIgnoreCase) )
                {
                    fileName = Path.ChangeExtension(fileName, ".csv");
                }

                // The caller's encoding is passed through, unlike the overloads without an
                // encoding parameter, which use Encoding.Unicode.
                if (!ExportDataTableToFile(data, ExportFileType.CSV, fileName, encoding))
                    return false;

                // With promptToOpen false the method returns true straight after writing, so
                // callers that open or process the file themselves avoid the question.
                if (promptToOpen && Messaging.ShowYesNoMessage(string.Format(Core.Properties.Resources.fileExportedWantToOpen, fileName)) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start(fileName);
                    }
                    catch (Exception exc)
                    {
                        Messaging.LogAndShowErrorMessage(exc, Core.Properties.Resources.notPossibleOpenFile);
                    }
                }

                return true;
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
                // On failure fileName is cleared so the caller does not receive the path of a file
                // that may be missing or half written.
                fileName = "";
                return false;
            }
        }

        /// <summary>
        /// Exports the specified file to specified format.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="exportType"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool ExportDataTableToFile(DataTable data, ExportFileType exportType, string fileName)
        {
            // Encoding.Unicode is UTF-16 little-endian, and StreamWriter writes its byte order
            // mark, so CSV files produced through this overload start with that mark.
            return ExportDataTableToFile(data, exportType, fileName, Encoding.Unicode);
        }

        /// <summary>
        /// Exports the data table to file.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="exportType">Type of the export.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="encoding">The encoding.</param>
        /// <returns>True if the file was created sucessfuly; otherwise false.</returns>
        public bool ExportDataTableToFile(DataTable data, ExportFileType exportType, string fileName, Encoding encoding)
        {
            // Types without a case below, such as DOC, DOCX, PPT and PPTX, leave the result false
            // and write nothing.
            var toReturn = false;
            switch (exportType)
            {
                case ExportFileType.CSV:
                    ExportToCSV(data, fileName, encoding);
                    toReturn = true;
                    break;
                case ExportFileType.XLS:
                case ExportFileType.XLSX:
                case ExportFileType.PDF:
                    // A grid that is not placed on a form has no BindingContext of its own, so one
                    // is assigned before DataBind; without it the grid would not build rows from
                    // the binding source.
                    var grid = new UltraGrid
                    {
                        BindingContext = new BindingContext()
                    };
                    var bindingSource = new BindingSource { DataSource = data };
                    grid.DataSource = bindingSource;
                    grid.DataBind();

                    // The temporary grid then goes through the grid exporter, where XLS, XLSX and
                    // PDF are handled by the grid exporters themselves, so this call does not come
                    // back into this method.
                    toReturn = ExportUltraGridToFile(grid, exportType, fileName, false);
                    break;
                case ExportFileType.MDB:
                case ExportFileType.ACCDB:

                    // CopyDatasetSchemaToJetDB walks a set of tables, so the single table is first
                    // wrapped in a DataSet that keeps its table name.
                    var dataSet = ConvertDataTableToDataSet(data);
                    toReturn = CopyDatasetSchemaToJetDB(dataSet, fileName);

                    break;
                case ExportFileType.XML:
                    ConvertDataTableToXML(data, fileName);
                    toReturn = true;
                    break;
                case ExportFileType.HTML:
                    ConvertDataTableToHtml(data, fileName);
                    toReturn = true;
                    break;
            }

            if (toReturn)
            {
                // A usage event is sent only for a successful export and records just the file
                // type name, e.g. "XLSX"; no file name or data is passed.
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.ExportFile, "Export", new Dictionary<string, string>() { { "FileType", $"{exportType}" } });
            }

            return toReturn;
        }

        /// <summary>
        /// Exports the UltraGrid to file.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="exportType"></param>
        /// <param name="fileName"></param>
        /// <param name="includeHiddenColumns"></param>
        /// <returns></returns>
        public bool ExportUltraGridToFile(UltraGrid data, ExportFileType exportType, string fileName, bool includeHiddenColumns)
        {
            return ExportUltraGridToFile(data, exportType, fileName, includeHiddenColumns, Encoding.Unicode);
        }

        /// <summary>
        /// Exports the UltraGrid to file.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="exportType"></param>
        /// <param name="fileName"></param>
        /// <param name="includeHiddenColumns"></param>
        /// <param name="encoding">The encoding.</param>
        /// <returns></returns>
        public bool ExportUltraGridToFile(UltraGrid data, ExportFileType exportType, string fileName, bool includeHiddenColumns, Encoding encoding)
        {
            // When includeHiddenColumns is true, hidden columns are shown for the duration of the
            // export and hidden again in the finally block by key, so the user's grid layout looks
            // the same afterwards even if the export throws or returns false early.
            var toReturn = false;
            var columnsToRehide = new List<string>();
            try
            {
                if (includeHiddenColumns)
                {
                    // Only the names recorded here are hidden again later; a column that was
                    // visible before the export stays visible.
                    columnsToRehide = data.GetHiddenColumnNames();
                    if (columnsToRehide.Count > 0)
                    {
                        data.UnhideAllColumns();
                    }
                }

                switch (exportType)
                {
                    case ExportFileType.CSV:
                        ExportToCSV(data, fileName, encoding, includeHiddenColumns);
                        toReturn = true;
                        break;
                    case ExportFileType.XLS:
                    case ExportFileType.XLSX:
                        // XLS maps to the binary Excel 97-2003 workbook format and XLSX to the
                        // Excel 2007 Open XML format; every other type selected for this case
                        // keeps the first value.
                        WorkbookFormat format = WorkbookFormat.Excel97To2003;
                        if (exportType == ExportFileType.XLSX)
                            format = WorkbookFormat.Excel2007;

                        var gridExExcel = new UltraGridExcelExporter();
                        
                        // The timing only feeds the log line below and is reported in minutes,
                        // e.g. an export that takes 30 seconds logs 0.5.
                        var stopwatch = Stopwatch.StartNew();
                        gridExExcel.Export(data, fileName, format);
                        stopwatch.Stop();

                        double time = stopwatch.Elapsed.TotalMinutes;
                        // The column count comes from the first band only, so columns of child
                        // bands are not included in the logged figure.
                        Logger.LogInformation($"Time to export grid with '{data.DisplayLayout.Bands[0].Columns.Count}' columns and '{data.Rows.Count}' rows to excel {time} min");

                        toReturn = true;
                        break;

                    case ExportFileType.PDF:
                        var gridExPdf = new UltraGridDocumentExporter();
                        gridExPdf.Export(data, fileName, GridExportFileFormat.PDF);
                        toReturn = true;
                        break;
                    default:
                        // Reached for MDB, ACCDB, XML, HTML and any type without its own case: the
                        // table behind the grid is copied so that removing or renaming columns
                        // does not touch the grid's own data, then written through
                        // ExportDataTableToFile.
                        var bindingSource = data.DataSource as BindingSource;
                        DataTable tempDataTable = null;
                        if (bindingSource != null)
                        {
                            // A BindingSource is expected to wrap a DataTable directly; any other
                            // data source inside it makes this cast throw InvalidCastException.
                            tempDataTable = ((DataTable)bindingSource.DataSource).Copy();
                        }
                        else
                        {
                            tempDataTable = (data.DataSource as DataTable)?.Copy();
                        }

                        // A grid bound to neither a DataTable nor a BindingSource around one
                        // cannot be exported this way and returns false; the finally block still
                        // hides the columns again.
                        if (tempDataTable == null)
                        {
                            return false;
                        }
                        // Counting down keeps the indexes of columns not yet visited valid when
                        // RemoveAt drops one. Index i is used for both the first grid band and the
                        // copied table, so band column i is expected to stand for table column i.
                        for (int i = tempDataTable.Columns.Count - 1; i >= 0; i--)
                        {
                            if (data.DisplayLayout.Bands[0].Columns[i].Hidden && !includeHiddenColumns)
                            {
                                tempDataTable.Columns.RemoveAt(i);
                            }
                            else if (tempDataTable.Columns[i].Caption.Contains(","))
                            {
                                // Commas in a kept column's caption become semicolons, e.g.
                                // "Depth, m" becomes "Depth; m"; the column name itself is left as
                                // it is.
                                tempDataTable.Columns[i].Caption = tempDataTable.Columns[i].Caption.Replace(",", ";");
                            }
                        }
                        toReturn = ExportDataTableToFile(tempDataTable, exportType, fileName);
                        break;
                }
            }
            finally
            {
                // Restores the hidden state by column key for every column recorded before the
                // export, on success, failure or early return alike.
                foreach (var column in data.DisplayLayout.Bands[0].Columns)
                {
                    if (columnsToRehide.Contains(column.Key))
                    {
                        column.Hidden = true;
                    }
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Exports to excel template.
        /// </summary>
        /// <param name="queryTable"></param>
        /// <param name="header"></param>
        public void ExportToExcelTemplate(DataTable queryTable, string header)
        {

            // The template's #QUERY_NAME# placeholder is filled with the header text;
            // "#ROW_BEGINS#" is passed to ExcelPrintReady as its row marker argument and a save
            // dialog limited to .xlsx is used.
            var placeholders = new[]
                       {
                            new Placeholder () {Name = "#QUERY_NAME#", Value = header}
                        };

            // Cleared before the export so the ExcelPrintReady help button opens the Excel table
            // topic rather than the pivot topic left by an earlier pivot export.
            m_showPivotHelp = false;
            ExcelPrintReady.ExportToExcelTemplateAsync(queryTable, ExcelTablesTemplatesFolderPath,
                           FilesAndFolders.TemporaryFolderPath, new SaveReportDialog(".xlsx"), "#ROW_BEGINS#", placeholders);
        }

        /// <summary>
        /// Exports to excel template.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="header"></param>
        /// <param name="includeHiddenColumns"></param>
        public void ExportToExcelTemplate(UltraGrid data, string header, bool includeHiddenColumns)
        {
            // Builds a plain DataTable from the first band's visible columns, or from all of them
            // when includeHiddenColumns is true, then hands it to the DataTable overload.
            var placeholders = new[]
                       {
                            new Placeholder () {Name = "#QUERY_NAME#", Value = header}
                        };

            var exportDataTable = new DataTable();
            // Only the first band is read, so rows and columns of child bands are not part of the
            // exported table.
            UltraGridBand band = data.DisplayLayout.Bands[0];
            List<UltraGridColumn> dataTableColumns = new List<UltraGridColumn>();
            foreach (UltraGridColumn column in band.Columns)
            {
                if (!column.Hidden || includeHiddenColumns)
                {
                    // A caption already used by an earlier column falls back to the column key,
                    // e.g. a second column captioned "Date" gets its key as the name; if that key
                    // is also taken, Columns.Add throws DuplicateNameException.
                    var columnName = exportDataTable.Columns.Contains(column.Header.Caption) ? column.Key : column.Header.Caption;
                    if (column.ValueList == null)
                    {
                        // A DataColumn cannot hold a Nullable<T> type, so nullable columns use
                        // their underlying type, e.g. int? becomes int; null cell values are
                        // stored as DBNull instead.
                        exportDataTable.Columns.Add(columnName, System.Nullable.GetUnderlyingType(column.DataType) ?? column.DataType);
                    }
                    else
                    {
                        // Columns with a value list are typed as object because their displayed
                        // text, not the stored value, is copied into them below.
                        exportDataTable.Columns.Add(columnName, typeof(object));
                    }
                    dataTableColumns.Add(column);
                }
            }

            // dataTableColumns is filled in the same order as the table's columns, so index walks
            // both lists together; only the grid's top-level rows are copied.
            foreach (var row in data.Rows)
            {
                var newRow = exportDataTable.NewRow();
                for (int index = 0; index < exportDataTable.Columns.Count; index++)
                {
                    if (!dataTableColumns[index].Hidden || includeHiddenColumns)
                    {
                        if (dataTableColumns[index].ValueList == null)
                        {
                            newRow[index] = row.Cells[dataTableColumns[index]].Value;
                        }
                        else
                        {
                            // For value-list columns the cell's Text is copied, so the exported
                            // workbook shows the same label the grid displays instead of the code
                            // stored in the row.
                            newRow[index] = row.Cells[dataTableColumns[index]].Text;
                        }
                    }
                }
                exportDataTable.Rows.Add(newRow);
            }
            // The DataTable overload also clears m_showPivotHelp, so the help button opens the
            // Excel table topic for this export too.
            ExportToExcelTemplate(exportDataTable, header);
        }

        /// <summary>
        /// Shared between the template export methods and the help handler: the table template
        /// calls set it false, the pivot call sets it true, and the chart call leaves it as it was,
        /// so the value from the latest of those calls decides the help topic.
        /// </summary>
        private bool m_showPivotHelp = false;
        private void ExcelPrintReady_OnHelpButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (m_showPivotHelp)
                {
                    // Both topics live in the same help page and differ only by anchor; a failure
                    // to show help is logged and shown instead of escaping into the
                    // ExcelPrintReady event.
                    CoreServices.Help.ShowHelpTopic(null , @"print-to-office-templates.htm#excelpivot");
                }
                else
                {
                    CoreServices.Help.ShowHelpTopic(null, @"print-to-office-templates.htm#printtoexcel");
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Exports to excel chart template.
        /// </summary>
        /// <param name="queryTable"></param>
        public void ExportToExcelChartTemplate(DataTable queryTable)
        {
            // The chart export does not change m_showPivotHelp, so its help button opens whichever
            // topic the previous template export on this instance selected.
            string tempPath = GALMETRA.DataManagement.Core.IO.FilesAndFolders.TemporaryFolderPath;

            ExcelPrintReady.ExportToExcelChartTemplate(queryTable, ExcelChartsTemplatesFolderPath, tempPath,
                new SaveReportDialog(".xlsx"), null, false);
        }

        /// <summary>
        /// Exports to excel pivot template.
        /// </summary>
        /// <param name="queryName"></param>
        public void ExportToExcelPivotTemplate(string queryName)
        {
            m_showPivotHelp = true;
            // Unlike the other template exports, no data is passed: ExcelPrintReady receives the
            // current project's connection string and the query name. This needs an open project
            // whose object implements IConnectionSettings, or the cast or call throws.
            ExcelPrintReady.ExportToExcelPivotTemplate(((Core.Data.IConnectionSettings)BaseServices.Projects.CurrentProject).GetConnectionString(),
                queryName, ExcelPivotTablesTemplatesFolderPath, FilesAndFolders.TemporaryFolderPath,
                new SaveReportDialog(".xlsx"), null, null);
        }

        /// <summary>
        /// Maps an extension to its export type without regard to case. Only ".htm" maps to HTML,
        /// so ".html" throws, as does ".xml" and a name with no extension at all, e.g. "data" gives
        /// the message "'' is not an expected extension."
        /// </summary>
        private static ExportFileType GetExportFileType(string fileName)
        {
            ExportFileType exportType;
            var extension = Path.GetExtension(fileName);
            if (extension.Equals(".csv", StringComparison.OrdinalIgnoreCase))
            {
                exportType = ExportFileType.CSV;
            }
            else if (extension.Equals(".xls", StringComparison.OrdinalIgnoreCase))
            {
                exportType = ExportFileType.XLS;
            }
            else if (extension.Equals(".xlsx", StringComparison.OrdinalIgnoreCase))
            {
                exportType = ExportFileType.XLSX;
            }
            else if (extension.Equals(".mdb", StringComparison.OrdinalIgnoreCase))
            {
                exportType = ExportFileType.MDB;
            }
            else if (extension.Equals(".accdb", StringComparison.OrdinalIgnoreCase))
            {
                exportType = ExportFileType.ACCDB;
            }
            else if (extension.Equals(".htm", StringComparison.OrdinalIgnoreCase))
            {
                exportType = ExportFileType.HTML;
            }
            else if (extension.Equals(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                exportType = ExportFileType.PDF;
            }
            else if (extension.Equals(".doc", StringComparison.OrdinalIgnoreCase))
            {
                exportType = ExportFileType.DOC;
            }
            else if (extension.Equals(".docx", StringComparison.OrdinalIgnoreCase))
            {
                exportType = ExportFileType.DOCX;
            }
            else if (extension.Equals(".ppt", StringComparison.OrdinalIgnoreCase))
            {
                exportType = ExportFileType.PPT;
            }
            else if (extension.Equals(".pptx", StringComparison.OrdinalIgnoreCase))
            {
                exportType = ExportFileType.PPTX;
            }
            else
            {
                throw new ArgumentException($"'{extension}' is not an expected extension.");
            }

            return exportType;
        }

        /// <summary>
        /// Dialog to save files
        /// </summary>
        /// <param name="exportType"></param>
        /// <param name="fileName"></param>
        /// <param name="dataTypeFilter"></param>
        /// <returns></returns>
        private bool SelectFile(out ExportFileType exportType, out string fileName, string dataTypeFilter)
        {
            // The dialog's own overwrite prompt is turned off because the loop below asks instead,
            // with Yes deleting the existing file, No showing the dialog again and Cancel giving
            // up.
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.FileName = Core.Properties.Resources.ExportDefaultFileName;
                dlg.Filter = dataTypeFilter;
                dlg.Title = Core.Properties.Resources.ExportFileDialogTitle;
                dlg.OverwritePrompt = false;
                // Both outputs get defaults before the dialog opens, so a cancelled dialog returns
                // false with CSV and an empty file name.
                exportType = ExportFileType.CSV;
                fileName = "";

                DialogResult result;
                while (dlg.ShowDialog() == DialogResult.OK)
                {
                    // An extension this mapping does not know throws here, leaving the loop; the
                    // using block still disposes the dialog.
                    exportType = GetExportFileType(dlg.FileName);
                    // Access files skip this question because CopyDatasetSchemaToJetDB asks its
                    // own question about replacing the database or adding to it.
                    if (File.Exists(dlg.FileName) && exportType != ExportFileType.ACCDB && exportType != ExportFileType.MDB)
                    {
                        result = MessageBox.Show(string.Format(Core.Properties.Resources.OverwriteQuestion, dlg.FileName),
                                                              Core.Properties.Resources.FileExistsTitle, MessageBoxButtons.YesNoCancel,
                                                              MessageBoxIcon.Question);

                        if (result == DialogResult.Yes)
                        {
                            try
                            {
                                // The existing file is deleted as soon as the user agrees, before
                                // anything new has been written to that path.
                                File.Delete(dlg.FileName);
                            }
                            catch
                                (Exception exc)
                            {
                                // A file that is locked or read-only shows a file-in-use message
                                // and ends the selection with false; any other deletion error is
                                // rethrown to the calling export method.
                                if (exc is IOException || exc is UnauthorizedAccessException)
                                {
                                    Messaging.ShowInformationMessage(Core.Properties.Resources.FileInUseError);
                                    return false;
                                }
                                throw;
                            }
                        }
                        else if (result == DialogResult.No)
                        {
                            // Answering No shows the save dialog again so the user can pick
                            // another name; the loop ends only on a successful pick, a Cancel or a
                            // failed delete.
                            continue;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    fileName = dlg.FileName;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Converts the data table to HTML.
        /// </summary>
        /// <param name="targetTable"></param>
        /// <param name="fileName"></param>
        public void ConvertDataTableToHtml(DataTable targetTable, string fileName)
        {
            StreamWriter sw = null;
            try
            {
                // Creates the file, or empties an existing one, and closes it straight away before
                // the writer opens the same path.
                using (var fs = File.Create(fileName))
                {
                    fs.Close();
                }
                using (sw = new StreamWriter(fileName))
                {
                    // The null check runs after the file has been created, so a null table leaves
                    // an empty file behind and the error is shown to the user instead of being
                    // thrown.
                    if (targetTable == null)
                    {
                        throw new ArgumentNullException("targetTable");
                    }
                    // Write html rendering of DataTable to the text file
                    sw.Write("<html>");
                    sw.Write("<head>");
                    sw.Write("<title>");
                    sw.Write("Page-");
                    // A fresh GUID goes into the page title on every call, so two exports of the
                    // same table do not give identical files.
                    sw.Write(Guid.NewGuid().ToString());
                    sw.Write("</title>");
                    sw.Write("</head>");
                    sw.Write("<body>");
                    sw.Write("<table border='1px' cellpadding='5' cellspacing='0' ");
                    sw.Write("style='border: solid 1px Black; font-size: small;'>");
                    // Write data headers
                    sw.Write("<tr align='left' valign='top'>");
                    foreach (DataColumn col in targetTable.Columns)
                    {
                        sw.Write("<td align='left' valign='top'>");
                        // Headers use each column's ColumnName, not its Caption, and are written
                        // as they are with no HTML escaping.
                        sw.Write(col.ColumnName);
                        sw.Write("</td>");
                    }
                    sw.Write("</tr>");
                    // write table data
                    foreach (DataRow row in targetTable.Rows)
                    {
                        sw.Write("<tr align='left' valign='top'>");
                        foreach (DataColumn col in targetTable.Columns)
                        {
                            sw.Write("<td align='left' valign='top'>");
                            // Each cell goes through ToString, so a DBNull value gives an empty
                            // string and an empty table cell.
                            sw.Write(row[col.ColumnName].ToString());
                            sw.Write("</td>");
                        }
                        sw.Write("</tr>");
                    }

                    sw.Write("</table>");
                    sw.Write("</body>");
                    sw.Write("</html>");
                    sw.Close();

                    sw.Dispose();
                }
            }
            catch (Exception exc)
            {
                // Errors are logged and shown here rather than thrown, so the caller carries on
                // without learning that the file was not completed.
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                }
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Export the UltraGrid to csv file.
        /// </summary>
        /// <param name="exportData"></param>
        /// <param name="fileName"></param>
        /// <param name="encoding"></param>
        /// <param name="includeHiddenColumns"></param>
        public void ExportToCSV(UltraGrid exportData, string fileName, Encoding encoding, bool includeHiddenColumns = false)
        {
            StreamWriter sw = null;
            try
            {
                // Creates or empties the target before the writer opens it with append set to
                // false.
                using (var fs = File.Create(fileName))
                {
                    fs.Close();
                }

                using (sw = new StreamWriter(fileName, false, encoding))
                {
                    // A first pass looks for captions that repeat among the exported columns,
                    // ignoring case; if any repeats, every header uses the column key instead of
                    // its caption, e.g. "Depth" and "depth" together switch all headers to keys.
                    var duplicateColumnFound = false;
                    var headers = new List<string>();

                    foreach (var col in exportData.DisplayLayout.Bands[0].Columns)
                    {
                        if ((!col.Hidden) || includeHiddenColumns)
                        {
                            if (headers.Contains(col.Header.Caption, StringComparer.CurrentCultureIgnoreCase))
                            {
                                duplicateColumnFound = true;
                                break;
                            }
                            headers.Add(col.Header.Caption);
                        }
                    }

                    // Columns are addressed by their index in the first band, so child band
                    // columns are never written.
                    int numberColumns = exportData.DisplayLayout.Bands[0].Columns.Count;
                    for (int i = 0; i < numberColumns; i++)
                    {
                        if (!exportData.DisplayLayout.Bands[0].Columns[i].Hidden || includeHiddenColumns)
                        {
                            string columnName;
                            if (duplicateColumnFound)
                            {
                                columnName = exportData.DisplayLayout.Bands[0].Columns[i].Key;
                            }
                            else
                            {
                                columnName = exportData.DisplayLayout.Bands[0].Columns[i].Header.Caption;
                            }
                            // Commas inside a header become semicolons because fields are not
                            // quoted, so a comma would split the header into two columns.
                            if (columnName.Contains(","))
                            {
                                columnName = columnName.Replace(",", ";");
                            }
                            sw.Write(columnName);
                            if (i < numberColumns - 1)
                                sw.Write(",");
                        }
                    }
                    // The header line is ended only when rows follow, so a grid with no rows
                    // leaves a file holding just the header with no line break.
                    if (exportData.Rows.Count > 0)
                    {
                        sw.WriteLine("");
                    }
                    foreach (var row in exportData.Rows)
                    {
                        // Rows marked deleted are skipped; every other row ends with a line break,
                        // including the last one.
                        if (!row.IsDeleted)
                        {
                            for (int j = 0; j < numberColumns; j++)
                            {
                                if (!exportData.DisplayLayout.Bands[0].Columns[j].Hidden || includeHiddenColumns)
                                {
                                    // A DBNull cell writes nothing, giving an empty field between
                                    // two separators.
                                    if (!Convert.IsDBNull(row.Cells[j].Value))
                                    {
                                        // Byte arrays are written as Base64, whose alphabet has no
                                        // comma, so the encoded value cannot break the column
                                        // layout.
                                        if (exportData.DisplayLayout.Bands[0].Columns[j].DataType == typeof(Byte[]))
                                        {
                                            var temp = (Byte[])row.Cells[j].Value;
                                            sw.Write(Convert.ToBase64String(temp));
                                        }
                                        else
                                        {
                                            // The cell's display Text is written, so formatting
                                            // and value-list labels appear as shown in the grid;
                                            // commas become spaces, e.g. "1,234.5" becomes "1
                                            // 234.5", since fields are not quoted.
                                            sw.Write(row.Cells[j].Text.Replace(",", " "));
                                        }
                                    }
                                    if (j < numberColumns - 1)
                                        sw.Write(",");
                                }
                            }
                            sw.WriteLine("");
                        }
                    }
                    sw.Close();
                    sw.Dispose();

                }
            }
            catch (Exception exc)
            {
                // Errors are logged and shown here instead of being thrown, so the calling export
                // still continues afterwards.
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                }
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Export to CSV
        /// </summary>
        /// <param name="exportData"></param>
        /// <param name="fileName"></param>
        /// <param name="encoding"></param>
        public void ExportToCSV(DataTable exportData, string fileName, Encoding encoding)
        {
            StreamWriter sw = null;
            try
            {
                using (var fs = File.Create(fileName))
                {
                    fs.Close();
                }
                using (sw = new StreamWriter(fileName, false, encoding))
                {
                    // Headers are each column's Caption, which matches ColumnName unless a caption
                    // was set, and are written without changing their commas.
                    int numberColumns = exportData.Columns.Count;
                    for (int i = 0; i < numberColumns; i++)
                    {
                        sw.Write(exportData.Columns[i].Caption);
                        if (i < numberColumns - 1)
                            sw.Write(",");
                    }
                    if (exportData.Rows.Count > 0)
                    {
                        sw.WriteLine("");
                    }
                    foreach (DataRow row in exportData.Rows)
                    {
                        // Reading a field of a row in the Deleted state throws
                        // DeletedRowInaccessibleException, so such rows are skipped before any
                        // value is read.
                        if (row.RowState != DataRowState.Deleted)
                        {
                            for (int j = 0; j < numberColumns; j++)
                            {
                                if (!Convert.IsDBNull(row[j]))
                                {
                                    if (exportData.Columns[j].DataType == typeof(Byte[]))
                                    {
                                        var temp = (Byte[])row[j];
                                        sw.Write(Convert.ToBase64String(temp));
                                    }
                                    else
                                    {
                                        // Values go through ToString, so numbers and dates follow
                                        // the current culture's format; commas become spaces
                                        // because fields are not quoted.
                                        sw.Write(row[j].ToString().Replace(",", " "));
                                    }
                                }
                                if (j < numberColumns - 1)
                                    sw.Write(",");
                            }
                            sw.WriteLine("");
                        }
                    }
                    sw.Close();
                    sw.Dispose();

                }
            }
            catch (Exception exc)
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                }
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Creates the data set.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <returns></returns>
        private DataSet ConvertDataTableToDataSet(DataTable dt)
        {
            var ds = new DataSet();
            // Merge brings the table's schema into the empty DataSet, with AddWithKey also
            // carrying its primary key, and true keeps pending changes as they are.
            ds.Merge(dt, true, MissingSchemaAction.AddWithKey);

            // A non-blank source table name is set on the DataSet's table, since that name becomes
            // the name of the Access table created from it.
            if (!string.IsNullOrWhiteSpace(dt.TableName))
                ds.Tables[0].TableName = dt.TableName;

            return ds;
        }

        /// <summary>
        /// To convert a DataTable to an XML document
        /// </summary>
        /// <param name="dtBuildSQL">The query data.</param>
        /// <param name="fileName">The file name.</param>
        private void ConvertDataTableToXML(DataTable dtBuildSQL, string fileName)
        {
            StreamWriter sw = null;
            var tableNameSet = false;
            try
            {
                using (var fs = File.Create(fileName))
                {
                    fs.Close();
                }
                using (sw = new StreamWriter(fileName))
                {
                    string xmlString;
                    using (StringWriter xmlWriter = new StringWriter())
                    {
                        // DataTable.WriteXml needs a table name, so a blank one is set to
                        // "DataTable" for the write and the finally block puts the blank name
                        // back, leaving the caller's table unchanged afterwards.
                        if (string.IsNullOrWhiteSpace(dtBuildSQL.TableName))
                        {
                            dtBuildSQL.TableName = "DataTable";
                            tableNameSet = true;
                        }
                        // The whole XML text is built in memory before it is written to the file,
                        // so the full document is held as one string during the export.
                        dtBuildSQL.WriteXml(xmlWriter);
                        xmlString = xmlWriter.ToString();
                        sw.Write(xmlString);
                    }
                    sw.Close();
                    sw.Dispose();
                }
                return;
            }
            catch (Exception)
            {
                if (sw!=null)
                {
                    sw.Close();
                    sw.Dispose();
                }
                // Unlike the CSV and HTML writers, failures here are rethrown to the caller after
                // the writer is closed.
                throw;
            }
            finally
            {
                if (tableNameSet)
                {
                    dtBuildSQL.TableName = "";
                }
            }
        }

        /// <summary>
        /// Copy schema of an existing dataset to new JET database 
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="jetFileName"></param>
        /// <returns></returns>
        public bool CopyDatasetSchemaToJetDB(DataSet ds, string jetFileName)
        {
            DataProvider provider = null;
            try
            {
                // For an existing file the dialog's Yes deletes it so a new database is created,
                // No keeps it so the tables are added to it, and any other answer returns false
                // without touching the file.
                if (File.Exists(jetFileName))
                {
                    var result = new OverwriteOrInsertToAccess() {FileName = jetFileName}.ShowDialog();

                    if (result == DialogResult.Yes)
                    {
                        File.Delete(jetFileName);
                    }
                    else if (result == DialogResult.No)
                    {
                    }
                    else
                    {
                        return false;
                    }
                }

                // The file is always opened (when kept) or created through the Access provider,
                // whatever its extension.
                provider = File.Exists(jetFileName)
                    ? DataManager.GetDataProvider(jetFileName, DataProviderType.MSAccess2010, false)
                    : DataManager.CreateDataProvider(jetFileName, DataProviderType.MSAccess2010, false);
                provider.Connect();

                // Each table becomes an Access table of the same name: its fields are defined
                // first, the table is added through the provider, and only then are its rows
                // inserted.
                foreach (DataTable dataTable in ds.Tables)
                {
                    Table newTable = provider.Template.AddNewTable(dataTable.TableName);
                    var columnsToExclude = new List<DataColumn>();
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        // Columns are excluded by their type name alone, so any column whose type
                        // is named SqlGeography gets no field and is removed before the insert.
                        if (column.DataType.Name.Equals("SqlGeography"))
                        {
                            columnsToExclude.Add(column);
                        }
                        else
                        {
                            // Spaces in column names become underscores, e.g. "Sample Date"
                            // becomes "Sample_Date"; the DataTable column itself is renamed, so
                            // the field and the data column that InsertData later reads share the
                            // same name.
                            column.ColumnName = column.ColumnName.Replace(' ', '_');
                            newTable.AddNewField(column.ColumnName, DataTypeExtensions.ConvertFromCSharpType(default(GALMETRA.DataManagement.Data.DataType), column.DataType));
                        }
                    }

                    provider.AddTable(newTable);

                    foreach (var column in columnsToExclude)
                    {
                        // The excluded columns are removed only after the table has been added and
                        // before the insert, so the data handed to InsertData has exactly the
                        // columns that were created as fields.
                        dataTable.Columns.Remove(column);
                    }

                    provider.InsertData(newTable, dataTable);
                }

                return true;
            }
            catch (Exception exc)
            {
                // Any failure is logged and answered with a help page about installing the Access
                // runtime engine, and false is returned instead of an exception.
                Logger.LogException(exc);
                CoreServices.Help.ShowInformationWithHelp(Core.Properties.Resources.FailedExportToAccess, "aqc_installing_access_runtime_engine.htm");
                return false;
            }
            finally
            {
                // The provider is disconnected on every path once it has connected, whether the
                // copy succeeded, failed or returned early.
                if (provider != null && provider.IsConnected)
                {
                    provider.Disconnect();
                }
            }
        }

        /// <summary>
        /// Root folder for all the Office template paths above: the "Office" subfolder of the
        /// library's templates folder.
        /// </summary>
        public string OfficeTemplatesFolderPath => Path.Combine(Infrastructure.Library.FilesAndFolders.TemplatesFolder, "Office");
    }
}

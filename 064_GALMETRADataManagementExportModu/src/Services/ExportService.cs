/*
 * Exports tables from DataTables and Infragistics grids to CSV, Excel, PDF, HTML, XML and Access
 * files, and passes tables to PrintReady Office templates. It also builds the folder and file
 * paths used for online sharing, mobile data collection and Office templates. The public Export
 * overloads open a save dialog through SelectFile, where the chosen extension decides the
 * ExportFileType. They then call ExportDataTableToFile or ExportUltraGridToFile, which send each
 * type to a writer: grid exports to Access, XML and HTML are turned into DataTables first, and
 * DataTable exports to Excel and PDF are bound into a hidden grid first. Access output goes
 * through ADOX, which creates or opens a catalog, rebuilds each table from its DataTable schema
 * and fills it with parameterized INSERT commands, while m_showPivotHelp is state shared between
 * the template exports and the help button handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Infragistics.Documents.Excel;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using GALMETRA.Common;
using GALMETRA.Common.Compression;
using GALMETRA.Common.Messages;
using GALMETRA.Common.Net;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.Common.Security;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ExportModule.Views;
using Microsoft.Practices.CompositeUI;
using PrintReady;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ReportModule.Views;
using GALMETRA.DataManagement.Core.Module;
using GALMETRA.DataManagement.ExportModule.Properties;
using GALMETRA.DataManagement.DataProvider;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.EDDTemplate;
using Infragistics.Win.UltraWinGrid;
using Newtonsoft.Json;
using FilesAndFolders = GALMETRA.DataManagement.Core.IO.FilesAndFolders;

namespace GALMETRA.DataManagement.ExportModule.Services
{
    /// <summary>
    /// Apart from m_showPivotHelp the class keeps no state between calls, and every path property
    /// is computed again each time it is read.
    /// </summary>
    [Service(typeof(IExportService))]
    public class ExportService : WorkItemController, IExportService
    {
        /// <summary>
        /// File and folder names that the properties below combine with the application startup
        /// folder, the current project folder, the default projects path or the temporary folder.
        /// </summary>
        private const string EDD_TEMPLATE_JSON_FILENAME = "EddTemplate.json";
        private const string STATIONS_JSON_FILENAME = "ZalnevexStations.json";
        private const string ONLINE_SHARING_FOLDER = "OnlineSharing";
        private const string ONLINE_SHARING_ZIP_FILE = "OnlineSharing.zip";
        private const string MOBILE_DATA_COLLECTION_ZIP_FILE = "MobileDataCollection.zip";
        private const string MOBILE_DATA_COLLECTION_FOLDER = "MobileDataCollection";
        private const string MOBILE_WEB_FOLDER = "WebFiles";
        private const string MOBILE_DATA_FOLDER = "DATA";
        private const string MOBILE_LINKS = "EddTemplateLinks";
        private const string LINKS_FILENAME = "EddLinks.xml";
        /// <summary>
        /// Exposed unchanged through WHFtpHost and WHFtpMobileBaseFolder; nothing in this class
        /// connects to them.
        /// </summary>
        private const string WH_FTP_HOST = "ftp.datashare.example";
        private const string WH_FTP_BASE_FOLDER = "web/content/hgamobile";

        /// <summary>
        /// Selects the topic that ExcelPrintReady_OnHelpButtonClicked opens.
        /// ExportToExcelPivotTemplate sets it to true and the DataTable overload of
        /// ExportToExcelTemplate sets it to false, so the help topic follows whichever of the two
        /// ran last; the chart export leaves it unchanged.
        /// </summary>
        private bool m_showPivotHelp = false;

        /// <summary>
        /// Subscribes to the static help event of ExcelPrintReady, so the help button on PrintReady
        /// dialogs opens a topic chosen by this instance's m_showPivotHelp.
        /// </summary>
        public ExportService()
        {
            ExcelPrintReady.OnHelpButtonClicked += new EventHandler(ExcelPrintReady_OnHelpButtonClicked);
        }
        /// <summary>
        /// Returns the saved publish destinations of the current project, or an empty list when no
        /// project is open or the links file does not exist yet. It creates the links folder along
        /// the way, so a later UpdateWebLinkList has a folder to write into.
        /// </summary>
        public List<PublishDestinationInfo> GetWebLinkList()
        {
            var links = new List<PublishDestinationInfo>();
            var project = CoreServices.Project.CurrentProject;

            if (project == null)
                return links;

            if (!Directory.Exists(CoreServices.Export.MobileLinksProjectFolder))
                Directory.CreateDirectory(CoreServices.Export.MobileLinksProjectFolder);

            // The stored file is encrypted, so it is first decrypted into a sibling file with the
            // extension changed to .temp, for example EddLinks.xml into EddLinks.temp, and
            // deserialized from there.
            var filePath = Path.Combine(CoreServices.Export.MobileLinksProjectFolder, CoreServices.Export.MobileLinksFileName);
            if (System.IO.File.Exists(filePath))
            {
                var s = new XmlSerializer(typeof(List<PublishDestinationInfo>));
                var tempFilePath = Path.ChangeExtension(filePath, "temp");
                try
                {
                    FileEncrypter.DecryptFile(filePath, tempFilePath);

                    using (var reader = System.IO.File.OpenRead(tempFilePath))
                    {
                        var importedLinks = (List<PublishDestinationInfo>)s.Deserialize(reader);
                        links.AddRange(importedLinks);
                    }
                }
                finally
                {
                    // Deletes the decrypted copy whether or not deserialization succeeded, so no
                    // plain copy stays next to the encrypted file; any exception still reaches the
                    // caller.
                    if (System.IO.File.Exists(tempFilePath))
                        System.IO.File.Delete(tempFilePath);
                }
            }
            return links;
        }
        /// <summary>
        /// Overwrites the links file with the whole list as XML and then encrypts that file, which
        /// matches the decrypt-then-read order in GetWebLinkList. It needs an open project, because
        /// MobileLinksProjectFolder reads CurrentProject, and it needs an existing folder, because
        /// File.Create does not create one.
        /// </summary>
        public void UpdateWebLinkList(List<PublishDestinationInfo> links)
        {
            var s = new XmlSerializer(typeof(List<PublishDestinationInfo>));
            var filePath = Path.Combine(CoreServices.Export.MobileLinksProjectFolder, CoreServices.Export.MobileLinksFileName);
            using (var writer = System.IO.File.Create(filePath))
            {
                s.Serialize(writer, links);
            }
            FileEncrypter.EncryptFile(filePath);
        }

        /// <summary>
        /// Replaces each entry's FTP user name and password in place with the result of
        /// Encryptor.EncryptString; every entry needs a non-null FTPSite. DecryptUserAndPassword
        /// below applies DecryptString to the same two fields.
        /// </summary>
        private void EncryptUserAndPassword(List<PublishDestinationInfo> infoList)
        {
            foreach (var info in infoList)
            {
                info.FTPSite.UserName = Encryptor.GetInstance().EncryptString(info.FTPSite.UserName);
                info.FTPSite.Password = Encryptor.GetInstance().EncryptString(info.FTPSite.Password);
            }
        }

        private void DecryptUserAndPassword(List<PublishDestinationInfo> infoList)
        { 
            foreach (var info in infoList)
            {
                info.FTPSite.UserName = Encryptor.GetInstance().DecryptString(info.FTPSite.UserName);
                info.FTPSite.Password = Encryptor.GetInstance().DecryptString(info.FTPSite.Password);
            }
        }

        /// <summary>
        /// Plain folder and file names; callers combine them with their own base paths.
        /// </summary>
        public string MobileDataFolder { get { return MOBILE_DATA_FOLDER; } }
        public string MobileWebFolder { get { return MOBILE_WEB_FOLDER; } }
        public string MobileFolderName { get { return MOBILE_DATA_COLLECTION_FOLDER; } }
        /// <summary>
        /// Resolves to the project folder followed by MobileDataCollection and then
        /// EddTemplateLinks. Reading it with no open project throws, because CurrentProject is
        /// dereferenced.
        /// </summary>
        public string MobileLinksProjectFolder
        {
            get
            {
                var MobileLinks = Path.Combine(MOBILE_DATA_COLLECTION_FOLDER, MOBILE_LINKS);
                return Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, MobileLinks);
            }
        }
        public string MobileLinksFileName { get { return LINKS_FILENAME; } }
        public string WHFtpHost { get { return WH_FTP_HOST; } }
        public string WHFtpMobileBaseFolder { get { return WH_FTP_BASE_FOLDER; } }
        /// <summary>
        /// Located under Application.StartupPath, the folder of the running executable.
        /// </summary>
        public string MobileDataCollectionScriptsZipFile { get { return Path.Combine(Application.StartupPath, MOBILE_DATA_COLLECTION_ZIP_FILE); } }
        /// <summary>
        /// Each read returns a new subfolder named after the current UTC file time (100-nanosecond
        /// ticks since 1601), so two reads made a moment apart give different paths. Callers must
        /// therefore read it once and keep the result; OnlineSharingDefaultProjectFolder behaves
        /// the same way.
        /// </summary>
        public string MobileDataCollectionDefaultProjectFolder { get { return Path.Combine(Path.Combine(UserSettings.Default.DefaultProjectsPath, MOBILE_DATA_COLLECTION_FOLDER), DateTime.Now.ToFileTimeUtc().ToString()); } }

        public string EDDTemplateJSONFileName { get { return EDD_TEMPLATE_JSON_FILENAME; } }
        public string OnlineSharingScriptsZipSource { get { return Path.Combine(Application.StartupPath, ONLINE_SHARING_ZIP_FILE); } }
        public string OnlineSharingDefaultProjectFolder { get { return Path.Combine(Path.Combine(UserSettings.Default.DefaultProjectsPath, ONLINE_SHARING_FOLDER), DateTime.Now.ToFileTimeUtc().ToString()); } }
        
        public string ZalnevexStationsFileName { get { return STATIONS_JSON_FILENAME; } }
        public string MobileDataCollectionScriptsFolder { get { return Path.Combine(Application.StartupPath, MOBILE_DATA_COLLECTION_FOLDER); } }
        public string OnlineSharingScriptsFolder { get { return Path.Combine(Application.StartupPath, ONLINE_SHARING_FOLDER); } }
        /// <summary>
        /// A fixed OnlineSharing subfolder of the shared temporary folder, unlike the time-stamped
        /// default project folders.
        /// </summary>
        public string OnlineSharingTemporaryFolder { get { return Path.Combine(FilesAndFolders.TemporaryFolderPath, ONLINE_SHARING_FOLDER); } }

        /// <summary>
        /// Each template category is a named subfolder of OfficeTemplatesFolderPath, which is
        /// defined at the end of the class.
        /// </summary>
        public string ExcelChartsTemplatesFolderPath { get { return Path.Combine(OfficeTemplatesFolderPath, "Excel Charts"); } }
        public string ExcelTablesTemplatesFolderPath { get { return Path.Combine(OfficeTemplatesFolderPath, "Excel Tables"); } }
        public string ExcelPivotTablesTemplatesFolderPath { get { return Path.Combine(OfficeTemplatesFolderPath, "Excel Pivot Tables"); } }
        public string PPTBHLPTemplatesFolderPath { get { return Path.Combine(OfficeTemplatesFolderPath, "PPT Well Profiles"); } }
        public string PPTQueriesTemplatesFolderPath { get { return Path.Combine(OfficeTemplatesFolderPath, "PPT Queries"); } }
        public string PPTCrossSectionsTemplatesFolderPath { get { return Path.Combine(OfficeTemplatesFolderPath, "PPT Cross Sections"); } }
        public string PPTMapsTemplatesFolderPath { get { return Path.Combine(OfficeTemplatesFolderPath, "PPT Maps"); } }
        public string PPT3DViewTemplatesFolderPath { get { return Path.Combine(OfficeTemplatesFolderPath, "PPT Scenes"); } }
        public string WordCOCTemplatesFolderPath { get { return Path.Combine(OfficeTemplatesFolderPath, "Word COC"); } }
        public string WordEventPlansTemplatesFolderPath { get { return Path.Combine(OfficeTemplatesFolderPath, "Word Event Plans"); } }
        public string WordEventPlansTemplatesFile { get { return Path.Combine(WordEventPlansTemplatesFolderPath, "Event Plan Report.docx"); } }

        /// <summary>
        /// Exports a DataTable interactively: the user picks a file, its extension decides the
        /// format, and after a successful export the user may open the file through Process.Start.
        /// Any error is logged and shown instead of thrown, including the ArgumentException that
        /// GetExportFileType raises for an extension it does not recognise.
        /// </summary>
        public void Export(DataTable data)
        {
            try
            {
                ExportFileType exportType;
                string fileName;

                if (SelectFile(out exportType, out fileName, Resources.ExportUltraGridFilter))
                {
                    if (ExportDataTableToFile(data, exportType, fileName))
                        if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.fileExportedWantToOpen, fileName), false) == DialogResult.Yes)
                        {
                            try
                            {
                                Process.Start(fileName);
                            }
                            catch (Exception er)
                            {
                                // A failure to open the finished file is reported with its own
                                // message, so it is not read as a failed export.
                                Messaging.LogAndShowErrorMessage(er, Properties.Resources.notPossibleOpenFile);
                            }
                        }
                }
            }
            catch (Exception eRException)
            {
                Messaging.LogAndShowErrorMessage(eRException);
            }
        }

        /// <summary>
        /// Uses the same save dialog filter as the DataTable export.
        /// </summary>
        public void Export(Infragistics.Win.UltraWinGrid.UltraGrid data, bool includeHiddenColumns)
        {
            Export(data, Resources.ExportUltraGridFilter, includeHiddenColumns);
        }

        /// <summary>
        /// Follows the same flow as Export(DataTable) but for a grid, with a save dialog filter
        /// supplied by the caller; includeHiddenColumns is passed through to ExportUltraGridToFile.
        /// </summary>
        public void Export(Infragistics.Win.UltraWinGrid.UltraGrid data, string dataTypefilter, bool includeHiddenColumns)
        { 
            try
            {
                ExportFileType exportType;
                string fileName;

                if (SelectFile(out exportType, out fileName, dataTypefilter))
                {
                    if (ExportUltraGridToFile(data, exportType, fileName, includeHiddenColumns))
                        if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.fileExportedWantToOpen, fileName), false) == DialogResult.Yes)
                            try
                            {
                                Process.Start(fileName);
                            }
                            catch (Exception eRException)
                            {
                                Messaging.LogAndShowErrorMessage(eRException, Properties.Resources.notPossibleOpenFile);
                            }
                }
            }
            catch (Exception eRException)
            {
                Messaging.LogAndShowErrorMessage(eRException);
            }
        }

        /// <summary>
        /// Exports a DataTable as CSV only, with an encoding chosen by the caller, and returns the
        /// chosen path through fileName, which is empty when the dialog was cancelled or an
        /// exception occurred. It returns false on cancel or when the export reports failure; when
        /// promptToOpen is false, the question about opening the file is skipped.
        /// </summary>
        public bool ExportDataTableToCSVFile(DataTable data, out string fileName, Encoding encoding, bool promptToOpen = true)
        { 
            try
            {
                ExportFileType exportType;

                if (!SelectFile(out exportType, out fileName, Resources.ExportUltraGridCSVFilter))
                    return false;

                // Just in case filename does not have csv
                if (!Path.HasExtension(fileName) || !Path.GetExtension(fileName).Equals(".csv", StringComparison.OrdinalIgnoreCase))
                    fileName = Path.ChangeExtension(fileName, ".csv");

                // ExportFileType.CSV is passed directly instead of the type derived by SelectFile,
                // so a name rewritten above is still written as CSV (for example, data.xlsx
                // becomes data.csv).
                if (!ExportDataTableToFile(data, ExportFileType.CSV, fileName, encoding))
                    return false;

                if (promptToOpen && Messaging.ShowYesNoMessage(string.Format(Properties.Resources.fileExportedWantToOpen, fileName), false) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start(fileName);
                    }
                    catch (Exception eRException)
                    {
                        Messaging.LogAndShowErrorMessage(eRException, Properties.Resources.notPossibleOpenFile);
                    }
                }

                return true;
            }
            catch (Exception eRException)
            {
                Messaging.LogAndShowErrorMessage(eRException);
                // An exception thrown inside SelectFile can leave the out parameter unassigned, so
                // it is set here before returning.
                fileName = "";
                return false;
            }
        }

        /// <summary>
        /// Defaults to Encoding.Unicode, which StreamWriter writes as UTF-16 little-endian with a
        /// byte order mark.
        /// </summary>
        public bool ExportDataTableToFile(DataTable data, ExportFileType exportType, string fileName)
        {
            return ExportDataTableToFile(data, exportType, fileName, Encoding.Unicode);
        }

        /// <summary>
        /// Sends a DataTable to the writer for exportType and returns whether a branch ran. Word,
        /// Docx, PowerPoint and Pptx have no case here, so they return false.
        /// </summary>
        public bool ExportDataTableToFile(DataTable data, ExportFileType exportType, string fileName, Encoding encoding)
        {
            bool isExported = false;

            switch (exportType)
            {
                case ExportFileType.CSV:
                    ExportToCSV(data, fileName, encoding);
                    isExported = true;
                    break;

                // The Excel and PDF exporters work on grids, so the table is bound to a grid that
                // is never shown. The grid has no parent form to provide a BindingContext, so a
                // new one is given before DataBind resolves the BindingSource.
                case (ExportFileType.Excel2003):
                case (ExportFileType.Excel2007):
                case (ExportFileType.PDF):
                    UltraGrid dataGrid = new UltraGrid();
                    dataGrid.BindingContext = new BindingContext();
                    BindingSource dataSource = new BindingSource { DataSource = data };
                    dataGrid.DataSource = dataSource;
                    dataGrid.DataBind();
                    isExported = ExportUltraGridToFile(dataGrid, exportType, fileName, false);
                    break;

                case (ExportFileType.AccessMDB):
                case (ExportFileType.AccessACCDB):
                    // Access export works on a DataSet. The merged copy is the one that
                    // CopyDatasetSchemaToJetDB changes when it drops columns, so the columns of
                    // data itself stay as they were.
                    DataSet dataSet = ConvertDataTableToDataSet(data);
                    isExported = CopyDatasetSchemaToJetDB(dataSet, fileName);
                    break;

                case ExportFileType.Xml:
                    ConvertDataTableToXML(data, fileName);
                    isExported = true;
                    break;

                case ExportFileType.Html:
                    ConvertDataTableToHtml(data, fileName);
                    isExported = true;
                    break;
            }

            return isExported;
        }

        public bool ExportUltraGridToFile(UltraGrid data, ExportFileType exportType, string fileName, bool includeHiddenColumns)
        {
            return ExportUltraGridToFile(data, exportType, fileName, includeHiddenColumns, Encoding.Unicode);
        }

        /// <summary>
        /// Writes a grid in the requested format and returns whether it was written. With
        /// includeHiddenColumns set, every hidden column is shown for the length of the export. The
        /// finally block then hides again exactly the columns that were hidden before, even when an
        /// exporter throws, and the exception still reaches the caller.
        /// </summary>
        public bool ExportUltraGridToFile(UltraGrid data, ExportFileType exportType, string fileName, bool includeHiddenColumns, Encoding encoding)
        {
            bool exportedSuccess = false;
            List<string> hiddenCols = new List<string>();

            try
            {
                // it seems at this point the grid is still set to the old width so we need to unhide columns so the the export to grid is properly formatted
                if (includeHiddenColumns)
                {
                    hiddenCols = data.GetHiddenColumnNames();
                    if (hiddenCols.Count > 0)
                        data.UnhideAllColumns();
                }

                switch (exportType)
                {
                    case ExportFileType.Excel2003:
                    case ExportFileType.Excel2007:
                        // Excel2003 uses the binary 97-2003 workbook format and Excel2007 uses the
                        // 2007 format.
                        WorkbookFormat format = WorkbookFormat.Excel97To2003;
                        if (exportType == ExportFileType.Excel2007)
                            format = WorkbookFormat.Excel2007;

                        var gridExport = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter();
                        // The time is logged in minutes together with the band-0 column count and
                        // the row count; for example, a 15-second export logs 0.25.
                        var watch = System.Diagnostics.Stopwatch.StartNew();
                        gridExport.Export(data, fileName, format);
                        watch.Stop();
                        var elapsedMinutes = watch.Elapsed.TotalMinutes;
                        Logger.LogInformation($"Time to export grid with '{data.DisplayLayout.Bands[0].Columns.Count}' columns and '{data.Rows.Count}' rows to excel {elapsedMinutes} min");
                        exportedSuccess = true;
                        break;

                    case ExportFileType.CSV:
                        // The grid CSV writer skips hidden columns itself unless
                        // includeHiddenColumns is true.
                        ExportToCSV(data, fileName, encoding, includeHiddenColumns);
                        exportedSuccess = true;
                        break;

                    case ExportFileType.PDF:
                        UltraGridDocumentExporter de = new UltraGridDocumentExporter();
                        de.Export(data, fileName, GridExportFileFormat.PDF);
                        exportedSuccess = true;
                        break;

                    default:
                        // The remaining types (Access, XML, HTML and any other) work from a copy
                        // of the grid's bound DataTable, so removing columns here leaves the
                        // grid's data untouched. The source must be a DataTable or a BindingSource
                        // over a DataTable: other BindingSource contents make the cast throw, and
                        // any other source returns false.
                        var dataSource = data.DataSource as BindingSource;
                        DataTable dataTable = null;
                        if (dataSource != null)
                            dataTable = ((DataTable)dataSource.DataSource).Copy();
                        else
                            dataTable = (data.DataSource as DataTable)?.Copy();
                        // Returning here still runs the finally block, which restores hidden
                        // columns.
                        if (dataTable == null)
                            return false;
                        // The loop walks backwards so that RemoveAt does not shift columns still
                        // to be visited. Table column j is matched to band-0 grid column j by
                        // position, so both must be in the same order. For example, with three
                        // columns where column 1 is hidden, j=2 is kept, j=1 is removed and j=0 is
                        // kept.
                        for (int j = dataTable.Columns.Count - 1; j >= 0; j--)
                        {
                            if (data.DisplayLayout.Bands[0].Columns[j].Hidden && !includeHiddenColumns)
                                dataTable.Columns.RemoveAt(j);
                            else if (dataTable.Columns[j].Caption.Contains(","))
                            {
                                // Commas in captions become semicolons; for example, "Depth, m"
                                // becomes "Depth; m".
                                dataTable.Columns[j].Caption = dataTable.Columns[j].Caption.Replace(",", ";");
                            }
                        }
                        // Goes back through the DataTable path with its default Unicode encoding,
                        // so this overload's encoding argument has no effect in this branch.
                        exportedSuccess = ExportDataTableToFile(dataTable, exportType, fileName);
                        break;
                }

            }
            finally
            {
                // unhide the columns that were hidden back
                foreach (var column in data.DisplayLayout.Bands[0].Columns)
                {
                    // hiddenCols is empty when includeHiddenColumns is false, so nothing changes
                    // in that case.
                    if (hiddenCols.Contains(column.Key))
                        column.Hidden = true;
                }
            }
            return exportedSuccess;
        }

        /// <summary>
        /// Fills an Excel table template through PrintReady, with #QUERY_NAME# given the header
        /// value and #ROW_BEGINS# passed as the row marker argument. Templates come from the Excel
        /// Tables folder, work files go to the temporary folder, and the save dialog uses .xlsx.
        /// </summary>
        public void ExportToExcelTemplate(DataTable queryTable, string header)
        {
            Placeholder[] placeholders = new Placeholder[]
                                  {
                                      new Placeholder{Name = "#QUERY_NAME#", Value = header},
                                  };
                
            // Resets the help flag so the help button on the template dialog opens the table
            // topic, not the pivot topic.
            m_showPivotHelp = false;
            ExcelPrintReady.ExportToExcelTemplateAsync(queryTable, ExcelTablesTemplatesFolderPath, FilesAndFolders.TemporaryFolderPath,
                                                    new SaveReportDialog(".xlsx"), "#ROW_BEGINS#", placeholders);
        }

        /// <summary>
        /// Copies the grid's band-0 rows into a new DataTable and passes that table to the
        /// DataTable overload.
        /// </summary>
        public void ExportToExcelTemplate(UltraGrid data, string header, bool includeHiddenColumns)
        {
            PrintReady.Placeholder[] placeholders = new PrintReady.Placeholder[]
            {
                new PrintReady.Placeholder{Name = "#QUERY_NAME#", Value = header},
            };

            var dataTable = new DataTable();
            var band = data.DisplayLayout.Bands[0];

            var interestedColumns = new List<Infragistics.Win.UltraWinGrid.UltraGridColumn>();
            foreach (var column in band.Columns)
            {
                // skip any columns that are hidden
                if (column.Hidden && !includeHiddenColumns)
                    continue;

                // A caption already used by an earlier column falls back to the column Key,
                // because DataTable column names must be unique; for example, two columns both
                // captioned Name become Name and the second column's key.
                var columnName = dataTable.Columns.Contains(column.Header.Caption) ? column.Key : column.Header.Caption;
                // DataColumn does not accept Nullable<T> types, so a column of type int? is
                // created as int. A column with a ValueList is typed object and later receives the
                // cell Text, which is the displayed value rather than the stored one.
                if (column.ValueList == null)
                    dataTable.Columns.Add(columnName, System.Nullable.GetUnderlyingType(column.DataType) ?? column.DataType);
                else
                    dataTable.Columns.Add(columnName, typeof(object));
                // interestedColumns is appended in the same order as dataTable.Columns, so index i
                // below points to the same column in both.
                interestedColumns.Add(column);
            }

            // now get the data values of each row
            foreach (var row in data.Rows)
            {
                DataRow newRow = dataTable.NewRow();
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    if (interestedColumns[i].Hidden && !includeHiddenColumns)
                        continue;
                    if (interestedColumns[i].ValueList == null)
                        newRow[i] = row.Cells[interestedColumns[i]].Value;
                    else
                        newRow[i] = row.Cells[interestedColumns[i]].Text;
                }
                dataTable.Rows.Add(newRow);
            }

            ExportToExcelTemplate(dataTable, header);
        }

        /// <summary>
        /// Opens the pivot template help topic when m_showPivotHelp is set, and the Excel print
        /// topic otherwise. Errors from the help system are logged and shown here instead of being
        /// thrown into the exporter's dialog.
        /// </summary>
        private void ExcelPrintReady_OnHelpButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (m_showPivotHelp)
                    CoreServices.Help.ShowHelpTopic(null, "print-to-office-templates.htm#excelpivot");
                else
                    CoreServices.Help.ShowHelpTopic(null, "print-to-office-templates.htm#printtoexcel");
            }
            catch (Exception eRException)
            {
                Messaging.LogAndShowErrorMessage(eRException);
            }
        }

        /// <summary>
        /// Exports to an Excel chart template and then, if the setting allows, asks the user for
        /// feedback on time-series export.
        /// </summary>
        public void ExportToExcelChartTemplate(DataTable queryTable)
        {
            ExcelPrintReady.ExportToExcelChartTemplate(queryTable, ExcelChartsTemplatesFolderPath, FilesAndFolders.TemporaryFolderPath, new SaveReportDialog(".xlsx")
                                                       , null, false);

            ShowFeedbackMessage();
        }

        /// <summary>
        /// The pivot template reads the named query through the database connection string instead
        /// of from a DataTable. The flag is set first so the dialog's help button opens the pivot
        /// topic.
        /// </summary>
        public void ExportToExcelPivotTemplate(string queryName)
        {
            m_showPivotHelp = true;
            ExcelPrintReady.ExportToExcelPivotTemplate(CoreServices.Data.ConnectionString, queryName, ExcelPivotTablesTemplatesFolderPath, FilesAndFolders.TemporaryFolderPath,
                                                    new SaveReportDialog(".xlsx"));

        }

        private static void ShowFeedbackMessage()
        {
            // The dialog appears only while the setting is true.
            if (ExportProperties.Default.ShowExcelTimeSeriesFeedback)
            {
                using (var messageForm = new System.Windows.Forms.CustomMessageBox(Resources.ExportTimeSeriesFeedback,
                            "support@vendor.example", string.Empty, System.Windows.Forms.CustomMessageBox.LinkType.WebLink,
                            Resources.ExportTimeSeriesFeedbackTitle, MessageBoxIcon.Asterisk))
                {
                    messageForm.CheckBoxMessage = Resources.DontShowThisMessageAgain;
                    messageForm.ShowDialog();
                    // Checking the box turns the setting off, and the setting is saved every time
                    // the dialog is shown, so the choice persists across sessions.
                    ExportProperties.Default.ShowExcelTimeSeriesFeedback = !messageForm.CheckBoxChecked;
                    ExportProperties.Default.Save();
                }
            }
        }

        /// <summary>
        /// Maps a file extension, compared without regard to case, to an ExportFileType; for
        /// example, Report.XLSX gives Excel2007. Only .htm is recognised for HTML, and a name with
        /// no extension or with any extension not listed throws ArgumentException.
        /// </summary>
        private static ExportFileType GetExportFileType(string fileName)
        {
            ExportFileType exportType;
            string extension = Path.GetExtension(fileName);
            if (extension.Equals(".csv", StringComparison.OrdinalIgnoreCase))
                exportType = ExportFileType.CSV;
            else if (extension.Equals(".xls", StringComparison.OrdinalIgnoreCase))
                exportType = ExportFileType.Excel2003;
            else if (extension.Equals(".xlsx", StringComparison.OrdinalIgnoreCase))
                exportType = ExportFileType.Excel2007;
            else if (extension.Equals(".mdb", StringComparison.OrdinalIgnoreCase))
                exportType = ExportFileType.AccessMDB;
            else if (extension.Equals(".accdb", StringComparison.OrdinalIgnoreCase))
                exportType = ExportFileType.AccessACCDB;
            else if (extension.Equals(".htm", StringComparison.OrdinalIgnoreCase))
                exportType = ExportFileType.Html;
            else if (extension.Equals(".pdf", StringComparison.OrdinalIgnoreCase))
                exportType = ExportFileType.PDF;
            else if (extension.Equals(".doc", StringComparison.OrdinalIgnoreCase))
                exportType = ExportFileType.Word;
            else if (extension.Equals(".docx", StringComparison.OrdinalIgnoreCase))
                exportType = ExportFileType.Docx;
            else if (extension.Equals(".ppt", StringComparison.OrdinalIgnoreCase))
                exportType = ExportFileType.PowerPoint;
            else if (extension.Equals(".pptx", StringComparison.OrdinalIgnoreCase))
                exportType = ExportFileType.Pptx;
            else
                throw new ArgumentException(string.Format("'{0}' is not an expected extension.", extension));

            return exportType;
        }

        /// <summary>
        /// Shows the save dialog until the user settles on a file, and returns true with the path
        /// and the type derived from its extension. It returns false on cancel or when an existing
        /// file cannot be deleted.
        /// </summary>
        private bool SelectFile(out ExportFileType exportType, out string fileName, string dataTypeFilter)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.FileName = Resources.ExportDefaultFileName;
                saveFileDialog.Filter = dataTypeFilter;
                saveFileDialog.Title = Resources.ExportFileDialogTitle;
                // The overwrite question is asked by the loop below instead of the dialog, because
                // Access targets skip it and get their own overwrite-or-insert choice in
                // CopyDatasetSchemaToJetDB.
                saveFileDialog.OverwritePrompt = false;
                
                // These defaults assign both out parameters on every return path.
                exportType = ExportFileType.CSV;
                fileName = "";

                while (true)
                {
                    DialogResult result = saveFileDialog.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        exportType = GetExportFileType(saveFileDialog.FileName);
                        
                        if (File.Exists(saveFileDialog.FileName) && exportType != ExportFileType.AccessACCDB && exportType != ExportFileType.AccessMDB)
                        {
                            DialogResult dr = MessageBox.Show(string.Format(Resources.OverwriteQuestion, saveFileDialog.FileName), 
                                Resources.FileExistsTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            
                            // Yes deletes the file now, so the writer starts from nothing. A file
                            // that is in use or read-only produces an information message and
                            // false, and other errors propagate.
                            if (dr == DialogResult.Yes)
                            {
                                try
                                {
                                    File.Delete(saveFileDialog.FileName);
                                }
                                catch (Exception ex)
                                {
                                    if (ex is IOException || ex is UnauthorizedAccessException)
                                    {
                                        Messaging.ShowInformationMessage(Resources.FileInUseError);
                                        return false;
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                            }
                            else if (dr == DialogResult.No)
                            {
                                // No opens the dialog again so another name can be chosen, and
                                // Cancel ends with false.
                                continue;
                            }
                            else
                                return false;
                        }

                        fileName = saveFileDialog.FileName;
                        return true;
                    }
                    // Any dialog result other than OK leaves the loop and returns false.
                    break;
                }

                return false;
            }
        }

        /// <summary>
        /// Writes the table as one bordered HTML table, with a header row followed by one row per
        /// DataRow.
        /// </summary>
        public void ConvertDataTableToHtml(DataTable targetTable, string fileName)
        {
            StreamWriter stream = null;

            try
            {
                using (FileStream f = File.Create(fileName)) { f.Close(); } // create the file so the next line can be executed

                using (stream = new StreamWriter(fileName))
                {
                    // The null check runs after the file was created, so a null table leaves an
                    // empty file and ends in the catch block with a shown message.
                    if (targetTable == null)
                        throw new ArgumentNullException("targetTable");

                    stream.Write("<html>");
                    stream.Write("<head>");
                    stream.Write("<title>");
                    stream.Write("Page-");
                    // A new GUID in the title makes each output file different, even for identical
                    // data.
                    stream.Write(Guid.NewGuid().ToString());
                    stream.Write("</title>");
                    stream.Write("</head>");
                    stream.Write("<body>");
                    stream.Write("<table border='1px' cellpadding='5' cellspacing='0' ");
                    stream.Write("style='border: solid 1px Black; font-size: small;'>");
                    stream.Write("<tr align='left' valign='top'>");

                    // Header cells use ColumnName, not Caption.
                    foreach (DataColumn col in targetTable.Columns)
                    {
                        stream.Write("<td align='left' valign='top'>");
                        stream.Write(col.ColumnName);
                        stream.Write("</td>");
                    }

                    stream.Write("</tr>");

                    foreach (DataRow row in targetTable.Rows)
                    {
                        stream.Write("<tr align='left' valign='top'>");
                        foreach (DataColumn col in targetTable.Columns)
                        {
                            stream.Write("<td align='left' valign='top'>");
                            // Values are written with ToString, so DBNull becomes an empty cell
                            // and other values follow the current culture's formatting.
                            stream.Write(row[col.ColumnName].ToString());
                            stream.Write("</td>");
                        }
                        stream.Write("</tr>");
                    }

                    stream.Write("</table>");
                    stream.Write("</body>");
                    stream.Write("</html>");

                    stream.Close();
                    stream.Dispose();
                }
            }
            catch (Exception eRException)
            {
                // Errors are logged and shown here rather than thrown to the caller.
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                Messaging.LogAndShowErrorMessage(eRException);
            }
        }
        /// <summary>
        /// Writes the grid's band-0 rows as comma-separated lines, skipping hidden columns unless
        /// includeHiddenColumns is true. Errors are logged and shown, not thrown.
        /// </summary>
        public void ExportToCSV(UltraGrid exportData, string fileName, Encoding encoding, bool includeHiddenColumns = false)
        {
            StreamWriter stream = null;

            try
            {
                using (FileStream f = File.Create(fileName)) { f.Close(); } // create the file so the next line can be executed

                using (stream = new StreamWriter(fileName, false, encoding))
                {
                    // Grids already have the column caption for header
                    bool duplicateColumn = false;
                    // Collects the visible captions to find a repeat, compared without regard to
                    // case; the first repeat found stops the scan.
                    var columns = new List<string>();

                    foreach (var column in exportData.DisplayLayout.Bands[0].Columns)
                    {
                        if (column.Hidden && !includeHiddenColumns)
                            continue;

                        if (columns.Contains(column.Header.Caption, StringComparer.CurrentCultureIgnoreCase))
                        {
                            duplicateColumn = true;
                            break;
                        }

                         columns.Add(column.Header.Caption);
                    }

                    var columnCount = exportData.DisplayLayout.Bands[0].Columns.Count;
                    for (int i = 0; i < columnCount; i++)
                    {
                        if (exportData.DisplayLayout.Bands[0].Columns[i].Hidden && !includeHiddenColumns)
                            continue;

                        // If any caption repeats, every header field uses the column Key instead;
                        // for example, captions Depth and DEPTH make the whole header line use
                        // keys.
                        var name = duplicateColumn ? exportData.DisplayLayout.Bands[0].Columns[i].Key : exportData.DisplayLayout.Bands[0].Columns[i].Header.Caption;

                        // Commas in a header become semicolons so the header has the same field
                        // count as the data rows.
                        if (name.Contains(","))
                            name = name.Replace(",", ";");

                        stream.Write(name);

                        if (i < columnCount - 1)
                            stream.Write(",");
                    }

                    // The line break after the header is written only when rows follow, so an
                    // empty grid produces a single line with no newline.
                    if (exportData.Rows.Count > 0)
                        stream.WriteLine("");

                    foreach (var update in exportData.Rows)
                    {
                        // Rows marked as deleted in the grid are left out.
                        if (update.IsDeleted)
                            continue;
                        for (int i = 0; i < columnCount; i++)
                        {
                            if (exportData.DisplayLayout.Bands[0].Columns[i].Hidden && !includeHiddenColumns)
                                continue;
                            // A DBNull cell leaves the field empty, byte arrays are written as
                            // Base64, and other values use the cell's displayed Text with commas
                            // replaced by spaces, because fields are not quoted. For example,
                            // 1,250.5 is written as 1 250.5.
                            if (!Convert.IsDBNull(update.Cells[i].Value))
                            {
                                if (exportData.DisplayLayout.Bands[0].Columns[i].DataType == typeof(byte[]))
                                {
                                    byte[] buffer = (byte[])update.Cells[i].Value;
                                    stream.Write(Convert.ToBase64String(buffer));
                                }
                                else
                                    stream.Write(update.Cells[i].Text.Replace(",", " "));
                            }

                            if (i < columnCount - 1)
                                stream.Write(",");
                        }
                        stream.WriteLine("");
                    }

                    stream.Close();
                    stream.Dispose();
                }
            }
            catch (Exception eRException)
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                Messaging.LogAndShowErrorMessage(eRException);
            }
        }

        /// <summary>
        /// Writes a DataTable as comma-separated lines with the header taken from the column
        /// captions. Errors are logged and shown, not thrown.
        /// </summary>
        public void ExportToCSV(DataTable exportData, string fileName, Encoding encoding)
        {
            StreamWriter stream = null;

            try
            {
                using (FileStream f = File.Create(fileName)) { f.Close(); } // create the file so the next line can be executed

                using (stream = new StreamWriter(fileName, false, encoding))
                {
                    var columnCount = exportData.Columns.Count;
                    for (int i = 0; i < columnCount; i++)
                    {
                        // Caption equals ColumnName unless a caption was set explicitly.
                        stream.Write(exportData.Columns[i].Caption);

                        if (i < columnCount - 1)
                            stream.Write(",");
                    }

                    if (exportData.Rows.Count > 0)
                        stream.WriteLine("");

                    foreach (DataRow update in exportData.Rows)
                    {
                        // Deleted rows are skipped because reading their current values throws
                        // DeletedRowInaccessibleException.
                        if (update.RowState == DataRowState.Deleted)
                            continue;

                        for (int i = 0; i < columnCount; i++)
                        {
                            // Same field rules as the grid writer, but applied to the raw value's
                            // ToString: DBNull is empty, byte[] is Base64, and commas become
                            // spaces.
                            if (!Convert.IsDBNull(update[i]))
                            {
                                if (exportData.Columns[i].DataType == typeof(byte[]))
                                {
                                    byte[] buffer = (byte[])update[i];
                                    stream.Write(Convert.ToBase64String(buffer));
                                }
                                else
                                    stream.Write(update[i].ToString().Replace(",", " "));
                            }

                            if (i < columnCount - 1)
                                stream.Write(",");
                        }

                        stream.WriteLine("");
                    }

                    stream.Close();
                    stream.Dispose();
                }
            }
            catch (Exception eRException)
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                Messaging.LogAndShowErrorMessage(eRException);
            }
        }

        #region To Access

        /// <summary>
        /// Merge with MissingSchemaAction.AddWithKey copies the columns, primary key and rows into
        /// a table of the new, empty DataSet. The source name is kept when it has one, and the
        /// Access table takes that name.
        /// </summary>
        private DataSet ConvertDataTableToDataSet(DataTable dt)
        {
            DataSet ds = new DataSet();
            ds.Merge(dt, true, MissingSchemaAction.AddWithKey);
            if (!String.IsNullOrWhiteSpace(dt.TableName))
                ds.Tables[0].TableName = dt.TableName;

            return ds;
        }

        /// <summary>
        /// Writes the table with DataTable.WriteXml, which throws when TableName is empty. A blank
        /// name is therefore set to DataTable for the write and reset to an empty string in
        /// finally, so the caller's table keeps an empty name. Unlike the CSV and HTML writers,
        /// this method rethrows errors after closing the writer.
        /// </summary>
        private void ConvertDataTableToXML(DataTable dtBuildSQL, string fileName)
        {
            StreamWriter stream = null;
            bool tableNameGenerated = false;

            try
            {
                using (FileStream f = System.IO.File.Create(fileName)) { f.Close(); } // create the file so the next line can be executed

                using (stream = new StreamWriter(fileName))
                {
                    string result;

                    using (StringWriter writer = new StringWriter())
                    {
                        if (String.IsNullOrWhiteSpace(dtBuildSQL.TableName))
                        {
                            dtBuildSQL.TableName = "DataTable";
                            tableNameGenerated = true;
                        }

                        // query data table can have empty string as table name
                        dtBuildSQL.WriteXml(writer);
                        // The XML is built in memory first and then written to the file in one
                        // step.
                        result = writer.ToString();
                        stream.Write(result);
                    }

                    stream.Close();
                    stream.Dispose();
                }
            }
            catch (Exception eRException)
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                throw;
            }
            finally
            {
                if (tableNameGenerated)
                    dtBuildSQL.TableName = "";
            }
        }


        /// <summary>
        /// Creates or opens an Access database and replaces each table of ds inside it with the
        /// table's schema and rows, returning false on cancel or failure. The dataset is changed in
        /// place, because SqlGeography columns are removed from its tables.
        /// </summary>
        public bool CopyDatasetSchemaToJetDB(DataSet ds, string jetFileName)
        {
            // Engine Type 5 selects the Jet 4.0 database format for the OLE DB provider.
            string connectionString = string.Format("Data Source=\"{0}\";Jet OLEDB:Engine Type=5;Provider=\"Microsoft.Jet.OLEDB.4.0\";User ID=Admin;", jetFileName);

            ADOX.Catalog cat = new ADOX.Catalog();

            try
            {
                // If the file exists, the user chooses: Yes deletes it to start a new database, No
                // keeps it and adds the tables to it, and any other answer returns false without
                // touching the file.
                if (File.Exists(jetFileName))
                {
                    var overOrInsertDialog = new OverwriteOrInsertToAccess();
                    overOrInsertDialog.FileName = jetFileName;
                    DialogResult result = overOrInsertDialog.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.Yes)
                        File.Delete(jetFileName);
                    else if (result != System.Windows.Forms.DialogResult.No)
                        return false;
                }

                // A missing file, whether new or just deleted, is created by Catalog.Create;
                // otherwise the catalog attaches to the existing database.
                if (!File.Exists(jetFileName))
                    cat.Create(connectionString);
                else
                    cat.ActiveConnection = connectionString;

                // Assuming all applicable data tables are handled here.
                foreach (DataTable table in ds.Tables)
                {

                    List<DataColumn> removables = new List<DataColumn>();
                    foreach (DataColumn col in table.Columns)
                    {
                        var t = col.DataType;
                        // Columns whose type is named SqlGeography are collected and removed
                        // before the table is built, so they are neither created nor copied; the
                        // check compares the type name only.
                        if (col.DataType.Name == "SqlGeography")
                            removables.Add(col);
                    }
                    foreach (DataColumn removable in removables)
                        table.Columns.Remove(removable);

                    try
                    {
                        // Drops any table with the same name so the import replaces it; the
                        // exception raised when no such table exists is ignored.
                        cat.Tables.Delete(table.TableName);
                    }
                    catch { }
                    //get a new ADOX table
                    ADOX.Table adoxTable = CopyDataTable(table, cat);
                    // CopyDataTable builds the definition, and appending it creates the table in
                    // the file before MoveData inserts the rows.
                    cat.Tables.Append(adoxTable);

                    //done creating table, lets propagate the table with the data in our dataset
                    //this uses normal ADO.NET
                    MoveData(adoxTable, table);

                    adoxTable = null;
                }
                cat.ActiveConnection.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown as a message, and the method returns false.
                Logger.LogException(ex);
                Messaging.ShowInformationMessage(GALMETRA.DataManagement.ExportModule.Properties.Resources.ExportToAccessFailed);
                return false;
            }
            finally
            {
                // need to clean it up and so the file is not locked
   
                try
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(cat);
                    GC.Collect();
                    cat.ActiveConnection.Close();
                    cat.ActiveConnection = null;
                    cat = null;
                }
                catch (Exception ex)
                {
                    // Errors during cleanup are only logged, so they do not change the value
                    // already returned.
                    Logger.LogException(ex);
                }
                

            }
        }


        /// <summary>
        /// Builds an ADOX table definition with the same name and columns as the DataTable, mapping
        /// each .NET type through TranslateDataTypeToADOXDataType.
        /// </summary>
        private static ADOX.Table CopyDataTable(DataTable table, ADOX.Catalog cat)
        {

            ADOX.Table adoxTable = new ADOX.Table();

            //Let 'adoxTable' point to the newly create table in the Catalog
            adoxTable.Name = table.TableName;
            adoxTable.ParentCatalog = cat;

            //create a new column in the adoxTable and propagate it with our
            //column's schema information
            foreach (DataColumn col in table.Columns)
            {
                ADOX.Column c = new ADOX.Column();
                c.ParentCatalog = cat;
                c.Name = col.ColumnName;
                c.Type = TranslateDataTypeToADOXDataType(col.DataType);
                // Every column is created nullable, so empty cells from the DataTable can be
                // inserted.
                c.Attributes = ADOX.ColumnAttributesEnum.adColNullable;

                //See if we are working with a string in both our
                //DataSet's table and the ADOX one - if so, we need to check
                //to make sure we aren't going to propagate the column with
                //a string type longer than the Provider allows
                if (col.MaxLength >= 0)
                   
                    if (col.DataType == typeof(string) && col.MaxLength > 255)
                        c.DefinedSize = 255;
                    else
                        c.DefinedSize = col.MaxLength;

                // DefinedSize is set only when MaxLength is 0 or more, and a string longer than
                // 255 is capped at 255: for example, 1000 becomes 255 and 50 stays 50. A MaxLength
                // of -1, the unlimited default, leaves the default size.
                adoxTable.Columns.Append(c, c.Type, c.DefinedSize);
            }

            return adoxTable;
        }


        /// <summary>
        /// Maps a .NET column type to an ADOX column type by comparing the GUID strings of the
        /// types.
        /// </summary>
        private static ADOX.DataTypeEnum TranslateDataTypeToADOXDataType(Type type)
        {
            //this could use some work, and so should getting the defined size of the string column
            string typeGuid = type.GUID.ToString();

            if (typeGuid == typeof(bool).GUID.ToString())
                return ADOX.DataTypeEnum.adBoolean;
            if (typeGuid == typeof(byte).GUID.ToString())
                return ADOX.DataTypeEnum.adUnsignedTinyInt;
            if (typeGuid == typeof(char).GUID.ToString())
                return ADOX.DataTypeEnum.adChar;
            if (typeGuid == typeof(DateTime).GUID.ToString())
                return ADOX.DataTypeEnum.adDate;
            // decimal, long, TimeSpan, uint and ulong all map to adDouble, ushort widens to
            // adInteger, and string becomes adLongVarWChar, a long text column.
            if (typeGuid == typeof(decimal).GUID.ToString())
                return ADOX.DataTypeEnum.adDouble;
            if (typeGuid == typeof(double).GUID.ToString())
                return ADOX.DataTypeEnum.adDouble;
            if (typeGuid == typeof(short).GUID.ToString())
                return ADOX.DataTypeEnum.adSmallInt;
            if (typeGuid == typeof(int).GUID.ToString())
                return ADOX.DataTypeEnum.adInteger;
            if (typeGuid == typeof(long).GUID.ToString())
                return ADOX.DataTypeEnum.adDouble;
            if (typeGuid == typeof(sbyte).GUID.ToString())
                return ADOX.DataTypeEnum.adTinyInt;
            if (typeGuid == typeof(float).GUID.ToString())
                return ADOX.DataTypeEnum.adSingle;
            if (typeGuid == typeof(string).GUID.ToString())
                return ADOX.DataTypeEnum.adLongVarWChar;
            if (typeGuid == typeof(TimeSpan).GUID.ToString())
                return ADOX.DataTypeEnum.adDouble;
            if (typeGuid == typeof(ushort).GUID.ToString())
                return ADOX.DataTypeEnum.adInteger;
            if (typeGuid == typeof(uint).GUID.ToString())
                return ADOX.DataTypeEnum.adDouble;
            if (typeGuid == typeof(ulong).GUID.ToString())
                return ADOX.DataTypeEnum.adDouble;

            // Any type not listed, such as byte[] or Guid, becomes adLongVarBinary.
            return ADOX.DataTypeEnum.adLongVarBinary;
        }

        /// <summary>
        /// Builds a positional INSERT command for the table on the catalog's connection; for
        /// example, columns Id and Name give INSERT INTO [T] ([Id],[Name]) values(?,?). Brackets
        /// around names let spaces and reserved words through.
        /// </summary>
        private static ADODB.Command ADOXTableInsertCommand(ADOX.Table adoxTab)
        {
            var comm = new ADODB.Command { ActiveConnection = adoxTab.ParentCatalog.ActiveConnection };
            // {0} and {1} are filled by string.Format once the loop has built both lists.
            comm.CommandText = "INSERT INTO [" + adoxTab.Name + "] ({0}) values({1}) "; //'Command text is the SQL to execute into the new table
            string ColumnNames = string.Empty; //'String to store the column names that we are propagating
            string ValueParameters = string.Empty; //'String to store the value parameter piece of the SQL

            //'Loop through the ADOX Table columns, handle building the SQL and 
            //'skip converting GUID columns since we can't copy to int column
            for (int i = 0; i < adoxTab.Columns.Count; i++)
            {
                string colname = adoxTab.Columns[i].Name; //'store column name
                ADOX.DataTypeEnum ctype = adoxTab.Columns[i].Type;

                // Columns of type adVarBinary are left out of both lists.
                switch (ctype) //'so we don't copy GUID columns
                {
                    case ADOX.DataTypeEnum.adVarBinary:
                        break;
                    default:
                        ColumnNames = ColumnNames + (ColumnNames != string.Empty ? "," : "") + "[" + colname + "]";
                        ValueParameters = ValueParameters + (ValueParameters != string.Empty ? "," : "") + "?";
                        break;
                }
            }
            comm.CommandText = string.Format(comm.CommandText, ColumnNames, ValueParameters);
            return comm;
        }

        /// <summary>
        /// Inserts every DataRow into the ADOX table, one Execute call per row.
        /// </summary>
        private static void MoveData(ADOX.Table adoxTable, DataTable aTable)
        {
            object objRecords;
            //'uses a hybrid of this code with the above code to just copy the ADO.NET data to a new Jet table 
            //'based on what columns exist in the ADOX table we already built - it basically just uses the same
            //'methods to copy the data but uses the ADOX command to save it to the new table instead
            ADODB.Command cmd = ADOXTableInsertCommand(adoxTable);
            foreach (DataRow dr in aTable.Rows)
            {
                // The argument array is indexed by ADOX column position. Each slot is filled from
                // the DataTable column with the same name, and a slot with no match stays null.
                object[] objArgs = new object[adoxTable.Columns.Count];
                for (int i = 0; i < adoxTable.Columns.Count; i++)
                {
                    //'match columns based on the column name
                    foreach (DataColumn dc in aTable.Columns)
                    {
                        if (dc.ColumnName == adoxTable.Columns[i].Name)
                        {
                            objArgs[i] = dr[dc];
                            break;
                        }
                    }

                }
                object objparams = objArgs;
                // Execute binds the array elements to the ? parameters in order; option 1 is
                // adCmdText, which marks CommandText as SQL text.
                cmd.Execute(out objRecords, ref objparams, 1);
            }
            // Detaches the command from the catalog's connection once all rows are inserted.
            cmd.ActiveConnection = null;
            cmd = null;
        }
        #endregion


        /// <summary>
        /// Root for every Office template folder above: an Office subfolder of the infrastructure
        /// templates folder.
        /// </summary>
        public string OfficeTemplatesFolderPath { get { return Path.Combine(GALMETRA.DataManagement.Infrastructure.Library.FilesAndFolders.TemplatesFolder, "Office"); } }
    }
}

/*
 * Drives the quick checker workflow behind an IQuickChecker view. LoadTemplate (or
 * OpenQuickCheckerFile) fills m_template and m_templateFilePath. ReadExcelStructure opens a
 * workbook and keeps its ExcelReader. GetAutoMapExcelAndTemplate proposes sheet and column
 * mappings, and ImportData reads one mapped sheet into a DataTable named and captioned after the
 * template. Save and SaveFileSubmission export the view's grids to a temporary workbook, then
 * store it in a quick checker file or a zip package. ResetClassVariables clears all this shared
 * state, so ImportData needs ReadExcelStructure again after a resetting template load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using GALMETRA.Common;
using GALMETRA.DataManagement.DataSourceReader;
using System.Xml;
using Microsoft.Win32;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Windows.Forms;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.Mail;
using GALMETRA.DataManagement.QuickChecker;
using GALMETRA.DataManagement.QuickChecker.Properties;

namespace GALMETRA.DataManagement.QuickChecker
{
    public class QuickCheckerPresenter
    {
        #region Public

        /// <summary>
        /// Null until a file is opened or first saved; ResetClassVariables disposes it and sets it
        /// back to null.
        /// </summary>
        public QuickCheckerFile CurrentQckFile { get; private set; }

        /// <summary>
        /// Each read makes and returns a new GUID-named folder under m_rootTempDirectory, deleting
        /// anything already at that path first, so every caller gets an empty directory of its own.
        /// </summary>
        private string GenerateEmptyTempDirectory
        {
            get
            {
                var uniqueSubDirTemp = Path.Combine(m_rootTempDirectory, Guid.NewGuid().ToString());
                if (Directory.Exists(uniqueSubDirTemp))
                {
                    Directory.Delete(uniqueSubDirTemp, true);
                }

                Directory.CreateDirectory(uniqueSubDirTemp);
                return uniqueSubDirTemp;
            }
        }

        public string HelpUrl
        {
            get
            {
                return "http://www.vendor.example/help/zalnevex/zalnevex_quick_checker.htm";
            }
        }

        /// <summary>
        /// True only when the template's submission address has non-space text; with no template
        /// SubmissionURL is empty, so this is false.
        /// </summary>
        public bool HasSubmissionURL
        {
            get
            {
                return !string.IsNullOrEmpty(SubmissionURL.Trim());
            }
        }

        public string SubmissionURL
        {
            get
            {
                if (m_template == null)
                {
                    return "";
                }
                return m_template.SubmissionURL;
            }
        }
        
        public string TemplateVersionURL
        {
            get
            {
                if (m_template == null)
                {
                    return "";
                }
                return m_template.TemplateVersionURL;
            }
        }

        /// <summary>
        /// int.MinValue marks that no template is loaded, so it can be told apart from any version
        /// read from a template.
        /// </summary>
        public int TemplateVersion
        {
            get
            {
                if (m_template == null)
                {
                    return int.MinValue;
                }
                return m_template.Version;
            }
        }

        /// <summary>
        /// Returns the stored path only while a template is loaded; ResetClassVariables clears both
        /// the template and the path.
        /// </summary>
        public string TemplateFilePath
        {
            get 
            {
                if (m_template == null)
                {
                    return "";
                }
                return m_templateFilePath;
            }
        }

        public List<TemplateSheet> TemplateSheets
        {
            get 
            {
                if (m_template == null)
                {
                    return null;
                }
                return m_template.Sheets;
            }
        }

        /// <summary>
        /// Needs a loaded template, since m_template is read without a null check. Matches
        /// TableName ignoring case and returns the first match, or null when no sheet has that
        /// name.
        /// </summary>
        public TemplateSheet GetTemplateSheet(string templateTableName)
        {
            foreach (TemplateSheet sheet in m_template.Sheets)
            {
                if (sheet.TableName.Equals(templateTableName, StringComparison.OrdinalIgnoreCase))
                {
                    return sheet;
                }
            }
            return null;
        }

        public List<TemplateList> TemplateList
        {
            get 
            {
                if (m_template == null)
                {
                    return null;
                }
                return m_template.Lists;
            }
        }

        public IQuickChecker View { get; set; }

        public string ExcelFileName { get; private set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// A blank or missing file returns EmptyAttachment or InvalidAttachment before any mail
        /// work. Otherwise the body is the SubmitEDDEmailContent resource, formatted with the
        /// attachment's file name as {0} and the template path as {1}. The trimmed SubmissionURL is
        /// passed as the address. Any exception is logged and becomes Fail instead of propagating.
        /// </summary>
        public EmailRequestStatus SendEmailRequest(string attachementFilePathName)
        {
            if (string.IsNullOrWhiteSpace(attachementFilePathName))
            {
                return EmailRequestStatus.EmptyAttachment;
            }
            if (!File.Exists(attachementFilePathName))
            {
                return EmailRequestStatus.InvalidAttachment;
            }
            EmailRequestStatus emailRequestStatus = EmailRequestStatus.Sent;

            try
            {
                var fileName = Path.GetFileName(attachementFilePathName);
                var emailContent = String.Format(Properties.Resources.SubmitEDDEmailContent, fileName,
                                          TemplateFilePath);
                Mail.Mail.LaunchMail(SubmissionURL.Trim(), fileName, emailContent, attachementFilePathName);
            }
            catch (Exception ex)
            {
                emailRequestStatus = EmailRequestStatus.Fail;
                Logger.LogException(ex);
            }

            return emailRequestStatus;
        }

        /// <summary>
        /// Looks for a default value under HKLM\SOFTWARE\Clients\Mail; a missing key or a blank
        /// default value reports no default mail client.
        /// </summary>
        public bool IsDefaultMailClientInstalled()
        {
            RegistryKey mailKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\Mail");
            if (mailKey == null)
            {
                return false;
            }
            return !string.IsNullOrWhiteSpace((string)mailKey.GetValue(""));
        }

        /// <summary>
        /// Returns false without touching state when the path is not a quick checker file.
        /// ResetClassVariables disposes the current file before the new one is opened. LoadTemplate
        /// is called with resetVariables false so the freshly set CurrentQckFile is not disposed
        /// and cleared again.
        /// </summary>
        public bool OpenQuickCheckerFile(string filePath)
        {
            if (QuickCheckerFile.IsQuickCheckerFile(filePath))
            {
                ResetClassVariables();
                if (CurrentQckFile != null)
                {
                    CurrentQckFile.Dispose();
                }

                CurrentQckFile = new QuickCheckerFile(filePath);
                LoadTemplate(CurrentQckFile.TemplateFilePath, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The path is validated before anything is reset, so a bad path throws
        /// ArgumentNullException or FileNotFoundException and leaves the current template in place.
        /// With resetVariables true (the default), the open quick checker file, the Excel reader
        /// and the remembered credentials are cleared as well.
        /// </summary>
        public void LoadTemplate(string templateFilePath, bool resetVariables = true)
        {
            if (string.IsNullOrEmpty(templateFilePath))
            {
                throw new ArgumentNullException("LoadTemplate - Template file name cannot be null!");
            }

            if (!File.Exists(templateFilePath))
            {
                throw new FileNotFoundException("Cannot LoadTemplate. Template file not found", templateFilePath);
            }

            if (resetVariables)
            {
                ResetClassVariables();
            }

            // The path is stored only after DataTemplate.LoadTemplate returns, so if that call
            // throws, m_templateFilePath keeps the value it had before this step.
            m_template = new DataTemplate();
            m_template.LoadTemplate(templateFilePath);

            m_templateFilePath = templateFilePath;
        }

        /// <summary>
        /// ExcelFileName and m_excelReader are replaced before reading, so they point at this
        /// workbook even if reading fails. The returned DataSet describes the sheets with MetaData
        /// and ListData removed. The reader is kept for ImportData, which re-targets it for each
        /// mapping.
        /// </summary>
        public DataSet ReadExcelStructure(string fileName, int headerRow = 1, int startDataRow = 1)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("ReadExcelStructure - Excel file name cannot be null!");
            }
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Cannot read excel structure. Excel file not found", fileName);
            }

           ExcelFileName = fileName;
            ExcelReader excelReader = new ExcelReader(fileName);
            excelReader.HeaderRow = headerRow; 
            excelReader.StartDataRow = startDataRow;
            m_excelReader = excelReader;

            DataSet dsStructure = excelReader.ReadDataSetStructure();
            if (dsStructure.Tables.Contains("MetaData"))
            {
                dsStructure.Tables.Remove("MetaData");
            }
            if (dsStructure.Tables.Contains("ListData"))
            {
                dsStructure.Tables.Remove("ListData");
            }
            return dsStructure;
        }

        public void DisplayTemplateDetails()
        {
            if (m_template == null)
            {
                return;
            }
            var form = new TemplateMetaData(m_template.Name, m_template.SubmissionURL,
                                           m_template.Version);
            form.ShowDialog();
        }

        /// <summary>
        /// Every column gets type object regardless of the template's DataType, whereas
        /// GetTemplateColumns maps each DataType through ConvertDataType.
        /// </summary>
        public static DataTable GetTemplateColumnsUsingObjectDataType(TemplateSheet sheet)
        {
            return GetTemplateColumns(sheet, false);
        }

        public static DataTable GetTemplateColumns(TemplateSheet sheet)
        {
            return GetTemplateColumns(sheet, true);
        }

        /// <summary>
        /// Builds an empty table with one column per template column, named by FullColumnName. When
        /// a unit type is set the caption is "Name (Unit)": Name "Depth" with UnitType "m" gives
        /// "Depth (m)". Otherwise the caption is just the name. A null sheet throws
        /// ArgumentNullException.
        /// </summary>
        private static DataTable GetTemplateColumns(TemplateSheet sheet, bool useActualColumnTypes)
        {
            if (sheet == null)
            {
                throw new ArgumentNullException("Cannot get template columns. TempalteSheet is null");
            }
            var target = new DataTable();
            Type colType = typeof(object); //all must be object or else Infragistic will never create a new row and user cannot input data.
            foreach (TemplateColumn column in sheet.Columns)
            {
                if (useActualColumnTypes)
                {
                    colType = ConvertDataType(column.DataType);
                }
                var columnName = column.FullColumnName;
                // DataColumnCollection.Add throws DuplicateNameException if two template columns
                // share a FullColumnName.
                DataColumn col = target.Columns.Add(columnName, colType);
                if (!string.IsNullOrWhiteSpace(column.UnitType))
                {
                    col.Caption = String.Format("{0} ({1})", column.Name, column.UnitType);
                }
                else
                {
                    col.Caption = column.Name;
                }
                
            }
            return target;
        }

        /// <summary>
        /// Tries to open the file with FileShare.None; any failure, such as another process holding
        /// it or missing permission, reports true. Blank or missing paths report false.
        /// </summary>
        public bool IsExcelWorksheetOpen(string excelFilePath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(excelFilePath) || !File.Exists(excelFilePath))
                {
                    return false;
                }
                using (Stream stream = File.Open(excelFilePath, FileMode.Open, FileAccess.Read,
                    FileShare.None))
                {
                    stream.Close();
                }
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Requires ReadExcelStructure to have run since the last reset, because m_excelReader is
        /// used without a null check. The mapping's header row, start row and sheet name are
        /// applied to the shared reader, and the result table is renamed to the template table
        /// name.
        /// </summary>
        public DataTable ImportData(TemplateExcelTableMapping mapping)
        {
            if (mapping == null)
            {
                throw new ArgumentNullException("Cannot Import Data. TemplateExcelTableMapping is null");
            }
            m_excelReader.HeaderRow = mapping.ExcelHeaderRow;
            m_excelReader.StartDataRow = mapping.ExcelStartDataRow;
            m_excelReader.SelectedTableName = mapping.ExcelTableName;
            DataTable dtResults = m_excelReader.ReadData();
            dtResults.TableName = mapping.TemplateTableName;

            // Walks columns from last to first so RemoveAt does not shift the columns still to be
            // visited. Unmapped Excel columns are dropped; mapped ones are renamed to the template
            // FullColumnName and captioned as in GetTemplateColumns. ContainsExcelFieldName and
            // GetTemplateColumnMappedTo apply the same case-insensitive test, so templateColumn is
            // not null here.
            for (int i = dtResults.Columns.Count - 1; i > -1; i--)
            {   
                if (!mapping.ContainsExcelFieldName(dtResults.Columns[i].ColumnName))
                {
                    dtResults.Columns.RemoveAt(i);
                }
                else
                {
                    TemplateColumn templateColumn = mapping.GetTemplateColumnMappedTo(dtResults.Columns[i].ColumnName);
                    dtResults.Columns[i].ColumnName = templateColumn.FullColumnName;
                    if (!string.IsNullOrWhiteSpace(templateColumn.UnitType))
                    {
                        dtResults.Columns[i].Caption = String.Format("{0} ({1})", templateColumn.Name, templateColumn.UnitType);
                    }
                    else
                    {
                        dtResults.Columns[i].Caption = templateColumn.Name;
                    }
                }
            }

            //make sure all template fields are within the table
            foreach (var fieldMapping in mapping.FieldsMapping)
            {   
                // A template field with no Excel column gets an empty column, which Add(name)
                // creates with the default string type, so the table carries every template field
                // in the mapping.
                var columnName = fieldMapping.TemplateField.FullColumnName;
                if(!dtResults.Columns.Contains(columnName))
                {
                    var col = dtResults.Columns.Add(columnName);
                    if (!string.IsNullOrWhiteSpace(fieldMapping.TemplateField.UnitType))
                    {
                        col.Caption = String.Format("{0} ({1})", fieldMapping.TemplateField.Name, fieldMapping.TemplateField.UnitType);
                    }
                    else
                    {
                        col.Caption = fieldMapping.TemplateField.Name;
                    }
                }
            }
            return dtResults;
        }

        /// <summary>
        /// Probes HelpUrl with a download. If it answers, the URL is opened by the shell's default
        /// handler; otherwise the CHM file in the application's startup folder is shown.
        /// </summary>
        public void ShowHelp()
        {
            if (InternetConnectionAvailable())
            {
                Process.Start(HelpUrl);
                return;
            }

            var currentFolder = Application.StartupPath;
            string helpPath = Path.Combine(currentFolder, m_helpFileName);
            Help.ShowHelp(null, helpPath);
        }

        /// <summary>
        /// A blank path is allowed only when the current quick checker file already has a path to
        /// save back to; otherwise ArgumentNullException is thrown before any export. Requires View
        /// to be set. The grids are written to data.xlsx in a fresh temp folder, and if that export
        /// fails nothing is saved and false is returned.
        /// </summary>
        public bool Save(string pathToSaveFile = "")
        {
            if (string.IsNullOrWhiteSpace(pathToSaveFile))
            {
                if (CurrentQckFile == null || string.IsNullOrWhiteSpace(CurrentQckFile.QuickCheckerFilePath))
                {
                    throw new ArgumentNullException("you need to inform the path to first save you quick checker file.");
                }
            }

            var uniqueSubDirTemp = GenerateEmptyTempDirectory;

            string excelFilePath = Path.Combine(uniqueSubDirTemp, "data.xlsx");
            if (View.ExportGridsToExcel(excelFilePath, true, false))
            {
                if (string.IsNullOrWhiteSpace(pathToSaveFile))
                {
                    pathToSaveFile = CurrentQckFile.QuickCheckerFilePath;
                }

                // The first save of a session creates the quick checker file from the exported
                // workbook and the template; later saves write into the existing file, possibly
                // under a new path.
                if (CurrentQckFile == null)
                {
                    CurrentQckFile = QuickCheckerFile.Create(excelFilePath, m_templateFilePath, pathToSaveFile);
                }
                else
                {
                    CurrentQckFile.Save(excelFilePath, m_templateFilePath, pathToSaveFile);
                }

                return true;
            }

            return false;
        }

        public void Close()
        {
            if (CurrentQckFile != null)
            {
                CurrentQckFile.CloseQuickCheckerFile();
            }
        }

        /// <summary>
        /// Packages the current grid data as a zip holding data.txt, data.xlsx and the template
        /// file, under the template's own file name. Any file already at the target path is
        /// replaced, and a missing parent folder is created.
        /// </summary>
        public void SaveFileSubmission(string file)
        {
            var fileDirectory = Path.GetDirectoryName(file);
            if (!Directory.Exists(fileDirectory))
            {
                Directory.CreateDirectory(fileDirectory);
            }

            var uniqueSubDirTemp = GenerateEmptyTempDirectory;

            //save excel
            string excelFilePath = Path.Combine(uniqueSubDirTemp, "data.xlsx");
            View.ExportGridsToExcel(excelFilePath, true, false);

            //save checksum file
            string fileToGenerateCheckSum = Path.Combine(uniqueSubDirTemp, "data.txt");
            // data.txt holds two lines: the keyed hash of data.xlsx from CheckSum, then the
            // current culture name, for example en-US.
            using (StreamWriter sw = new StreamWriter(fileToGenerateCheckSum))
            {
                string checkSum = CheckSum(excelFilePath);
                sw.WriteLine(checkSum);
                sw.WriteLine(System.Globalization.CultureInfo.CurrentCulture.ToString());
            }

            // ZipFile.Open in Create mode does not overwrite an existing file, so the old package
            // is deleted first.
            if (File.Exists(file))
            {
                File.Delete(file);
            }

            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(fileToGenerateCheckSum, Path.GetFileName(fileToGenerateCheckSum));
                zip.CreateEntryFromFile(excelFilePath, Path.GetFileName(excelFilePath));
                zip.CreateEntryFromFile(TemplateFilePath, Path.GetFileName(TemplateFilePath));
            }

            // Deletes the whole QuickCheckerTemp root, including folders made by earlier Save
            // calls, not just the folder from this call.
            if (Directory.Exists(m_rootTempDirectory))
            {
                Directory.Delete(m_rootTempDirectory, true);
            }
        }

        /// <summary>
        /// Needs a loaded template. Proposes a mapping for each template sheet, listing every
        /// template column with ExcelFieldName empty until a match is found. A null DataSet throws
        /// ArgumentNullException.
        /// </summary>
        public TemplateExcelMappingCollection GetAutoMapExcelAndTemplate(DataSet excelSheets)
        {
            if (excelSheets == null)
            {
                throw new ArgumentNullException("Cannot try auto mapping. DataSet excel sheets is null");
            }
            TemplateExcelMappingCollection TemplateExcelMappingCollection = new TemplateExcelMappingCollection();
            TemplateExcelMappingCollection.TemplateFileName = TemplateFilePath;
            TemplateExcelMappingCollection.ExcelFileName = ExcelFileName;
            TemplateExcelMappingCollection.Mappings = new List<TemplateExcelTableMapping>();

            foreach (TemplateSheet templateSheet in m_template.Sheets)
            {
                //Create default table Mapping
                TemplateExcelTableMapping mapping = new TemplateExcelTableMapping();
                mapping.TemplateTableName = templateSheet.TableName;
                mapping.TemplateTableAlias = templateSheet.Name;
                mapping.ExcelTableName = string.Empty;
                mapping.FieldsMapping = new List<TemplateExcelFieldMapping>();
                TemplateExcelMappingCollection.Mappings.Add(mapping);

                foreach (TemplateColumn templateColumn in templateSheet.Columns)
                {
                    TemplateExcelFieldMapping fieldMapping = new TemplateExcelFieldMapping();
                    fieldMapping.TemplateField = templateColumn;
                    fieldMapping.ExcelFieldName = string.Empty;
                    mapping.FieldsMapping.Add(fieldMapping);
                }

                //Find possible Excel Table matching this template
                DataTable excelTable = null;
                // A sheet matches when its name equals the template TableName or one of the
                // sheet's aliases, ignoring case. MetaData and ListData are skipped, and the first
                // match wins.
                foreach (DataTable excelTableTemp in excelSheets.Tables)
                {
                    if (excelTableTemp.TableName.Equals("MetaData") || excelTableTemp.TableName.Equals("ListData"))
                    {
                        continue;
                    }
                    if (templateSheet.TableName.Equals(excelTableTemp.TableName, StringComparison.OrdinalIgnoreCase) || templateSheet.Aliases.Contains(excelTableTemp.TableName, StringComparer.OrdinalIgnoreCase))
                    {
                        mapping.ExcelTableName = excelTableTemp.TableName;
                        excelTable = excelTableTemp;
                        break;
                    }
                }

                //if we do not find exact match the just get fist excel table
                if (excelTable == null)
                {
                    excelTable = excelSheets.Tables[0];
                }

                //Find possible matching ExcelField
                int mappingIndex = -1;
                // mappingIndex follows the same templateSheet.Columns order used to fill
                // FieldsMapping above, so FieldsMapping[mappingIndex] is the entry for this
                // column.
                foreach (TemplateColumn templateColumn in templateSheet.Columns)
                {
                    string templateColumnName = templateColumn.FullColumnName;
                    // Same form as the captions built in GetTemplateColumns, for example "Depth
                    // (m)"; with no unit type it becomes "Depth ()".
                    string templateColumnCaption = templateColumn.Name + " (" + templateColumn.UnitType + ")";
                    mappingIndex++;

                    foreach (DataColumn excelColumn in excelTable.Columns)
                    {   
                        // The first Excel column that matches an alias, the plain ColumnName, the
                        // caption form or FullColumnName (all ignoring case) is taken, and later
                        // Excel columns are not checked.
                        if (templateColumn.Aliases.Contains(excelColumn.ColumnName, StringComparer.OrdinalIgnoreCase)
                            || templateColumn.ColumnName.Equals(excelColumn.ColumnName, StringComparison.OrdinalIgnoreCase)
                            || templateColumnCaption.Equals(excelColumn.ColumnName, StringComparison.OrdinalIgnoreCase)
                            || templateColumnName.Equals(excelColumn.ColumnName, StringComparison.OrdinalIgnoreCase))
                        {
                            mapping.FieldsMapping[mappingIndex].ExcelFieldName = excelColumn.ColumnName;
                            break;
                        }
                    }
                }
            }      

            return TemplateExcelMappingCollection;
        }

        /// <summary>
        /// Returns OK without any network call when the template has no version URL, and Cancel
        /// when the user dismisses the credential prompt. The prompt is pre-filled with the
        /// credentials remembered from the last FTP call.
        /// </summary>
        public DialogResult CheckTemplateVersion()
        {
            if(TemplateVersionURL == "") return DialogResult.OK;

            int newestVerion = 0;
            FtpWebRequest versionRequest =
                     (FtpWebRequest)WebRequest.Create(Path.Combine(TemplateVersionURL, Path.GetFileName(TemplateFilePath)));
            versionRequest.Method = WebRequestMethods.Ftp.DownloadFile;

            var form = new RequestCredentialsForm();
            form.UserName = m_username;
            form.Password = m_password;
            form.Address = TemplateVersionURL;

            if (form.ShowDialog() != DialogResult.OK)
            {
                return DialogResult.Cancel;
            }

            m_username = form.UserName;
            m_password = form.Password;

            versionRequest.Credentials = new NetworkCredential(form.UserName, form.Password);

            FtpWebResponse responseVersion = null;
            Stream responseStreamVersion = null;
            XmlReader readerVersion = null;

            try
            {
                responseVersion = (FtpWebResponse)versionRequest.GetResponse();
                responseStreamVersion = responseVersion.GetResponseStream();
                readerVersion = XmlReader.Create(responseStreamVersion);
                bool foundVersion = false;
                // Reads until the first attribute named Version on any element. Int32.Parse throws
                // on a non-numeric value, and that exception is rethrown after cleanup.
                while (readerVersion.Read() && !foundVersion)
                {
                    if (readerVersion.NodeType == XmlNodeType.Element)
                    {
                        while (readerVersion.MoveToNextAttribute())
                        { // Read the attributes.
                            if (readerVersion.Name == "Version")
                            {
                                newestVerion = Int32.Parse(readerVersion.Value);
                                foundVersion = true;
                                break;
                            }
                        }
                    }
                }

                if (readerVersion != null)
                {
                    readerVersion.Close();
                }
                if (responseVersion != null)
                {
                    responseVersion.Close();
                }
                if (responseStreamVersion != null)
                {
                    responseStreamVersion.Close();
                }
            }
            catch (Exception)
            {
                if (readerVersion != null)
                {
                    readerVersion.Close();
                }
                if (responseVersion != null)
                {
                    responseVersion.Close();
                }
                if (responseStreamVersion != null)
                {
                    responseStreamVersion.Close();
                }
                throw;
            }


            // Any difference, newer or older, throws VersionNotFoundException with the
            // OutOfDateEDD message. When no Version attribute was found, newestVerion stays 0 and
            // is compared as such.
            if (newestVerion == TemplateVersion)
            {
                return System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                throw new VersionNotFoundException(Resources.OutOfDateEDD);
            }
        }

        /// <summary>
        /// Downloads the remote template with the same name as the local one and overwrites
        /// TemplateFilePath with its text. Returns false when there is no version URL or the prompt
        /// is cancelled; download or write errors are rethrown after the streams are closed.
        /// m_template is not refreshed here, so LoadTemplate must be called to use the new file.
        /// </summary>
        public bool GetLatestTemplate()
        {
            if (TemplateVersionURL == "") return false;
            FtpWebRequest request =
                     (FtpWebRequest)WebRequest.Create(Path.Combine(TemplateVersionURL,Path.GetFileName(TemplateFilePath)));
            request.Method = WebRequestMethods.Ftp.DownloadFile;

            var form = new RequestCredentialsForm();
            form.UserName = m_username;
            form.Password = m_password;
            form.Address = TemplateVersionURL;

            if (form.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            m_username = form.UserName;
            m_password = form.Password;

            request.Credentials = new NetworkCredential(form.UserName, form.Password);

            FtpWebResponse response = null;
            Stream responseStream = null;
            StreamReader reader = null;
            StreamWriter writer = null;

            try
            {
                response = (FtpWebResponse)request.GetResponse();
                responseStream = response.GetResponseStream();
                reader = new StreamReader(responseStream);
                writer = new StreamWriter(TemplateFilePath, false);
                writer.Write(reader.ReadToEnd());

                reader.Close();
                response.Close();
                responseStream.Close();
                writer.Close();
            }
            catch (Exception)
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
                if (responseStream != null)
                {
                    responseStream.Close();
                }
                if (writer != null)
                {
                    writer.Close();
                }
                throw;
            }

            return true;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Clears all per-session state, including the remembered FTP credentials, and disposes the
        /// open quick checker file.
        /// </summary>
        private void ResetClassVariables()
        {
            m_username = "";
            m_password = "";
            m_template = null;
            m_templateFilePath = string.Empty;
            m_excelReader = null;
            if (CurrentQckFile != null)
            {
                CurrentQckFile.Dispose();
            }
            CurrentQckFile = null;
            ExcelFileName = string.Empty;
        }

        /// <summary>
        /// Any failure opening HelpUrl, whether no network or a server error, counts as offline.
        /// </summary>
        private bool InternetConnectionAvailable()
        {
            try
            {
                using (var client = new WebClient())
                {
                    using (var stream = client.OpenRead(HelpUrl))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the HMAC-MD5 of the file's bytes under a fixed key. BitConverter formats the
        /// 16-byte hash as uppercase hex pairs joined by dashes, 47 characters in all, for example
        /// "3F-A0-…".
        /// </summary>
        private string CheckSum(string filePath)
        {
            string returnValue = string.Empty;

            using (FileStream fileStream = File.OpenRead(filePath))
            {
                HMACMD5 encryptionHandler = new HMACMD5(Encoding.UTF8.GetBytes("CHECKSUM_KEY_PLACEHOLDER"));
                returnValue = BitConverter.ToString(encryptionHandler.ComputeHash(fileStream));
            }
            return returnValue;
        }

        /// <summary>
        /// Upper-cases the name so matching ignores case, for example "Double" gives double. All
        /// listed integer names, including LONG and BIGINTEGER, map to Int32. IMAGE maps to object,
        /// and any unlisted name maps to string.
        /// </summary>
        private static Type ConvertDataType(string dataType)
        {
            switch (dataType.ToUpper())
            {
                case "BIGINTEGER":
                case "INT":
                case "INTEGER":
                case "SHORT":
                case "LONG":
                    {
                        return typeof(Int32);
                    }
                case "FLOAT":
                case "DOUBLE":
                    {
                        return typeof(double);
                    }
                case "DATETIMESTAMP":
                case "TIMESTAMP":
                case "DATESTAMP":
                case "DATETIME":
                    {
                        return typeof(DateTime);
                    }
                case "IMAGE":
                    {
                        return typeof(object);
                    }
                case "BOOLEAN":
                    {
                        return typeof(Boolean);
                    }
                default:
                    {
                        return typeof(System.String);
                    }
            }
        }
        #endregion

        #region Member Variables
        private DataTemplate m_template;
        private ExcelReader m_excelReader;
        /// <summary>
        /// m_username and m_password hold the last credentials entered in the FTP prompt so later
        /// prompts are pre-filled; ResetClassVariables blanks them.
        /// </summary>
        private string m_username = "";
        private string m_password = "";
        private string m_templateFilePath = string.Empty; 
        private readonly string m_helpFileName = "quickChecker.chm";
        /// <summary>
        /// Shared parent of every temp folder from GenerateEmptyTempDirectory; SaveFileSubmission
        /// deletes it entirely.
        /// </summary>
        private readonly string m_rootTempDirectory = Path.Combine(Path.GetTempPath(), "QuickCheckerTemp");
        #endregion
    }
}

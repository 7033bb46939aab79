/*
 * Runs a series of checks on an EDD pack before its data is imported into the open project, and
 * reports each result through the Validated event. The pack is either a zip file or a .json file
 * that has a .tmpl file in the same folder. Callers run the checks in order. Reading the pack sets
 * the template stream, the data file and the checksum. Those must be loaded before the template,
 * project and checksum checks can use them. ValidateDataContent then opens a database transaction
 * and stages every table. The caller ends that transaction with Commit or Rollback, and Dispose
 * closes the streams and deletes the folder the pack was extracted to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.EDDLoader.Properties;

namespace GALMETRA.DataManagement.EDDLoader
{
    /// <summary>
    /// This class will perform EDD validations
    /// To use this class you will need to:
    /// 1) Subscribe to the Validated event
    /// 2) Run the validation methods
    /// </summary>
    public class EDDValidator : IDisposable
    {
        /// <summary>
        /// Name of the table that ValidateDataContent imports first, and the only table checked for
        /// coordinate conversion.
        /// </summary>
        private const string StationTableName = "Station";
        /// <summary>
        /// Coordinate column names in the Station table. If either one is present, conversion can
        /// apply, and HasXYFields reports true.
        /// </summary>
        private const string StationXField = "station#x";
        private const string StationYField = "station#y";
        /// <summary>
        /// Goes between sections of the log text sent with Validated events, as an HTML-style gap.
        /// </summary>
        private const string BlankLine = "<BR/><BR/>";

        //File
        private DataTemplate m_EDDTemplate;
        /// <summary>
        /// Chosen in the constructor from the file extension. It reads the data table by table and,
        /// for Excel, gets its file name once the pack is extracted.
        /// </summary>
        private FileFormat m_fileFormat;
        /// <summary>
        /// Path given to the constructor. It is kept even when the constructor then throws for a
        /// blank or missing file.
        /// </summary>
        private readonly string m_selectedFile;
        /// <summary>
        /// Set either by ReadEDDPack from the extracted .tmpl file or by ValidateJsonAndTmplFiles.
        /// ValidateEDDTemplate needs it before it can load the template.
        /// </summary>
        private Stream m_EDDtemplateStream;
        /// <summary>
        /// A new folder for each call to ReadEDDPack, named by a fresh Guid, so packs never extract
        /// over each other. Dispose deletes it.
        /// </summary>
        private string m_extractionFolder;

        /// <summary>
        /// The selected EDD Pack
        /// </summary>
        public string SourceFile { get { return m_selectedFile; } }

        //MDB Information
        public string ProjectConnectionString { get; set; }

        //Open Project
        public string OpenProjectID { get; set; }
        /// <summary>
        /// Set to true by ValidateProjectInformation when the file's project differs from the open
        /// one and the user or caller agrees to go on. ConnectionString and ProjectID then use the
        /// open project's values instead of the file's.
        /// </summary>
        private bool m_useOpenProjectInfo;

        public bool ImportProjectIntoCurrentProject { get; set; }

        /// <summary>
        /// Type of the file format used to read the data
        /// </summary>
        public Type DataFileType { get { return m_fileFormat.GetType(); } }

        //File Project
        private string m_fileConnectionString;
        /// <summary>
        /// Both come from the loaded template in ValidateProjectInformation and are used unless
        /// m_useOpenProjectInfo is set.
        /// </summary>
        private string m_fileProjectID;
        /// <summary>
        /// First non-blank line of the pack's .txt file. It stays empty when that line is missing,
        /// which ValidateEDDPackContent treats as a missing checksum file.
        /// </summary>
        private string m_hashCodeFromPack = "";
        /// <summary>
        /// Optional second line of the .txt file. It becomes the culture name the data reader uses
        /// to parse values.
        /// </summary>
        private string m_regionString = "";

        /// <summary>
        /// Open handle on the extracted .xlsx file. It is used only to compute the checksum and is
        /// closed before the data is read.
        /// </summary>
        private Stream m_excelFile;

        /// <summary>
        /// Chooses between the open project's connection string and the one from the template,
        /// based on m_useOpenProjectInfo.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                if (m_useOpenProjectInfo)
                    return ProjectConnectionString;
                return m_fileConnectionString;
            }
        }
        /// <summary>
        /// Same choice as ConnectionString, applied to the project ID passed to the mapping and
        /// validation controls.
        /// </summary>
        private string ProjectID {
            get
            {
                if (m_useOpenProjectInfo)
                    return OpenProjectID;
                return m_fileProjectID;
            }
        }

        /// <summary>
        /// Coordinate Type of the Open Project
        /// </summary>
        public CoordinateType ProjectCoordinateType { get; set; } = default(CoordinateType);

        /// <summary>
        /// Coordinate System Id of the Open Project
        /// </summary>
        public int ProjectCoordinateSystemId { get; set; } = -1;

        /// <summary>
        /// Constructor expects only one parameter: the selected EDD.
        /// </summary>
        /// <param name="file"></param>
        public EDDValidator(string file)
        {
            // Assigned before the checks below, so SourceFile holds the value even when
            // construction fails.
            m_selectedFile = file;

            // A null, empty or whitespace-only path is rejected here, before the file system is
            // touched.
            if ((file == null) || (file.Trim().Equals(string.Empty)))
                throw new ArgumentNullException(Resources.msgErrInvalidFileName);

            if (!File.Exists(file))
                throw new FileNotFoundException(Resources.msgErrInvalidFile, file);

            // Check if is a Json (mobile) or Excel (OnLine)
            if (Path.GetExtension(file) == ".json")
            {
                m_fileFormat = new JsonFileFormat();
                // A JSON file is read directly, so its name is known now. The Excel reader gets
                // its file name later, when ReadEDDPack finds the .xlsx file inside the pack.
                m_fileFormat.FileName = file;
            }
            else
            {
                m_fileFormat = new ExcelFileFormat();
                ((ExcelFileFormat)m_fileFormat).UseFirstRowAsHeader = true;
            }
        }

        /// <summary>
        /// Create instance of UserControlDataMapping 
        /// </summary>
        /// <returns></returns>
        private UserControlDataMapping InitializeUserControlMapping()
        {
            // Builds a new mapping control for each table. It takes the application's current
            // template, the shared file reader and the project ID chosen by the ProjectID
            // property.
            UserControlDataMapping userControlDataMapping = new UserControlDataMapping
            {
                Template = BaseServices.TemplateService.Template,
                FileData = m_fileFormat,
                ProjectID = ProjectID
            };
            // Sets up the view first and only then marks the control as an EDD instance, keeping
            // the order the code already uses.
            userControlDataMapping.InitializeView();
            userControlDataMapping.IsEDDInstance = true;
            return userControlDataMapping;
        }

        /// <summary>
        /// Fire validated event
        /// </summary>
        /// <param name="messageValidation">The validation message</param>
        /// <param name="messageValidationLog">The validation log message</param>
        /// <param name="success">Was the operation successfull or not?</param>
        private void FireValidatedEvent(string messageValidation, string messageValidationLog, bool success)
        {
            // Turns the success flag into Ok or Error only. Paths that need Warning build a
            // ValidationLog and use the other overload.
            ValidationResultType validationResult = success ? ValidationResultType.Ok : ValidationResultType.Error;

            // With no subscribers, the result is silently dropped and the method's return value is
            // the only outcome.
            Validated?.Invoke(new ValidationLog(validationResult, messageValidation, messageValidationLog));
        }

        /// <summary>
        /// Fire validated event
        /// </summary>
        /// <param name="log">The validation log</param>
        private void FireValidatedEvent(ValidationLog log)
        {
            Validated?.Invoke(log);
        }

        /// <summary>
        /// Use to validate if the selected EDD is a valid file
        /// </summary>
        /// <returns></returns>
        public bool ValidateSelectedFile()
        {
            // Generate message
            var messageValidation = Resources.msgValidationValidSelectedFile;
            var messageValidationLog = "";
            var success = true;
            var log = new ValidationLog(ValidationResultType.Ok, messageValidation, messageValidationLog);

            // The constructor already checked this, so this only fails if the file was removed
            // after the object was created.
            if (!File.Exists(m_selectedFile))
            {
                log.ValidationResultType = ValidationResultType.Error;
                // Replaces the empty log description, keeping the header message and changing only
                // the result type and detail.
                log.ValidationLogDescription = Resources.msgErrInvalidFile;
                success = false;
            }

            FireValidatedEvent(log);
            return success;
        }

        /// <summary>
        /// Use to validate if the selected EDD has all files inside
        /// </summary>
        /// <returns></returns>
        public bool ValidateEDDPackContent()
        {
            // Generate message
            var messageValidation = Resources.msgValidationEDDContent;
            var messageValidationLog = "";
            var success = true;

            //Unpack EDD
            try
            {
                // Extracts the zip and fills the Excel stream, template stream and checksum fields
                // that the checks below inspect.
                this.ReadEDDPack();
            }
            catch (Exception ex)
            {
                // Any extraction or unexpected-file error stops the check. The outer and, if
                // present, inner exception messages are joined by blank lines.
                messageValidationLog = Resources.msgErrUnableToReadEDDPack + BlankLine + ex.Message;
                if (ex.InnerException != null) //sometimes error occurs on importing files e.g. Spanish excel files with Array/Strings issue
                {
                    messageValidationLog = messageValidationLog + BlankLine + ex.InnerException.Message;
                }
                FireValidatedEvent(messageValidation, messageValidationLog, false);
                return false;
            }

            // All three parts are checked together so one log can list every missing part. With
            // the template and checksum both missing, for example, the log holds the invalid-file
            // text followed by both missing-file messages, each after a blank line.
            if (m_excelFile == null || m_EDDtemplateStream == null || string.IsNullOrEmpty(m_hashCodeFromPack))
            {
                messageValidationLog = Resources.msgErrInvalidSelectedFile;

                success = false;
                if (m_excelFile == null)
                    messageValidationLog = messageValidationLog + BlankLine + Resources.msgErrMissingExcelFileWithData;
                if (m_EDDtemplateStream == null)
                    messageValidationLog = messageValidationLog + BlankLine + Resources.msgErrMissingEDDTemplateFile;
                if (string.IsNullOrEmpty(m_hashCodeFromPack))
                    messageValidationLog = messageValidationLog + BlankLine + Resources.msgErrMissingExcelCheckSumFile;
            }

            FireValidatedEvent(messageValidation, messageValidationLog, success);
            return success;
        }

        /// <summary>
        /// Use to validate if the json has a .tmpl
        /// </summary>
        /// <returns></returns>
        public bool ValidateJsonAndTmplFiles()
        {
            // Generate message
            var messageValidation = Resources.msgValidationEDDContent;
            var messageValidationLog = "";
            var success = true;

            // Get .tmpl
            m_EDDtemplateStream = null;
            // Looks only at the folder the .json file is in, not at subfolders. If there are
            // several .tmpl files, the last one listed sets both the reader's template file and
            // the stream.
            foreach (string fileName in Directory.GetFiles(Path.GetDirectoryName(m_fileFormat.FileName)))
            {
                // Check if is a tmpl file
                if (Path.GetExtension(fileName) == ".tmpl")
                {
                    ((JsonFileFormat)m_fileFormat).EDDTemplateFile = fileName;

                    // Get file
                    var data = File.ReadAllBytes(fileName);
                    // Reads the whole file into memory, so no file handle stays open for this
                    // template.
                    m_EDDtemplateStream = new MemoryStream(data);
                }
            }

            // Check if tmpl exists
            if (m_EDDtemplateStream == null)
            {
                messageValidationLog = Resources.msgErrMissingAssociatedEDDTemplate;
                success = false;
            }

            // Fire event
            FireValidatedEvent(messageValidation, messageValidationLog, success);
            return success;
        }

        /// <summary>
        /// Use to validate if the open application has the same EDD template version
        /// </summary>
        /// <returns></returns>
        public bool ValidateTemplateVersion()
        {
            // Generate message
            var messageValidation = Resources.msgValidationLatestEDDTemplateVersion;
            var messageValidationLog = "";
            var log = new ValidationLog(ValidationResultType.Warning, messageValidation, messageValidationLog);
            FireValidatedEvent(log);
            return true;
        }

        /// <summary>
        /// Use to validate the checksum from the excel file data
        /// </summary>
        /// <returns></returns>
        public bool ValidateExcelFileIntegrity()
        {
            // Generate message
            string messageValidation = Resources.msgValidationCheckSum;
            string messageValidationLog = "";
            bool success = true;

            // The comparison is exact and case-sensitive, so the .txt line must match the
            // hyphenated hex text that CalculateCheckSum produces.
            if (CalculateCheckSum(m_excelFile) != m_hashCodeFromPack)
            {
                messageValidationLog = Resources.msgErrInvalidCheckSum;
                success = false;
            }
            FireValidatedEvent(messageValidation, messageValidationLog, success);
            return success;
        }

        /// <summary>
        /// Use to convert and get Hash Code to a stream
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public string CalculateCheckSum(Stream stream)
        {
            string key = "CHECKSUM_KEY_PLACEHOLDER";
            HMACMD5 hashMethod = new HMACMD5(Encoding.UTF8.GetBytes(key));

            var hashValue = hashMethod.ComputeHash(stream);
            string customCheckSum = BitConverter.ToString(hashValue);

            return customCheckSum;
        }

        /// <summary>
        /// Use to verify if the EDD file is valid based on it's EDD template version
        /// </summary>
        /// <returns></returns>
        public bool ValidateEDDTemplate()
        {
            // Instantiate
            m_EDDTemplate = new DataTemplate();

            // Generate messages
            string messageValidation = Resources.msgValidationEDDTemplate;
            string messageValidationLog = "";
            bool success = true;

            // The stream is set only by ValidateEDDPackContent or ValidateJsonAndTmplFiles, so one
            // of them must run first.
            if (m_EDDtemplateStream == null)
                throw new InvalidOperationException(Resources.msgErrorTemplateMustExist);
            
            try
            {
                //Load the template
                m_EDDTemplate.LoadTemplate(m_EDDtemplateStream);
            }
            catch (Exception ex)
            {
                messageValidationLog = Resources.msgErrTemplateFileCouldNotBeOpen + BlankLine + ex.Message;
                // The log tag names ValidateProjectInformation even though the failure happens
                // while loading the template here.
                Logger.LogException(ex, "EDDLoader.ValidateProjectInformation.LoadTemplate");
                success = false;
            }

            FireValidatedEvent(messageValidation, messageValidationLog, success);
            return success;
        }

        /// <summary>
        /// Use to validate if the selected EDD contains project information
        /// </summary>
        /// <returns></returns>
        public bool ValidateProjectInformation(bool acceptAnyProjectSource = false)
        {
            // Generate message
            string messageValidation = Resources.msgValidationProjectInformation;
            string messageValidationLog = "";
            bool isSuccessful = true;

            // Copied from the template on every call, so later ConnectionString and ProjectID
            // reads fall back to these values unless m_useOpenProjectInfo is set.
            m_fileConnectionString = m_EDDTemplate.ConnectionString;
            m_fileProjectID = m_EDDTemplate.ProjectID.ToString();

            // Files always have a projet connection string and ID, check if they are equal to the open project
            if (!ProjectConnectionString.Equals(string.Empty))
            {
                var fileProjectName = CoreServices.Project.GetProjectNameFromConnectionString(m_fileConnectionString);
                var openProjectName = CoreServices.Project.GetProjectNameFromConnectionString(ProjectConnectionString);
                // A mismatch in either the project name or the project ID is enough. Both
                // comparisons ignore case using the current culture.
                if (!fileProjectName.Equals(openProjectName, StringComparison.CurrentCultureIgnoreCase) ||
                    !(m_fileProjectID.Equals(OpenProjectID, StringComparison.CurrentCultureIgnoreCase)))
                {
                    messageValidationLog = string.Format(Resources.TemplateProjectInfoDoesNotMatchOpenProjectInfo, fileProjectName, openProjectName);
                    // The continue prompt is added only when the user will actually be asked.
                    if (!acceptAnyProjectSource)
                    {
                        messageValidationLog += " " + Resources.PromptToContinue;
                    }
                    // With acceptAnyProjectSource true the dialog is skipped because of
                    // short-circuit evaluation. Otherwise a Yes answer is needed, and the result
                    // is a Warning that still returns true.
                    if (acceptAnyProjectSource || GALMETRA.Common.Messaging.ShowYesNoMessage(messageValidationLog, false) == DialogResult.Yes)
                    {
                        m_useOpenProjectInfo = true;

                        FireValidatedEvent(new ValidationLog(ValidationResultType.Warning, messageValidation, messageValidationLog));
                        return isSuccessful;
                    }
                    //else we were unable to proceed with a different project import source
                    m_useOpenProjectInfo = false;
                    messageValidationLog = string.Format(Resources.msgErrFileNotBelongToCurrentProject, fileProjectName);


                    FireValidatedEvent(new ValidationLog(ValidationResultType.Warning, messageValidation, messageValidationLog));
                    return false;
                }
            }
            else
            {
                throw new ArgumentNullException("project connection string should never be null!");
            }


            FireValidatedEvent(messageValidation, messageValidationLog, isSuccessful);
            return isSuccessful;
        }

        /// <summary>
        /// Use this to validate the EDD data
        /// </summary>
        /// <returns></returns>
        public bool ValidateDataContent(ICoordinateSystem coordinateSystem, out List<UserControlValidateData> userControlValidateDataInstances)
        {
            // The reader opens the data file itself, so the checksum stream is closed first. The
            // integrity check must therefore run before this method.
            m_excelFile?.Close(); // Close reader in case it is still open.

            // Flag used to control returned value
            var hasError = true;

            // Generate message
            var messageValidation = Resources.msgValidationReadingEDDData;
            var messageValidationLog = "";
            var dataIsEmpty = true;

            // Created before any early return so the out parameter is always assigned, possibly
            // empty.
            userControlValidateDataInstances = new List<UserControlValidateData>();

            // Read file and try to import each table
            DataSet ds = null;
            try
            {
                ds = m_fileFormat.ReadData();
                // A null result and a read exception are reported the same way. Only the exception
                // adds its message after a blank line.
                if (ds == null)
                {
                    messageValidationLog = Resources.msgErrReadingData;
                    FireValidatedEvent(messageValidation, messageValidationLog, false);
                    return false;
                }
            }
            catch (Exception e)
            {
                messageValidationLog = Resources.msgErrReadingData + BlankLine + e.Message;
                FireValidatedEvent(messageValidation, messageValidationLog, false);
                return false;
            }

            if (ds.Tables.Count == 0)
            {
                messageValidationLog = Resources.msgErrNoTables;
                FireValidatedEvent(messageValidation, messageValidationLog, false);
                return false;
            }


            //Open transaction
            CoreServices.Data.General.BeginTransaction();

            //Import Station table
            DataTable stationTable = ds.Tables[StationTableName];
            if (stationTable != null)
            {
                if (IsProjectionConversionNeeded(coordinateSystem, stationTable))
                {
                    // Converts the Station X and Y columns in place before the import, using the
                    // coordinate system passed in.
                    CoreServices.Projection.ConvertToLatLongForTable(coordinateSystem, stationTable, StationXField, StationYField, -1);
                }

                hasError = ImportTable(stationTable, userControlValidateDataInstances);
                if (stationTable.Rows.Count > 0)
                    dataIsEmpty = false;
            }

            // Import tables without any parent, different than station
            var workingTables = new List<DataTable>();
            // Tables with no rows, the Station table already handled and the helper sheets named
            // here are all skipped. The names are matched ignoring case using the current culture.
            foreach (DataTable table in ds.Tables)
            {
                if (table.Rows.Count <= 0)
                { continue; }

                if (table.TableName.Equals(StationTableName, StringComparison.CurrentCultureIgnoreCase) ||
                    table.TableName.Equals("MetaData", StringComparison.CurrentCultureIgnoreCase) ||
                    table.TableName.Equals("ListData", StringComparison.CurrentCultureIgnoreCase) ||
                    table.TableName.StartsWith("ValueList_Helper", StringComparison.CurrentCultureIgnoreCase) ||
                    table.TableName.StartsWith("ListData$", StringComparison.CurrentCultureIgnoreCase))
                { continue; }

                // Every other sheet must match a table in the application's template. An unknown
                // sheet name throws, naming the table and the open project.
                var tempTable = BaseServices.TemplateService.Template.GetTableByName(table.TableName);
                if (tempTable is null)
                {
                    var projectName = CoreServices.Project.GetProjectNameFromConnectionString(ProjectConnectionString);
                    throw new ArgumentException(string.Format(Resources.InvalidTableName, table.TableName, projectName));
                }

                // set aside tables that depend on sub tables until sub tables are imported
                if (tempTable.TableHasNoOtherParentThanStation())
                {
                    if (!ImportTable(table, userControlValidateDataInstances))
                    {
                        // The first failing table stops the whole run. Tables not yet reached are
                        // never staged.
                        return false;
                    }
                }
                else
                {
                    workingTables.Add(table);
                }

                if (table.Rows.Count > 0)
                    dataIsEmpty = false;
            }

            // Import tables that depend on intermediate tables
            foreach (var table in workingTables)
            {
                if (!ImportTable(table, userControlValidateDataInstances))
                { return false; }

                if (table.Rows.Count > 0)
                { dataIsEmpty = false; }
            }

            // Check if data exists to be imported
            if (dataIsEmpty)
            {
                messageValidation = Resources.msgValidationReadingEDDData;
                messageValidationLog = Resources.msgErrNoDataToBeImported;
                FireValidatedEvent(messageValidation, messageValidationLog, false);
                return false;
            }

            return hasError;
        }

        /// <summary>
        /// Use to import a DataTable from a EDD file
        /// </summary>
        /// <param name="table"></param>
        /// <param name="userControlValidateDataInstances"></param>
        /// <returns></returns>
        private bool ImportTable(DataTable table, List<UserControlValidateData> userControlValidateDataInstances)
        {
            bool hasError = true;

            // Generate message
            var messageValidation = string.Format(Resources.msgValidationTableN, table.TableName);
            var messageValidationLog = "";

            // Generate UserControlDataMapping to fill it with required data, in order to perform
            // import operations
            var userControlDataMapping = InitializeUserControlMapping();
            // Fails when the table name cannot be matched to a template table. This is reported as
            // an Error and nothing is staged.
            var tableTargetSet = userControlDataMapping.SetTargetTable(table);
            if (!tableTargetSet)
            {
                messageValidationLog = string.Format(Resources.msgErrInvalidZALNEVEXTableName, table.TableName);
                FireValidatedEvent(messageValidation, messageValidationLog, false);
                return false;
            }

            //Expose user resolutions from layer 3 for validation with auto resolve
            foreach (ValidationLogActionRequiredType key in this.AutoResolutions.Keys)
            {
                userControlDataMapping.AutoResolutions.Add(key, this.AutoResolutions[key]);
            }

            // Perform validation of the imported file, before importing it
            if (!userControlDataMapping.PerformValidation())
            {
                // A skipped file is not reported as an Error. Its detailed logs are replayed and
                // then a "File skipped" Warning is sent, but the method still returns false.
                if (userControlDataMapping.FileSkipped)
                {
                    foreach (var log in userControlDataMapping.ValidationLogs)
                    {
                        FireValidatedEvent(log);
                    }
                    FireValidatedEvent(new ValidationLog(ValidationResultType.Warning, "File skipped", string.Empty));
                }
                else
                {
                    messageValidationLog = string.Format(Resources.msgErrPerformValidationFailed, table.TableName);
                    FireValidatedEvent(messageValidation, messageValidationLog, false);
                }

                return false;
            }

            //THIS IS A FLAG FOR THE VALIDATED TABLE TO TAKE A DIFFERENT ACTION IN THE UserControlValidateData expression to replace the Key instead of GenerateNewKey
            userControlDataMapping.DataMappingFormat.ReplaceDuplicatedPKsOnSelectedTable = true;

            //NOW ACTUALLY TRY TO IMPORT INTO THE DB
            hasError = CreateUserControlValidateDataInstance(userControlDataMapping, userControlValidateDataInstances).SemiImport(out var addedRecord, out var totalRecords);

            // Generate message
            messageValidationLog = string.Format(Resources.msgRecordsToBeImported, addedRecord, totalRecords);
            FireValidatedEvent(messageValidation, messageValidationLog, hasError);
            return hasError;
        }

        /// <summary>
        /// Use to perform a database commit (or a manual commmit)
        /// </summary>
        /// <returns></returns>
        public void Commit()
        {
            // Commits the transaction opened by ValidateDataContent.
            CoreServices.Data.General.CommitTransaction();
        }

        /// <summary>
        /// Use to perform a database rollback action
        /// </summary>
        /// <returns></returns>
        public void Rollback()
        {
            // Any exception from the rollback is swallowed, so calling this with no open
            // transaction has no visible effect.
            try
            {
                CoreServices.Data.General.RollbackTransaction();
            }
            catch
            {
                // ignored
            }
        }

        #region Read EDD Pack

        /// <summary>
        /// Read EDD Package (file containing the data to be imported)
        /// The pack contains:
        /// 1) An excel file with the data
        /// 2) A text file containing the hash code protection and, optionally, the region
        /// 3) The EDD template file
        /// </summary>
        private void ReadEDDPack()
        {

            using (ZipArchive archive = ZipFile.OpenRead(m_selectedFile))
            {
                // A new Guid folder under the shared EDD extract folder is created on each call.
                // HasXYFields also calls this, so one instance can extract more than once, and
                // m_extractionFolder keeps only the latest path.
                m_extractionFolder = Path.Combine(FilesAndFolders.TemporaryFolderPath, TEMP_FOLDER, Guid.NewGuid().ToString()); // Create a unique directory for each EDD
                archive.ExtractTo(m_extractionFolder);

                DirectoryInfo dir = new DirectoryInfo(m_extractionFolder);
                var files = dir.GetFiles();
                foreach (FileInfo entry in files)
                {
                    if (entry.Extension.Equals(".xlsx", StringComparison.CurrentCultureIgnoreCase))
                    {
                        m_fileFormat.FileName = entry.FullName;
                        m_fileFormat.UseFirstRowAsHeader = true;
                        // Kept open for the checksum check and later closed by
                        // ValidateDataContent, HasXYFields or Dispose.
                        m_excelFile = new FileStream(entry.FullName, FileMode.Open);
                    }
                    else if (entry.Extension.Equals(".txt", StringComparison.CurrentCultureIgnoreCase))
                    {
                        string[] lines = File.ReadAllLines(entry.FullName);
                        // A blank first line leaves the checksum empty, which fails the
                        // pack-content check. A blank second line leaves the reader's culture
                        // unchanged.
                        if (lines.Length > 0 && !String.IsNullOrWhiteSpace(lines[0]))
                        {
                            m_hashCodeFromPack = lines[0];
                        }
                        if (lines.Length > 1 && !String.IsNullOrWhiteSpace(lines[1]))
                        {
                            m_regionString = lines[1];
                            // An unknown culture name throws here, and ValidateEDDPackContent
                            // reports it as an unreadable pack.
                            m_fileFormat.SourceCulture = System.Globalization.CultureInfo.GetCultureInfo(m_regionString);
                        }
                    }
                    else if (entry.Extension.Equals(".tmpl", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Stays open until ValidateEDDTemplate loads it or Dispose closes it.
                        m_EDDtemplateStream = new FileStream(entry.FullName, FileMode.Open);
                    }
                    else if (!entry.Extension.Equals(".xml", StringComparison.CurrentCultureIgnoreCase))
                    {
                        throw new Exception("'" + entry.Extension + "' is not an expected type ...");
                    }
                }
            }
        }
        #endregion Read EDD Pack

        #region Import Station Table

        /// <summary>
        /// Check if export convertion is required 
        /// </summary>
        /// <param name="dataTable"></param>
        private bool IsProjectionConversionNeeded(ICoordinateSystem coordinateSystem, DataTable dataTable)
        {
            if (!dataTable.TableName.Equals(StationTableName, StringComparison.OrdinalIgnoreCase)) { return false; }

            // Either column alone is enough. A table with only station#y still counts as having
            // coordinates.
            var dataTableHasCoordinates = dataTable.Columns.Contains(StationXField) || dataTable.Columns.Contains(StationYField);

            if (this.ProjectCoordinateType == default(CoordinateType) || this.ProjectCoordinateSystemId == -1)
            { return false; }

            if (coordinateSystem.Id == 4326) { return false; } 

            if (dataTableHasCoordinates)
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Reads the data, extracting the pack first unless the input is JSON, and reports whether
        /// the Station table has either coordinate column. isMobile is true only for the JSON
        /// reader. Any read failure, null data, no tables or a missing Station table all return
        /// false.
        /// </summary>
        public bool HasXYFields(out bool isMobile)
        {
            //Read EDD
            if (!(m_fileFormat is JsonFileFormat))
                this.ReadEDDPack();
            // The data reader opens the file itself, so the stream opened by ReadEDDPack is closed
            // first.
            m_excelFile?.Close(); // Close reader in case it is still open.
 
            // Read file
            DataSet ds = null;
            isMobile = false;

            try
            {
                ds = m_fileFormat.ReadData();
                // Set only after a read that does not throw, so a failed read always leaves
                // isMobile false.
                isMobile = m_fileFormat is JsonFileFormat;
                if (ds == null)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }

            if (ds.Tables.Count == 0)
            {
                return false;
            }

            // Import Station table
            DataTable stationTable = ds.Tables[StationTableName];
            if (stationTable != null)
            {
                return stationTable.Columns.Contains(StationXField) || stationTable.Columns.Contains(StationYField);
            }
            return false;
        }
        #endregion Import Station Table

        #region Utility

        /// <summary>
        /// Create instance of 
        /// <param name="userControlValidateDataInstances"></param>
        /// </summary>
        /// <returns></returns>
        private UserControlValidateData CreateUserControlValidateDataInstance(UserControlDataMapping userControlDataMapping, List<UserControlValidateData> userControlValidateDataInstances)
        {
            //Create instance and configure it
            var userControlValidateData = new UserControlValidateData();
            userControlValidateData.UnitItems = m_EDDTemplate.UnitList;
            userControlValidateData.ParameterItems = m_EDDTemplate.ParameterItems;
            userControlValidateData.HideHeader = true; // By hiding header we dismiss white space on screen view.
            userControlValidateData.ProjectID = ProjectID;

            userControlValidateData.FileData = userControlDataMapping.FileData;
            userControlValidateData.DataMappingFormat = userControlDataMapping.DataMappingFormat;

            //Add errors to user control
            List<string> userControlLogErrors = new List<string>();
            // Copies the errors through an array into a new list. The control therefore holds a
            // snapshot that later changes to the mapping's collection will not affect.
            string[] userControlLogErrorsAux = new string[userControlDataMapping.LogErrors.Count];
            userControlDataMapping.LogErrors.CopyTo(userControlLogErrorsAux);
            userControlLogErrors = (from error in userControlLogErrorsAux
                                    select error).ToList<string>();
            userControlValidateData.LogErrors = userControlLogErrors;

            //Initialize variables
            userControlValidateData.InitializeVariables();

            // Dock Control.
            userControlValidateData.Dock = DockStyle.Fill;

            userControlValidateDataInstances.Add(userControlValidateData);

            return userControlValidateData;
        }
        #endregion Utility

        #region Events
        /// <summary>
        /// Raised once for each check, with a ValidationLog giving the result type, header message
        /// and detail text.
        /// </summary>
        public event ValidatationEventHandler Validated;
        #endregion Events
        /// <summary>
        /// Subfolder of the application temporary folder that holds the per-pack Guid folders
        /// created by ReadEDDPack.
        /// </summary>
        public static string TEMP_FOLDER = "EDDImportZipExtract";

        /// <summary>
        /// Release resources 
        /// </summary>
        public void Dispose()
        {
            //Release template
            if (m_EDDTemplate != null)
                m_EDDTemplate = null;

            //Release file format
            if (m_fileFormat != null)
            {
                if (m_fileFormat.SelectedDataTable != null)
                {
                    m_fileFormat.SelectedDataTable.Clear();
                    m_fileFormat.SelectedDataTable.Dispose();
                }
                m_fileFormat = null;
            }

            if (m_EDDtemplateStream != null)
            {
                m_EDDtemplateStream.Close();
                m_EDDtemplateStream.Dispose();
            }

            if (m_excelFile != null)
            {
                m_excelFile.Close();
                m_excelFile.Dispose();
            }

            try
            {
                // m_extractionFolder stays null when no pack was extracted. In that case the
                // existence check returns false and nothing is deleted.
                if (Directory.Exists(m_extractionFolder))
                {
                    Directory.Delete(m_extractionFolder, true);
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception, "Unable to delete temp files from " + m_extractionFolder);
            }
        }


        /// <summary>
        /// Allows host application to pre-Resolve validation log condition and provide a user input option(s)
        /// </summary>
        public Dictionary<GALMETRA.DataManagement.ImportChemicalData.ValidationLogActionRequiredType, ValidationUserSelection> AutoResolutions { get; private set; }=new Dictionary<ValidationLogActionRequiredType,ValidationUserSelection>();
    }
}

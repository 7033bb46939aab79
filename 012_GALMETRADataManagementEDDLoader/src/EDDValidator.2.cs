/*
 * Validates a selected data file and stages its import into the project database. The file is
 * either a zip package holding an .xlsx data file, a .txt checksum/region file, a .tmpl template
 * and an optional .xml, or a .json file with a .tmpl beside it. Callers run the public Validate
 * methods in sequence, and each reports one outcome through the validated event and returns a
 * bool. ReadEDDPack fills the excel stream, template stream and hash fields; ValidateEDDTemplate
 * loads the template that ValidateProjectInformation and the import rely on. ValidateDataContent
 * opens a transaction that the caller ends with Commit or Rollback, and Dispose closes the streams
 * and deletes the extraction folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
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
using GALMETRA.DataManagement.EDDLoader.Properties;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.ImportChemicalData;

namespace GALMETRA.DataManagement.EDDLoader
{
    public class EDDValidator : IDisposable
    {
        #region Attributes
        /// <summary>
        /// Subfolder under the temporary folder path that ReadEDDPack extracts into and Dispose
        /// deletes recursively. It is static, so every instance shares the same folder.
        /// </summary>
        public static string TEMP_FOLDER = "EDDImportZipExtract";
        #endregion

        #region Private Attributes
        private const string StationTableName = "Station";
        /// <summary>
        /// Station coordinate column names. IsProjectionConversionNeeded and HasXYFields accept
        /// either column alone, and the conversion call receives both.
        /// </summary>
        private const string StationXField = "station#x";
        private const string StationYField = "station#y";
        /// <summary>
        /// Separator placed between the parts of a validation description, so descriptions carry
        /// HTML line breaks.
        /// </summary>
        private const string BlankLine = "<BR/><BR/>";

        /// <summary>
        /// Created and loaded by ValidateEDDTemplate. It later supplies the file's connection
        /// string and project ID, plus the unit and parameter lists given to each validate-data
        /// control.
        /// </summary>
        private DataTemplate m_EDDTemplate;
        /// <summary>
        /// Chosen in the constructor from the file extension and read by ReadData during import and
        /// by HasXYFields.
        /// </summary>
        private FileFormat m_fileFormat;
        private readonly string m_selectedFile;
        /// <summary>
        /// Either a file stream from the extracted pack or a memory stream from
        /// ValidateJsonAndTmplFiles. ValidateEDDTemplate throws if it is still null.
        /// </summary>
        private Stream m_EDDtemplateStream;
        /// <summary>
        /// Stream over the extracted .xlsx, used only for the checksum. ValidateExcelFileIntegrity
        /// must run before ValidateDataContent or HasXYFields, because both close this stream
        /// before reading the same file.
        /// </summary>
        private Stream m_excelFile;
        /// <summary>
        /// Set only by ValidateProjectInformation when the user accepts a project mismatch. It
        /// switches ConnectionString and ProjectID to the open project's values.
        /// </summary>
        private bool m_useOpenProjectInfo = false;
        private string m_fileConnectionString;
        private string m_fileProjectID;
        /// <summary>
        /// First non-blank line of the pack's .txt file. While it is empty, ValidateEDDPackContent
        /// reports the checksum file as missing.
        /// </summary>
        private string m_hashCodeFromPack = "";
        /// <summary>
        /// Second line of the .txt file, a culture name applied to the file format's SourceCulture.
        /// </summary>
        private string m_regionString = "";


        /// <summary>
        /// Resolves to the open project's connection string after the user accepts a mismatch, and
        /// to the template's value otherwise. That template value stays null until
        /// ValidateProjectInformation copies it.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                if (m_useOpenProjectInfo)
                {
                    return ProjectConnectionString;
                }
                else
                {
                    return m_fileConnectionString;
                }
            }
        }

        /// <summary>
        /// Same switch as ConnectionString, for the project ID passed to the mapping and
        /// validate-data controls.
        /// </summary>
        private string ProjectID
        {
            get
            {
                if (m_useOpenProjectInfo)
                {
                    return OpenProjectID;
                }
                else
                {
                    return m_fileProjectID;
                }
            }
        }

        #endregion

        #region Public Attributes

        /// <summary>
        /// Must be non-empty by the time ValidateProjectInformation runs, which throws on an empty
        /// string. It is also used to name the project when an unknown table is found.
        /// </summary>
        public string ProjectConnectionString { get; set; }
        public string OpenProjectID { get; set; }
        public bool ImportProjectIntoCurrentProject { get; set; }
        /// <summary>
        /// Get the type of the fileformat -> 
        /// ExcelFileFormat -> Excel and CSV
        /// JsonFileFormat  -> Mobile App
        /// </summary>
        public Type DataFileType
        {
            get { return m_fileFormat.GetType(); }
        }

        /// <summary>
        /// These two defaults, Unknown and -1, make IsProjectionConversionNeeded return false, so
        /// the caller must set both before any station coordinates are converted.
        /// </summary>
        public CoordinateType ProjectCoordinateType { get; set; } = CoordinateType.Unknown;

        public int ProjectCoordinateSystemId { get; set; } = -1;
        #endregion

        #region Events
        /// <summary>
        /// Defines a new Event Handler for a Validation Change of the EDD.
        /// </summary>
        /// <param name="messageValidation"></param>
        /// <param name="messageValidationLog"></param>
        /// <param name="icon"></param>
        public event ValidatationEventHandler validated;
        #endregion

        #region Constructor

        /// <summary>
        /// Creates a validator for the selected data file.
        /// </summary>
        /// <param name="file"></param>
        public EDDValidator(string file)
        {
            m_selectedFile = file;

            if (file == null || file.Trim().Equals(string.Empty))
            {
                throw new ArgumentNullException(Resources.msgErrInvalidFileName);
            }

            if (!File.Exists(file))
            {
                throw new FileNotFoundException(Resources.msgErrInvalidFile, file);
            }

            // The extension match is exact and case-sensitive, so "data.JSON" takes the Excel
            // branch. The JSON format gets its file name here; the Excel format gets it later from
            // ReadEDDPack, which points it at the extracted .xlsx rather than at the zip.
            if (Path.GetExtension(file) == ".json")
            {
                m_fileFormat = new JsonFileFormat();
                m_fileFormat.FileName = file;
            }
            else
            {
                m_fileFormat = new ExcelFileFormat();
                m_fileFormat.UseFirstRowAsHeader = true;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initializes the UserControlMapping instance with existing validation components.
        /// </summary>
        private UserControlDataMapping InitializeUserControlMapping()
        {
            // A new mapping is built for each imported table. It binds to the global template
            // service's template, not to m_EDDTemplate. ProjectID is set before InitializeView.
            UserControlDataMapping userControlMapping = new UserControlDataMapping()
            {
                Template = BaseServices.TemplateService.Template,
                FileData = m_fileFormat
            };

            userControlMapping.ProjectID = ProjectID;
            userControlMapping.InitializeView();
            userControlMapping.IsEDDInstance = true;

            return userControlMapping;
        }

        /// <summary>
        /// Fires the validated event defined in THIS class.
        /// </summary>
        /// <param name="messageValidation"></param>
        /// <param name="messageValidationLog"></param>
        /// <param name="icon"></param>
        private void FireValidatedEvent(string messageValidation, string messageValidationLog, Image icon)
        {
            // Does nothing when there are no subscribers, so each validation step still returns
            // its result without a listener.
            validated?.Invoke(messageValidation, messageValidationLog, icon);
        }

        /// <summary>
        /// Checks that the file exists when called, not only at construction. The event always
        /// carries the same heading; only the log text and icon change on failure.
        /// </summary>
        public bool ValidateSelectedFile()
        {
            var msgValidation = Resources.msgValidationValidSelectedFile;
            var messageLog = "";
            var icon = Resources.check;
            var returnResult = true;

            if (!File.Exists(m_selectedFile))
            {
                messageLog = Resources.msgErrInvalidFile;
                icon = Resources.sign_stop;
                returnResult = false;
            }

            FireValidatedEvent(msgValidation, messageLog, icon);

            return returnResult;
        }

        /// <summary>
        /// validate pack content
        /// </summary>
        /// <returns></returns>
        ///
        public bool ValidateEDDPackContent()
        {
            // Success requires that extraction threw nothing and that the data, template and
            // checksum parts were all found. Presence is the only check here; the hash itself is
            // compared in ValidateExcelFileIntegrity.
            string validationMessage = Resources.msgValidationEDDContent;
            Image validationIcon = Resources.check;

            string validatonDescription = "";
            bool checksumPassed = true;
            try 
            {
                ReadEDDPack();
            }
            catch (Exception ex)
            {
                validationIcon = Resources.sign_stop;
                // Extraction errors, an unexpected file extension and an unknown culture name in
                // the .txt file all end up here, with the inner exception's message appended when
                // there is one.
                validatonDescription = Resources.msgErrUnableToReadEDDPack + BlankLine + ex.Message;
                
                if (ex.InnerException != null) {
                    validatonDescription += BlankLine + ex.InnerException.Message;
                }
                
                FireValidatedEvent(validationMessage, validatonDescription, validationIcon);
                

                return false;
            }

            // Each missing part adds its own line. For example, a zip holding only .xlsx and .tmpl
            // yields the invalid-file message plus the missing-checksum line, and the method
            // returns false.
            if (m_excelFile == null || m_EDDtemplateStream == null || string.IsNullOrEmpty(m_hashCodeFromPack))
            {
                validatonDescription = Resources.msgErrInvalidSelectedFile;
                validationIcon = Resources.sign_stop;
                checksumPassed = false;

                if (m_excelFile == null)
                {
                    validatonDescription += BlankLine + Resources.msgErrMissingExcelFileWithData;
                }

                if (m_EDDtemplateStream == null)
                {
                    validatonDescription += BlankLine + Resources.msgErrMissingEDDTemplateFile;
                }

                if (string.IsNullOrEmpty(m_hashCodeFromPack))
                {
                    validatonDescription += BlankLine + Resources.msgErrMissingExcelCheckSumFile;
                }
            }


            // call event

            FireValidatedEvent(validationMessage, validatonDescription, validationIcon);
            return checksumPassed;
        }

        /// <summary>
        /// validate loader file and template file
        /// </summary>
        /// <returns></returns>
        ///
        public bool ValidateJsonAndTmplFiles()
        {
            // Relies on m_fileFormat being a JsonFileFormat with FileName set, as the constructor
            // does for .json files. The cast runs only once a .tmpl file is found.
            string validationMessage = Resources.msgValidationEDDContent;
            string validatonDescription = "";
            Image validationIcon = Resources.check;

            bool validate = true;
            // Reset so the result reflects only this folder scan.
            m_EDDtemplateStream = null;

            // get template file
            foreach (string file in System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(m_fileFormat.FileName)))
            {
                // Every .tmpl file in the JSON file's folder is read. If there are several, the
                // last one enumerated becomes both the stream and the format's template file. The
                // match is case-sensitive.
                if (System.IO.Path.GetExtension(file) == ".tmpl")
                {
                    ((JsonFileFormat)m_fileFormat).EDDTemplateFile = file;

                    // The whole file is copied into memory, so no handle on the .tmpl file stays
                    // open.
                    byte[] binary = System.IO.File.ReadAllBytes(file);
                    m_EDDtemplateStream = new System.IO.MemoryStream(binary);
                }
            }

            if (m_EDDtemplateStream == null)
            {
                validatonDescription = Resources.msgErrMissingAssociatedEDDTemplate;
                validationIcon = Resources.sign_stop;
                validate = false;
            }


            // call event
            FireValidatedEvent(validationMessage, validatonDescription, validationIcon);
            return validate;
        }

        /// <summary>
        /// Reports the template version check; always succeeds.
        /// </summary>
        /// <returns></returns>
        public bool ValidateTemplateVersion()
        {
            var msgValidation = Resources.msgValidationLatestEDDTemplateVersion;
            var messageLog = "";
            var icon = Resources.unknown;

            FireValidatedEvent(msgValidation, messageLog, icon);

            return true;
        }

        /// <summary>
        /// This Procedure will validate the integrity of the EDD file content
        /// </summary>
        public bool ValidateExcelFileIntegrity()
        {
            // Needs ReadEDDPack to have set m_excelFile and the pack hash. The hash is computed
            // from the stream's current position to its end, which is position 0 on a fresh
            // stream, so the step is meant to run once per read.
            var msgValidation = Resources.msgValidationCheckSum;
            var messageLog = "";
            var icon = Resources.check;
            var returnResult = true;

            var calculatedHash = CalculateCheckSum(m_excelFile);

            // Ordinal, case-sensitive comparison, so the pack's first line must match the
            // BitConverter form exactly: uppercase hex pairs joined by hyphens.
            if (calculatedHash != m_hashCodeFromPack)
            {
                messageLog = Resources.msgErrInvalidCheckSum;
                icon = Resources.sign_stop;
                returnResult = false;
            }

            FireValidatedEvent(msgValidation, messageLog, icon);

            return returnResult;
        }


        /// <summary>
        /// This procedure will return the hashcode that will be used to validate if excel file has been modified
        /// </summary>
        /// <returns>Hashcode as string</returns>
        public string CalculateCheckSum(Stream stream)
        {
            string validationKeyString = "<VERIFICATION_KEY_PLACEHOLDER>";
            // HMAC-MD5 keyed with the UTF-8 bytes of the constant string, so the same key has to
            // produce the value stored in the pack.
            var hmacMD5 = new HMACMD5(UTF8Encoding.UTF8.GetBytes(validationKeyString));
            // Reads the stream to its end. BitConverter.ToString turns the 16-byte digest into 47
            // characters, 16 uppercase hex pairs with 15 hyphens between them.
            return BitConverter.ToString(hmacMD5.ComputeHash(stream));
        }

        /// <summary>
        /// load data template file
        /// </summary>
        /// <returns></returns>
        public bool ValidateEDDTemplate()
        {
            // A fresh template object replaces the previous one on every call, before the stream
            // check. A missing stream raises an exception and fires no event.
            m_EDDTemplate = new DataTemplate();
            var msgValidation = Resources.msgValidationEDDTemplate;
            var messageLog = "";
            var icon = Resources.check;
            var returnResult = true;

            if (m_EDDtemplateStream == null)
            {
                throw new InvalidOperationException(Resources.msgErrorTemplateMustExist);
            }

            try
            {
                // Load failures are logged and reported instead of thrown, and the method returns
                // false.
                m_EDDTemplate.LoadTemplate(m_EDDtemplateStream);
            }
            catch (Exception ex)
            {
                messageLog = Resources.msgErrTemplateFileCouldNotBeOpen + BlankLine + ex.Message;
                icon = Resources.sign_stop;
                Logger.LogException(ex, "EDDLoader.ValidateProjectInformation.LoadTemplate");
                returnResult = false;
            }

            FireValidatedEvent(msgValidation, messageLog, icon);

            return returnResult;
        }

        /// <summary>
        /// Validate currently open project name with selected file project name.
        /// </summary>
        public bool ValidateProjectInformation()
        {
            // Requires m_EDDTemplate to be loaded by ValidateEDDTemplate first, because its
            // connection string and project ID are copied below.
            var msgValidation = Resources.msgValidationProjectInformation;
            var messageLog = "";
            var icon = Resources.unknown;
            var returnResult = true;

            m_fileConnectionString = m_EDDTemplate.ConnectionString;
            m_fileProjectID = m_EDDTemplate.ProjectID.ToString();

            if (!ProjectConnectionString.Equals(string.Empty))
            {
                var fileProjectName = CoreServices.Project.GetProjectNameFromConnectionString(m_fileConnectionString);
                var openProjectName = CoreServices.Project.GetProjectNameFromConnectionString(ProjectConnectionString);

                // Project names taken from both connection strings are compared
                // case-insensitively, and the IDs as strings. Names "Site A" and "site a" with IDs
                // 12 and 12 match, while IDs "12" and "012" do not.
                if (!fileProjectName.Equals(openProjectName, StringComparison.CurrentCultureIgnoreCase) || !m_fileProjectID.Equals(OpenProjectID, StringComparison.CurrentCultureIgnoreCase))
                {
                    messageLog = string.Format(Resources.msgWrnTemplateProjectInfoDoesNotMatchOpenProjectInfo, fileProjectName, openProjectName);
                    icon = Resources.sign_warning;
                    
                    // A modal yes/no prompt. Yes keeps the warning icon and returns true with the
                    // open project's info in use; No reports that the file does not belong to the
                    // project and returns false.
                    if (Messaging.ShowYesNoMessage(messageLog, false) == DialogResult.Yes)
                    {
                        m_useOpenProjectInfo = true;
                    }
                    else
                    {
                        m_useOpenProjectInfo = false;
                        messageLog = string.Format(Resources.msgErrFileNotBelongToCurrentProject, fileProjectName);

                        FireValidatedEvent(msgValidation, messageLog, icon);

                        return false;
                    }
                }
                else
                {
                    icon = Resources.check;
                }
            }
            else
            {
                throw new ArgumentNullException("project connection string should never be null!");
            }

            FireValidatedEvent(msgValidation, messageLog, icon);

            return returnResult;
        }


        /// <summary>
        /// copy the data to chemical data tables
        /// </summary>
        /// <param name="coordinateSystem"></param>
        /// <returns></returns>
        ///
        public bool ValidateDataContent(ICoordinateSystem coordinateSystem, out List<UserControlValidateData> userControlValidateDataInstances)
        {
            // close excel file stream, not needed anymore
            if (m_excelFile != null)
            {
                // Closing here is why the checksum step has to come first. After this point the
                // stream can no longer be hashed.
                m_excelFile.Close();
            }

            var returnResult = true;

            var validationMessage = Resources.msgValidationReadingEDDData;
            var validatonDescription = "";
            Image validationIcon = Resources.unknown;
            // Stays true unless the station table or a later imported table has rows. If no data
            // is found at all, the method fails after the transaction is already open.
            var dataCountWasZero = true;

            userControlValidateDataInstances = new List<UserControlValidateData>();

            // Read the data
            DataSet chemicalDataSet = null;
            try
            {
                // Read failures return false before any transaction begins, so nothing needs
                // rolling back on these paths.
                chemicalDataSet = m_fileFormat.ReadData();
                if (chemicalDataSet == null)
                {
                    validatonDescription = Resources.msgErrReadingData;
                    validationIcon = Resources.sign_stop;
                    FireValidatedEvent(validationMessage, validatonDescription, validationIcon);
                    return false;
                }
            }
            catch (Exception ex)
            {
                validatonDescription = Resources.msgErrReadingData + BlankLine + ex.Message;
                validationIcon = Resources.sign_stop;
                FireValidatedEvent(validationMessage, validatonDescription, validationIcon);
                return false;
            }
            if (chemicalDataSet.Tables.Count == 0)
            {
                validatonDescription = Resources.msgErrNoTables;
                validationIcon = Resources.sign_stop;
                FireValidatedEvent(validationMessage, validatonDescription, validationIcon);
                return false;
            }

            // Start a DB transaction
            CoreServices.Data.General.BeginTransaction();

            // import station table first
            var tableStation = chemicalDataSet.Tables[StationTableName];
            // Station is imported before every other table. A failed station import is stored in
            // returnResult but does not stop the remaining tables.
            if (tableStation != null)
            {
                //check if there are XY fields and if there any projection provided then do the conversion
                if (IsProjectionConversionNeeded(coordinateSystem, tableStation))
                {
                    //projection conversion only on projects with XY and projections
                    CoreServices.Projection.ConvertToLatLongForTable(coordinateSystem, tableStation, StationXField, StationYField, -1);
                }

                returnResult = ImportTable(tableStation, userControlValidateDataInstances);

                if (tableStation.Rows.Count > 0)
                {
                    dataCountWasZero = false;
                }
            }

            // Tables whose template table has a parent other than Station go into a second pass,
            // so tables that hang only off Station are imported first.
            var tablesWithChildStationsNotImported = new List<DataTable>();

            foreach (DataTable table in chemicalDataSet.Tables)
            {
                // skip empty tables, MetaData table, ListData tables and ValueList tables
                if (table.Rows.Count > 0 &&
                    (!table.TableName.Equals(StationTableName, StringComparison.CurrentCultureIgnoreCase)) &&
                    (!table.TableName.Equals("MetaData", StringComparison.CurrentCultureIgnoreCase)) &&
                    (!table.TableName.Equals("ListData", StringComparison.CurrentCultureIgnoreCase)) &&
                    (!table.TableName.StartsWith("ValueList_Helper", StringComparison.CurrentCultureIgnoreCase)) &&
                    (!table.TableName.StartsWith("ListData$", StringComparison.CurrentCultureIgnoreCase)))
                {
                    // Table names are looked up in the global template. An unknown name throws
                    // ArgumentException after the transaction has begun, so the caller must call
                    // Rollback.
                    var currentTableObject = BaseServices.TemplateService.Template.GetTableByName(table.TableName);
                    if (currentTableObject == null)
                    {
                        var projectName = CoreServices.Project.GetProjectNameFromConnectionString(ProjectConnectionString);
                        throw new ArgumentException(string.Format(Resources.InvalidTableName, table.TableName, projectName));
                    }
                    if (currentTableObject.TableHasNoOtherParentThanStation())
                    {
                        if (!ImportTable(table, userControlValidateDataInstances))
                        {
                            // An early false return also leaves the transaction open for the
                            // caller to roll back.
                            return false;
                        }
                    }
                    else
                    {
                        tablesWithChildStationsNotImported.Add(table);
                    }

                    if (table.Rows.Count > 0)
                    {
                        dataCountWasZero = false;
                    }
                }
            }

            // Deferred tables are imported in the order they appeared in the data set.
            foreach (var table in tablesWithChildStationsNotImported)
            {
                if (!ImportTable(table, userControlValidateDataInstances))
                {
                    return false;
                }

                if (table.Rows.Count > 0)
                {
                    dataCountWasZero = false;
                }
            }


            if (dataCountWasZero)
            {
                validationMessage = Resources.msgValidationReadingEDDData;
                validatonDescription = Resources.msgErrNoDataToBeImported;
                validationIcon = Resources.sign_stop;

                FireValidatedEvent(validationMessage, validatonDescription, validationIcon);
                return false;
            }


            // At this point the result reflects only the station import, since any other table's
            // failure has already returned false.
            return returnResult;
        }

        /// <summary>
        /// Every exit path fires exactly one event. When SemiImport is reached, its control has
        /// already been added to the caller's list, even if validation then fails.
        /// </summary>
        private bool ImportTable(DataTable table, List<UserControlValidateData> userControlValidateDataInstances)
        {
            var validationMessage = string.Format(Resources.msgValidationTableN, table.TableName);
            var validatonDescription = "";
            Image validationIcon = Resources.unknown;

            // mapping
            UserControlDataMapping userControlDataMapping = InitializeUserControlMapping();

            // Fails when the mapping cannot bind to a target table for this data table's name.
            if (!userControlDataMapping.SetTargetTable(table))
            {
                validatonDescription = string.Format(Resources.msgErrInvalidZALNEVEXTableName, table.TableName);
                validationIcon = Resources.sign_stop;
                FireValidatedEvent(validationMessage, validatonDescription, validationIcon);
                return false;
            }

            if (!userControlDataMapping.PerformValidation())
            {
                validatonDescription = string.Format(Resources.msgErrPerformValidationFailed, table.TableName);
                validationIcon = Resources.sign_stop;
                FireValidatedEvent(validationMessage, validatonDescription, validationIcon);
                return false;
            }

            // this import method matches the data to the right columns, and imports the data directly as well
            userControlDataMapping.DataMappingFormat.ReplaceDuplicatedPKsOnSelectedTable = true;
            // The row count and mapping status returned by SemiImport both fill the per-table
            // message, whether the import passed or failed.
            bool isValid = CreateUserControlValidateDataInstance(userControlDataMapping, userControlValidateDataInstances).SemiImport(out int numberOfRows, out int mappingStatus);

            validatonDescription = string.Format(Resources.msgRecordsToBeImported, numberOfRows, mappingStatus);

            if (isValid)
            {
                validationIcon = Resources.check;
            }
            else
            {
                validationIcon = Resources.sign_stop;
            }

            // one message for each table
            FireValidatedEvent(validationMessage, validatonDescription, validationIcon);

            return isValid;
        }

        /// <summary>
        /// Commits transaction.
        /// </summary>
        public void Commit()
        {
            // Ends the transaction that ValidateDataContent began.
            CoreServices.Data.General.CommitTransaction();
        }

        /// <summary>
        /// Rollbacks transaction.
        /// </summary>
        public void Rollback()
        {
            try
            {
                // Any exception from the rollback is discarded, so calling this during cleanup
                // never raises an error.
                CoreServices.Data.General.RollbackTransaction();
            }
            catch { }
        }

        #endregion

        #region Private methods
        private void ReadEDDPack()
        {
            // The whole zip is extracted into the shared temp folder. Only files at the top level
            // of that folder are then classified, and any extension outside the four expected ones
            // throws, which skips the files not yet handled.
            using (ZipArchive eddPackage = System.IO.Compression.ZipFile.OpenRead(m_selectedFile))
            {
                var tempOutputFolder = Path.Combine(FilesAndFolders.TemporaryFolderPath, TEMP_FOLDER);
                eddPackage.ExtractTo(tempOutputFolder);

                var eddFolder = new DirectoryInfo(tempOutputFolder);
                foreach (FileInfo info in eddFolder.GetFiles())
                {
                    //if the file is data excel file
                    if (info.Extension.Equals(".xlsx", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // From here on, the format reads the extracted .xlsx, not the zip that was
                        // selected.
                        m_fileFormat.FileName = info.FullName;
                        m_fileFormat.UseFirstRowAsHeader = true;
                        m_excelFile = new FileStream(info.FullName, System.IO.FileMode.Open);
                    }
                    //if the file is hashcode
                    else if (info.Extension.Equals(".txt", StringComparison.CurrentCultureIgnoreCase))
                    {
                        var readText = System.IO.File.ReadAllLines(info.FullName);

                        // A blank or missing first line leaves the hash empty, which
                        // ValidateEDDPackContent reports as a missing checksum file.
                        if (readText.Length >= 1 && !string.IsNullOrWhiteSpace(readText[0]))
                        {
                            m_hashCodeFromPack = readText[0];
                        }

                        // second line holds the region of the data
                        if (readText.Length > 1 && !string.IsNullOrWhiteSpace(readText[1]))
                        {
                            m_regionString = readText[1];
                            // GetCultureInfo throws for an unknown name, which aborts the pack
                            // read. A name such as "de-DE" sets the culture the data is parsed
                            // with.
                            m_fileFormat.SourceCulture = CultureInfo.GetCultureInfo(m_regionString);
                        }
                    }
                    //if the file is template
                    else if (info.Extension.Equals(".tmpl", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // This stream stays open until Dispose or until ValidateJsonAndTmplFiles
                        // replaces it.
                        m_EDDtemplateStream = new FileStream(info.FullName, FileMode.Open);
                    }
                    //if the file is description
                    else if (info.Extension.Equals(".xml", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // the description file is extracted but not used
                    }
                    else
                    {
                        // Extension checks here ignore case, unlike the constructor's .json check.
                        throw new Exception("'" + info.Extension + "' is not an expected type ...");
                    }
                }
            }
        }


        /// <summary>
        /// Returns true only for the Station table, when the project's coordinate type and system
        /// id are both set, the given system is not 4326 and at least one XY column exists. For
        /// example, a Station table with only station#x, a set project, and any other system Id
        /// converts.
        /// </summary>
        private bool IsProjectionConversionNeeded(ICoordinateSystem coordinateSystem, DataTable dataTable)
        {
            if (!dataTable.TableName.Equals(StationTableName, StringComparison.OrdinalIgnoreCase)) return false;
            var xyFieldsExists = dataTable.Columns.Contains(StationXField) || dataTable.Columns.Contains(StationYField);

            if (ProjectCoordinateType == CoordinateType.Unknown || ProjectCoordinateSystemId == -1)
            {
                return false;
            }

            // WGS84 latitude/longitude needs no conversion
            if (coordinateSystem.Id == 4326)
            {
                return false;
            }

            if (xyFieldsExists) return true;

            return false;
        }

        /// <summary>
        /// Check if a excel and a json file has x and y field
        /// </summary>
        /// <param name="isMobile"></param>
        /// <returns></returns>
        public bool HasXYFields(out bool isMobile)
        {
            // For a zip this extracts the pack again and opens new streams. The whole data set is
            // then read only to inspect the Station table's columns.
            if (!(m_fileFormat is JsonFileFormat))
            {
                ReadEDDPack();
            }

            if (m_excelFile != null)
            {
                m_excelFile.Close();
            }

            DataSet chemicalDataSet = null;

            isMobile = false;
            try
            {
                chemicalDataSet = m_fileFormat.ReadData();
                // isMobile becomes true only for a JSON source whose read did not throw.
                if (m_fileFormat is JsonFileFormat) { isMobile = true; }

                if (chemicalDataSet == null)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Any read error is swallowed and treated as having no XY fields.
                return false;
            }
            if (chemicalDataSet.Tables.Count == 0)
            {
                return false;
            }

            // check station table
            var tableStation = chemicalDataSet.Tables[StationTableName];
            if (tableStation != null)
            {
                return (tableStation.Columns.Contains(StationXField) || tableStation.Columns.Contains(StationYField));
            }

            return false;
        }

        /// <summary>
        /// Return the User control instance, which was created based on the user control mapping instance
        /// </summary>
        /// <param name="userControlDataMapping"></param>
        /// <param name="userControlValidateDataInstances"></param>
        /// <returns></returns>
        private UserControlValidateData CreateUserControlValidateDataInstance(UserControlDataMapping userControlDataMapping, List<UserControlValidateData> userControlValidateDataInstances)
        {
            // Builds the control that performs the import. It needs m_EDDTemplate loaded, because
            // its unit and parameter lists come from there.
            var uc = new UserControlValidateData();
            uc.UnitItems = m_EDDTemplate.UnitList;
            uc.ParameterItems = m_EDDTemplate.ParameterItems;
            uc.HideHeader = true;
            uc.ProjectID = ProjectID;
            uc.FileData = userControlDataMapping.FileData;
            uc.DataMappingFormat = userControlDataMapping.DataMappingFormat;

            // Copies the mapping's errors into a separate list, so later changes to the mapping's
            // collection do not reach the control.
            var tempLogErrors = new string[userControlDataMapping.LogErrors.Count];
            userControlDataMapping.LogErrors.CopyTo(tempLogErrors);
            uc.LogErrors = tempLogErrors.Select(error => error).ToList();


            uc.InitializeVariables();
            uc.Dock = DockStyle.Fill;

            // Added before the caller runs SemiImport, so the caller's list holds every control
            // created, including those that fail.
            userControlValidateDataInstances.Add(uc);

            return uc;
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // After Dispose the template and file format are null, so the instance cannot be
            // validated or imported again.
            if (m_EDDTemplate != null)
            {
                m_EDDTemplate = null;
            }

            if (m_fileFormat != null)
            {
                // The format's selected table is cleared and disposed before the reference is
                // dropped.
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

            // This path is shared by every instance, so disposing any validator deletes the
            // extracted files of all of them.
            var tempOutputFolder = Path.Combine(FilesAndFolders.TemporaryFolderPath, TEMP_FOLDER);

            try
            {
                if (Directory.Exists(tempOutputFolder))
                {
                    Directory.Delete(tempOutputFolder, true);
                }
            }
            catch (Exception ex)
            {
                // A failed delete is logged rather than thrown, so Dispose finishes even if files
                // in the folder are still locked.
                Logger.LogException(ex, "Unable to delete temp files from " + tempOutputFolder);
            }
        }
        #endregion
    }
}

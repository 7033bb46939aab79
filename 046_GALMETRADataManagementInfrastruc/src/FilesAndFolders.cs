/*
 * Collects the application's file extensions, fixed file names and the folders where those files
 * live, on top of the core FilesAndFolders base class. Most folder properties build a path under
 * the per-user application data folder, the user's documents folder or the install folder. They
 * create the directory on every read if it is missing, so these getters touch the disk.
 * Per-project grid layout files are named by prefixing the project name, with spaces turned into
 * underscores, to a fixed file name inside the GridSettings folder.
 */
using System;
using System.IO;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.Infrastructure.Library
{
    public class FilesAndFolders : Core.IO.FilesAndFolders
	{
        #region Local Application File Constant

        public const string MapFileExtension = ".vmp";
        public const string _3DViewExtensionName = ".3xs";
        public const string _3DSceneExtensionName = ".3scene";
        public const string _dxfFileExtension = ".dxf";
        public const string ShapeFileExtension = ".shp";
        public const string ZALNEVEXTemplateExtension = ".hgat";
        public const string PowerPointExtension = ".pptx";
        public const string FileExtReportTemplate = ".wtp";
        public const string FileExtReport = ".wrp";
        public const string FileExtReportX = ".rpx";
        public const string OnlineSharingHtmlFile = "index.html";
        public const string OnlineSharingFolderName = "OnlineSharingSettings";
        public const string OnlineSharingSettingFileName = "OnlineSharingSettings.xml";

        public const string FileTempQReport = "temp_qreport.mdb";
        public const string FileTempSReport = "temp_sreport.mdb";
        public const string FileTempDReport = "temp_dreport.mdb";

        public const string InterpolatorsSettingsFile = "3Dint.vmf";

        public const string EventPlanReportTemplate = "Event Plan Report.docx";

        /// <summary>
        /// These are static fields rather than const, so they can be reassigned at run time.
        /// </summary>
        public static string ProjectExtension = ".zalnevex";
        public static string ProjectFilter = "*.zalnevex";
        public static string ProjectFileExtensionOld = ".vhb";

        public const string ZALNEVEXHistoryFile = "history.xml";
        /// <summary>
        /// Reading this also creates the application data folder if needed, through
        /// UserApplicationFolder.
        /// </summary>
        public static string HistoryFilePath
        {
            get
            {
                return Path.Combine(UserApplicationFolder, ZALNEVEXHistoryFile);
            }
        }

        public const string ZALNEVEXFile = "hgb.telnetia";
        /// <summary>
        /// Resolved next to the running executable, not in the user profile.
        /// </summary>
        public static string ZALNEVEXSystemFilePath
        {
            get
            {
                return Path.Combine(System.Windows.Forms.Application.StartupPath, ZALNEVEXFile);
            }
        }

        public const string TabLayoutFile = "ZALNEVEXTabLayout.xml";
        public static string TabLayoutFilePath
        {
            get
            {
                return Path.Combine(UserApplicationFolder, TabLayoutFile);
            }
        }

        public const string ZALNEVEXClassicSettingsFile = "SysSettings.xml";

        public const string GridStationListViewSettingsFile = "GridStationListViewSettingsFile.xml";
        public const string GridStationDataViewSettingsFile = "GridStationDataViewSettingsFile.xml";

        public const string GridSampleListViewSettingsFile = "GridSampleListViewSettingsFile.xml";
        public const string GridSampleResultsListViewSettingsFile = "GridSampleResultsListViewSettingsFile.xml";

        private const string ALTALIXFtpConnection = "ALTALIXFtpConnection.xml";

        public static string ALTALIXFtpConnectionFilePath 
        { 
            get 
            { 
                return Path.Combine(UserApplicationFolder, ALTALIXFtpConnection); 
            } 
        }

        public const string AquiferTestDefaultProjectFile = "ZALNEVEX_AT.hyt";


        /// <summary>
        /// Example: "My Project" gives GridSettings\My_Project_GridStationListViewSettingsFile.xml.
        /// A blank name returns the folder itself rather than a file path.
        /// </summary>
        public static string GridStationListViewSettingsFilePath(string projectName)
        {
            if(string.IsNullOrWhiteSpace(projectName))
            {
                return GridSettingsFolderPath;
            }
            string fileName = projectName.Replace(" ", "_") + "_" + GridStationListViewSettingsFile;
            return Path.Combine(GridSettingsFolderPath, fileName);
        }

        public static string OnlineSharingSettingsFilePath { get { return Path.Combine(OnlineSharingSettingsFolderPath, OnlineSharingSettingFileName); } }

        public static string GridStationDataViewSettingsFilePath(string projectName, string tableName)
        {
            // The table name is inserted unchanged, so its spaces are kept, unlike those in the
            // project name. Example: "My Project" with "Levels" gives
            // My_Project_Levels_GridStationDataViewSettingsFile.xml.
            string fileName = projectName.Replace(" ", "_") + "_" + tableName + "_" + GridStationDataViewSettingsFile;
            return Path.Combine(GridSettingsFolderPath, fileName);
        }

        public static string GridSampleListViewSettingsFilePath(string projectName)
        {
            string fileName = projectName.Replace(" ", "_") + "_" + GridSampleListViewSettingsFile;
            return Path.Combine(GridSettingsFolderPath, fileName);
        }

        public static string GridSampleResultsListViewSettingsFilePath(string projectName)
        {
            string fileName = projectName.Replace(" ", "_") + "_" + GridSampleResultsListViewSettingsFile;
            return Path.Combine(GridSettingsFolderPath, fileName);
        }

        /// <summary>
        /// Builds a file dialog filter of the form "ProductName description|*.zalnevex", where the
        /// description comes from the resource string.
        /// </summary>
        public static string ProjectFileFilter { get { return string.Format("{0} {1}|{2}", Product.CurrentProduct.ProductName, Properties.Resources.ProjectFilesFilter, ProjectFilter); } }

        public static string UserApplicationFolder
        {
			get
			{
				// With no current product, the path falls back to a fixed folder name under
				// application data. Otherwise the product name is used instead.
				string ret = Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
					"Sample Software Co");
				if (Product.CurrentProduct != null)
				{
					ret = Path.Combine(
						Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
						Product.CurrentProduct.ProductName);
				}
				// CreateDirectory also creates any missing parent directories.
				if (!Directory.Exists(ret))
				{
					Directory.CreateDirectory(ret);
				}
				return ret;
			}
		}

		public static string UserDocumentsFolder
		{
			get
			{
				// Uses the Personal special folder (the user's documents), with a subfolder named
				// after the current product.
				string ret = Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.Personal),
					Product.CurrentProduct.ProductName);
				if (!Directory.Exists(ret))
				{
					Directory.CreateDirectory(ret);
				}
				return ret;
			}
		}

        public static string GridSettingsFolderPath
        {
            get
            {
                // Nested under UserApplicationFolder, so a single read may create both the product
                // folder and GridSettings.
                string file = Path.Combine(UserApplicationFolder, GridSettingsFolderName);

                if (!Directory.Exists(file))
                {
                    Directory.CreateDirectory(file);
                }

                return file;
            }
        }

        private const string GridSettingsFolderName = "GridSettings";

        public static string ImportMappingSettingsFolderPath
        {
            get
            {
                string file = Path.Combine(UserApplicationFolder, ImportMappingSettings);

                if (!Directory.Exists(file))
                {
                    Directory.CreateDirectory(file);
                }

                return file;
            }
        }
        private const string ImportMappingSettings = "ImportMappingSettings";

        public static string InstallDatabaseTemplatesFolderPath
        {
            get
            {
                // Unlike the user folders, this path is only combined and never created.
                return Path.Combine(System.Windows.Forms.Application.StartupPath, InstallDatabaseTemplatesFolder);
            }
        }

        private const string InstallDatabaseTemplatesFolder = "DatabaseTemplates";
        #endregion

        #region Online Sharing File

        public static string OnlineSharingSettingsFolderPath
        {
            get
            {
                string file = Path.Combine(UserApplicationFolder, OnlineSharingFolderName);

                if (!Directory.Exists(file))
                {
                    Directory.CreateDirectory(file);
                }

                return file;
            }
        }

        #endregion

        #region Template Folders
        public static string DatabaseTemplatesFolder
		{
			get
			{
				string ret = "";

				// Project templates sit in a Project subfolder of TemplatesFolder, so reading this
				// can create both levels.
				ret = Path.Combine(TemplatesFolder, "Project");
				if (!Directory.Exists(ret))
				{
					Directory.CreateDirectory(ret);
				}

				return ret;
			}
		}

		public static string TemplatesFolder
		{
			get
			{
				string ret = "";
				// A non-blank TemplatesPath user setting overrides the default Templates folder
				// under the user's documents. A whitespace-only setting counts as unset, and
				// Path.Combine with one argument returns the setting unchanged.
				if (string.IsNullOrWhiteSpace(UserSettings.Default.TemplatesPath))
				{
					ret = Path.Combine(UserDocumentsFolder, "Templates");
				}
				else
				{
					ret = Path.Combine(UserSettings.Default.TemplatesPath);
				}
				if (!Directory.Exists(ret))
				{
					Directory.CreateDirectory(ret);
				}

				return ret;
			}
		}

		public static string OfficeTemplatesFolderPath
		{
			get
			{
				// This subfolder is not created on read, unlike its parent.
				return Path.Combine(TemplatesFolder, "Office");
			}
		}

        public const string FolderZALNEVEXUploadInfo = "ZALNEVEXUploadInfo"; 
		#endregion
	}
}

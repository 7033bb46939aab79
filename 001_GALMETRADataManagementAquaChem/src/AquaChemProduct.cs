/*
 * Supplies the AquaChem-specific settings that the shared shell reads through CoreProduct
 * overrides: names, version strings, resources, help and web links, plugin assemblies, the project
 * file extension and the data source kinds offered. Project creation goes through
 * NewProjectCreator, in normal or demo mode, and a NewProjectSettings with a local coordinate
 * system. BackUpProject asks for a target .bakx path, copies the current project folder into a
 * temp folder without lock and SQL data files, exports LocalDB data there when that is the source,
 * zips the folder and then deletes it. GetProjectFromBackup shows the restore form, optionally
 * preset from a given backup path, and returns the chosen project file path or null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.AnonymousUsage;
using GALMETRA.Common;
using GALMETRA.DataManagement.AquaChem.Properties;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;

namespace GALMETRA.DataManagement.AquaChem
{
    /// <summary>
    /// An instance of IProduct to be executed by the shell.
    /// Provides product specific customization to the shell.
    /// </summary>
    public class AquaChemProduct : CoreProduct
    {
        /// <summary>
        /// Unique name to identify the product.
        /// </summary>
        public override string ProductName
        {
            get { return "AquaChem"; }
        }

        public override string ShortName
        {
            get { return "AQC"; }
        }

        public override string ProductVersion
        {
            get { return "14"; }
        }

        public override string Edition
        {
            get { return string.Empty; }
        }

        public override string DemoProjectFilesZip
        {
            get { return "AQCProjectFiles.zip"; }
        }

        public override string TutorialFilesZip
        {
            get { return "AQC_Tutorials.zip"; }
        }

        public override string FAQWebLink
        {
            get { return @"https://www.vendor.example/support/software-faq/"; }
        }

        public override string YoutubeVideosLink
        {
            get { return @"https://www.youtube.com/playlist?list=PLTc4cL5WVEen1nRiXb0KMFlvwTv6i_6tq"; }
        }

        public override string DataTypeImportFilter
        {
            get { return Resources.ImportFilter; }
        }

        ///<summary>
        /// AnonymousUsage product identifier.
        /// Allows anonymous usage logging software to know which of the
        /// product's are installed.
        /// </summary>
        public override ClientApplication AnonymousUsageId
        {
            get { return ClientApplication.AquaChem; }
        }

        /// <summary>
        /// Product splashscreen image.
        /// </summary>
        public override Bitmap SplashScreen
        {
            get { return Resources.splashscreen; }
        }

        public override Bitmap AboutScreen
        {
            get { return Resources.about; }
        }

        public override Icon Icon
        {
            get { return Resources.aquachemIcon; }
        }

        /// <summary>
        /// Profiles to load for plugins
        /// </summary>
        public override IEnumerable<string> ProfileCatalog
        {
            get
            {
                // A new list is built on every read, so a caller that changes it does not affect
                // later reads; the entries are assembly file names of the plugin modules.
                return new List<string>
                {
                    "GALMETRA.DataManagement.DatabaseManager.dll",
                    "GALMETRA.DataManagement.MapManager.dll",
                    "GALMETRA.DataManagement.StatisticsModule.dll",
                    "GALMETRA.DataManagement.TrendAnalysis.dll",
                    "GALMETRA.DataManagement.PlotModule.dll",
                    "GALMETRA.DataManagement.ParametersEditor.dll",
                    "GALMETRA.DataManagement.ReportModule.dll",
                    "GALMETRA.DataManagement.SampleModule.dll",
                    "GALMETRA.DataManagement.DotSpatialProjection.dll"
                };
            }
        }

        public override string ProjectExtension
        {
            get { return ".aqcx"; }
        }

        public override string ProjectFilter
        {
            get { return "*.aqcx"; }
        }

        public override Version LicenseVersion
        {
            get { return new Version(22, 0); }
        }

        public override byte[] DemoTemplate
        {
            get { return Resources.AQCDemo; }
        }

        public override bool EnforceDataTimeStamps
        {
            get { return false; }
        }

        public override string HelpFilePath
        {
            // Resolved against Application.StartupPath, the folder of the running executable, so
            // the help file is expected beside the executable.
            get { return Path.Combine(Application.StartupPath, "AQCHelp.chm"); }
        }

        public override string HelpUrl
        {
            get { return @"https://www.vendor.example/help/aquachem/"; }
        }

        public override string ReadMeUrl
        {
            get { return @"https://www.vendor.example/aquachem-readme/"; }
        }

        public override string RSSFeedProductName
        {
            get { return "aquachemX-updates"; }
        }
        public override string[] StartUpModules
        {
            get
            {
                return new string[] { "SampleList",
                    "StationList" };
            }
        }
        /// <summary>
        /// Passes false so NewProjectCreator supplies the full set of wizard pages rather than the
        /// demo install page.
        /// </summary>
        public override IProjectWizardSettings GetProjectWizardSettings()
        {
            return new NewProjectCreator(false);
        }

        /// <summary>
        /// Passes true so the wizard shows only the demo install page.
        /// </summary>
        public override IProjectWizardSettings GetDemoProjectWizardSettings()
        {
            return new NewProjectCreator(true);
        }

        public override INewProjectSettings GetNewProjectSettings()
        {
            // Each call returns new settings whose coordinate system defaults to Local.
            return new NewProjectSettings
            {
                CoordinateSystem = Core.Services.CoordinateSystems.Local
            };
        }

        public override string NewFeaturesURL
        {
            get
            {
                return Path.Combine(Application.StartupPath, @"NewFeaturesHTML\AQC_Start_Page.htm");
            }
        }

        public override List<string> GetSupportedDataSources()
        {
            // "Local Database" must match the DataSourceType test in BackUpProject, or LocalDb
            // data is not exported into the backup. "SQLite" is the other kind NewProjectView makes.
            return new List<string>() { "Microsoft Access", "Local Database", "SQLite" };
        }

        public override bool ProjectionsSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Back up the project currently loaded in Project.
        /// </summary>
        public override void BackUpProject()
        {
            // Stays empty until the dialog is accepted; cancelling returns before any temp folder
            // or file is touched.
            string zipPath = string.Empty;
            using (var sfd = new SaveFileDialog())
            {
                sfd.Filter = Properties.Resources.BackupFileFilter;
                sfd.InitialDirectory = CoreServices.Project.CurrentProject.ProjectFolderPath;
                // Suggests the project file name with its extension swapped, e.g. Wells.aqcx
                // becomes Wells.bakx, in the project folder.
                sfd.FileName =
                    Path.ChangeExtension(CoreServices.Project.CurrentProject.ProjectFileName, ".bakx");
                if (sfd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                zipPath = sfd.FileName;
            }

            var tempDirectory = string.Empty;
            try
            {
                //Create temp directory to move project files into for zipping
                var tempDir = Path.GetTempPath();
                // Named from today's date as formatted by the current culture; an existing folder
                // of that name is removed before it is created again.
                tempDirectory = Path.Combine(tempDir, DateTime.Now.ToShortDateString());
                if (Directory.Exists(tempDirectory))
                {
                    Directory.Delete(tempDirectory);
                }

                Directory.CreateDirectory(tempDirectory);

                // ZipFile.CreateFromDirectory throws if the target file already exists, so an
                // earlier backup at the chosen path is deleted first; the save dialog has already
                // let the user confirm the name.
                if (File.Exists(zipPath))
                {
                    File.Delete(zipPath);
                }

                //Copy directory structure
                foreach (var dirPath in Directory.GetDirectories(CoreServices.Project.CurrentProject.ProjectFolderPath, "*",
                    SearchOption.AllDirectories))
                {
                    // Mirrors every subfolder by swapping the project folder prefix for the temp
                    // folder, e.g. <project>\Maps becomes <temp>\Maps, so the file copies below
                    // have parent folders to land in.
                    Directory.CreateDirectory(dirPath.Replace(CoreServices.Project.CurrentProject.ProjectFolderPath, tempDirectory));
                }

                //Exclude unnecessary file types
                var excludedExtensions = new[] { ".laccdb", ".ldf", ".mdf" };

                //Copy files and override if existing
                foreach (var filePath in Directory.GetFiles(CoreServices.Project.CurrentProject.ProjectFolderPath, "*.*",
                    SearchOption.AllDirectories))
                {
                    // Lock files and SQL Server data and log files are skipped; the extension test
                    // is an exact, case-sensitive match against the three entries.
                    if (!excludedExtensions.Contains(Path.GetExtension(filePath)))
                    {
                        // Overwrite is true, so a file already present in the temp folder is
                        // replaced rather than raising an error.
                        File.Copy(filePath, filePath.Replace(CoreServices.Project.CurrentProject.ProjectFolderPath, tempDirectory), true);
                    }
                }

                //Export LocalDb to be able to backup the .mdf file
                if (CoreServices.Project.CurrentProject.DataSourceType == "Local Database")
                {
                    // Because the .mdf and .ldf files were skipped, LocalDB data reaches the
                    // backup only through this export into the temp folder; other source types
                    // rely on the files copied above.
                    DataManager.BackupDataProvider(CoreServices.Project.CurrentProject.GetConnectionString(), DataProviderType.MSSQLServer2012LocalDB, tempDirectory, null, null);
                }

                //ZIP .aqcx project and .mdf/.accdb file to .bakx extension file
                ZipFile.CreateFromDirectory(tempDirectory, zipPath);
                // Shown only after the zip has been written; any exception before this point skips
                // the message and propagates to the caller after cleanup.
                Messaging.ShowInformationMessage(Properties.Resources.BackupComplete);
            }
            finally
            {
                //Clean up temporary directory
                if (!string.IsNullOrWhiteSpace(tempDirectory))
                {
                    // Runs on success or failure once the temp path is set, deleting it
                    // recursively along with all copied files.
                    Directory.Delete(tempDirectory, true);
                }
            }
        }

        /// <summary>
        /// Lets the user pick a backup and returns the path of the project file to open.
        /// </summary>
        /// <param name="args">Command line arguments</param>
        public override string GetProjectFromBackup(params string[] args)
        {
            // The form is disposed when the method returns, after its project path has been read.
            using (var ofb = new Views.OpenFromBackupForm())
            {
                // A caller that made the backup (Clone Project) passes it: it is restored beside itself.
                if (args != null && args.Length > 0 && !string.IsNullOrWhiteSpace(args[0]))
                {
                    ofb.BackupFilePath = args[0];
                    // Example: C:\Backups\Site.bakx is restored into C:\Backups\Site, a folder
                    // named after the backup file.
                    ofb.RestoreFolder = Path.Combine(Path.GetDirectoryName(args[0]), Path.GetFileNameWithoutExtension(args[0]));
                }
                if (ofb.ShowDialog() == DialogResult.OK)
                {
                    return ofb.ProjectFilePath;
                }
                // Null means the user cancelled, so callers must check for it before opening a
                // project.
                return null;
            }
        }
    }
}

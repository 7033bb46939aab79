using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.AnonymousUsage;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Singleton product data class which defines metadata about the current product
    /// </summary>
    public abstract class CoreProduct : IProduct
    {
        #region Public Properites

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <value>
        /// The name of the product.
        /// </value>
        public abstract string ProductName
        {
            // Every member of this class is read-only metadata that a concrete product supplies.
            // The shell reads it through IProduct rather than holding product-specific constants.
            get;
        }

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <value>
        /// The name of the product.
        /// </value>
        public abstract string ShortName
        {
            // Despite its summary, this is a separate value from ProductName and may differ from
            // it.
            get;
        }

        /// <summary>
        /// Gets the product version.
        /// </summary>
        /// <value>
        /// The product version.
        /// </value>
        public abstract string ProductVersion
        {
            get;
        }

        /// <summary>
        /// Current project extension for the product.
        /// </summary>
        public abstract string ProjectExtension
        {
            // ProjectExtension and ProjectFilter belong together. The filter is used in file
            // dialogs, so it should include the extension returned here.
            get;
        }

        /// <summary>
        /// Current project file save/open/import filter for the product.
        /// </summary>
        public abstract string ProjectFilter
        {
            get;
        }

        /// <summary>
        /// Version of the license that is required for this product to run.
        /// </summary>
        public abstract Version LicenseVersion
        {
            // ValidateLicense passes only Major and Minor to the license checkout. Build and
            // revision numbers set here have no effect on licensing.
            get;
        }

        /// <summary>
        /// Splash screen bitmap.
        /// </summary>
        public abstract Bitmap SplashScreen
        {
            get;
        }

        /// <summary>
        /// AboutScreen bitmap.
        /// </summary>
        public abstract Bitmap AboutScreen
        {
            get;
        }

        /// <summary>
        /// Image of the product.
        /// </summary>
        public abstract Icon Icon
        {
            get;
        }

        /// <summary>
        /// Demo project file zip.
        /// </summary>
        public abstract string DemoProjectFilesZip
        {
            get;
        }

        /// <summary>
        /// Tutorial project files zip.
        /// </summary>
        public abstract string TutorialFilesZip
        {
            get;
        }

        /// <summary>
        /// Data template for the demo to project to have right now.
        /// </summary>
        public abstract byte[] DemoTemplate
        {
            // Raw template bytes. Each read may return a new array or a shared one, depending on
            // the override.
            get;
        }

        /// <summary>
        /// Does the current product enforce that all data in tables MUST have create and update entries in the data table?
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enforce data time stamps]; otherwise, <c>false</c>.
        /// </value>
        public abstract bool EnforceDataTimeStamps
        {
            // When true, rows are expected to carry both create and update stamps in the data
            // table.
            get;
        }

        /// <summary>
        /// Gets the help file path.
        /// </summary>
        /// <value>
        /// The help file path.
        /// </value>
        public abstract string HelpFilePath
        {
            get;
        }

        /// <summary>
        /// Gets the help URL.
        /// </summary>
        /// <value>
        /// The help URL.
        /// </value>
        public abstract string HelpUrl
        {
            get;
        }

        /// <summary>
        /// Gets the read me URL.
        /// </summary>
        /// <value>
        /// The read me URL.
        /// </value>
        public abstract string ReadMeUrl
        {
            get;
        }

        /// <summary>
        /// The product name to filter RSS updates by. If a feed item contains '[PRODUCTNAME] Only' (with square brackets),
        /// it only appears when that product name is here, otherwise it will be excluded from the feed on launch.
        /// </summary>
        /// <value>
        /// The RSS feed product name.
        /// </value>
        public abstract string RSSFeedProductName
        {
            // Matched against the bracketed "[name] Only" marker in feed items. A feed item with a
            // marker naming another product is dropped at launch.
            get;
        }

        /// <summary>
        /// The Help menu item linked to the FAQ of the application
        /// </summary>
        public abstract string FAQWebLink
        {
            get;
        }

        /// <summary>
        /// The Help menu item linked to the YouTube videos of the application
        /// </summary>
        public abstract string YoutubeVideosLink
        {
            get;
        }

        /// <summary>
        /// The Help menu item linked to the new features of the application
        /// </summary>
        public abstract string NewFeaturesURL
        {
            get;
        }

        /// <summary>
        /// The data type supported to import from file
        /// </summary>
        public abstract string DataTypeImportFilter
        {
            get;
        }

        /// <summary>
        /// Windows Modules (and their assemblies) that need to be loaded to run this project.
        /// Each module must implement IStandardModule or ISimpleModule in the bootstrapping system.
        /// </summary>
        public abstract string[] StartUpModules
        {
            // Each entry must name a module implementing IStandardModule or ISimpleModule.
            // Otherwise the bootstrapper cannot load it.
            get;
        }

        /// <summary>
        /// Gets a enumerable of known product profiles
        /// </summary>
        public abstract IEnumerable<string> ProfileCatalog
        {
            get;
        }

        /// <summary>
        /// Gets the client application identity used for anonymous usage reporting.
        /// </summary>
        public abstract ClientApplication AnonymousUsageId
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether projections are supported.  Defaults to true.
        /// </summary>
        public virtual bool ProjectionsSupported
        {
            get
            {
                // Override to return false for products that have no projection support.
                return true;
            }
        }

        /// <summary>
        /// Gets the name of the edition for this product.  Defaults to string.Empty
        /// </summary>
        public virtual string Edition
        {
            get
            {
                // An empty string means no edition text is shown.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the bitness (i.e. (x86) or (x64), defaults to X64 on 64 bit OS and X86 otherwise.
        /// Override to return an empty string if only running on 64bit architecture.
        /// </summary>
        public virtual string Bitness
        {
            get
            {
                // This tests the process, not the operating system. A 32-bit build on a 64-bit OS
                // reports "(x86)".
                return System.Environment.Is64BitProcess ? "(x64)" : "(x86)";
            }
        }

        /// <summary>
        /// expose the project wizard business object
        /// </summary>
        /// <returns></returns>
        public abstract IProjectWizardSettings GetProjectWizardSettings();

        /// <summary>
        /// gets the default wizard settings for a demo project
        /// </summary>
        /// <returns></returns>
        public abstract IProjectWizardSettings GetDemoProjectWizardSettings();

        /// <summary>
        /// get the properties for a new project settings
        /// </summary>
        /// <returns></returns>
        public abstract INewProjectSettings GetNewProjectSettings();

        /// <summary>
        /// return list of database formats
        /// </summary>
        /// <returns></returns>
        public abstract List<string> GetSupportedDataSources();

        /// <summary>
        /// gets the project from the backup file instead of opening it.
        /// </summary>
        /// <returns>The project name to open.</returns>
        public abstract string GetProjectFromBackup(params string[] args);

        /// <summary>
        /// Backups up project or well files if the program is closed due to errors.
        /// </summary>
        public abstract void BackUpProject();

        /// <summary>
        /// The features new in this release that a product presents; none unless the product lists them.
        /// </summary>
        public virtual List<ProductFeature> GetNewFeatures()
        {
            return new List<ProductFeature>();
        }

        #endregion Public Members
    }
}

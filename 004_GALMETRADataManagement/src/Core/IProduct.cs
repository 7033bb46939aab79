using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.AnonymousUsage;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Allows the ModuleManager to create Modules that are specific
    /// to specialized. e.g. the EQuISPROProduct can now create the 
    /// Query Module instead of the queryshared dll.
    /// </summary>
    public interface IProduct
    {
        string ProductName { get; }
        string ShortName { get; }
        string ProductVersion { get; }
        string Edition { get; }
        string Bitness { get; }
        IEnumerable<string> ProfileCatalog { get; }

        /// <summary>
        /// Used for showing dialog boxes when asking user to pick project file.
        /// e.g. "Groundwater Project Files (*.gwp)"
        /// </summary>
        string ProjectExtension { get; }

        /// <summary>
        /// Adds all the spedific file options for when selecting a project in an import, etc.
        /// e.g. "EQuIS 7 Project Files (EDD-EIM)(*.zip)|*.zip|Groundwater Project Files (*.gwp)|*.gwp|All Files (*.*)|*.*"
        /// </summary>
        string ProjectFilter { get; }

        /// <summary>
        /// Paths to the archives of demo files and tutorial files.
        /// </summary>
        string DemoProjectFilesZip { get; }
        string TutorialFilesZip { get; }

        /// <summary>
        /// Used by licensing and activation to determine if the license is valid for this product.
        /// </summary>
        Version LicenseVersion { get; }

        Bitmap SplashScreen { get; }
        Bitmap AboutScreen { get; }
        Icon Icon { get; }
        /// <summary>
        /// Bytes of the demo project template.
        /// </summary>
        byte[] DemoTemplate { get; }
        bool EnforceDataTimeStamps { get; }
        string HelpFilePath { get; }
        string HelpUrl { get; }
        string ReadMeUrl { get; }
        string RSSFeedProductName { get; }
        string FAQWebLink { get; }
        string YoutubeVideosLink { get; }
        string DataTypeImportFilter { get; }
        /// <summary>
        /// Modules that open at startup.
        /// </summary>
        string[] StartUpModules { get; }
        bool ProjectionsSupported { get; }
        /// <summary>
        /// Identifies this client to usage reporting.
        /// </summary>
        ClientApplication AnonymousUsageId { get; }
        string NewFeaturesURL { get; }

        /// <summary>
        /// The data source types this product supports.
        /// </summary>
        List<string> GetSupportedDataSources();
        void BackUpProject();
        /// <summary>
        /// Will attempt to retrieve the project specified by the command line agruments args.
        /// e.g. the equis7_ start up loader when clicking a shortcut to the .gwp archive
        /// </summary>
        /// <param name="args">Commad line shortcut arguments.</param>
        /// <returns>Path to the requested project (if args have the correct keywords).</returns>
        string GetProjectFromBackup(params string[] args);
    }
}

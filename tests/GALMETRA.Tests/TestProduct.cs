/*
 * Implements IProduct for tests. Only the name, the profile catalog and the data sources vary, and
 * each is set once in the constructor. Every other member returns a fixed value, null or an empty
 * array, or does nothing. GetSupportedDataSources copies the stored array into a new list on each
 * call, so a caller that changes that list leaves the product unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.AnonymousUsage;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.Tests
{
    /// <summary>
    /// The product a test sets before it runs the shell's code: its name, the module DLLs its
    /// ProfileCatalog names and the data sources it supports.
    /// </summary>
    internal class TestProduct : IProduct
    {
        /// <summary>
        /// dataSources is params, so passing none stores an empty array and GetSupportedDataSources
        /// then returns an empty list.
        /// </summary>
        public TestProduct(string name, string[] catalog, params string[] dataSources)
        {
            ProductName = name;
            ProfileCatalog = catalog;
            m_dataSources = dataSources;
        }

        /// <summary>
        /// The array is kept as passed in. Changing it later from outside changes what later
        /// GetSupportedDataSources calls return.
        /// </summary>
        private readonly string[] m_dataSources;
        public IEnumerable<string> ProfileCatalog { get; }
        public string ProductName { get; }
        public string ShortName => "TP";
        public string ProductVersion => "1.0";
        public string Edition => "";
        public string Bitness => "";
        public string ProjectExtension => ".tp";
        public string ProjectFilter => "*.tp|*.tp";
        public string DemoProjectFilesZip => null;
        public string TutorialFilesZip => null;
        public Version LicenseVersion => new Version(1, 0);
        public Bitmap SplashScreen => null;
        public Bitmap AboutScreen => null;
        public Icon Icon => SystemIcons.Application;
        public byte[] DemoTemplate => null;
        public bool EnforceDataTimeStamps => false;
        public string HelpFilePath => "help.chm";
        public string HelpUrl => "http://127.0.0.1:9/";
        public string ReadMeUrl => null;
        public string RSSFeedProductName => null;
        public string FAQWebLink => null;
        public string YoutubeVideosLink => null;
        public string DataTypeImportFilter => null;
        /// <summary>
        /// A new empty array is built on every read, so the product starts no modules.
        /// </summary>
        public string[] StartUpModules => new string[0];
        public bool ProjectionsSupported => false;
        /// <summary>
        /// default(ClientApplication) is returned.
        /// </summary>
        public ClientApplication AnonymousUsageId => default(ClientApplication);
        // A page in the program folder, as each product names its start page's new features.
        public string NewFeaturesURL => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NewFeaturesHTML", "Start_Page.htm");
        public List<string> GetSupportedDataSources() => new List<string>(m_dataSources);
        public void BackUpProject() { }
        /// <summary>
        /// There is never a backup to restore, so this always returns null.
        /// </summary>
        public string GetProjectFromBackup(params string[] args) => null;
    }
}

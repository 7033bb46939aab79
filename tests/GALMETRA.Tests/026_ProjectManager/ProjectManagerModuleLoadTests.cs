using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using GALMETRA.AnonymousUsage;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using Xunit;
using InternalLog = GALMETRA.DataManagement.Internal;

namespace GALMETRA.Tests.ProjectManager
{
    public class ProjectManagerModuleLoadTests
    {
        private class CatalogProduct : IProduct
        {
            public IEnumerable<string> ProfileCatalog => new[] { "GALMETRA.DataManagement.ProjectManager.dll" };
            public string ProductName => "ProjectManagerLoadTest";
            public string ShortName => "PM";
            public string ProductVersion => "1.0";
            public string Edition => "";
            public string Bitness => "";
            public string ProjectExtension => ".pm";
            public string ProjectFilter => "*.pm|*.pm";
            public string DemoProjectFilesZip => null;
            public string TutorialFilesZip => null;
            public Version LicenseVersion => new Version(1, 0);
            public Bitmap SplashScreen => null;
            public Bitmap AboutScreen => null;
            public Icon Icon => null;
            public byte[] DemoTemplate => null;
            public bool EnforceDataTimeStamps => false;
            public string HelpFilePath => "help.chm";
            public string HelpUrl => "http://127.0.0.1:9/";
            public string ReadMeUrl => null;
            public string RSSFeedProductName => null;
            public string FAQWebLink => null;
            public string YoutubeVideosLink => null;
            public string DataTypeImportFilter => null;
            public string[] StartUpModules => new string[0];
            public bool ProjectionsSupported => false;
            public ClientApplication AnonymousUsageId => default(ClientApplication);
            public string NewFeaturesURL => null;
            public List<string> GetSupportedDataSources() => new List<string> { "SQLite" };
            public void BackUpProject() { }
            public string GetProjectFromBackup(params string[] args) => null;
        }

        [Fact]
        public void LoadingTheModuleSetsTheProjectServiceWithNoProjectOpen()
        {
            IProduct previous = Product.CurrentProduct;
            Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.026");
            Logger.LogFile = "load.log";
            InternalLog.Logger.SetLogger(new InternalLog.NonLogger());
            try
            {
                Product.SetProduct(new CatalogProduct());
                int menuItems = ShellForm.Instance.MainMenuStrip.Items.Count;

                DependentModuleLoaderService.Run();

                Assert.Equal("GALMETRA.DataManagement.ProjectManager.Services.ProjectService", CoreServices.Project.GetType().FullName);
                Assert.False(CoreServices.Project.ProjectIsOpened);
                Assert.True(ShellForm.Instance.MainMenuStrip.Items.Count > menuItems);
            }
            finally
            {
                Product.SetProduct(previous);
            }
        }
    }
}

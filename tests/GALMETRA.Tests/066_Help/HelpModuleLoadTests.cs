using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.AnonymousUsage;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.HelpModule.Services;
using Xunit;

namespace GALMETRA.Tests.Help
{
    public class HelpModuleLoadTests
    {
        private class CatalogProduct : IProduct
        {
            public IEnumerable<string> ProfileCatalog => new[] { "GALMETRA.DataManagement.HelpModule.dll" };
            public string ProductName => "HelpLoadTest";
            public string ShortName => "HL";
            public string ProductVersion => "1.0";
            public string Edition => "";
            public string Bitness => "";
            public string ProjectExtension => ".hl";
            public string ProjectFilter => "*.hl|*.hl";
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
            public List<string> GetSupportedDataSources() => new List<string>();
            public void BackUpProject() { }
            public string GetProjectFromBackup(params string[] args) => null;
        }

        [Fact]
        public void LoadingTheModuleRegistersTheHelpServiceAndAddsItsMenus()
        {
            IProduct previous = Product.CurrentProduct;
            Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.066");
            Logger.LogFile = "load.log";
            try
            {
                Product.SetProduct(new CatalogProduct());
                // Other tests may have loaded modules into the same shell before.
                int buttonsBefore = FeedbackButtons();

                DependentModuleLoaderService.Run();

                Assert.IsType<HelpService>(CoreServices.Help);
                // The help menu (its six items, three separators and the licence item) and the two
                // right-aligned feedback buttons that show only their icons.
                var items = ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>().ToList();
                Assert.Contains(items, i => i.DropDownItems.Count == 10);
                Assert.Equal(buttonsBefore + 2, FeedbackButtons());
                Assert.Equal("help.chm", ((HelpService)CoreServices.Help).HelpFileName);
            }
            finally
            {
                Product.SetProduct(previous);
            }
        }

        private static int FeedbackButtons() =>
            ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Count(i => i.Text == "" && i.Alignment == ToolStripItemAlignment.Right && i.Image != null);
    }
}

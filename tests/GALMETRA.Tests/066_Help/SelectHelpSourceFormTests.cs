using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.AnonymousUsage;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.HelpModule.Views;
using GALMETRA.DataManagement.Infrastructure.Library;
using Xunit;

namespace GALMETRA.Tests.Help
{
    public class SelectHelpSourceFormTests
    {
        /// <summary>
        /// The dialog reads only the product's name.
        /// </summary>
        private class HelpProduct : IProduct
        {
            public IEnumerable<string> ProfileCatalog => new string[0];
            public string ProductName => "HelpTest";
            public string ShortName => "HT";
            public string ProductVersion => "1.0";
            public string Edition => "";
            public string Bitness => "";
            public string ProjectExtension => ".ht";
            public string ProjectFilter => "*.ht|*.ht";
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
        public void OkStoresTheChosenSourceAndOnlineIsPreselected()
        {
            IProduct previousProduct = Product.CurrentProduct;
            bool previousChoice = UserSettings.Default.UseOnlineHelp;
            try
            {
                Product.SetProduct(new HelpProduct());
                using (var form = new SelectHelpSourceForm())
                {
                    var online = (RadioButton)Field(form, "radioButtonOnlineHelp");
                    var local = (RadioButton)Field(form, "radioButtonLocalHelp");
                    Assert.True(online.Checked);
                    Assert.Contains("HelpTest", ((Label)Field(form, "label1")).Text);

                    UserSettings.Default.UseOnlineHelp = true;
                    local.Checked = true;
                    online.Checked = false;
                    typeof(SelectHelpSourceForm).GetMethod("ButtonOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(form, new object[] { form, EventArgs.Empty });

                    Assert.False(UserSettings.Default.UseOnlineHelp);
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
            }
            finally
            {
                UserSettings.Default.UseOnlineHelp = previousChoice;
                Product.SetProduct(previousProduct);
            }
        }

        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}

/*
 * Checks that ShellApplication.Start, given a product whose licence is refused, logs the launch
 * and the refusal and returns without leaving any window open. A WinForms timer closes and records
 * any form that appears while Start runs, so a dialog cannot block the test. The finally block
 * restores the current directory, removes the user application folder and disposes the shell
 * state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.AnonymousUsage;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using UserFolders = GALMETRA.DataManagement.Infrastructure.Library.FilesAndFolders;
using Xunit;

namespace GALMETRA.Tests.Core
{
    public class ShellApplicationTests
    {
        /// <summary>
        /// A product as the programs pass it to Start; the licence stand-in refuses every product.
        /// </summary>
        private class TestProduct : CoreProduct
        {
            public TestProduct(string name) { m_name = name; }
            private readonly string m_name;
            /// <summary>
            /// This is the unique name passed to the constructor, which the test looks for in the
            /// launch log line.
            /// </summary>
            public override string ProductName => m_name;
            public override string ShortName => "ST";
            public override string ProductVersion => "1.0";
            public override string ProjectExtension => ".stx";
            public override string ProjectFilter => "*.stx";
            public override Version LicenseVersion => new Version(1, 0);
            /// <summary>
            /// Images, links, zips and settings are null or empty; the assertions only look at the
            /// log and at open windows.
            /// </summary>
            public override Bitmap SplashScreen => null;
            public override Bitmap AboutScreen => null;
            public override Icon Icon => null;
            public override string DemoProjectFilesZip => null;
            public override string TutorialFilesZip => null;
            public override byte[] DemoTemplate => null;
            public override bool EnforceDataTimeStamps => false;
            public override string HelpFilePath => null;
            public override string HelpUrl => null;
            public override string ReadMeUrl => null;
            public override string RSSFeedProductName => null;
            public override string FAQWebLink => null;
            public override string YoutubeVideosLink => null;
            public override string NewFeaturesURL => null;
            public override string DataTypeImportFilter => null;
            public override string[] StartUpModules => new string[0];
            public override IEnumerable<string> ProfileCatalog => new string[0];
            public override ClientApplication AnonymousUsageId => default(ClientApplication);
            public override IProjectWizardSettings GetProjectWizardSettings() => null;
            public override IProjectWizardSettings GetDemoProjectWizardSettings() => null;
            public override GALMETRA.DataManagement.INewProjectSettings GetNewProjectSettings() => null;
            public override List<string> GetSupportedDataSources() => new List<string>();
            public override string GetProjectFromBackup(params string[] args) => null;
            public override void BackUpProject() { }
        }

        [Fact]
        public void StartLogsTheRefusedLicenceAndReturnsWithoutAWindow()
        {
            // The shell state is created with no product and is disposed last, in the finally
            // block.
            var state = new ShellState(null);
            // The current directory is saved so the finally block can restore it for later tests.
            string directory = Environment.CurrentDirectory;
            // A unique name ensures the launch line found in the log belongs to this run.
            string name = "StartTest" + Guid.NewGuid().ToString("N");
            // Any window Start opens (an error box included) is closed and counted, so a fault
            // fails the test instead of waiting for a click.
            var opened = new List<string>();
            // A Forms timer ticks only while messages are being pumped, which happens while Start
            // shows a window or dialog.
            var closer = new Timer { Interval = 500 };
            closer.Tick += (s, e) =>
            {
                // The open forms are copied first because closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form form in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                {
                    opened.Add(form.Text);
                    form.Close();
                }
            };
            closer.Start();
            try
            {
                ShellApplication.Start(new TestProduct(name));

                string log = File.ReadAllText(Logger.LogFilePath);
                Assert.Contains("==> Launching " + name, log);
                // The whole log is used as the failure message, to show what Start did instead.
                Assert.True(log.Contains("Invalid license."), log);
                // No window was opened at all, not merely closed by the end.
                Assert.Empty(opened);
                Assert.Empty(Application.OpenForms);
            }
            finally
            {
                closer.Dispose();
                Environment.CurrentDirectory = directory;
                // The folder is deleted only if it exists after Start.
                if (Directory.Exists(UserFolders.UserApplicationFolder))
                {
                    Directory.Delete(UserFolders.UserApplicationFolder, true);
                }
                state.Dispose();
            }
        }
    }
}

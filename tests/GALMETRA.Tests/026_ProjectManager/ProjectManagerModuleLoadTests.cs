using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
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

        [Fact]
        public void LoadingTheModuleSetsTheProjectServiceWithNoProjectOpen()
        {
            using (new ShellState(new TestProduct("ProjectManagerLoadTest", new[] { "GALMETRA.DataManagement.ProjectManager.dll" }, "SQLite")))
            {
                Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.026");
                Logger.LogFile = "load.log";
                InternalLog.Logger.SetLogger(new InternalLog.NonLogger());
                int menuItems = ShellForm.Instance.MainMenuStrip.Items.Count;

                DependentModuleLoaderService.Run();

                Assert.Equal("GALMETRA.DataManagement.ProjectManager.Services.ProjectService", CoreServices.Project.GetType().FullName);
                Assert.False(CoreServices.Project.ProjectIsOpened);
                Assert.True(ShellForm.Instance.MainMenuStrip.Items.Count > menuItems);
            }
        }

        [Fact]
        public void TheStartPageLoadsItsNewFeaturesAndSystemInfoWithoutAnErrorBox()
        {
            using (var shell = new ProductShell(new TestProduct("StartPageTest", new string[0], "SQLite")))
            using (var tab = new System.Windows.Forms.Form { ShowInTaskbar = false })
            {
                var page = new GALMETRA.DataManagement.ProjectManager.StartPage();
                tab.Controls.Add(page);
                tab.Show();

                Assert.NotEqual("", ProductShell.Field<System.Windows.Forms.Label>(page, "labelUser").Text);
                Assert.True(!shell.Dialogs.Texts.Any(t => t.StartsWith("MessageBoxForm")), shell.Seen);
            }
        }
    }
}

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
    }
}

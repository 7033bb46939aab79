/*
 * Loads the help module into a test shell and checks what loading leaves behind. The core help
 * service is replaced by the module's own, the module's menu is added, and there are two more
 * feedback buttons than before. The log is sent to a file in the temporary folder before loading
 * starts.
 */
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

        [Fact]
        public void LoadingTheModuleRegistersTheHelpServiceAndAddsItsMenus()
        {
            using (new ShellState(new TestProduct("HelpLoadTest", new[] { "GALMETRA.DataManagement.HelpModule.dll" })))
            {
                Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.066");
                Logger.LogFile = "load.log";
                // The buttons are counted before loading, so only the ones the module adds are
                // measured.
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
        }

        /// <summary>
        /// A feedback button is recognised as a right-aligned menu item with an image and empty
        /// text, which is how it shows only its icon.
        /// </summary>
        private static int FeedbackButtons() =>
            ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Count(i => i.Text == "" && i.Alignment == ToolStripItemAlignment.Right && i.Image != null);
    }
}

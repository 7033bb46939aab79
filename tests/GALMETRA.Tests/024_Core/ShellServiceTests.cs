/*
 * Checks that ShellService menu calls put items under the right top-level menus: a view item lands
 * in the menu captioned View, and a module item in the menu captioned Modules.
 */
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using Xunit;

namespace GALMETRA.Tests.Core
{
    public class ShellServiceTests
    {
        [Fact]
        public void TheViewAndModulesMenusModulesAddToHaveTheirCaptions()
        {
            using (new ShellState(new TestProduct("ShellServiceTest", new string[0])))
            {
                CoreServices.Shell.AddViewMenuItem(new ToolStripMenuItem("Start Page"));
                CoreServices.Shell.AddModuleMenuItem(new ToolStripMenuItem("Statistics"));

                var menus = ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>().ToList();
                // Single also fails if two top-level menus hold the same item.
                Assert.Equal("View", menus.Single(m => m.DropDownItems.OfType<ToolStripItem>().Any(i => i.Text == "Start Page")).Text);
                Assert.Equal("Modules", menus.Single(m => m.DropDownItems.OfType<ToolStripItem>().Any(i => i.Text == "Statistics")).Text);
            }
        }
    }
}

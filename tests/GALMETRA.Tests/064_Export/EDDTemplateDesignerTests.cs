using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.ExportModule.Views;
using Xunit;

namespace GALMETRA.Tests.Export
{
    public class EDDTemplateDesignerTests
    {
        [Fact]
        public void TheDesignerMenuBuildsAnEDDTemplateFromTheStationTableAndSavesItOnAProjectWithoutChemistry()
        {
            using (var shell = new ProductShell(new TestProduct("EDDDesignerJob", new string[0], "SQLite")))
            {
                // The core template alone: no sample-analysis table.
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                string file = Path.Combine(shell.Folder, "wells-edd.xml");
                shell.FileName = file;
                bool added = false, closing = false;
                shell.Handle = (form, ticks) =>
                {
                    // Closing asks to save the changes: not again.
                    if (closing && form.GetType().Name == "MessageBoxForm" && ticks >= 2)
                    {
                        ProductShell.Click(ProductShell.Controls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "No"));
                        return true;
                    }
                    if (!(form is ExportEDDTemplateForm)) return false;
                    if (ticks < 3) return true;
                    if (!added)
                    {
                        added = true;
                        var tree = ProductShell.Field<TemplateTreeView>(form, "treeViewCategories");
                        tree.SelectTable(tree.Template.GetTableByName("station"));
                        ProductShell.Click(ProductShell.Field<Button>(form, "buttonAddToTemplate"));
                        var save = ProductShell.Field<ToolStripButton>(form, "toolStripButtonSaveTemplate");
                        form.BeginInvoke(new MethodInvoker(save.PerformClick));
                        return true;
                    }
                    if (!File.Exists(file) && ticks < 60) return true;
                    if (!closing) form.BeginInvoke(new MethodInvoker(form.Close));
                    closing = true;
                    return true;
                };

                shell.Command("EDD Template Designer").PerformClick();

                Assert.True(File.Exists(file), shell.Seen);
                string xml = File.ReadAllText(file);
                Assert.Contains("station", xml);
                Assert.Contains("Name", xml);
            }
        }
    }
}

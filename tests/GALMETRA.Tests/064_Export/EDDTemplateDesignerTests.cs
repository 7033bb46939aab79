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
        public void TheDesignerMenuBuildsAnEDDTemplateFromTheProjectsStationTableAndSavesIt()
        {
            using (var shell = new ProductShell(new TestProduct("EDDDesignerJob", new string[0], "SQLite")))
            {
                CoreServices.Project.OpenProjectFile(TrendAnalysis.TrendAnalysisJobTests.NewChemistryProject(shell));
                string file = Path.Combine(shell.Folder, "wells-edd.xml");
                shell.FileName = file;
                bool added = false;
                shell.Handle = (form, ticks) =>
                {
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
                    if (!File.Exists(file)) return ticks < 60;
                    form.Close();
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

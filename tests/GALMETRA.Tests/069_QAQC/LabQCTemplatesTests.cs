/*
 * Drives the Lab QC template manager on a new SQLite project and checks what it stores. The
 * handler fills the name form with "Metals". In the editor it clicks add once, waits until the
 * name form has been seen and is no longer visible, records the check names and presses OK. The
 * project must then hold exactly one template row, with XML content and checks named by readable
 * text.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.QualityAC.Gui;
using Xunit;

namespace GALMETRA.Tests.QAQC
{
    public class LabQCTemplatesTests
    {
        [Fact]
        public void TheTemplatesCommandCreatesALabQCTemplateAndStoresItInTheProject()
        {
            using (var shell = new ProductShell(new TestProduct("QAQCTemplatesJob", new[] { "GALMETRA.DataManagement.QAQCModule.dll" }, "SQLite")))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Lab"));
                // 0 means add has not been clicked, 1 means it has been clicked and the name is
                // awaited, and 2 means the checks were recorded and OK was pressed. This keeps
                // each action to a single run.
                int step = 0;
                List<string> checks = null;
                shell.Handle = (form, ticks) =>
                {
                    if (form is TTemplateNameForm)
                    {
                        if (ticks == 3)
                        {
                            ProductShell.Field<TextBox>(form, "nameTextBox").Text = "Metals";
                            ProductShell.Click(ProductShell.Field<Button>(form, "okButton"));
                        }
                        return true;
                    }
                    // Forms other than the name form and the editor are reported as not handled.
                    if (!(form is TLabQualityTemplateEditor)) return false;
                    if (ticks < 3) return true;
                    if (step == 0)
                    {
                        step = 1;
                        var add = ProductShell.Field<ToolStripButton>(form, "buttonAddTemplate");
                        form.BeginInvoke(new MethodInvoker(add.PerformClick));
                    }
                    else if (step == 1 && shell.Dialogs.Texts.Any(t => t.StartsWith("TTemplateNameForm")) && !Application.OpenForms.OfType<TTemplateNameForm>().Any(f => f.Visible))
                    {
                        step = 2;
                        // Takes the children of every top-level node in each tree view, which are
                        // the checks listed under their groups.
                        checks = ProductShell.Controls(form).OfType<TreeView>().SelectMany(t => t.Nodes.Cast<TreeNode>()).SelectMany(n => n.Nodes.Cast<TreeNode>()).Select(n => n.Text).ToList();
                        ProductShell.Click(ProductShell.Field<Button>(form, "okButton"));
                    }
                    // The editor stays handled for up to 100 ticks, which bounds how long the run
                    // waits.
                    return ticks < 100;
                };

                shell.Command("Manage Lab QC Templates").PerformClick();

                // SingleOrDefault fails on more than one stored template and gives null when there
                // is none. Shell.Seen then explains the miss in the assert message.
                DataRow stored = CoreServices.Data.General.GetTable("QAQCTemplate").Rows.Cast<DataRow>().SingleOrDefault();
                Assert.True(stored != null, shell.Seen);
                Assert.Equal("Metals", stored["Name"]);
                // A '<' is taken as the sign that the template was stored as XML.
                Assert.Contains("<", stored["Template"].ToString());
                // The template's checks are named by the language texts.
                Assert.Contains("Check dilution", checks);
                Assert.DoesNotContain(checks, c => c.StartsWith("TELNETIA_"));
            }
        }
    }
}

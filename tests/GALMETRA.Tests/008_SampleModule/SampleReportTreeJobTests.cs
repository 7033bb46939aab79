using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.SampleModule;
using GALMETRA.DataManagement.SampleModule.Views.Exceedance;
using GALMETRA.Tests.Chemistry;
using GALMETRA.Tests.ReportEditor;
using Xunit;
using static GALMETRA.Tests.QcReportModule.QcReportJobTests;

namespace GALMETRA.Tests.SampleModule
{
    public class SampleReportTreeJobTests
    {
        [Fact]
        public void ASampleReportIsExportedToCsvKeptInTheTreeAndReopenedFromItsNode()
        {
            using (var project = SampleModuleJobTests.Open("ReportTree"))
            {
                string csv = Path.Combine(project.Folder, "na-cl.csv");
                var names = new System.Collections.Generic.Queue<string>(new[] { "Na and Cl", "Na and Cl copy" });
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (ticks < 2) return form is InputBox || form.GetType().Name == "DialogForm";
                    if (form is InputBox input)
                    {
                        if (ticks == 2)
                        {
                            input.Value = names.Dequeue();
                            form.BeginInvoke(new Action(() => ProductShell.Field<Button>(input, "buttonOK").PerformClick()));
                        }
                        return true;
                    }
                    return GALMETRA.Tests.ImportData.ImportProject.AnswerFileDialog(form, csv);
                };

                // Samples > Sample reports: Na and Cl of all samples, run; the tabular page exported.
                SamplesReportView report = SampleModuleJobTests.RunSampleReport(project);
                ProductShell.Field<TabControl>(report, "tabControlReport").SelectedTab = ProductShell.Field<TabPage>(report, "tabPageTabular");
                ProductShell.Field<ToolStripButton>(report, "toolStripButtonExport").PerformClick();
                Assert.True(File.Exists(csv), project.Dialogs.All);
                string[] lines = File.ReadAllLines(csv);
                Assert.Equal(1 + 2 * 12, lines.Length);
                Assert.Contains(lines, l => l.Contains("S4") && l.Contains("Na") && l.Contains("200"));

                // Save names the report; its node under "Sample reports" opens it again with its parameters.
                ProductShell.Field<ToolStripButton>(report, "toolStripButtonSave").PerformClick();
                report.ParentForm.Close();
                Application.DoEvents();
                var node = (IActivable)ReportEditorJobTests.Node("Sample reports", "Na and Cl").Tag;
                node.Activate();
                SamplesReportView reopened = OpenView<SamplesReportView>();
                Assert.NotSame(report, reopened);
                Assert.Equal(new[] { KnownParameters.Na.Id, KnownParameters.Cl.Id }, ProductShell.Field<ISampleReport>(reopened, "m_sampleReport").SelectedParameters.Select(p => p.Id));

                // Save as on the node copies the stored report (its result fields were read back
                // as measured parameters, none: the reopened view refused them and the copy failed).
                Assert.DoesNotContain("Parameter name: item", project.Dialogs.All);
                ReportEditorJobTests.Command("Sample reports", "Na and Cl", "Save as");
                Assert.True(ReportEditorJobTests.Node("Sample reports", "").Nodes.Cast<Infragistics.Win.UltraWinTree.UltraTreeNode>().Any(n => n.Text == "Na and Cl copy"), project.Dialogs.All);
            }
        }
    }
}

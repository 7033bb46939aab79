/*
 * Drives the sample report view through its toolbar in an opened test project and checks what
 * comes out on disk, in the project tree and in the stored report settings. Each test installs a
 * dialog handler before clicking anything, because export, save and save-as open input boxes, file
 * dialogs or message boxes that the handler fills in and closes. The first test exports the
 * tabular page, saves, closes and reopens the report from its tree node, then copies it with Save
 * as. The second widens the project to 252 samples before exporting the pivot. The third ticks a
 * setting and saves a copy without running again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.SampleModule;
using GALMETRA.DataManagement.SampleModule.Views.Exceedance;
using GALMETRA.Tests.Chemistry;
using GALMETRA.Tests.ReportEditor;
using Xunit;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;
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
                // The same path is given to the file dialog by the handler and read back by the
                // asserts below.
                string csv = Path.Combine(project.Folder, "na-cl.csv");
                // Dequeued in dialog order: the Save input box gets the first name and the node's
                // Save as gets the copy name; a third input box would make Dequeue throw on the
                // empty queue.
                var names = new System.Collections.Generic.Queue<string>(new[] { "Na and Cl", "Na and Cl copy" });
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // Before the second tick only input boxes and the form named DialogForm are
                    // claimed, so a file dialog is left alone until then.
                    if (ticks < 2) return form is InputBox || form.GetType().Name == "DialogForm";
                    if (form is InputBox input)
                    {
                        if (ticks == 2)
                        {
                            input.Value = names.Dequeue();
                            // The click is posted with BeginInvoke so it runs from the form's
                            // message loop after the handler has returned.
                            form.BeginInvoke(new Action(() => ProductShell.Field<Button>(input, "buttonOK").PerformClick()));
                        }
                        return true;
                    }
                    // From the second tick on, any other form goes to AnswerFileDialog with the
                    // CSV path, and its result decides whether the form counts as handled.
                    return GALMETRA.Tests.ImportData.ImportProject.AnswerFileDialog(form, csv);
                };

                // Samples > Sample reports: Na and Cl of all samples, run; the tabular page exported.
                SamplesReportView report = SampleModuleJobTests.RunSampleReport(project);
                // Export writes the selected page, so the tabular tab is chosen first.
                ProductShell.Field<TabControl>(report, "tabControlReport").SelectedTab = ProductShell.Field<TabPage>(report, "tabPageTabular");
                ProductShell.Field<ToolStripButton>(report, "toolStripButtonExport").PerformClick();
                // project.Dialogs.All is passed as the failure message throughout, so a failed
                // assert shows the dialogs that appeared.
                Assert.True(File.Exists(csv), project.Dialogs.All);
                string[] lines = File.ReadAllLines(csv);
                // One header line plus a row for each of the two parameters, Na and Cl, for each
                // of the 12 samples the project opens with: 1 + 2 * 12 = 25 lines.
                Assert.Equal(1 + 2 * 12, lines.Length);
                Assert.Contains(lines, l => l.Contains("S4") && l.Contains("Na") && l.Contains("200"));

                // Save names the report; its node under "Sample reports" opens it again with its parameters.
                ProductShell.Field<ToolStripButton>(report, "toolStripButtonSave").PerformClick();
                // The view's form is closed and DoEvents lets the close finish, so activating the
                // node must build a new view, which Assert.NotSame checks.
                report.ParentForm.Close();
                Application.DoEvents();
                // The node is looked up by its tree path and its Tag is activated the way the tree
                // would open it.
                var node = (IActivable)ReportEditorJobTests.Node("Sample reports", "Na and Cl").Tag;
                node.Activate();
                SamplesReportView reopened = OpenView<SamplesReportView>();
                Assert.NotSame(report, reopened);
                // The reopened report must hold exactly Na then Cl, in that order, read from its
                // private m_sampleReport field.
                Assert.Equal(new[] { KnownParameters.Na.Id, KnownParameters.Cl.Id }, ProductShell.Field<ISampleReport>(reopened, "m_sampleReport").SelectedParameters.Select(p => p.Id));

                // Save as on the node copies the stored report (its result fields were read back
                // as measured parameters, none: the reopened view refused them and the copy failed).
                Assert.DoesNotContain("Parameter name: item", project.Dialogs.All);
                ReportEditorJobTests.Command("Sample reports", "Na and Cl", "Save as");
                // The copy must show up among the child nodes returned for "Sample reports".
                Assert.True(ReportEditorJobTests.Node("Sample reports", "").Nodes.Cast<Infragistics.Win.UltraWinTree.UltraTreeNode>().Any(n => n.Text == "Na and Cl copy"), project.Dialogs.All);
            }
        }

        // 252 samples give the pivot over 500 columns; Yes writes a plain CSV file with each
        // sample's name above its first column (the header skipped every third sample, stood two
        // columns right and was written in another encoding than the rows).
        [Fact]
        public void AWidePivotExportedAsPlainCsvNamesEachSampleAboveItsColumns()
        {
            using (var project = SampleModuleJobTests.Open("WideReport"))
            {
                // Adds S13 to S252, 240 samples, to the 12 already there, so 252 samples each get
                // Na and Cl rows with the value 50.0.
                for (int s = 13; s <= 252; s++)
                {
                    var sample = ChemistryServices.Samples.AddSample(project.StationIds[0], "S" + s);
                    project.SampleIds.Add(sample.Id);
                    foreach (var parameter in new[] { KnownParameters.Na, KnownParameters.Cl })
                    {
                        CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                            new[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value }, sample.Id, parameter.Id, 50.0));
                    }
                }
                string csv = Path.Combine(project.Folder, "wide.csv");
                // Message boxes are answered Yes by default, while the handler below answers the
                // "Open the file now?" box with No so the exported file is not opened.
                project.Dialogs.MessageAnswer = DialogResult.Yes;
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // Nothing is claimed before the second tick.
                    if (ticks < 2) return false;
                    if (form.GetType().Name == "MessageBoxForm" && DialogAnswerer.TextOf(form).EndsWith("Open the file now?"))
                    {
                        form.DialogResult = DialogResult.No;
                        form.Close();
                        return true;
                    }
                    return GALMETRA.Tests.ImportData.ImportProject.AnswerFileDialog(form, csv);
                };

                SamplesReportView report = SampleModuleJobTests.RunSampleReport(project);
                ProductShell.Field<TabControl>(report, "tabControlReport").SelectedTab = ProductShell.Field<TabPage>(report, "tabPagePivot");
                ProductShell.Field<ToolStripButton>(report, "toolStripButtonExport").PerformClick();

                Assert.True(File.Exists(csv), project.Dialogs.All);
                string[] lines = File.ReadAllLines(csv);
                // The first line holds the sample names and the second the column captions,
                // compared column by column.
                string[] header = lines[0].Split(','), captions = lines[1].Split(',');
                // Indexes of the header cells that carry a sample name; the blank cells are the
                // sample's further columns.
                int[] named = Enumerable.Range(0, header.Length).Where(i => header[i].Length > 0).ToArray();
                Assert.Equal(252, named.Length);
                // Each name must stand above its sample's first column, whose caption is the name
                // plus "Qualifier": "S4" above "S4Qualifier".
                Assert.All(named, i => Assert.Equal(header[i] + "Qualifier", captions[i]));
            }
        }

        // Save As right after ticking the percentile range stores the copy with it (the copy kept
        // the settings of the last run).
        [Fact]
        public void SaveAsStoresTheSettingsShownInTheView()
        {
            using (var project = SampleModuleJobTests.Open("ReportSaveAs"))
            {
                // Only input boxes are claimed; at the second tick the name is typed and OK is
                // clicked.
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (!(form is InputBox input)) return false;
                    if (ticks == 2)
                    {
                        input.Value = "Na and Cl percentiles";
                        form.BeginInvoke(new Action(() => ProductShell.Field<Button>(input, "buttonOK").PerformClick()));
                    }
                    return true;
                };
                SamplesReportView report = SampleModuleJobTests.RunSampleReport(project);
                // The box is ticked without running the report again, so the stored copy can only
                // get the setting from what the view shows.
                ProductShell.Field<CheckBox>(report, "checkBoxPercentileRange").Checked = true;
                ProductShell.Field<ToolStripButton>(report, "toolStripButtonSaveAs").PerformClick();

                // Read back by name under the exceedance report type; null means Save as stored
                // nothing, and the failure message then shows the dialogs seen.
                var saved = CoreServices.ReportSettingsService.GetReportSettingsByName("Na and Cl percentiles", GALMETRA.DataManagement.ImportModule.ImportModuleProvider.ReportType_ExceedanceReport);
                Assert.True(saved != null, project.Dialogs.All);
                Assert.True(SampleReport.FromJson(saved).CalculatePercentile);
            }
        }
    }
}

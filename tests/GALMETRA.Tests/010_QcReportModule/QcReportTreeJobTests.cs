/*
 * Builds a QC report for sample S1, exports it as a PNG and through Print, saves it under a name
 * and reopens it from its node in the project tree. One dialog handler serves the whole run: it
 * names the report through the InputBox, answers file dialogs with the PNG path and holds the
 * print dialog. The static helpers of QcReportJobTests find the opened views.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.QcReportModule;
using GALMETRA.Tests.Chemistry;
using GALMETRA.Tests.ReportEditor;
using Xunit;
using static GALMETRA.Tests.QcReportModule.QcReportJobTests;

namespace GALMETRA.Tests.QcReportModule
{
    public class QcReportTreeJobTests
    {
        [Fact]
        public void AQcReportIsSavedAsAnImageKeptInTheTreeAndReopenedFromItsNode()
        {
            using (var project = GALMETRA.Tests.SampleModule.SampleModuleJobTests.Open("QcTree"))
            {
                string png = Path.Combine(project.Folder, "QC S1.png");
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // Before tick 2, InputBoxes and DialogForms are claimed without any action.
                    // From tick 2, the InputBox gets the name and a posted OK, and any other form
                    // is passed to AnswerFileDialog with the PNG path.
                    if (ticks < 2) return form is InputBox || form.GetType().Name == "DialogForm";
                    if (form is InputBox input)
                    {
                        if (ticks == 2)
                        {
                            input.Value = "S1 check";
                            form.BeginInvoke(new Action(() => ProductShell.Field<Button>(input, "buttonOK").PerformClick()));
                        }
                        return true;
                    }
                    return GALMETRA.Tests.ImportData.ImportProject.AnswerFileDialog(form, png);
                };
                ChemistryServices.Samples.ReplaceSampleSelection(new[] { project.SampleIds[0] });
                ChemistryProject.MenuItem("QC reports").PerformClick();
                QcBuilderView view = OpenView<QcBuilderView>();

                // Export > Save as image writes the whole report as one PNG, 7.5" wide at twice 96 dpi.
                var export = ProductShell.Field<ToolStripDropDownButton>(view, "_export");
                export.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Save as image…").PerformClick();
                Assert.True(File.Exists(png), project.Dialogs.All);
                using (var image = Image.FromFile(png))
                {
                    // 7.5 inches at 192 dpi: 7.5 × 192 = 1440 pixels.
                    Assert.Equal(1440, image.Width);
                    // The height depends on the report's content, so it is only bounded from
                    // below.
                    Assert.True(image.Height > 200, image.Height.ToString());
                }

                // Print… shows Mono's print dialog over the rendered pages (cancelled: no printer here).
                export.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Print…").PerformClick();
                // The print dialog is found by its entry in the recorded dialog list.
                Assert.True(project.Dialogs.All.Contains("DialogForm 'Print'"), project.Dialogs.All);

                // Save names the report; its node under "QC reports" opens the builder again on S1.
                ProductShell.Field<ToolStripButton>(view, "_save").PerformClick();
                // Closing the builder and pumping messages removes the old view, so OpenView below
                // can only find one opened from the node.
                view.ParentForm.Close();
                Application.DoEvents();
                ((IActivable)ReportEditorJobTests.Node("QC reports", "S1 check").Tag).Activate();
                QcBuilderView reopened = OpenView<QcBuilderView>();
                // NotSame proves that a new builder was created, and its model must again be for
                // S1.
                Assert.NotSame(view, reopened);
                var model = ProductShell.Field<QcReportModel>(ProductShell.Field<QcReportControl>(reopened, "_preview"), "_model");
                Assert.Equal("S1", model.Metadata.SampleId);
            }
        }
    }
}

/*
 * Opens a sample-module project, checks where QC reports sits in the Samples menu, and runs it on
 * one selected sample. It then checks the preview's computed values and a Word export. OpenView
 * and Descendants are shared with the tree test. OpenView pumps pending messages so that a view
 * opened by a menu click exists, then returns the first control of the requested type among the
 * MDI children, searching from the last child back.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.QcReportModule;
using GALMETRA.Tests.Chemistry;
using Xunit;

namespace GALMETRA.Tests.QcReportModule
{
    public class QcReportJobTests
    {
        internal static T OpenView<T>() where T : Control
        {
            Application.DoEvents();
            // First throws when no such control exists.
            return ShellForm.Instance.MdiChildren.AsEnumerable().Reverse().SelectMany(f => Descendants(f)).OfType<T>().First();
        }

        /// <summary>
        /// Yields every control below the given one depth first, each child before its own
        /// children; the control itself is not included. Being lazy, it lets First in OpenView stop
        /// as soon as a match is found.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child)) yield return grandChild;
            }
        }

        [Fact]
        public void QcReportsInTheSamplesMenuPreviewsTheIonBalanceOfTheSelectedSample()
        {
            // The loader loads 010 as a core module; 008 (from the catalog) makes the Samples menu.
            using (var project = GALMETRA.Tests.SampleModule.SampleModuleJobTests.Open("QcReport"))
            {
                ToolStripMenuItem samples = ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == "Samples");
                var names = samples.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToList();
                // QC reports must come right after Sample reports; if Sample reports were missing,
                // IndexOf gives -1 and the assert would need QC reports at index 0.
                Assert.Equal(names.IndexOf("Sample reports") + 1, names.IndexOf("QC reports"));

                // The item works on the current sample selection, here only the first sample,
                // which is S1.
                ChemistryServices.Samples.ReplaceSampleSelection(new[] { project.SampleIds[0] });
                ToolStripMenuItem item = ChemistryProject.MenuItem("QC reports");
                Assert.True(item.Enabled);
                item.PerformClick();

                // S1's electroneutrality by hand (016's test): (6.8021 - 6.4755) / (6.8021 + 6.4755) = 2.460 %.
                QcBuilderView view = OpenView<QcBuilderView>();
                var model = ProductShell.Field<QcReportModel>(ProductShell.Field<QcReportControl>(view, "_preview"), "_model");
                // A null model fails with Dialogs.All as the message, listing what was shown.
                Assert.True(model != null, project.Dialogs.All);
                Assert.Equal("S1", model.Metadata.SampleId);
                Assert.Equal(2.460, model.Calculated.Single(c => c.Key == "electroneutrality").Value.Value, 3);
                Assert.Equal("MW-1", model.Metadata.Station);

                // Export > Save as Word writes the rendered pages into a .docx (OpenXml).
                string docx = System.IO.Path.Combine(project.Folder, "QC S1.docx");
                // Dialogs are claimed only from tick 2; the file dialog then gets the .docx path.
                project.Dialogs.Handle = (form, ticks) => ticks >= 2 && GALMETRA.Tests.ImportData.ImportProject.AnswerFileDialog(form, docx);
                var export = ProductShell.Field<ToolStripDropDownButton>(view, "_export");
                export.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Save as Word…").PerformClick();
                using (var document = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(docx, false))
                {
                    // Image parts in the main document part show that the pages went in as images.
                    Assert.NotEmpty(document.MainDocumentPart.ImageParts);
                }
            }
        }
    }
}

/*
 * Builds EDD packs with the Quick Checker and loads them through the shell's EDD Packs import,
 * checking the validation log, the preview and the rows that reach the project. WritePack turns
 * sheets of rows into a template, a workbook and a saved submission. RunLoader steps the loader
 * form through its buttons from a modal callback and collects log lines, dialog texts and the
 * final status into a list that the tests assert on. Stations and Samples build the sheets, and
 * rows read back are compared as sorted strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EDDLoader;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.QuickChecker;
using GALMETRA.Tests.ImportData;
using Infragistics.Documents.Excel;
using Xunit;

namespace GALMETRA.Tests.EDDLoader
{
    public class EDDLoaderTests
    {
        /// <summary>
        /// An EDD pack as a data provider makes it: a template of sheets of the open project's
        /// tables (headers "table.Field"), a workbook filled in and read in the Quick Checker, its
        /// submission saved.
        /// </summary>
        private static string WritePack(string folder, string name, params (string Sheet, object[][] Cells)[] sheets)
        {
            // The template is bound to the open project's connection string and id.
            var template = new DataTemplate { ConnectionString = CoreServices.Data.ConnectionString, ProjectID = CoreServices.Project.CurrentProject.Id };
            var workbook = new Workbook(WorkbookFormat.Excel2007);
            foreach (var (sheetName, cells) in sheets)
            {
                var sheet = new TemplateSheet(sheetName);
                // The first row holds "table.Field" headers, e.g. "station.X" gives column X of
                // table station; a header without a dot makes Split('.')[1] throw. Every column is
                // typed VARCHAR.
                foreach (string header in cells[0].Cast<string>())
                {
                    sheet.AddColumn(new TemplateColumn(header.Split('.')[1], header.Split('.')[0]) { DataType = "VARCHAR" });
                }
                template.Sheets.Add(sheet);
                Worksheet worksheet = workbook.Worksheets.Add(sheetName);
                // All rows, the header row included, are written at the same row and column
                // indexes.
                for (int r = 0; r < cells.Length; r++)
                    for (int c = 0; c < cells[r].Length; c++)
                        worksheet.Rows[r].Cells[c].Value = cells[r][c];
            }
            string templatePath = Path.Combine(folder, name + ".tmpl");
            template.SaveTemplate(templatePath);
            string excelPath = Path.Combine(folder, name + ".xlsx");
            workbook.Save(excelPath);

            string packPath = Path.Combine(folder, name + ".zip");
            using (var checker = new QuickCheckerForm(folder))
            {
                checker.Show();
                // opened makes sure the TemplateOpenDialog is answered only once, even if the
                // callback sees it again.
                bool opened = false;
                ImportProject.RunModal(Command(checker, "&File", "&New..."), form =>
                {
                    if (form is TemplateOpenDialog open && !opened)
                    {
                        opened = true;
                        open.TemplateFileName = templatePath;
                        open.ExcelFileName = excelPath;
                        form.BeginInvoke(new MethodInvoker(ProductShell.Find<Button>(open, "btnOK").PerformClick));
                    }
                });
                // One tab per sheet shows that the workbook was read against the template.
                Assert.Equal(sheets.Length, checker.Controls.OfType<TabControl>().Single().TabPages.Count);
                ImportProject.RunModal(Command(checker, "&File", "Save Su&bmission..."), form => ImportProject.AnswerFileDialog(form, packPath));
            }
            Assert.True(File.Exists(packPath));
            return packPath;
        }

        private static ToolStripItem Command(Form form, string menu, string item)
        {
            // Menu texts include their '&' mnemonics; Single throws if the menu or the item is
            // missing or repeated.
            return form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == menu)
                .DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == item);
        }

        private static Button Button(Control form, string name)
        {
            return ProductShell.Find<Button>(form, name);
        }

        /// <summary>
        /// The loader driven as its user would: the packs picked with Browse, then Validate, Preview
        /// (one pack) and Import, the duplicate choice made for several; then Close once the import
        /// has ended, the summary of several packs saved first when a file is given for it.
        /// </summary>
        private static List<string> RunLoader(string[] packs, ValidationUserSelection duplicates = ValidationUserSelection.SkipFile, string summary = null)
        {
            // grid gathers, in order, question lines, the preview line, dialog texts, validation
            // rows and finally the loader status.
            var grid = new List<string>();
            // step is the loader's progress: 0 Browse, 1 duplicates chosen then Validate or
            // Import, 2 validated, 6 previewed, 3 imported, 5 summary saved, 4 closed. It is -1
            // while a posted click has not yet run, so callbacks in between match no branch.
            int step = 0;
            // The file dialog gets the packs quoted and space-separated, e.g. two packs give
            // "a.zip" "b.zip".
            string fileAnswer = string.Join(" ", packs.Select(p => "\"" + p + "\""));
            ImportProject.RunModal(ImportProject.ImportCommand("EDD Packs..."), form =>
            {
                // File dialogs are answered first, with whatever fileAnswer holds at that moment.
                if (ImportProject.AnswerFileDialog(form, fileAnswer))
                {
                    return;
                }
                if (form is FormShowLogBox logBox)
                {
                    // The choices the loader made for the questions stand.
                    grid.AddRange(logBox.ValidationLogs.Select(l => "question " + l.ValidationIssue + ": " + l.ValidationLogDescription));
                    WizardDriver.Continue(logBox);
                    return;
                }
                if (form is ImportPreview preview)
                {
                    grid.Add("preview " + string.Join(", ", ProductShell.Controls(preview).OfType<TabPage>().Select(t => t.Text + " " + ProductShell.Controls(t).OfType<UserControlValidateData>().Count())));
                    preview.Close();
                    return;
                }
                if (!(form is FormEDDLoader loader))
                {
                    // Any other dialog is recorded and closed.
                    grid.Add("dialog " + ImportProject.MessageText(form));
                    form.Close();
                    return;
                }
                // Each click is posted; the step moves on once the click has run.
                Action<string, int> click = (name, next) =>
                {
                    step = -1;
                    loader.BeginInvoke(new MethodInvoker(() => { Button(loader, name).PerformClick(); step = next; }));
                };
                if (step == 0)
                {
                    click("buttonBrowse", 1);
                }
                else if (step == 1)
                {
                    ProductShell.Find<ComboBox>(loader, "comboBoxDuplicates").SelectedValue = duplicates;
                    // One pack is validated first, and imported once valid; several are
                    // validated and imported in one go.
                    click(packs.Length == 1 ? "buttonValidate" : "buttonImport", packs.Length == 1 ? 2 : 3);
                }
                else if (step == 2 && loader.m_formStatus == FormEDDLoader.FormState.ValidationSucceeded)
                {
                    click("buttonPreview", 6);
                }
                else if (step == 6)
                {
                    click("buttonImport", 3);
                }
                else if (step == 2 || step == 3)
                {
                    // The validation log is read from the loader's private field by reflection;
                    // each row becomes "ColumnValidation: ColumnLog".
                    var table = (DataTable)typeof(FormEDDLoader).GetField("m_validationTable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(loader);
                    grid.AddRange(table.Rows.Cast<DataRow>().Select(r => r["ColumnValidation"] + ": " + r["ColumnLog"]));
                    grid.Add(loader.m_formStatus.ToString());
                    // The next file dialog is the summary's save dialog, so fileAnswer switches to
                    // the summary path; without a summary the loader is closed directly.
                    fileAnswer = summary;
                    click(summary != null ? "buttonSummary" : "buttonClose", summary != null ? 5 : 4);
                }
                else if (step == 5)
                {
                    click("buttonClose", 4);
                }
            });
            return grid;
        }

        private static IEnumerable<string> Stations()
        {
            return CoreServices.Data.General.GetTableData("station").Rows.Cast<DataRow>().Select(r => r["Name"] + " " + r["X"] + " " + r["Y"]).OrderBy(s => s);
        }

        /// <summary>
        /// The shell's Import Data, EDD Packs command on a pack built by the Quick Checker for the
        /// open project: the pack's content, checksum, template and project are checked, the
        /// stations validated, then imported.
        /// </summary>
        [Fact]
        public void EDDPackFromTheQuickCheckerIsValidatedAndImportedFromTheShellCommand()
        {
            using (var project = new ImportProject())
            {
                // Two stations: MW-1 at (1.5, 2.5) and MW-2 at (3, 4).
                string pack = WritePack(project.Folder, "stations", Stations(new object[] { "MW-1", 1.5, 2.5 }, new object[] { "MW-2", 3, 4 }));

                List<string> grid = RunLoader(new[] { pack });

                Assert.Equal("ImportSucceeded", grid.Last());
                Assert.Contains(": 2 records to be imported.", grid.Single(l => l.StartsWith("Validating table")));
                Assert.StartsWith("preview station 1", grid.Single(l => l.StartsWith("preview")));
                Assert.DoesNotContain(grid, l => l.StartsWith("dialog"));
                // Stations() formats each row as "name X Y", so the integer coordinates come back
                // as "MW-2 3 4".
                Assert.Equal(new[] { "MW-1 1.5 2.5", "MW-2 3 4" }, Stations());
            }
        }
    
        private static (string, object[][]) Stations(params object[][] rows)
        {
            // Header row first, then the given rows.
            return ("Station", new[] { new object[] { "station.Name", "station.X", "station.Y" } }.Concat(rows).ToArray());
        }

        private static (string, object[][]) Samples(params object[][] rows)
        {
            // Each sample row names its station by station.Name, beside the sample's own name and
            // comment.
            return ("SYS_Sample", new[] { new object[] { "station.Name", "SYS_Sample.Name", "SYS_Sample.Comment" } }.Concat(rows).ToArray());
        }

        private static IEnumerable<string> SampleRows()
        {
            return CoreServices.Data.General.GetTableData("SYS_Sample").Rows.Cast<DataRow>().Select(r => r["Name"] + " " + r["Comment"]).OrderBy(s => s);
        }

        /// <summary>
        /// Several packs are validated and imported one by one, each in its own transaction;
        /// samples already in the project are skipped with the whole pack, rejected, or
        /// replaced, as chosen; the summary lists each pack.
        /// </summary>
        [Fact]
        public void DuplicatesInSeveralPacksAreSkippedRejectedOrReplacedAsChosen()
        {
            using (var project = new ImportProject())
            {
                // Stations are loaded first, then sample S1 with comment "old" on MW-1, so later
                // packs meet a duplicate.
                RunLoader(new[] { WritePack(project.Folder, "first", Stations(new object[] { "MW-1", 1, 1 }, new object[] { "MW-2", 2, 2 })) });
                RunLoader(new[] { WritePack(project.Folder, "samples", Samples(new object[] { "MW-1", "S1", "old" })) });
                Assert.Equal(new[] { "S1 old" }, SampleRows());
                // second repeats S1 with comment "new"; third adds S2 on MW-2.
                string[] packs = { WritePack(project.Folder, "second", Samples(new object[] { "MW-1", "S1", "new" })), WritePack(project.Folder, "third", Samples(new object[] { "MW-2", "S2", "third" })) };

                List<string> grid = RunLoader(packs, ValidationUserSelection.SkipFile);
                // SkipFile drops the whole second pack, while third still imports.
                Assert.Contains("second - File skipped: ", grid);
                Assert.Contains("third: Imported", grid);
                Assert.Equal(new[] { "S1 old", "S2 third" }, SampleRows());

                // Both packs now hold samples that already exist (S1 and S2), so Reject changes
                // nothing.
                RunLoader(packs, ValidationUserSelection.Reject);
                Assert.Equal(new[] { "S1 old", "S2 third" }, SampleRows());

                string summary = Path.Combine(project.Folder, "summary.txt");
                // Replace overwrites S1's comment and writes the summary file, which counts both
                // packs as imported.
                RunLoader(packs, ValidationUserSelection.Replace, summary);
                Assert.Equal(new[] { "S1 new", "S2 third" }, SampleRows());
                Assert.Contains("Files imported:\t2", File.ReadAllText(summary));
            }
        }
    }
}

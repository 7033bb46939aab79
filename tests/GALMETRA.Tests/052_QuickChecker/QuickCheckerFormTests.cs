/*
 * Drives the quick checker window end to end through its menus, with no one at the keyboard. Each
 * test writes a template and a workbook into its own temporary folder and opens the form. While
 * the File > New click is still running, WithDialogs answers the modal windows that the click
 * opens. WithDialogs returns the titles of any other windows it had to close, so an empty list
 * means no error or warning appeared. Results are read back from the tab page's SheetControl, its
 * grid and the error list box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.QuickChecker;
using Infragistics.Documents.Excel;
using Xunit;

namespace GALMETRA.Tests.QuickChecker
{
    public class QuickCheckerFormTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder, and
        /// Dispose removes it recursively with everything written into it.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "qcform_" + Path.GetRandomFileName());

        public QuickCheckerFormTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Builds the one-sheet template that all three tests share: sheet Sample, also called
        /// Samples, with a required name column and a numeric depth column in metres. The first
        /// workbook's sheet and headers match these aliases. The second test's workbook matches
        /// none of them, which makes the mapping form open.
        /// </summary>
        private static TemplateSheet Sheet()
        {
            var sheet = new TemplateSheet("Sample");
            sheet.AddAlias("Samples");
            var name = new TemplateColumn("name", "Sample");
            name.AddAlias("Name");
            name.AddValidationRule(new ValidationRule { Type = ValidationRule.ValidationRuleType.NotNull });
            var depth = new TemplateColumn("depth", "Sample") { DataType = "FLOAT", UnitType = "m" };
            depth.AddAlias("Depth");
            depth.AddValidationRule(new ValidationRule { Type = ValidationRule.ValidationRuleType.Numeric });
            sheet.AddColumn(name);
            sheet.AddColumn(depth);
            return sheet;
        }

        /// <summary>
        /// Saves a template that holds only that sheet as edd.tmpl, which is the same name the
        /// submission zip is later expected to contain.
        /// </summary>
        private string WriteTemplate()
        {
            var template = new DataTemplate();
            template.Sheets.Add(Sheet());
            string path = Path.Combine(m_folder, "edd.tmpl");
            template.SaveTemplate(path);
            return path;
        }

        /// <summary>
        /// Each params array is one worksheet row counted from the top, so the first array is the
        /// header row. Every cell is written as text, even "12.5". The file is named after the
        /// sheet, so two workbooks with the same sheet name would share a path.
        /// </summary>
        private string WriteWorkbook(string sheet, params string[][] cells)
        {
            var workbook = new Workbook(WorkbookFormat.Excel2007);
            Worksheet worksheet = workbook.Worksheets.Add(sheet);
            for (int r = 0; r < cells.Length; r++)
                for (int c = 0; c < cells[r].Length; c++)
                    worksheet.Rows[r].Cells[c].Value = cells[r][c];
            string path = Path.Combine(m_folder, sheet + ".xlsx");
            workbook.Save(path);
            return path;
        }

        // Answers each modal window the form opens while the action runs: the open dialog gets the
        // two files, the mapping form is handed to map, message boxes are noted and closed.
        private static List<string> WithDialogs(Action action, string template, string excel, Action<TemplateMappingForm> map = null)
        {
            var messages = new List<string>();
            // A Windows Forms timer ticks on the UI thread, and a modal window runs its own
            // message loop, so the ticks keep firing while the action is blocked inside a dialog.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The list is copied first because clicking OK or closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (form is TemplateOpenDialog)
                    {
                        // Find(...)[0] throws if the dialog has no control with that name, so a
                        // renamed box fails the test instead of leaving the dialog open.
                        form.Controls.Find("textBoxTemplateFile", true)[0].Text = template;
                        form.Controls.Find("textBoxExcel", true)[0].Text = excel;
                        ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                    }
                    else if (form is TemplateMappingForm mapping && map != null)
                    {
                        map(mapping);
                        ((Button)mapping.AcceptButton).PerformClick();
                    }
                    else
                    {
                        // Any other modal form, including a mapping form when no map was given,
                        // counts as a message: its title is noted and it is closed.
                        messages.Add(form.Text);
                        form.Close();
                    }
                }
            };
            timer.Start();
            // Disposing in finally stops the ticks even when the action throws, so the timer never
            // answers windows after the action ends.
            try { action(); } finally { timer.Dispose(); }
            return messages;
        }

        /// <summary>
        /// Menu and item texts must include the mnemonic ampersand, as in "&amp;File". Single
        /// throws if a text is missing or appears twice.
        /// </summary>
        private static void Click(Form form, string menu, string item)
        {
            form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == menu)
                .DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == item).PerformClick();
        }

        // A new user's round: File > New with a template and an .xlsx workbook (read without OLE
        // DB), the sheet mapped by its alias and columns by name and caption, Check > Validate
        // listing the text in a number and the row with no name, the work file saved and reopened,
        // the submission zip; then a workbook that cannot be read leaves no old sheets behind.
        [Fact]
        public void AnExcelWorkbookIsCheckedSavedReopenedAndSubmitted()
        {
            string templatePath = WriteTemplate();
            // There are three data rows under the header. MW-1 is valid, MW-2 has text in the
            // numeric depth, and the last row has no name, so Validate should report exactly two
            // problems.
            string excelPath = WriteWorkbook("Samples", new[] { "Name", "Depth (m)" }, new[] { "MW-1", "12.5" }, new[] { "MW-2", "deep" }, new[] { "", "3" });

            using (var form = new QuickCheckerForm(m_folder))
            {
                form.Show();
                Assert.Empty(WithDialogs(() => Click(form, "&File", "&New..."), templatePath, excelPath));
                var page = form.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Single();
                var sheet = (SheetControl)page.Controls[0];
                Assert.Equal("Samples", page.Text);
                // The header row becomes the grid's column headers, which leaves three data rows.
                Assert.Equal(3, sheet.GetGridDataTable().Rows.Count);
                var headers = sheet.Grid.Controls.OfType<DataGridView>().Single().Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText);
                Assert.Equal(new[] { "Name", "Depth (m)" }, headers);

                Click(form, "&Check", "&Validate");
                var errors = form.Controls.OfType<ListBox>().Single();
                var shown = errors.Items.Cast<object>().Select(errors.GetItemText).ToList();
                Assert.Equal(2, shown.Count);
                Assert.Contains(shown, t => t.Contains("Name") && t.Contains("empty"));
                Assert.Contains(shown, t => t.Contains("deep"));

                // The presenter is private, so it is read by reflection. Calling Save and
                // SaveFileSubmission directly avoids the file dialogs the menu would open.
                var presenter = (QuickCheckerPresenter)typeof(QuickCheckerForm).GetField("m_presenter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                string workPath = Path.Combine(m_folder, "work.qck"), zipPath = Path.Combine(m_folder, "submission.zip");
                Assert.True(presenter.Save(workPath));
                presenter.SaveFileSubmission(zipPath);
                // The archive should hold the data as text and as a workbook, plus the template.
                // The names are sorted so the check does not depend on entry order.
                using (var zip = ZipFile.OpenRead(zipPath))
                    Assert.Equal(new[] { "data.txt", "data.xlsx", "edd.tmpl" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n));

                // Passing the work file where the template goes and leaving the workbook empty
                // reopens the saved work. Its second row still carries the invalid "deep", so
                // invalid text survives the save and reload.
                Assert.Empty(WithDialogs(() => Click(form, "&File", "&New..."), workPath, ""));
                var reopened = (SheetControl)form.Controls.OfType<TabControl>().Single().TabPages[0].Controls[0];
                Assert.Equal(new object[] { "MW-2", "deep" }, reopened.GetGridDataTable().Rows[1].ItemArray);

                string broken = Path.Combine(m_folder, "broken.xlsx");
                File.WriteAllText(broken, "not a workbook");
                // Exactly one window, the read error, is expected, and afterwards the old Samples
                // tab must be gone.
                Assert.Single(WithDialogs(() => Click(form, "&File", "&New..."), templatePath, broken));
                Assert.Empty(form.Controls.OfType<TabControl>().Single().TabPages);
            }
        }

        // A workbook whose sheet and name column match nothing is mapped by hand: the sheet is
        // chosen and each template field given its column.
        [Fact]
        public void AWorkbookThatMatchesNothingIsMappedByHand()
        {
            string templatePath = WriteTemplate();
            // The sheet name Data and the headers Well and m match neither the template's sheet
            // nor its column aliases.
            string excelPath = WriteWorkbook("Data", new[] { "Well", "m" }, new[] { "MW-1", "12.5" }, new[] { "MW-2", "7" });

            using (var form = new QuickCheckerForm(m_folder))
            {
                form.Show();
                WithDialogs(() => Click(form, "&File", "&New..."), templatePath, excelPath, mapping =>
                {
                    // The combo box picks the workbook sheet. The fields table has one row per
                    // template column, in the order Sheet() added them, so row 0 is name and row 1
                    // is depth.
                    mapping.Controls.OfType<ComboBox>().Single().SelectedItem = "Data";
                    var fields = (DataTable)mapping.Controls.OfType<DataGridView>().Single().DataSource;
                    fields.Rows[0][TemplateMappingViewPresenter.EXCEL_COLUMN_NAME] = "Well";
                    fields.Rows[1][TemplateMappingViewPresenter.EXCEL_COLUMN_NAME] = "m";
                });
                // The list of closed windows is not checked here; the test judges only by the data
                // that reached the grid.
                var sheet = (SheetControl)form.Controls.OfType<TabControl>().Single().TabPages[0].Controls[0];
                Assert.Equal(new object[] { "MW-2", "7" }, sheet.GetGridDataTable().Rows[1].ItemArray);
            }
        }

        // Stepping into the grid's add row and then validating adds no empty record.
        [Fact]
        public void ValidateLeavesTheUntouchedAddRowOut()
        {
            TemplateSheet templateSheet = Sheet();
            using (var form = new Form())
            {
                // The control is hosted in a plain form that is shown, so the grid creates its
                // rows and can take a current cell.
                var sheet = new SheetControl(false) { TemplateSheet = templateSheet, Dock = DockStyle.Fill };
                form.Controls.Add(sheet);
                form.Show();
                // The table built from the template has the name and depth columns in that order,
                // so each Rows.Add gives a name and then a depth.
                DataTable table = QuickCheckerPresenter.GetTemplateColumns(templateSheet);
                table.Rows.Add("MW-1", "1");
                table.Rows.Add("MW-2", "2");
                sheet.SetData(table);
                var logs = new List<ValidationLog>();
                sheet.InvalidData += logs.Add;
                var view = sheet.Grid.Controls.OfType<DataGridView>().Single();
                // Putting the current cell on the grid's new-row line matches a user stepping past
                // the last record.
                view.CurrentCell = view.Rows[view.NewRowIndex].Cells[0];

                // An empty record would break the name column's NotNull rule. A true result, two
                // rows and no InvalidData log together show that the add row was left out.
                Assert.True(sheet.ValidateData(templateSheet));
                Assert.Equal(2, sheet.GetGridDataTable().Rows.Count);
                Assert.Empty(logs);
            }
        }
    }
}

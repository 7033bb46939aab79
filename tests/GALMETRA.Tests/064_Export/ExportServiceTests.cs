/*
 * Exercises CoreServices.Export on the same two-row Results table. It writes the table and an
 * UltraGrid to CSV, XLS, XLSX and HTML, exports a grid through its save dialog, exports to Access
 * without an Access engine, and fills an Excel template from a table and from a grid. The template
 * tests share ExportToTemplate. It puts a template file into the tables templates folder, drives
 * the template, save and progress forms through shell.Handle, runs the export and then removes the
 * file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using Infragistics.Documents.Excel;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace GALMETRA.Tests.Export
{
    public class ExportServiceTests
    {
        /// <summary>
        /// Builds two rows with Station as string and Value as double; 1.5 and 2.25 are exact in
        /// binary, so they print as written in CSV and compare equal after the Excel round trip.
        /// </summary>
        private static DataTable Results()
        {
            var table = new DataTable("Results");
            table.Columns.Add("Station", typeof(string));
            table.Columns.Add("Value", typeof(double));
            table.Rows.Add("MW-1", 1.5);
            table.Rows.Add("MW-2", 2.25);
            return table;
        }

        [Fact]
        public void TheExportServiceWritesATableAndAGridToEachFormat()
        {
            // The Guid gives each run its own temp folder, and the finally block deletes it even
            // when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.064", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The shell is disposed before the folder is deleted.
                using (new ProductShell(new TestProduct("ExportTest", new string[0], "SQLite")))
                {
                    IExportService export = CoreServices.Export;

                    string csv = Path.Combine(folder, "r.csv"), xls = Path.Combine(folder, "r.xls"), xlsx = Path.Combine(folder, "r.xlsx"), htm = Path.Combine(folder, "r.htm");
                    Assert.True(export.ExportDataTableToFile(Results(), ExportFileType.CSV, csv));
                    Assert.True(export.ExportDataTableToFile(Results(), ExportFileType.XLS, xls));
                    Assert.True(export.ExportDataTableToFile(Results(), ExportFileType.XLSX, xlsx));
                    Assert.True(export.ExportDataTableToFile(Results(), ExportFileType.HTML, htm));

                    // The CSV holds a header line and then one unquoted line per row.
                    Assert.Equal(new[] { "Station,Value", "MW-1,1.5", "MW-2,2.25" }, File.ReadAllLines(csv));
                    foreach (string excel in new[] { xls, xlsx })
                    {
                        // Row 0 holds the headers, so row 2 is the second data row.
                        Worksheet sheet = Workbook.Load(excel).Worksheets[0];
                        Assert.Equal("Station", sheet.Rows[0].Cells[0].Value);
                        Assert.Equal("MW-2", sheet.Rows[2].Cells[0].Value);
                        Assert.Equal(2.25, Convert.ToDouble(sheet.Rows[2].Cells[1].Value));
                    }
                    Assert.Contains("<td align='left' valign='top'>MW-1</td>", File.ReadAllText(htm));

                    // A grid exports what it shows: its hidden column stays out.
                    var grid = new UltraGrid { BindingContext = new BindingContext(), DataSource = Results() };
                    grid.DataBind();
                    grid.DisplayLayout.Bands[0].Columns["Value"].Hidden = true;
                    string gridCsv = Path.Combine(folder, "grid.csv");
                    Assert.True(export.ExportUltraGridToFile(grid, ExportFileType.CSV, gridCsv, false));
                    // TrimEnd(',') allows for trailing separators, so only the columns that are
                    // written count.
                    Assert.Equal(new[] { "Station", "MW-1", "MW-2" }, File.ReadAllLines(gridCsv).Select(l => l.TrimEnd(',')));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheGridExportOffersTheTypesItWritesAndSaysWhenItCannotOpenTheFile()
        {
            using (var shell = new ProductShell(new TestProduct("GridExportTest", new string[0], "SQLite")))
            {
                var grid = new UltraGrid { BindingContext = new BindingContext(), DataSource = Results() };
                grid.DataBind();
                string filter = null;
                shell.Handle = (form, ticks) =>
                {
                    // Reads the dialog form's private "owner" field by reflection to reach the
                    // FileDialog behind it; ?? keeps the first filter found.
                    filter = filter ?? (form.GetType().GetField("owner", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(form) as FileDialog)?.Filter;
                    return false;
                };
                // The shell gives this path to the save dialog, so the grid is written as HTML.
                string htm = Path.Combine(shell.Folder, "r.htm");
                shell.FileName = htm;

                // Written, then opened on the user's yes: no program opens it here.
                CoreServices.Export.Export(grid, false);

                // A filter reads "description|pattern|…", so odd indexes are the patterns; Subset
                // checks that the four written types are among them.
                Assert.Subset(new System.Collections.Generic.HashSet<string>(filter.Split('|').Where((s, i) => i % 2 == 1)), new System.Collections.Generic.HashSet<string> { "*.csv", "*.xls", "*.xlsx", "*.htm" });
                Assert.Contains("MW-2", File.ReadAllText(htm));
                // Opening the written file fails, and the export reports it in a dialog.
                Assert.Contains(shell.Dialogs.Texts, t => t.Contains("The file could not be opened."));
            }
        }

        [Fact]
        public void AnAccessExportReachesTheMissingAccessEngineAndSaysSo()
        {
            using (var shell = new ProductShell(new TestProduct("AccessExportTest", new string[0], "SQLite")))
            {
                string mdb = Path.Combine(shell.Folder, "r.accdb");

                // The export returns false when the Access step fails.
                Assert.False(CoreServices.Export.ExportDataTableToFile(Results(), ExportFileType.ACCDB, mdb));

                // The empty database is laid down, then opening it finds no Access engine (Mono has no OleDb).
                Assert.Contains(shell.Dialogs.Texts, t => t.Contains("Failed to export data to Access."));
                // The engine's exception text reaches the shell's record.
                Assert.Contains("OleDb is not implemented", shell.Seen);
            }
        }

        // Lays a template into the tables templates, picks it and saves the report as saved while export runs; the template goes again.
        private static void ExportToTemplate(ProductShell shell, string templateName, string saved, Action export)
        {
            // The templates folder may not exist yet on a new product.
            string templates = CoreServices.Export.ExcelTablesTemplatesFolderPath;
            Directory.CreateDirectory(templates);
            // The Guid keeps the name clear of other templates, since the form picks the template
            // by its file name.
            string template = Path.Combine(templates, templateName + " " + Guid.NewGuid().ToString("N") + ".xlsx");
            File.Move(PrintReady.ExcelPrintReadyTests.WriteTemplate(), template);
            try
            {
                shell.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name == "ExportForm")
                    {
                        // The export runs as the form opens; its button closes it once done.
                        if (!ProductShell.Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker").IsBusy && ticks > 3) ProductShell.Click(ProductShell.Field<Button>(form, "buttonCancel"));
                        return ticks < 50;
                    }
                    // The template and save forms are acted on only at tick 3; other forms are
                    // kept in play until then.
                    if (ticks != 3) return ticks < 3;
                    if (form.GetType().Name == "OpenOfficeTemplateForm")
                    {
                        ProductShell.Field<ComboBox>(form, "comboBoxTemplates").SelectedItem = Path.GetFileName(template);
                        ProductShell.Click(ProductShell.Field<Button>(form, "buttonOK"));
                        return true;
                    }
                    if (form.GetType().Name != "SaveReportDialog") return false;
                    // The path is typed into the dialog and its AcceptButton clicked, so the
                    // report is saved at the path the test reads.
                    ProductShell.Field<TextBox>(form, "textBoxFilePath").Text = saved;
                    ProductShell.Click(form.AcceptButton);
                    return true;
                };

                // The saved report is then opened in the program files of its type open with: none here.
                Assert.Throws<System.ComponentModel.Win32Exception>(export);
            }
            finally
            {
                // Deleting the template in finally keeps it out of later runs, even if an
                // assertion fails.
                File.Delete(template);
            }
        }

        [Fact]
        public void ATableFillsTheExcelTemplatePickedFromTheTablesTemplatesAndIsSaved()
        {
            using (var shell = new ProductShell(new TestProduct("ExcelTemplateTest", new string[0], "SQLite")))
            {
                string saved = Path.Combine(shell.Folder, "report.xlsx");

                ExportToTemplate(shell, "Wells table", saved, () => CoreServices.Export.ExportToExcelTemplate(Results(), "Wells"));

                Assert.True(File.Exists(saved), shell.Seen);
                Worksheet sheet = Workbook.Load(saved).Worksheets["Data"];
                // The title "Wells" lands in the first cell, the headers in row 2 from column 1,
                // and the second data row in row 4.
                Assert.Equal("Wells", sheet.Rows[0].Cells[0].Value);
                Assert.Equal("Station", sheet.Rows[2].Cells[1].Value);
                Assert.Equal("MW-2", sheet.Rows[4].Cells[1].Value);
            }
        }

        [Fact]
        public void AGridWithTwoColumnsOfOneCaptionFillsTheExcelTemplate()
        {
            using (var shell = new ProductShell(new TestProduct("GridTemplateTest", new string[0], "SQLite")))
            {
                string saved = Path.Combine(shell.Folder, "grid.xlsx");
                var grid = new UltraGrid { BindingContext = new BindingContext(), DataSource = Results() };
                grid.DataBind();
                // Both columns now have the caption "Station", so the template is filled with two
                // columns of one caption.
                grid.DisplayLayout.Bands[0].Columns["Value"].Header.Caption = "Station";

                ExportToTemplate(shell, "Wells grid", saved, () => CoreServices.Export.ExportToExcelTemplate(grid, "Wells", false));

                Worksheet sheet = Workbook.Load(saved).Worksheets["Data"];
                // Both values land by position: the station in column 1 and the value in column 2.
                Assert.Equal("MW-2", sheet.Rows[4].Cells[1].Value);
                Assert.Equal(2.25, Convert.ToDouble(sheet.Rows[4].Cells[2].Value));
            }
        }
    }
}

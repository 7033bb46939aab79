/*
 * Drives the chemical spreadsheet converter and its import wizard end to end, calling private
 * handlers by reflection where a user would click. MapTable does the mapping step the way a user
 * would. RunWizard clicks Import and answers each form that opens: the validation log box, any
 * other dialog, and each wizard step in turn. It returns a log that ends with "finished" or "stuck
 * at" a step. WriteWorkbook writes a workbook for the input. One test converts a workbook and a
 * text file in two layouts and checks the rows the project receives. The other test reads JSON
 * with a template.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportChemicalData.ChemicalSpreadSheetConverter;
using GALMETRA.Tests.ImportData;
using Infragistics.Documents.Excel;
using Xunit;

namespace GALMETRA.Tests.ImportChem
{
    public class ChemicalImportTests
    {
        /// <summary>
        /// The handlers and fields reached by reflection are private instance members.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        private static void Call(object owner, string method, params object[] args)
        {
            // GetMethod returns null for a wrong name, so a misspelt handler fails here with
            // NullReferenceException.
            owner.GetType().GetMethod(method, Private).Invoke(owner, args);
        }

        /// <summary>
        /// Picks the destination table in the mapping step as its user does, through the
        /// category and table lists, then maps the given source columns to destination fields
        /// through the source grid's lists.
        /// </summary>
        private static void MapTable(UserControlDataMapping mapping, string tableName, Dictionary<string, string> columns)
        {
            Table table = BaseServices.TemplateService.Template.GetTableByName(tableName);
            ComboBox category = ProductShell.Field<ComboBox>(mapping, "comboBoxCategory"), tables = ProductShell.Field<ComboBox>(mapping, "comboBoxTable");
            // Setting SelectedItem in code does not raise SelectionChangeCommitted in WinForms, so
            // each handler is called directly afterwards. The category is chosen before the table,
            // as a user would.
            category.SelectedItem = table.Category;
            Call(mapping, "ComboBoxCategory_SelectionChangeCommitted", category, EventArgs.Empty);
            tables.SelectedItem = table;
            Call(mapping, "ComboBoxTable_SelectionChangeCommitted", tables, EventArgs.Empty);
            DataGridView source = ProductShell.Field<DataGridView>(mapping, "dataGridViewSource"), destination = ProductShell.Field<DataGridView>(mapping, "dataGridViewDestination");
            foreach (var pair in columns)
            {
                // The destination row is found by the field name in its first cell. Its index is
                // then used as the source row, so the two grids' rows are taken to line up.
                int row = destination.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == pair.Key).Index;
                int column = source.Columns["ColumnSourceFieldName"].Index;
                source.CurrentCell = source.Rows[row].Cells[column];
                // The cell just made current is also written into the control's private row and
                // column fields.
                mapping.GetType().GetField("m_currentSourceRow", Private).SetValue(mapping, row);
                mapping.GetType().GetField("m_currentSourceColumn", Private).SetValue(mapping, column);
                // A new ComboBox with the source field list's items is passed as the sender. If
                // pair.Value is not in that list, SelectedItem stays null.
                var list = new ComboBox();
                list.Items.AddRange(ProductShell.Field<List<string>>(mapping, "m_sourceFieldList").Cast<object>().ToArray());
                list.SelectedItem = pair.Value;
                Call(mapping, "Combo_SelectionChangeCommitted", list, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The import wizard the converter's Import opens, moved on with Next (posted) at each
        /// step: the file as the converter gives it, the table mapped, the problems accepted as
        /// offered, Finish, then Close. A step that Next does not leave ends the run.
        /// </summary>
        private static List<string> RunWizard(ChemicalSpreadSheetConverter converter, string tableName, Dictionary<string, string> columns)
        {
            // The log collects validation lines, the text of other dialogs and the final outcome.
            var log = new List<string>();
            // This holds the steps already handled. A step that is added a second time means Next
            // did not leave it.
            var shown = new HashSet<Control>();
            // Set while a click is queued and not yet run, so the callbacks in between do nothing.
            bool posted = false;
            Button import = ProductShell.Controls(converter).OfType<Button>().Single(b => b.Text == "Import...");
            ImportProject.RunModal(import.PerformClick, form =>
            {
                if (form is FormShowLogBox box)
                {
                    // Each validation log becomes a line of the form "type issue: description",
                    // which the tests search by prefix and text.
                    log.AddRange(box.ValidationLogs.Select(l => l.ValidationResultType + " " + l.ValidationIssue + ": " + l.ValidationLogDescription));
                    // Stations not yet in the project are appended.
                    WizardDriver.Continue(box, new Dictionary<ValidationLogActionRequiredType, ValidationUserSelection> { { ValidationLogActionRequiredType.StationMissingInDB_AppendOrReject, ValidationUserSelection.Append } });
                    return;
                }
                // Any form other than the wizard is logged by its text and closed, except the
                // converter window itself.
                if (!(form is FormWizardImportChemicalData wizard))
                {
                    if (form != converter)
                    {
                        log.Add("dialog " + ImportProject.MessageText(form));
                        form.Close();
                    }
                    return;
                }
                if (posted)
                {
                    return;
                }
                Button next = ProductShell.Field<Button>(wizard, "buttonNext"), cancel = ProductShell.Field<Button>(wizard, "buttonCancel");
                // Exactly one of the three step controls is visible at a time. Single throws if
                // none or several are.
                Control step = new[] { "userControlSelectDataSource1", "userControlDataMapping1", "userControlValidateData1" }.Select(n => ProductShell.Field<Control>(wizard, n)).Single(c => c.Visible);
                // A disabled Next means the last step is done, logged as "finished". An enabled
                // Next on a step already seen logs "stuck at" that step's type. Either way Cancel
                // is queued to end the run.
                if (!next.Enabled || !shown.Add(step))
                {
                    log.Add(next.Enabled ? "stuck at " + step.GetType().Name : "finished");
                    posted = true;
                    // BeginInvoke queues the click on the form's thread, so it runs after this
                    // callback returns.
                    wizard.BeginInvoke(new MethodInvoker(cancel.PerformClick));
                    return;
                }
                if (step is userControlSelectDataSource)
                {
                    // The converter writes comma-separated text.
                    ProductShell.Find<CheckBox>(step, "checkBoxComma").Checked = true;
                }
                if (step is UserControlDataMapping mapping)
                {
                    MapTable(mapping, tableName, columns);
                }
                posted = true;
                // posted is cleared only after Next has run, so the next callback handles the step
                // that follows.
                wizard.BeginInvoke(new MethodInvoker(() => { next.PerformClick(); posted = false; }));
            });
            return log;
        }

        /// <summary>
        /// Each inner array is one row written from column 0, so rows may differ in length. The
        /// file is always named results.xlsx in the given folder.
        /// </summary>
        internal static string WriteWorkbook(string folder, params object[][] cells)
        {
            var workbook = new Workbook(WorkbookFormat.Excel2007);
            Worksheet worksheet = workbook.Worksheets.Add("Results");
            for (int r = 0; r < cells.Length; r++)
                for (int c = 0; c < cells[r].Length; c++)
                    worksheet.Rows[r].Cells[c].Value = cells[r][c];
            string path = Path.Combine(folder, "results.xlsx");
            workbook.Save(path);
            return path;
        }

        /// <summary>
        /// The converter (the program's window) with a project open: a workbook of samples in
        /// rows (a column per parameter) turned into one analysed value per row and handed to the
        /// import wizard for the samples, their stations appended; its analysed values refused
        /// for the value that is no number; then a text file of samples in columns (a row per
        /// parameter) imported as analysed values of those samples.
        /// </summary>
        [Fact]
        public void SpreadsheetsInEachLayoutAreConvertedAndImportedThroughTheWizard()
        {
            using (var project = new ImportProject())
            {
                // The parameters must exist before import, and the column headers "Ca" and "Mg"
                // name them. Their ids are checked at the end.
                ChemicalServices.Parameters.CreateNewMeasuredParameter("Ca", "Calcium", null, null, null, null, null, null, null, null);
                ChemicalServices.Parameters.CreateNewMeasuredParameter("Mg", "Magnesium", null, null, null, null, null, null, null, null);
                // "abc" is the value that is no number, which the analysed values import must
                // refuse.
                string workbook = WriteWorkbook(project.Folder,
                    new object[] { "Station", "SYS_Sample.Name", "SampleDate", "Ca", "Mg" },
                    new object[] { "MW-1", "S1", "2024-01-02", 10, 1.5 },
                    new object[] { "MW-2", "S2", "2024-01-03", 12, "abc" });
                string text = Path.Combine(project.Folder, "results.csv");
                // The text is separated by semicolons. S2 has no Mg value, and the last assertion
                // shows that empty cell is left out.
                File.WriteAllLines(text, new[] { "SYS_Sample#Name;S1;S2", "Ca;10;12", "Mg;1.5;" });
                // Each pair maps a destination field (the key) to a converted source column (the
                // value).
                var analyses = new Dictionary<string, string> { { "Sample_Id", "SYS_Sample#Name" }, { "Parameter_Id", "Parameter" } };

                using (var converter = new ChemicalSpreadSheetConverter())
                {
                    converter.Show();
                    converter.Layout = typeof(SamplesInRowsDataFormat);
                    // Three sample fields keep the first three columns on every row, and each
                    // parameter column becomes a Parameter and Value pair. The header
                    // "SYS_Sample.Name" comes back as "SYS_Sample#Name".
                    converter.SampleFields = 3;
                    DataTable table = converter.ReadSpreadsheet(workbook);
                    Assert.Equal(new[] { "Station", "SYS_Sample#Name", "SampleDate", "Parameter", "Value" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                    // Two samples with two parameters each give 4 rows, and the "abc" value is
                    // still among them.
                    Assert.Equal(4, table.Rows.Count);

                    // An empty column map imports the samples as the converter gives them. The
                    // warning for stations not in the project is answered with Append, which adds
                    // MW-1 and MW-2.
                    List<string> log = RunWizard(converter, "SYS_Sample", new Dictionary<string, string>());
                    Assert.Equal("finished", log.Last());
                    Assert.Contains(log, l => l.StartsWith("Warning") && l.Contains("not in the project"));
                    Assert.Equal(new[] { "MW-1", "MW-2" }, ImportProject.Rows("station", "Name"));
                    Assert.Equal(new[] { "S1 01/02/2024 00:00:00", "S2 01/03/2024 00:00:00" }, ImportProject.Rows("SYS_Sample", "Name", "SampleDate"));

                    log = RunWizard(converter, "SYS_SampleAnalysis", analyses);
                    // The non-numeric value shows up in a dialog quoting "abc". The wizard then
                    // stays on the mapping step, and no analysed value is written.
                    Assert.Contains(log, l => l.StartsWith("dialog") && l.Contains("\"abc\""));
                    Assert.Equal("stuck at UserControlDataMapping", log.Last());
                    Assert.Empty(ImportProject.Rows("SYS_SampleAnalysis", "Value"));

                    converter.Layout = typeof(SamplesInColumnsDataFormat);
                    // Zero sample fields with samples in columns give the first row's sample names
                    // and one row per parameter, as the expected columns show.
                    converter.SampleFields = 0;
                    table = converter.ReadSpreadsheet(text);
                    Assert.Equal(new[] { "SYS_Sample#Name", "Parameter", "Value" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                    log = RunWizard(converter, "SYS_SampleAnalysis", analyses);
                    Assert.Equal("finished", log.Last());
                    int ca = ChemicalServices.Parameters.GetParameter("Ca").Id, mg = ChemicalServices.Parameters.GetParameter("Mg").Id;
                    // Each row reads Sample_Id Parameter_Id Value. The ids 1 and 2 are S1 and S2
                    // from the earlier import, and S2's empty Mg gives no row.
                    Assert.Equal(new[] { $"1 {ca} 10", $"1 {mg} 1.5", $"2 {ca} 12" }, ImportProject.Rows("SYS_SampleAnalysis", "Sample_Id", "Parameter_Id", "Value"));
                }
            }
        }

        /// <summary>
        /// A mobile JSON file is read with the EDD template beside it (its columns typed and named
        /// "table#column"), then converted from samples in rows; the empty value is left out.
        /// </summary>
        [Fact]
        public void JsonFileIsReadWithItsTemplateAndConverted()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GalmetraJson" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var sheet = new TemplateSheet("Results");
                // Each template column's alias is its own name, which matches the "name" of the
                // JSON columns.
                foreach (var (table, column, type) in new[] { ("station", "name", "VARCHAR"), ("SYS_Sample", "Name", "VARCHAR"), ("Results", "Ca", "FLOAT"), ("Results", "Mg", "FLOAT") })
                {
                    var templateColumn = new TemplateColumn(column, table) { DataType = type };
                    templateColumn.AddAlias(column);
                    sheet.AddColumn(templateColumn);
                }
                var template = new DataTemplate();
                template.Sheets.Add(sheet);
                // The template is saved beside the JSON file in the same folder.
                template.SaveTemplate(Path.Combine(folder, "mobile.tmpl"));
                string json = Path.Combine(folder, "collected.json");
                File.WriteAllText(json, @"{ ""Stations"": [ { ""name"": ""MW-1"", ""tables"": [ { ""name"": ""Results"", ""rows"": [
                    { ""rowid"": 1, ""Columns"": [ { ""name"": ""name"", ""tableName"": ""station"", ""value"": ""MW-1"" }, { ""name"": ""Name"", ""tableName"": ""SYS_Sample"", ""value"": ""S1"" },
                                                  { ""name"": ""Ca"", ""tableName"": ""Results"", ""value"": ""10.5"" }, { ""name"": ""Mg"", ""tableName"": ""Results"", ""value"": """" } ] },
                    { ""rowid"": 2, ""Columns"": [ { ""name"": ""name"", ""tableName"": ""station"", ""value"": ""MW-1"" }, { ""name"": ""Name"", ""tableName"": ""SYS_Sample"", ""value"": ""S2"" },
                                                  { ""name"": ""Ca"", ""tableName"": ""Results"", ""value"": ""11"" }, { ""name"": ""Mg"", ""tableName"": ""Results"", ""value"": ""2"" } ] } ] } ] } ] }");

                using (var converter = new ChemicalSpreadSheetConverter())
                {
                    converter.Layout = typeof(SamplesInRowsDataFormat);
                    // Two sample fields keep station#name and SYS_Sample#Name, and the Results
                    // columns become parameters named "table#column".
                    converter.SampleFields = 2;
                    DataTable table = converter.ReadSpreadsheet(json);
                    Assert.Equal(new[] { "station#name", "SYS_Sample#Name", "Parameter", "Value" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                    // S1's empty Mg is dropped, which leaves three rows from four values.
                    Assert.Equal(new[] { "MW-1 S1 Results#Ca 10.5", "MW-1 S2 Results#Ca 11", "MW-1 S2 Results#Mg 2" }, table.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.ImportChemicalData.ChemicalSpreadSheetConverter
{
    /// <summary>
    /// The window Program.Main runs: reads a chemical spreadsheet (text, Excel, Access or a mobile
    /// JSON file with its template, read through this part's FileFormat classes), turns its first
    /// table from the layout chosen (samples in rows, samples in columns, one analysed value per
    /// row) into one analysed value per row, shows it, writes it out as comma-separated text and,
    /// with a project open, hands it to the import wizard.
    /// </summary>
    public class ChemicalSpreadSheetConverter : Form
    {
        /// <summary>
        /// The layouts, each named by this part's DataFormat class, in the order the list offers
        /// them.
        /// </summary>
        private static readonly Dictionary<Type, string> Layouts = new Dictionary<Type, string>
        {
            { typeof(OneAnalyzedValuePerRowDataFormat), "One analysed value per row" },
            { typeof(SamplesInRowsDataFormat), "Samples in rows (a column per parameter)" },
            { typeof(SamplesInColumnsDataFormat), "Samples in columns (a row per parameter)" },
        };

        public const string ParameterColumn = "Parameter";
        public const string ValueColumn = "Value";

        private readonly DataGridView gridData = new DataGridView();
        private readonly Button buttonOpen = new Button();
        private readonly Button buttonSave = new Button();
        private readonly Button buttonImport = new Button();
        private readonly ComboBox comboBoxLayout = new ComboBox();
        private readonly NumericUpDown numericUpDownSampleFields = new NumericUpDown();

        /// <summary>
        /// The first table of the file as read.
        /// </summary>
        public DataTable Source { get; private set; }

        /// <summary>
        /// Source as one analysed value per row.
        /// </summary>
        public DataTable Table { get; private set; }

        /// <summary>
        /// The DataFormat class naming the layout of Source.
        /// </summary>
        public Type Layout
        {
            get { return ((KeyValuePair<Type, string>)comboBoxLayout.SelectedItem).Key; }
            set { comboBoxLayout.SelectedIndex = Layouts.Keys.ToList().IndexOf(value); }
        }

        /// <summary>
        /// Samples in rows: the columns before the first parameter column. Samples in columns:
        /// the rows (below the sample names) before the first parameter row, each named in the
        /// first column.
        /// </summary>
        public int SampleFields
        {
            get { return (int)numericUpDownSampleFields.Value; }
            set { numericUpDownSampleFields.Value = value; }
        }

        public ChemicalSpreadSheetConverter()
        {
            Text = "Chemical Spreadsheet Converter";
            Width = 640;
            Height = 480;
            buttonOpen.Text = "Open...";
            buttonOpen.Dock = DockStyle.Top;
            buttonOpen.Click += (s, e) => OpenFile();
            var panelLayout = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            comboBoxLayout.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxLayout.Width = 260;
            comboBoxLayout.DisplayMember = "Value";
            comboBoxLayout.Items.AddRange(Layouts.Cast<object>().ToArray());
            comboBoxLayout.SelectedIndex = 0;
            numericUpDownSampleFields.Minimum = 0;
            numericUpDownSampleFields.Maximum = 100;
            numericUpDownSampleFields.Value = 1;
            numericUpDownSampleFields.Width = 50;
            panelLayout.Controls.Add(new Label { Text = "Layout:", AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
            panelLayout.Controls.Add(comboBoxLayout);
            panelLayout.Controls.Add(new Label { Text = "Sample fields:", AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
            panelLayout.Controls.Add(numericUpDownSampleFields);
            comboBoxLayout.SelectedIndexChanged += (s, e) => Reconvert();
            numericUpDownSampleFields.ValueChanged += (s, e) => Reconvert();
            var panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            buttonSave.Text = "Save as CSV...";
            buttonSave.AutoSize = true;
            buttonSave.Enabled = false;
            buttonSave.Click += (s, e) => SaveFile();
            buttonImport.Text = "Import...";
            buttonImport.AutoSize = true;
            buttonImport.Enabled = false;
            buttonImport.Click += (s, e) => Run(Import);
            panelButtons.Controls.Add(buttonSave);
            panelButtons.Controls.Add(buttonImport);
            gridData.Dock = DockStyle.Fill;
            gridData.ReadOnly = true;
            gridData.AllowUserToAddRows = false;
            Controls.Add(gridData);
            Controls.Add(panelLayout);
            Controls.Add(buttonOpen);
            Controls.Add(panelButtons);
        }

        /// <summary>
        /// Reads the first table of the file and converts it from the chosen layout; a text file
        /// is split on tabs, else on semicolons, else on commas, whichever its first line holds,
        /// and its first line is the header. A JSON file is read with the EDD template (.tmpl)
        /// beside it.
        /// </summary>
        public DataTable ReadSpreadsheet(string fileName)
        {
            FileFormat file;
            switch (FileFormat.GetFileType(fileName))
            {
                case FileFormat.FileType.Text:
                    string header = File.ReadLines(fileName).FirstOrDefault() ?? "";
                    string delimiter = header.Contains("\t") ? "\t" : header.Contains(";") ? ";" : ",";
                    file = new TextFileFormat { Delimiters = new[] { delimiter } };
                    break;
                case FileFormat.FileType.Excel:
                    file = new ExcelFileFormat();
                    break;
                case FileFormat.FileType.Access:
                    file = new AccessFileFormat();
                    break;
                case FileFormat.FileType.Json:
                    string template = Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(fileName)), "*.tmpl").FirstOrDefault();
                    if (template == null)
                        throw new FileNotFoundException("No EDD template (.tmpl) beside the JSON file.", Path.ChangeExtension(fileName, ".tmpl"));
                    file = new JsonFileFormat { EDDTemplateFile = template };
                    break;
                default:
                    throw new NotSupportedException(Path.GetExtension(fileName));
            }
            file.FileName = fileName;
            file.UseFirstRowAsHeader = true;
            DataSet data = file is TextFileFormat text ? text.ApplyDelimiterOnDataTable(new DataTable()) : file.ReadData();
            if (data == null || data.Tables.Count == 0)
                throw new InvalidDataException(fileName);
            file.SetSelectedDataTable(data.Tables[0]);
            Source = file.SelectedDataTable;
            Reconvert();
            buttonSave.Enabled = true;
            buttonImport.Enabled = true;
            return Table;
        }

        /// <summary>
        /// One analysed value per row from a table in the given layout: the sample fields, then
        /// the parameter and its value; empty values are left out.
        /// </summary>
        public static DataTable ConvertToOneValuePerRow(DataTable source, Type layout, int sampleFields)
        {
            if (layout == typeof(OneAnalyzedValuePerRowDataFormat))
                return source;

            var target = new DataTable(source.TableName);
            var samples = new List<(object[] Fields, List<(string Parameter, object Value)> Values)>();
            if (layout == typeof(SamplesInRowsDataFormat))
            {
                // A row per sample: its first columns describe it, every other column is a parameter.
                sampleFields = Math.Min(sampleFields, source.Columns.Count);
                for (int c = 0; c < sampleFields; c++)
                    target.Columns.Add(source.Columns[c].ColumnName);
                foreach (DataRow row in source.Rows)
                {
                    var values = new List<(string, object)>();
                    for (int c = sampleFields; c < source.Columns.Count; c++)
                        values.Add((source.Columns[c].ColumnName, row[c]));
                    samples.Add((row.ItemArray.Take(sampleFields).ToArray(), values));
                }
            }
            else if (layout == typeof(SamplesInColumnsDataFormat))
            {
                // A column per sample, named by its header; the first column names the rows: the
                // first rows describe the samples, every other row is a parameter.
                sampleFields = Math.Min(sampleFields, source.Rows.Count);
                target.Columns.Add(source.Columns[0].ColumnName);
                for (int r = 0; r < sampleFields; r++)
                    target.Columns.Add(Convert.ToString(source.Rows[r][0]));
                for (int c = 1; c < source.Columns.Count; c++)
                {
                    var fields = new[] { (object)source.Columns[c].ColumnName }.Concat(source.Rows.Cast<DataRow>().Take(sampleFields).Select(r => r[c])).ToArray();
                    var values = source.Rows.Cast<DataRow>().Skip(sampleFields).Select(r => (Convert.ToString(r[0]), r[c])).ToList();
                    samples.Add((fields, values));
                }
            }
            else
            {
                throw new NotSupportedException(layout.Name);
            }

            target.Columns.Add(ParameterColumn);
            target.Columns.Add(ValueColumn);
            foreach (var (fields, values) in samples)
            {
                foreach (var (parameter, value) in values)
                {
                    if (value == null || value is DBNull || string.IsNullOrWhiteSpace(value.ToString()))
                        continue;
                    target.Rows.Add(fields.Concat(new[] { parameter, value }).ToArray());
                }
            }
            return target;
        }

        /// <summary>
        /// Writes Table as comma-separated text with a header line; values holding a comma, quote
        /// or line break are quoted.
        /// </summary>
        public void WriteCsv(string fileName)
        {
            WriteCsv(Table, fileName);
        }

        private static void WriteCsv(DataTable table, string fileName)
        {
            var text = new StringBuilder();
            text.AppendLine(string.Join(",", table.Columns.Cast<DataColumn>().Select(c => Quote(c.ColumnName))));
            foreach (DataRow row in table.Rows)
                text.AppendLine(string.Join(",", row.ItemArray.Select(v => Quote(Convert.ToString(v)))));
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
        }

        private static string Quote(string value)
        {
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Hands Table to the chemical import wizard on the open project, each parameter given by
        /// the id of the project's parameter of that short name (a name the project lacks is left
        /// for the wizard's validation to report).
        /// </summary>
        public void Import()
        {
            if (CoreServices.Data == null || CoreServices.Project?.CurrentProject == null)
            {
                MessageBox.Show(this, "Open a project to import into.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DataTable table = Table.Copy();
            if (table.Columns.Contains(ParameterColumn))
            {
                foreach (DataRow row in table.Rows)
                {
                    IParameter parameter = ChemicalServices.Parameters.GetParameter(Convert.ToString(row[ParameterColumn]));
                    if (parameter != null)
                        row[ParameterColumn] = parameter.Id.ToString();
                }
            }
            string folder = Path.Combine(FilesAndFolders.TemporaryFolderPath, "ChemicalSpreadSheet");
            Directory.CreateDirectory(folder);
            string fileName = Path.Combine(folder, Path.GetFileNameWithoutExtension(Source.TableName.Length > 0 ? Source.TableName : "data") + ".csv");
            WriteCsv(table, fileName);
            using (var wizard = new FormWizardImportChemicalData(new[] { CoreServices.Data.ConnectionString, CoreServices.Project.CurrentProject.Id.ToString(), fileName }))
            {
                wizard.ShowDialog(this);
            }
        }

        private void Reconvert()
        {
            if (Source == null)
                return;
            try
            {
                Table = ConvertToOneValuePerRow(Source, Layout, SampleFields);
                gridData.DataSource = Table;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OpenFile()
        {
            using (var dialog = new OpenFileDialog { Filter = "Spreadsheets|*.csv;*.txt;*.xls;*.xlsx;*.mdb;*.accdb;*.json" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                Run(() => ReadSpreadsheet(dialog.FileName));
            }
        }

        private void SaveFile()
        {
            using (var dialog = new SaveFileDialog { Filter = "CSV|*.csv" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    WriteCsv(dialog.FileName);
            }
        }
    }
}

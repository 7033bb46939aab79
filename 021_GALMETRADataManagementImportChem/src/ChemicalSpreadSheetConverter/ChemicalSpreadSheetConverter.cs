using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.ImportChemicalData.ChemicalSpreadSheetConverter
{
    /// <summary>
    /// The window Program.Main runs: reads a chemical spreadsheet (text, Excel or Access file, read
    /// through this part's FileFormat classes), shows its first table and writes it out as a
    /// comma-separated text file.
    /// </summary>
    public class ChemicalSpreadSheetConverter : Form
    {
        private readonly DataGridView gridData = new DataGridView();
        private readonly Button buttonOpen = new Button();
        private readonly Button buttonSave = new Button();

        public DataTable Table { get; private set; }

        public ChemicalSpreadSheetConverter()
        {
            Text = "Chemical Spreadsheet Converter";
            Width = 640;
            Height = 480;
            buttonOpen.Text = "Open...";
            buttonOpen.Dock = DockStyle.Top;
            buttonOpen.Click += (s, e) => OpenFile();
            buttonSave.Text = "Save as CSV...";
            buttonSave.Dock = DockStyle.Bottom;
            buttonSave.Enabled = false;
            buttonSave.Click += (s, e) => SaveFile();
            gridData.Dock = DockStyle.Fill;
            gridData.ReadOnly = true;
            Controls.Add(gridData);
            Controls.Add(buttonOpen);
            Controls.Add(buttonSave);
        }

        /// <summary>
        /// Reads the first table of the file; a text file is split on tabs, else on semicolons,
        /// else on commas, whichever its first line holds, and its first line is the header.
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
                default:
                    throw new NotSupportedException(Path.GetExtension(fileName));
            }
            file.FileName = fileName;
            file.UseFirstRowAsHeader = true;
            DataSet data = file is TextFileFormat text ? text.ApplyDelimiterOnDataTable(new DataTable()) : file.ReadData();
            if (data == null || data.Tables.Count == 0)
                throw new InvalidDataException(fileName);
            file.SetSelectedDataTable(data.Tables[0]);
            Table = file.SelectedDataTable;
            gridData.DataSource = Table;
            buttonSave.Enabled = true;
            return Table;
        }

        /// <summary>
        /// Writes Table as comma-separated text with a header line; values holding a comma, quote
        /// or line break are quoted.
        /// </summary>
        public void WriteCsv(string fileName)
        {
            var text = new StringBuilder();
            text.AppendLine(string.Join(",", Table.Columns.Cast<DataColumn>().Select(c => Quote(c.ColumnName))));
            foreach (DataRow row in Table.Rows)
                text.AppendLine(string.Join(",", row.ItemArray.Select(v => Quote(Convert.ToString(v)))));
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
        }

        private static string Quote(string value)
        {
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private void OpenFile()
        {
            using (var dialog = new OpenFileDialog { Filter = "Spreadsheets|*.csv;*.txt;*.xls;*.xlsx;*.mdb;*.accdb" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    ReadSpreadsheet(dialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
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

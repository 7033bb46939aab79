/*
 * Builds its dialog at run time. Execute loads the file into a DataTable and adds one label and
 * drop-down per requested field, preselecting the column whose trimmed name matches the field,
 * ignoring case. It then shows the form modally. The OK handler turns every data row into an XML
 * element using the current mappings, passes the document text to OnImportDone subscribers, and
 * closes the form. m_data and the drop-downs are set only in Execute, and the OK handler reads
 * both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace GALMETRA.DataManagement.QAQCModule
{
    /// <summary>
    /// Imports reference methods from a file: the first sheet of an Excel workbook (read through
    /// OLE DB) or a comma-separated text file with a header line. The user maps a file column to
    /// each reference field; OK hands the rows to the owner as &lt;Root&gt;&lt;Item .../&gt;&lt;/Root&gt;,
    /// one attribute per field plus its lower-cased "_Key" copy, an empty value written as "NULL".
    /// </summary>
    public class QAQCImportData : Form
    {
        /// <summary>
        /// Receives the sender and the XML text built in OkButton_Click.
        /// </summary>
        public delegate void ImportDoneHandler(object sender, string import_data);
        public event ImportDoneHandler OnImportDone;

        private DataTable m_data;
        /// <summary>
        /// Maps each field name to its drop-down; a field listed twice keeps only its last box, so
        /// the XML has one attribute per distinct field.
        /// </summary>
        private readonly Dictionary<string, ComboBox> m_columnBoxes = new Dictionary<string, ComboBox>();

        public QAQCImportData()
        {
            Text = "Import QAQC References";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Reads the file, lets the user map its columns to the fields and, on OK, raises OnImportDone.
        /// </summary>
        public void Execute(List<string> fields, string filename, bool isAccessEngineInstalled)
        {
            m_data = ReadFile(filename, isAccessEngineInstalled);
            int top = 10;
            foreach (string field in fields)
            {
                Controls.Add(new Label { Text = field, Left = 10, Top = top + 4, Width = 120 });
                var box = new ComboBox { Left = 135, Top = top, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
                // The empty first entry means no column and stays selected when no column name
                // matches.
                box.Items.Add(string.Empty);
                box.SelectedIndex = 0;
                foreach (DataColumn column in m_data.Columns)
                {
                    int index = box.Items.Add(column.ColumnName);
                    // A column matches when its trimmed name equals the field name, ignoring case;
                    // if several match, the last one stays selected.
                    if (string.Equals(column.ColumnName.Trim(), field, StringComparison.OrdinalIgnoreCase))
                        box.SelectedIndex = index;
                }
                Controls.Add(box);
                m_columnBoxes[field] = box;
                // Each field row sits 30 pixels below the previous one, and the buttons and client
                // height follow the last row: three fields give top 100 and a height of 140.
                top += 30;
            }
            var ok = new Button { Text = "OK", Left = 180, Top = top + 5, Width = 75 };
            var cancel = new Button { Text = "Cancel", Left = 260, Top = top + 5, Width = 75, DialogResult = DialogResult.Cancel };
            ok.Click += OkButton_Click;
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(345, top + 40);
            // Blocks until the dialog closes, so after OK the event has already been raised when
            // Execute returns.
            ShowDialog();
        }

        private static DataTable ReadFile(string filename, bool isAccessEngineInstalled)
        {
            // The extension picks the reader; any other extension is read as comma-separated text.
            string extension = Path.GetExtension(filename).ToLower();
            if (extension == ".xls" || extension == ".xlsx")
            {
                // The caller says whether the ACE provider is present; otherwise the Jet provider
                // is named.
                string provider = isAccessEngineInstalled ? "Microsoft.ACE.OLEDB.12.0" : "Microsoft.Jet.OLEDB.4.0";
                string version = extension == ".xlsx" ? "Excel 12.0 Xml" : "Excel 8.0";
                // HDR=YES takes the first row as column names; IMEX=1 reads mixed-type columns as
                // text.
                using (var connection = new OleDbConnection("Provider=" + provider + ";Data Source=" + filename + ";Extended Properties=\"" + version + ";HDR=YES;IMEX=1\""))
                {
                    connection.Open();
                    DataTable sheets = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                    // Only the first table in the schema listing is read.
                    string sheet = sheets.Rows[0]["TABLE_NAME"].ToString();
                    var table = new DataTable();
                    using (var adapter = new OleDbDataAdapter("SELECT * FROM [" + sheet + "]", connection))
                        adapter.Fill(table);
                    return table;
                }
            }

            var text = new DataTable();
            string[] lines = File.ReadAllLines(filename);
            if (lines.Length == 0)
                return text;
            // The header line fixes the columns; a repeated header name makes Columns.Add throw.
            foreach (string header in lines[0].Split(','))
                text.Columns.Add(header.Trim());
            for (int i = 1; i < lines.Length; i++)
            {
                // Blank lines are skipped; a short line leaves its remaining columns as DBNull,
                // and values beyond the header's columns are dropped.
                if (lines[i].Trim().Length == 0)
                    continue;
                string[] values = lines[i].Split(',');
                DataRow row = text.NewRow();
                for (int c = 0; c < text.Columns.Count && c < values.Length; c++)
                    row[c] = values[c].Trim();
                text.Rows.Add(row);
            }
            return text;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            var document = new XmlDocument();
            document.LoadXml("<?xml version='1.0'?><Root/>");
            foreach (DataRow row in m_data.Rows)
            {
                XmlElement item = document.CreateElement("Item");
                foreach (KeyValuePair<string, ComboBox> mapping in m_columnBoxes)
                {
                    string column = mapping.Value.SelectedItem as string;
                    // An unmapped field and an empty cell both become "NULL", and DBNull converts
                    // to an empty string first; a mapped cell " Lead " for field Name gives
                    // Name="Lead" and Name_Key="lead".
                    string value = string.IsNullOrEmpty(column) ? string.Empty : Convert.ToString(row[column]).Trim();
                    if (value.Length == 0)
                        value = "NULL";
                    item.SetAttribute(mapping.Key, value);
                    // The key copy of an empty value is therefore "null".
                    item.SetAttribute(mapping.Key + "_Key", value.ToLower());
                }
                document.DocumentElement.AppendChild(item);
            }
            // The event is raised only when there are subscribers; either way the dialog then
            // closes with OK.
            if (OnImportDone != null)
                OnImportDone(this, document.OuterXml);
            DialogResult = DialogResult.OK;
        }
    }
}

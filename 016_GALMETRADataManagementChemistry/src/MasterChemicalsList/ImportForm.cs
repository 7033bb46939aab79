/*
 * Builds a mapping dialog with one drop-down per master-list column key in Keys. LoadFile reads
 * the file into SourceData, fills every drop-down with an empty entry plus the file's column
 * names, and preselects matching names. The caller then walks SourceData and asks GetValue for
 * each key, which reads through the chosen mapping. OK is enabled only after a file with at least
 * one row has loaded, and closes the dialog only once ShortName is mapped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.DataSourceReader;

namespace GALMETRA.DataManagement.Chemistry.MasterChemicalsList
{
    /// <summary>
    /// Reads chemicals for the master list from a delimited text file (first line the headers) or
    /// the first sheet of an Excel workbook, and maps its columns onto the list's columns (a column
    /// named like one is mapped to it at once). The short name must be mapped. Rows without a unit
    /// take DefaultUnit; with AutoCalculate, formula weights missing in the file are calculated.
    /// </summary>
    public class ImportForm : BaseForm
    {
        /// <summary>
        /// The order of Keys is the order of the mapping rows on the form, and each key serves both
        /// as a label and as the name matched against file columns.
        /// </summary>
        private static readonly string[] Keys = { "ShortName", "Name", "CAS", "Description", "Formula", "FormulaWeight", "Valency", "Unit" };

        private readonly TextBox textBoxFile = new TextBox();
        private readonly Button buttonBrowse = new Button();
        private readonly Dictionary<string, ComboBox> m_columnBoxes = new Dictionary<string, ComboBox>();
        private readonly ComboBox comboBoxUnit = new ComboBox();
        private readonly CheckBox checkBoxCalculate = new CheckBox();
        private readonly Label labelRows = new Label();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();

        public ImportForm()
        {
            Text = "Import Chemicals";
            ClientSize = new Size(420, 400);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            Controls.Add(new Label { Text = "File", AutoSize = true, Location = new Point(12, 15) });
            textBoxFile.SetBounds(110, 12, 220, 20);
            textBoxFile.ReadOnly = true;
            buttonBrowse.Text = "Browse...";
            buttonBrowse.SetBounds(336, 10, 72, 24);
            buttonBrowse.Click += ButtonBrowse_Click;
            Controls.Add(textBoxFile);
            Controls.Add(buttonBrowse);

            // Rows start at y = 44 and step 28, so the eight keys sit at y = 44 to 240 and the
            // loop leaves y at 268 for the unit row, then 296 for the check box.
            int y = 44;
            foreach (string key in Keys)
            {
                Controls.Add(new Label { Text = key, AutoSize = true, Location = new Point(12, y + 3) });
                // DropDownList limits a mapping to the listed file columns; no name can be typed
                // in.
                var box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                box.SetBounds(110, y, 298, 21);
                m_columnBoxes[key] = box;
                Controls.Add(box);
                y += 28;
            }

            Controls.Add(new Label { Text = "Default unit", AutoSize = true, Location = new Point(12, y + 3) });
            comboBoxUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            // The empty entry makes DefaultUnit an empty string.
            comboBoxUnit.Items.AddRange(new object[] { "", "g/L", "mg/L", "µg/L" });
            comboBoxUnit.SelectedItem = "mg/L";
            comboBoxUnit.SetBounds(110, y, 120, 21);
            Controls.Add(comboBoxUnit);
            y += 28;
            checkBoxCalculate.Text = "Calculate missing formula weights";
            checkBoxCalculate.AutoSize = true;
            checkBoxCalculate.Checked = true;
            checkBoxCalculate.Location = new Point(110, y);
            labelRows.AutoSize = true;
            labelRows.Location = new Point(12, 372);
            Controls.Add(checkBoxCalculate);
            Controls.Add(labelRows);

            buttonOk.Text = "OK";
            buttonOk.SetBounds(252, 365, 75, 25);
            // Stays off until LoadFile has read at least one row.
            buttonOk.Enabled = false;
            buttonOk.Click += ButtonOk_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(333, 365, 75, 25);
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
        }

        /// <summary>
        /// The rows read from the file.
        /// </summary>
        public DataTable SourceData { get; private set; }

        /// <summary>
        /// Also empty when nothing is selected.
        /// </summary>
        public string DefaultUnit => comboBoxUnit.SelectedItem as string ?? string.Empty;

        public bool AutoCalculate => checkBoxCalculate.Checked;

        /// <summary>
        /// The row's value of the file column mapped to the master-list column key; DBNull when the
        /// key is not mapped.
        /// </summary>
        public object GetValue(DataRow row, string key)
        {
            ComboBox box;
            // An unknown key and an unmapped key both end up here as null or empty.
            string column = m_columnBoxes.TryGetValue(key, out box) ? box.SelectedItem as string : null;
            // The Contains check returns DBNull instead of throwing when the row's table lacks the
            // mapped column.
            if (string.IsNullOrEmpty(column) || !row.Table.Columns.Contains(column))
            {
                return DBNull.Value;
            }
            return row[column];
        }

        /// <summary>
        /// Reads the file and maps the columns named like the master list's.
        /// </summary>
        public void LoadFile(string path)
        {
            DataReader reader;
            // The extension is lower-cased, so ".XLSX" also picks the Excel reader; any other
            // extension, including none, goes to the text reader.
            string extension = Path.GetExtension(path).ToLowerInvariant();
            if (extension == ".xlsx")
            {
                reader = new ExcelXLSXReader(path) { HeaderRow = 1, StartDataRow = 2 };
            }
            else
            {
                reader = new TextDataReader(path)
                {
                    HeaderRow = 1,
                    StartDataRow = 2,
                    Delimiters = extension == ".txt" ? new[] { "\t" } : new[] { "," }
                };
            }
            // If reading throws, the earlier SourceData and file box stay as they were and the
            // exception goes to the caller; from Browse it is logged and shown.
            SourceData = reader.ReadData();
            textBoxFile.Text = path;

            var columns = SourceData.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
            foreach (var pair in m_columnBoxes)
            {
                // Loading another file rebuilds every list and mapping, so earlier manual choices
                // are lost.
                pair.Value.Items.Clear();
                // The empty first entry means not mapped.
                pair.Value.Items.Add(string.Empty);
                pair.Value.Items.AddRange(columns.ToArray());
                // Spaces are removed and case ignored before comparing, so a file column "Formula
                // Weight" maps to FormulaWeight and "cas" to CAS; the first such column wins.
                string match = columns.FirstOrDefault(c => string.Equals(c.Replace(" ", string.Empty), pair.Key, StringComparison.OrdinalIgnoreCase));
                pair.Value.SelectedItem = match ?? string.Empty;
            }
            labelRows.Text = string.Format("{0} rows", SourceData.Rows.Count);
            // A file with no data rows keeps OK disabled.
            buttonOk.Enabled = SourceData.Rows.Count > 0;
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new OpenFileDialog { Filter = "Text files (*.csv;*.txt)|*.csv;*.txt|Excel workbooks (*.xlsx)|*.xlsx" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        LoadFile(dialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the short name is required; every other key may stay unmapped and then
                // reads as DBNull.
                if (string.IsNullOrEmpty(m_columnBoxes["ShortName"].SelectedItem as string))
                {
                    Messaging.ShowInformationMessage("Choose the column that holds the short names.");
                    return;
                }
                // buttonOk has no DialogResult, so the dialog closes only here, after the check
                // above.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.QuickChecker
{
    /// <summary>
    /// Maps one template sheet by hand: the spreadsheet sheet, its header and first data rows, and
    /// for each template field the spreadsheet column (or none, or an empty column).
    /// </summary>
    public class TemplateMappingForm : Form, ITemplateMappingView, ITemplateMappingForm
    {
        private readonly TemplateMappingViewPresenter m_presenter;
        private readonly Func<int, int, DataSet> m_readStructure;
        private readonly Label labelTemplate = new Label { AutoSize = true, Location = new Point(10, 12) };
        private readonly ComboBox comboBoxSheet = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 34), Width = 200 };
        private readonly NumericUpDown numericHeaderRow = new NumericUpDown { Minimum = 1, Maximum = 1000, Location = new Point(300, 34), Width = 60 };
        private readonly NumericUpDown numericStartDataRow = new NumericUpDown { Minimum = 2, Maximum = 100000, Location = new Point(460, 34), Width = 60 };
        private readonly DataGridView gridFields = new DataGridView { Location = new Point(10, 66), Size = new Size(510, 250), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private readonly DataGridViewComboBoxColumn columnExcel = new DataGridViewComboBoxColumn { DataPropertyName = TemplateMappingViewPresenter.EXCEL_COLUMN_NAME, HeaderText = Properties.Resources.ExcelFileName };
        private TemplateExcelTableMapping m_mapping;
        private DataTable m_fields;
        private bool m_updating;

        /// <param name="readStructure">Reads the spreadsheet's sheets again for another header row and first data row.</param>
        public TemplateMappingForm(Func<int, int, DataSet> readStructure)
        {
            m_presenter = new TemplateMappingViewPresenter(this);
            m_readStructure = readStructure;

            ClientSize = new Size(530, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            gridFields.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = TemplateMappingViewPresenter.MAPPING_REQUIRED, HeaderText = "Required", ReadOnly = true, FillWeight = 30 });
            gridFields.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = TemplateMappingViewPresenter.TEMPLATE_FIELD_NAME, HeaderText = Properties.Resources.TemplateFieldName, ReadOnly = true });
            gridFields.Columns.Add(columnExcel);

            var autoMap = new Button { Text = "Auto Map", Location = new Point(10, 326), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            autoMap.Click += (s, e) => m_presenter.TryAutoMap((string)comboBoxSheet.SelectedItem);
            var clear = new Button { Text = "Clear", Location = new Point(90, 326), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            clear.Click += (s, e) => m_presenter.ClearGridMapping(ref m_fields);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(364, 326), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(445, 326), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            AcceptButton = ok;
            CancelButton = cancel;

            comboBoxSheet.SelectedIndexChanged += (s, e) => { if (!m_updating) ShowSheetColumns(true); };
            numericHeaderRow.ValueChanged += (s, e) => { if (!m_updating) ReadStructure(); };
            numericStartDataRow.ValueChanged += (s, e) => { if (!m_updating) ReadStructure(); };

            Controls.AddRange(new Control[] { labelTemplate, comboBoxSheet, new Label { Text = "Header row", AutoSize = true, Location = new Point(225, 37) }, numericHeaderRow,
                                              new Label { Text = "First data row", AutoSize = true, Location = new Point(375, 37) }, numericStartDataRow, gridFields, autoMap, clear, ok, cancel });
        }

        /// <summary>
        /// Shows the mapping of one template sheet over the spreadsheet's sheets read with the
        /// given header and first data rows.
        /// </summary>
        public void UpdateMappingView(TemplateExcelTableMapping mapping, DataSet excelStructure, int headerRow, int startDataRow, string templateTableName, string excelSheetName)
        {
            m_updating = true;
            m_mapping = mapping;
            m_presenter.ExcelStructure = excelStructure;
            Text = labelTemplate.Text = templateTableName;
            numericHeaderRow.Value = Math.Max(headerRow, 1);
            numericStartDataRow.Value = Math.Max(startDataRow, 2);
            comboBoxSheet.Items.Clear();
            comboBoxSheet.Items.Add(string.Empty);
            comboBoxSheet.Items.AddRange(m_presenter.GetExcelSheetNames().ToArray());
            comboBoxSheet.SelectedItem = comboBoxSheet.Items.Contains(excelSheetName ?? string.Empty) ? excelSheetName ?? string.Empty : string.Empty;
            m_fields = m_presenter.GetDataTableMapping(mapping);
            ShowSheetColumns(false);
            m_updating = false;
        }

        /// <summary>
        /// The mapping as set in the form, written into the mapping it was opened with.
        /// </summary>
        public TemplateExcelTableMapping GetTableMapping()
        {
            gridFields.EndEdit();
            m_fields.TableName = (string)comboBoxSheet.SelectedItem ?? string.Empty;
            TemplateExcelTableMapping mapping = m_presenter.GetMapping(m_fields);
            mapping.ExcelHeaderRow = (int)numericHeaderRow.Value;
            mapping.ExcelStartDataRow = (int)numericStartDataRow.Value;
            return mapping;
        }

        private void ReadStructure()
        {
            string sheet = (string)comboBoxSheet.SelectedItem;
            UpdateMappingView(GetTableMapping(), m_readStructure((int)numericHeaderRow.Value, (int)numericStartDataRow.Value), (int)numericHeaderRow.Value, (int)numericStartDataRow.Value, Text, sheet);
        }

        /// <summary>
        /// Offers the chosen sheet's columns; a newly chosen sheet starts from the names that match.
        /// </summary>
        private void ShowSheetColumns(bool sheetChanged)
        {
            string sheet = (string)comboBoxSheet.SelectedItem ?? string.Empty;
            gridFields.DataSource = null;
            if (sheetChanged)
            {
                m_presenter.ClearGridMapping(ref m_fields);
            }
            columnExcel.Items.Clear();
            columnExcel.Items.AddRange(m_presenter.GetExcelColumnNames(sheet).ToArray());
            foreach (DataRow row in m_fields.Rows)
            {
                if (!columnExcel.Items.Contains(row[TemplateMappingViewPresenter.EXCEL_COLUMN_NAME]))
                {
                    row[TemplateMappingViewPresenter.EXCEL_COLUMN_NAME] = string.Empty;
                }
            }
            if (sheetChanged)
            {
                m_presenter.TryAutoMap(sheet);
            }
            gridFields.DataSource = m_fields;
        }
    }
}

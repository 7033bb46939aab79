using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.ImportData.Interfaces;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// Import data view.
    /// </summary>
    public partial class ImportDataView : UserControl, IImportDataView
    {
        /// <summary>
        /// The presenter.
        /// </summary>
        private ImportDataViewPresenter m_presenter;

        /// <summary>
        /// A value indicating whether splitting column.
        /// </summary>
        private bool m_splitingColumn;

        /// <summary>
        /// The split-string visibility last requested through SplitStringVisible.
        /// </summary>
        private bool m_splitStringVisible;

        /// <summary>
        /// Gets the data source.
        /// </summary>
        public DataTable DataSource => this.ultraGrid.DataSource as DataTable;

        /// <summary>
        /// Gets or sets the importer.
        /// </summary>
        public IDataImport Importer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether split string is visible.
        /// </summary>
        public bool SplitStringVisible
        {
            get
            {
                return this.panelSplitString.Visible;
            }

            set
            {
                this.m_splitStringVisible = value;
                this.panelSplitString.Visible = value;
            }
        }

        /// <summary>
        /// Gets the sample file format.
        /// </summary>
        /// <returns>The <see cref="SampleFileFormat"/>.</returns>
        public SampleFileFormat SampleFileFormat
        {
            get
            {
                switch (this.comboBoxFileFormat.SelectedIndex)
                {
                    case 0: return SampleFileFormat.OneAnalysisResultPerRow;
                    case 1: return SampleFileFormat.SamplesAsRowsOrColumns;

                    default: return SampleFileFormat.Unknown;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportDataView"/> class.
        /// </summary>
        public ImportDataView()
        {
            // The designer wires this combo's SelectedIndexChanged handler, so choosing the first
            // layout here also runs it. That handler only keeps the split panel visible while
            // index 0 is selected.
            this.InitializeComponent();
            this.m_splitStringVisible = this.panelSplitString.Visible;

            this.comboBoxFileFormat.SelectedIndex = 0;
        }

        /// <summary>
        /// Raises the <see cref="UserControl.Load"/> event.
        /// </summary>
        /// <param name="e">
        ///   An <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The presenter is built here, not in the constructor, because Importer is
                // assigned after construction. Importer must be set before the control loads. If
                // anything in this block throws, the error is shown and base.OnLoad is not called.
                this.m_presenter = new ImportDataViewPresenter(this.Importer);
                this.m_presenter.View = this;

                this.m_presenter.OnViewReady();
                // The sample file layout choice is shown only for BetaStation imports.
                this.panelSampleFileFormat.Visible = this.Importer.ImportType == Constants.ImportTypes.Samples;
                this.ultraGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
                this.ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
                this.ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;

                base.OnLoad(e);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Event handler called when [combo box table selection change committed].
        /// </summary>
        /// <param name="sender">The <see cref="comboBoxTable"/>.</param>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        private void ComboBoxTable_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                this.SetSelectedTable();
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Event handler called when [check box delimiter checked changed].
        /// </summary>
        /// <param name="sender">The <see cref="CheckBox"/>'s.</param>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        private void CheckBoxDelimiter_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Until a table or sheet is selected there is nothing to re-read, so delimiter
                // changes are only remembered.
                if (string.IsNullOrWhiteSpace(this.comboBoxTable.SelectedItem as string))
                {
                    return;
                }

                this.m_presenter.ReadData(this.comboBoxTable.SelectedItem as string);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Event handler called when [text box other delimiter leave].
        /// </summary>
        /// <param name="sender">The <see cref="TextBox"/>.</param>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        private void TextBoxOtherDelimiter_Leave(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(this.comboBoxTable.SelectedItem as string))
                {
                    return;
                }

                // readData
                if (!this.textBoxOtherDelimiter.Text.Trim().Equals(string.Empty) && this.checkBoxOther.Checked)
                {
                    this.m_presenter.ReadData(this.comboBoxTable.SelectedItem as string);
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Event handler called when [numeric up down start row value changed].
        /// </summary>
        /// <param name="sender">The <see cref="NumericUpDown"/>'s.</param>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        private void NumericUpDownStartRow_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // This keeps the first data row below the header, but only if the header row plus
                // one fits under the start row maximum. Example: header 3 and start 2 moves start
                // to 4. Setting Value fires this handler again. That nested call passes the check
                // and re-reads, and then the outer call re-reads as well.
                if (this.numericUpDownHeaderRow.Visible &&
                    this.numericUpDownHeaderRow.Value >= this.numericUpDownStartRow.Value &&
                    this.numericUpDownHeaderRow.Value + 1 <= this.numericUpDownStartRow.Maximum)
                {
                    this.numericUpDownStartRow.Value = this.numericUpDownHeaderRow.Value + 1;
                }

                if (!string.IsNullOrWhiteSpace(this.comboBoxTable.SelectedItem as string))
                {
                    this.m_presenter.ReadData(this.comboBoxTable.SelectedItem as string);
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Event handler called when [check box split string checked changed].
        /// </summary>
        /// <param name="sender">The <see cref="CheckBoxSplitString"/>.</param>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        private void CheckBoxSplitString_CheckedChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.comboBoxColumnToSplit.Enabled = this.checkBoxSplitString.Checked;
                this.labelResultField.Enabled = this.checkBoxSplitString.Checked;

                // Unchecking clears the chosen column and re-reads unsplit. Checking re-reads
                // nothing until a column is picked in the combo.
                if (!this.checkBoxSplitString.Checked)
                {
                    this.comboBoxColumnToSplit.SelectedIndex = -1;

                    if (!string.IsNullOrWhiteSpace(this.comboBoxTable.SelectedItem as string))
                    {
                        this.m_presenter.ReadData(this.comboBoxTable.SelectedItem as string);
                    }
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Event handler called when [combo box column to split selected index changed].
        /// </summary>
        /// <param name="sender">The <see cref="ComboBoxColumnToSplit"/>.</param>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        private void ComboBoxColumnToSplit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.checkBoxSplitString.Checked || this.comboBoxColumnToSplit.SelectedIndex < 0)
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (string.IsNullOrWhiteSpace(this.comboBoxTable.SelectedItem as string))
                {
                    return;
                }

                // This flag stops UpdateColumnsList from rebuilding the combo during the re-read,
                // which would clear the selection being applied. It is reset in finally so a
                // failed read does not leave the list frozen.
                this.m_splitingColumn = true;
                this.m_presenter.ReadData(this.comboBoxTable.SelectedItem as string);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
            finally
            {
                this.m_splitingColumn = false;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Event handler called when [combo box file format selected index changed].
        /// </summary>
        /// <param name="sender">The <see cref="comboBoxFileFormat"/>.</param>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        private void ComboBoxFileFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The split panel is shown when its requested visibility is set and the first
                // layout is selected. The "samples as rows or columns" layout (index 1) also
                // unchecks splitting, which triggers an unsplit re-read.
                this.panelSplitString.Visible = this.m_splitStringVisible && this.comboBoxFileFormat.SelectedIndex < 1;
                if (this.comboBoxFileFormat.SelectedIndex == 1)
                {
                    this.checkBoxSplitString.Checked = false;
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Gets or sets the header row number.
        /// </summary>
        public int HeaderRow
        {
            get
            {
                // This clamps the value to the range 1..Maximum before handing it to the reader.
                if (this.numericUpDownHeaderRow.Value < 1)
                {
                    return 1;
                }

                if (this.numericUpDownHeaderRow.Value > this.numericUpDownHeaderRow.Maximum)
                {
                    return Convert.ToInt32(this.numericUpDownHeaderRow.Maximum);
                }

                return Convert.ToInt32(this.numericUpDownHeaderRow.Value);
            }

            set
            {
                this.numericUpDownHeaderRow.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the start import using row number.
        /// </summary>
        public int StartDataRow
        {
            get
            {
                // A start row above a shown header wins over the spinner value. Example: header 5
                // and start 3 returns 6. This value is not clamped to the start row maximum.
                if (this.numericUpDownHeaderRow.Visible && this.numericUpDownStartRow.Value < this.numericUpDownHeaderRow.Value)
                {
                    return Convert.ToInt32(this.numericUpDownHeaderRow.Value) + 1;
                }

                if (this.numericUpDownStartRow.Value > this.numericUpDownStartRow.Maximum)
                {
                    return Convert.ToInt32(this.numericUpDownStartRow.Maximum);
                }

                return Convert.ToInt32(this.numericUpDownStartRow.Value);
            }

            set
            {
                this.numericUpDownStartRow.Value = value;
            }
        }

        /// <summary>
        /// Gets the delimiters.
        /// </summary>
        public string[] Delimiters
        {
            get
            {
                // Delimiters are added in a fixed order: comma, semicolon, space, tab, then the
                // "Other" text untrimmed. When none are checked, an empty array is returned.
                var delimiters = new List<string>();

                if (this.checkBoxComma.Checked)
                {
                    delimiters.Add(",");
                }

                if (this.checkBoxSemicolon.Checked)
                {
                    delimiters.Add(";");
                }

                if (this.checkBoxSpace.Checked)
                {
                    delimiters.Add(" ");
                }

                if (this.checkBoxTab.Checked)
                {
                    delimiters.Add("\t");
                }

                if (this.checkBoxOther.Checked && !string.IsNullOrWhiteSpace(this.textBoxOtherDelimiter.Text))
                {
                    delimiters.Add(this.textBoxOtherDelimiter.Text);
                }

                return delimiters.ToArray();
            }
        }

        /// <summary>
        /// Gets the split text column.
        /// </summary>
        public string ColumnToSplit
        {
            get
            {
                // An empty string means "do not split". It is returned when splitting is off or no
                // column is chosen.
                if (!this.checkBoxSplitString.Checked || 
                    this.comboBoxColumnToSplit.SelectedIndex < 0 || 
                    string.IsNullOrWhiteSpace(this.comboBoxColumnToSplit.Text))
                {
                    return string.Empty;
                }

                return this.comboBoxColumnToSplit.Text;
            }
        }

        /// <summary>
        /// Populates the view.
        /// </summary>
        /// <param name="table">The <see cref="DataTable"/>.</param>
        public void PopulateView(DataTable table)
        {
            var isText = this.m_presenter.DataSourceType == Core.Import.DataReaderTypes.TextReader;
            this.groupBoxText.Visible = isText;
            this.groupBoxTables.Visible = !isText;

            // The table list is rebound on every populate, and the current table is then
            // reselected by name.
            this.comboBoxTable.DataSource = this.m_presenter.GetTableNames();
            this.comboBoxTable.SelectedItem = table.TableName;
            if (this.m_presenter.DataSourceType == Core.Import.DataReaderTypes.ExcelReader)
            {
                this.groupBoxTables.Text = Properties.Resources.Worksheet;
            }
            else
            {
                this.groupBoxTables.Text = Properties.Resources.Table;
            }

            this.SetData(table);
        }

        /// <summary>
        /// Sets the selected table.
        /// </summary>
        private void SetSelectedTable()
        {
            if (this.comboBoxTable.Items.Count <= 0 || this.comboBoxTable.SelectedIndex < 0)
            {
                return;
            }

            var dataTable = this.m_presenter.GetTable(this.comboBoxTable.SelectedItem as string);
            this.SetData(dataTable);
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="table">The <see cref="DataTable"/>.</param>
        private void SetData(DataTable table)
        {
            this.ultraGrid.DataSource = table;

            this.labelNumberOfRows.Text = string.Format(Properties.Resources.NumberOfRows, table.Rows.Count);
            // The start row maximum follows the row count. An empty table disables the spinner and
            // leaves its previous maximum in place.
            this.UpdateMaximumStartRecord(table.Rows.Count);
            this.UpdateColumnsList();
        }

        /// <summary>
        /// Updates the columns list.
        /// </summary>
        private void UpdateColumnsList()
        {
            if (this.m_splitingColumn)
            {
                return;
            }

            var columns = this.m_presenter.GetTableColumnNames();

            this.comboBoxColumnToSplit.Items.Clear();
            this.comboBoxColumnToSplit.Items.AddRange(columns);

            this.checkBoxSplitString.Enabled = this.comboBoxColumnToSplit.Items.Count >= 0;
            this.panelSplitString.Enabled = this.comboBoxColumnToSplit.Items.Count >= 0;
        }

        /// <summary>
        /// Updates the maximum start record.
        /// </summary>
        /// <param name="maximum">The maximum value.</param>
        private void UpdateMaximumStartRecord(int maximum)
        {
            if (maximum > 0)
            {
                this.numericUpDownStartRow.Enabled = true;
                this.numericUpDownStartRow.Maximum = maximum;
            }
            else
            {
                this.numericUpDownStartRow.Enabled = false;
            }
        }

        /// <summary>
        /// Hides the header row.
        /// </summary>
        private void HideHeaderRow()
        {
            var hideHeader = this.m_presenter.HideHeaderRow();
            this.labelHeaderRow.Visible = !hideHeader;
            this.numericUpDownHeaderRow.Visible = !hideHeader;

            if (hideHeader)
            {
                // Sources without a header row, meaning anything other than Excel or Text, import
                // from row 1.
                this.numericUpDownStartRow.Value = 1;
            }
            else
            {
                if (this.numericUpDownHeaderRow.Value + 1 <= this.numericUpDownStartRow.Maximum)
                {
                    this.numericUpDownStartRow.Value = this.numericUpDownHeaderRow.Value + 1;
                }
            }
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="forceRead">If true [force read].</param>
        public void ReadData(bool forceRead = false)
        {
            // The source is read again only when the file changed, unless forced. Header
            // visibility is refreshed in both cases.
            if (forceRead || !this.m_presenter.IsSameSource(this.Importer.DataSourceFile))
            {
                this.m_presenter.ReadData();
            }

            this.HideHeaderRow();
        }

        /// <summary>
        /// Sets data source.
        /// </summary>
        public void SetDataSource()
        {
            // The table currently bound to the grid becomes the mapping source. If the grid holds
            // no DataTable, nothing is saved.
            var newTable = this.ultraGrid.DataSource as DataTable;

            if (newTable == null)
            {
                return;
            }

            this.m_presenter.SaveMappingSource(newTable);
        }
    }
}

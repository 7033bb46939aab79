/*
 * A user control that previews a data source in a read-only grid and collects the settings for
 * reading it: header row, first data row, text delimiters, a column to split and the sample file
 * format. An ImportDataViewPresenter created in OnLoad owns the reader, so the host must set
 * FileName and call ReadData only after the control has loaded. The presenter's ReadData pulls the
 * settings back through this view's properties, reads, and returns the table through PopulateView,
 * which binds the grid, row count, table list and split-column list. Most setting changes re-run
 * that read for the selected table; picking another table goes through GetTable on the existing
 * reader instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.Import;
using GALMETRA.DataManagement.ImportData.Constants;
using GALMETRA.DataManagement.ImportData.Properties;

namespace GALMETRA.DataManagement.ImportData
{
    public partial class ImportDataView : UserControl, IImportDataView
    {
        /// <summary>
        /// Created in OnLoad, so FileName, Reader and every handler that reads data need the
        /// control to have loaded first.
        /// </summary>
        private ImportDataViewPresenter m_presenter;
        /// <summary>
        /// True only while a split-column choice is re-reading the data, so UpdateColumnsList
        /// leaves the column list alone during that read.
        /// </summary>
        private bool m_splitingColumn;
        /// <summary>
        /// The split-string visibility last requested through SplitStringVisible.
        /// </summary>
        private bool m_splitStringVisible;

        /// <summary>
        /// Null when the grid is not bound to a DataTable.
        /// </summary>
        public DataTable DataSource { get { return ultraGrid.DataSource as DataTable; } }

        /// <summary>
        /// The setter also records the request so ComboBoxFileFormat_SelectedIndexChanged can
        /// restore it; the getter reports actual panel visibility, which the file format may have
        /// overridden.
        /// </summary>
        public bool SplitStringVisible { get { return panelSplitString.Visible; } set { m_splitStringVisible = value; panelSplitString.Visible = value; } }

        public SampleFileFormat SampleFileFormat
        {
            get
            {
                // Maps the combo position to a format; -1 (no selection) or any further item gives
                // Unknown.
                switch (comboBoxFileFormat.SelectedIndex)
                {
                    case 0:
                        return SampleFileFormat.OneAnalysisResultPerRow;
                    case 1:
                        return SampleFileFormat.SamplesAsRowsOrColumns;
                    default:
                        return SampleFileFormat.Unknown;
                }
            }
        }

        /// <summary>
        /// Stored on the presenter, which reads from it.
        /// </summary>
        public string FileName { get { return m_presenter.Source; } set { m_presenter.Source = value; } }

        public IDataReader Reader{ get { return m_presenter.Reader; } }

        /// <summary>
        /// Must be set before the control loads; OnLoad uses it once to decide whether the file
        /// format panel is shown.
        /// </summary>
        public Constants.ImportTypes ImportType { get; set; } = Constants.ImportTypes.OneResultPerRow;   // default type is OneAnalysisResultPerRow

        public ImportDataView()
        {
            InitializeComponent();
            // Captured before SelectedIndex is set, because that assignment raises
            // ComboBoxFileFormat_SelectedIndexChanged, which combines this value with the format
            // index.
            m_splitStringVisible = panelSplitString.Visible;
            comboBoxFileFormat.SelectedIndex = 0;
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                m_presenter = new ImportDataViewPresenter()
                {
                    View = this
                };
                m_presenter.OnViewReady();

                panelSampleFileFormat.Visible = ImportType == Constants.ImportTypes.SamplesAsRowsOrColumns;

                // The preview is read-only: rows cannot be added, edited or deleted in the grid.
                ultraGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
                ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
                ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
                // Called last inside the try, so Load handlers run only once the presenter is
                // ready.
                base.OnLoad(e);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ComboBoxTable_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                // SelectionChangeCommitted fires only for user choices, so the programmatic
                // selection made in PopulateView does not come back here.
                SetSelectedTable();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void CheckBoxDelimiter_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // No selected table means nothing has been read yet, so there is nothing to
                // refresh.
                if (String.IsNullOrWhiteSpace(comboBoxTable.SelectedItem as string))
                {
                    return;
                }
                // Re-reads with the current set from Delimiters; the presenter builds a fresh
                // reader each time.
                m_presenter.ReadData(comboBoxTable.SelectedItem as string);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void TextBoxOtherDelimiter_Leave(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(comboBoxTable.SelectedItem as string))
                {
                    return;
                }
                // Reads only when the typed delimiter is actually used, which Delimiters also
                // requires: Other checked and text not blank.
                if (!textBoxOtherDelimiter.Text.Trim().Equals(String.Empty) && checkBoxOther.Checked)
                {
                    m_presenter.ReadData(comboBoxTable.SelectedItem as string);
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Handles ValueChanged for both the header-row and the start-row box.
        /// </summary>
        private void NumericUpDownStartRow_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Keeps the first data row after a visible header row, e.g. header 3 with start 2
                // moves start to 4; if header plus one would pass the start maximum, start is left
                // as is and the StartDataRow getter corrects it instead. Setting Value raises this
                // handler again, which then finds start above header.
                if (numericUpDownHeaderRow.Visible && numericUpDownHeaderRow.Value >= numericUpDownStartRow.Value &&
                    numericUpDownHeaderRow.Value + 1 <= numericUpDownStartRow.Maximum)
                {
                    numericUpDownStartRow.Value = numericUpDownHeaderRow.Value + 1;
                }

                if (!String.IsNullOrWhiteSpace(comboBoxTable.SelectedItem as string))
                {
                    m_presenter.ReadData(comboBoxTable.SelectedItem as string);
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void CheckBoxSplitString_CheckedChanged(object sender, EventArgs e)
        {
            // The wait cursor covers a possible re-read and is restored in finally even if it
            // fails.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                comboBoxColumnToSplit.Enabled = checkBoxSplitString.Checked;
                labelResultField.Enabled = checkBoxSplitString.Checked;
                // Checking alone changes no data; the split read starts when a column is picked.
                // Unchecking clears that column, so ColumnToSplit becomes empty, and re-reads the
                // unsplit data.
                if (!checkBoxSplitString.Checked)
                {
                    // Raises ComboBoxColumnToSplit_SelectedIndexChanged, which does nothing
                    // because the box is already unchecked.
                    comboBoxColumnToSplit.SelectedIndex = -1;
                    if (!String.IsNullOrWhiteSpace(comboBoxTable.SelectedItem as string))
                    {
                        m_presenter.ReadData(comboBoxTable.SelectedItem as string);
                    }
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ComboBoxColumnToSplit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the -1 index set when splitting is switched off or the list is cleared.
            if (checkBoxSplitString.Checked && comboBoxColumnToSplit.SelectedIndex >= 0)
            {
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    if (String.IsNullOrWhiteSpace(comboBoxTable.SelectedItem as string))
                    {
                        return;
                    }
                    // Stops UpdateColumnsList from clearing and refilling this combo during the
                    // read, which would drop the selection that started it.
                    m_splitingColumn = true;
                    m_presenter.ReadData(comboBoxTable.SelectedItem as string);
                }
                catch (Exception exc)
                {
                    Messaging.LogAndShowErrorMessage(exc);
                }
                finally
                {
                    // Reset in finally, which also runs on the early return above.
                    m_splitingColumn = false;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void ComboBoxFileFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The result includes the requested split-string visibility, so the panel shows
                // again when the first format is chosen.
                panelSplitString.Visible = m_splitStringVisible && comboBoxFileFormat.SelectedIndex < 1;
                // The second format cannot split; when the box was checked, unchecking it runs
                // CheckBoxSplitString_CheckedChanged, which clears the column and re-reads if a
                // table is selected.
                if (comboBoxFileFormat.SelectedIndex == 1)
                {
                    checkBoxSplitString.Checked = false;
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        public int HeaderRow
        {
            get
            {
                // Clamped to 1..Maximum before conversion to int.
                if (numericUpDownHeaderRow.Value < 1)
                {
                    return 1;
                }

                if (numericUpDownHeaderRow.Value > numericUpDownHeaderRow.Maximum)
                {
                    return Convert.ToInt32(numericUpDownHeaderRow.Maximum);
                }
                return Convert.ToInt32(numericUpDownHeaderRow.Value);
            }
            // NumericUpDown throws ArgumentOutOfRangeException for values outside its
            // Minimum..Maximum; a valid change raises ValueChanged and may re-read.
            set { numericUpDownHeaderRow.Value = value; }
        }

        public int StartDataRow
        {
            get
            {
                // A start row before a shown header row is read as the row after it. For example,
                // header 5 and start 3 gives 6.
                if (numericUpDownHeaderRow.Visible && numericUpDownStartRow.Value < numericUpDownHeaderRow.Value)
                {
                    return Convert.ToInt32(numericUpDownHeaderRow.Value) + 1;
                }
                if (numericUpDownStartRow.Value > numericUpDownStartRow.Maximum)
                {
                    return Convert.ToInt32(numericUpDownStartRow.Maximum);
                }
                return Convert.ToInt32(numericUpDownStartRow.Value);
            }
            // Same range rule; after each read the Maximum is the row count of that read.
            set { numericUpDownStartRow.Value = value; }
        }

        public string[] Delimiters
        {
            get
            {
                // Built in a fixed order: comma, semicolon, space, tab, then the typed text
                // unchanged; e.g. comma and tab checked gives {",", "\t"}, nothing checked gives
                // an empty array. Space starts checked.
                var delimiters = new List<string>();
                if (checkBoxComma.Checked)
                {
                    delimiters.Add(",");
                }
                if (checkBoxSemicolon.Checked)
                {
                    delimiters.Add(";");
                }
                if (checkBoxSpace.Checked)
                {
                    delimiters.Add(" ");
                }
                if (checkBoxTab.Checked)
                {
                    delimiters.Add("\t");
                }
                if (checkBoxOther.Checked && !String.IsNullOrWhiteSpace(textBoxOtherDelimiter.Text))
                {
                    delimiters.Add(textBoxOtherDelimiter.Text);
                }
                return delimiters.ToArray();
            }
        }

        public string ColumnToSplit
        {
            get
            {
                // An empty string means no split; the presenter passes it straight to the reader.
                if (checkBoxSplitString.Checked && comboBoxColumnToSplit.SelectedIndex >= 0 &&
                    !String.IsNullOrWhiteSpace(comboBoxColumnToSplit.Text))
                {
                    return comboBoxColumnToSplit.Text;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Called by the presenter after each ReadData; the table may be null.
        /// </summary>
        public void PopulateView(DataTable table)
        {
            bool isTextFile = m_presenter.DataSourceType == DataReaderTypes.Text;
            // Text sources show the delimiter group, other sources the table or worksheet choice.
            groupBoxText.Visible = isTextFile;
            groupBoxTables.Visible = !isTextFile;
            // Refilled from the current reader on every read; empty when there is none.
            comboBoxTable.DataSource = m_presenter.TableNames;
            if (table != null)
            {
                comboBoxTable.SelectedItem = table.TableName;
            }

            if (m_presenter.DataSourceType == DataReaderTypes.Excel)
            {
                groupBoxTables.Text = Resources.Worksheet;
            }
            else
            {
                groupBoxTables.Text = Resources.Table;
            }
            SetData(table);
        }

        private void SetSelectedTable()
        {
            // Does nothing when there are no tables or none is selected.
            if (comboBoxTable.Items.Count <= 0 || comboBoxTable.SelectedIndex < 0)
            {
                return;
            }
            // Reuses the existing reader with no split column and the row settings of the last
            // read.
            var dt=m_presenter.GetTable(comboBoxTable.SelectedItem as string);
            SetData(dt);
        }

        private void SetData(DataTable table)
        {
            ultraGrid.DataSource = table;
            // With null the grid is cleared and the count shows 0, while the start-row limit and
            // split-column list keep their earlier state.
            if (table == null)
            {
                labelNumberOfRows.Text = String.Format(Resources.NumberOfRows, 0);
                return;
            }
            labelNumberOfRows.Text = String.Format(Resources.NumberOfRows, table.Rows.Count);
            // The start row cannot exceed the row count, e.g. 40 rows gives a maximum of 40.
            UpdateMaximumStartRecord(table.Rows.Count);
            UpdateColumnsList();
        }

        private void UpdateColumnsList()
        {
            if (m_splitingColumn)
                return;
            // String columns of the presenter's current table that are not already split; none
            // when the table has no rows.
            var names = m_presenter.GetTableColumnNames();
            comboBoxColumnToSplit.Items.Clear();
            comboBoxColumnToSplit.Items.AddRange(names);
            // Splitting is offered only when some column qualifies.
            checkBoxSplitString.Enabled = comboBoxColumnToSplit.Items.Count > 0;
            panelSplitString.Enabled = comboBoxColumnToSplit.Items.Count > 0;
        }

        private void UpdateMaximumStartRecord(int maximum)
        {
            // With no rows the box is disabled and its maximum stays as before.
            if (maximum > 0)
            {
                numericUpDownStartRow.Enabled = true;
                numericUpDownStartRow.Maximum = maximum;
            }
            else
            {
                numericUpDownStartRow.Enabled = false;
            }
        }

        private void HideHeaderRow()
        {
            // The presenter hides it for every reader type except Excel and Text, including when
            // no reader exists.
            bool isHidden = m_presenter.HideHeaderRow();
            labelHeaderRow.Visible = !isHidden;
            numericUpDownHeaderRow.Visible = !isHidden;
            if (isHidden)
            {
                // Without a header row data starts at row 1; this and the assignment below raise
                // ValueChanged and may re-read.
                numericUpDownStartRow.Value = 1;
            }
            else
            {
                if (numericUpDownHeaderRow.Value + 1 <= numericUpDownStartRow.Maximum)
                    numericUpDownStartRow.Value = numericUpDownHeaderRow.Value + 1;
            }
        }

        /// <summary>
        /// Entry point for the host once FileName is set. Reads when forced or when IsSameSource is
        /// false; the header-row controls are adjusted afterwards in every case, since they depend
        /// on the reader type.
        /// </summary>
        public void ReadData(bool forceRead = false)
        {
            if (forceRead || !m_presenter.IsSameSource(FileName))
            {
                m_presenter.ReadData();
            }
            HideHeaderRow();
        }

        public void SetDataSource()
        {
            // Hands the grid's current table to the presenter as the mapping source; nothing
            // happens when no table is bound.
            var dt = ultraGrid.DataSource as DataTable;

            if (dt == null)
                return;

            m_presenter.SaveMappingSource(dt);      
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Null when the control never loaded.
                if (m_presenter != null)
                    m_presenter.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}

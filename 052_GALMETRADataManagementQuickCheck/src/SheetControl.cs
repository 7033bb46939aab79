/*
 * Shows one sheet's DataTable in an UltraGrid, checks each edited cell against the sheet's
 * template column, and reports changes and errors to the host through events. SetData binds the
 * table through one BindingSource that the grid and the binding navigator share. Cell edits run
 * through UltraGrid_AfterCellUpdate, which clears the old error, rechecks uniqueness where a
 * column has that rule, and validates the new text with EDDDataValidation. ValidateData runs a
 * whole-sheet check through the same validator, and the validator's progress and invalid-data
 * events are raised again by this control. Change tracking combines the m_hasChanges flag with the
 * DataTable's own row states, so paths that call AcceptChanges set the flag instead.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.QuickChecker
{
    public partial class SheetControl : UserControl
    {
        /// <summary>
        /// Set by edits, deletions, insertions, fills and find/replace. Several of these paths call
        /// AcceptChanges, so the DataTable alone would no longer report them. Only SaveChanges and
        /// DiscardChanges clear it.
        /// </summary>
        private bool m_hasChanges;
        /// <summary>
        /// One source for both grid and navigator, so both stay on the same current row and count.
        /// </summary>
        private BindingSource m_bindingSource;
        /// <summary>
        /// The table last passed to SetData; only GetTotalRecords reads it, and the other members
        /// reach the table through the grid's data source.
        /// </summary>
        private DataTable m_table;
        /// <summary>
        /// Runs the per-cell and whole-sheet checks; the constructor subscribes to its progress and
        /// invalid-data events.
        /// </summary>
        private EDDDataValidation m_eddDataValidation = new EDDDataValidation();

        public event InvalidDataEventHandler InvalidData;
        public event ProgressChangedEventHandler ProgressChanged;
        public event CellUpdatedEventHandler CellUpdated;
        /// <summary>
        /// Raised with a CellError before a cell's old error text is wiped, so listeners can drop
        /// that error from their own lists.
        /// </summary>
        public event CellUpdatedEventHandler DeleteCellError;
        public event EventHandler CellsUpdated;
        public event EventHandler RowsDeleted;
        public event EventHandler RowInserted;
        /// <summary>
        /// Raised with the sheet index and column key before a column with a unique rule is checked
        /// again.
        /// </summary>
        public event UniqueValueEventHandler ClearUniqueError;
        public event CancelableCellEventHandler BeforeCellActivate;
        /// <summary>
        /// Identifies this sheet in every CellError built here and in validator calls.
        /// </summary>
        public int SheetTabIndex { get; set; }

        /// <summary>
        /// Looked up on every cell update; it must hold the column for each grid key, or the update
        /// handler throws and shows an error.
        /// </summary>
        public TemplateSheet TemplateSheet { get; set; }


        public UltraGrid Grid
        {
            get
            {
                return ultraGrid;
            }
        }

        /// <summary>
        /// setHasChange seeds the change flag, so a caller can mark the sheet as modified before
        /// any edit.
        /// </summary>
        public SheetControl(bool setHasChange)
        {
            InitializeComponent();
            m_bindingSource = new BindingSource();

            m_eddDataValidation.ProgressChanged += new ProgressChangedEventHandler(eddDataValidation_ProgressChanged);
            m_eddDataValidation.InvalidData += new InvalidDataEventHandler(eddDataValidation_InvalidData);
            m_hasChanges = setHasChange;
        }

        /// <summary>
        /// Clears the flag and commits all row states, so HasChanges returns false afterwards. If
        /// the grid is not bound to a BindingSource over a DataTable, only the flag is cleared.
        /// </summary>
        public void SaveChanges()
        {
            m_hasChanges = false;
            if (Grid.DataSource == null) return;
            var gridBS = Grid.DataSource as BindingSource;
            if (gridBS == null) return;
            var dataTable = gridBS.DataSource as DataTable;
            if (dataTable == null) return;
            if (dataTable != null)
            {
                dataTable.AcceptChanges();
            }
        }

        /// <summary>
        /// RejectChanges restores only rows changed since the last AcceptChanges; rows already
        /// committed by deletions or fills stay as they are.
        /// </summary>
        public void DiscardChanges()
        {
            m_hasChanges = false;
            if (Grid.DataSource == null) return;
            var gridBS = Grid.DataSource as BindingSource;
            if (gridBS == null) return;
            var dataTable = gridBS.DataSource as DataTable;
            if (dataTable == null) return;
            var gridDifferences = dataTable.GetChanges();
            if (gridDifferences != null && gridDifferences.Rows.Count > 0)
            {
                dataTable.RejectChanges();
            }
            Grid.UpdateData();
        }

        /// <summary>
        /// True when the flag is set or the table has added, changed or deleted rows; false when
        /// the grid has no DataTable behind it.
        /// </summary>
        public bool HasChanges()
        {
            if (m_hasChanges)
            {
                return true;
            }
            if (Grid.DataSource == null) return false;
            var gridBS = Grid.DataSource as BindingSource;
            if (gridBS == null) return false;
            var dataTable = gridBS.DataSource as DataTable;
            if (dataTable == null) return false;
            var gridDifferences = dataTable.GetChanges();
            if (gridDifferences != null && gridDifferences.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// UpdateData first commits any cell still being edited, so the validator sees the typed
        /// value. An empty grid counts as valid without calling the validator.
        /// </summary>
        public bool ValidateData(TemplateSheet sheet, bool stopOnFirstError = false)
        {
            ultraGrid.UpdateData();

            if (ultraGrid.Rows.Count <= 0) return true;

            // Errors from earlier passes are cleared, so only the errors found by this pass remain
            // on the rows.
            DataRow[] dataTableRowsWithError = GetDataTableRowsWithError();

            if (dataTableRowsWithError != null)
            {
                foreach (DataRow dr in dataTableRowsWithError)
                {
                    dr.ClearErrors();
                }
            }

            var table = GetGridDataTable();

            return m_eddDataValidation.ValidData(SheetTabIndex, sheet, table, stopOnFirstError);
        }

        public int GetTotalRecords()
        {
            if (m_table == null) return 0;

            return m_table.Rows.Count;
        }
        /// <summary>
        /// This method select and set focus on cell that contains error.
        /// </summary>
        /// <param name="cellError">Cell error info.</param>
        public void SelectErrorCell(CellError cellError)
        {
            // Nothing happens unless the row index is below the row count and band 0 has the
            // column; for example, RowIndex 5 with 5 rows is ignored.
            if (ultraGrid.Rows.Count > cellError.RowIndex && ultraGrid.DisplayLayout.Bands[0].Columns.Exists(cellError.ColumnName))
            {
                ultraGrid.ActiveCell = ultraGrid.Rows[cellError.RowIndex].Cells[cellError.ColumnName];
            }
        }

        /// <summary>
        /// The binding source gets the table before the grid and navigator are bound to it. Columns
        /// exist only after binding, so the auto-resize comes last.
        /// </summary>
        public void SetData(DataTable table)
        {
            m_table = table;
            m_bindingSource.DataSource = table;
            ultraGrid.DataSource = m_bindingSource;
            bindingNavigator1.BindingSource = m_bindingSource;
            ultraGrid.DisplayLayout.Bands[0].PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows);
        }

        /// <summary>
        /// The header tooltip shows the template data type. Only "datetime" and "time", matched
        /// without regard to case, also get a culture display format and an input mask; other types
        /// keep the grid defaults.
        /// </summary>
        public void SetDataTypeToolTip(TemplateColumn templateColumn)
        {
            string columnName = templateColumn.FullColumnName;
            UltraGridColumn column = ultraGrid.DisplayLayout.Bands[0].Columns[columnName];

            column.Header.ToolTipText = string.Format("DataType = '{0}'", templateColumn.DataType);
            if (templateColumn.DataType.ToLower().Equals("datetime"))
            {
                column.Format = CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;
                column.MaskInput = "{date} {longtime}";
            }
            else if (templateColumn.DataType.ToLower().Equals("time"))
            {
                column.Format = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                column.MaskInput = "{longtime}";
            }
        }

        /// <summary>
        /// Does nothing when the grid is unbound; the dialog is modal, so the flag and event below
        /// see its final result.
        /// </summary>
        public void FindAndReplace()
        {
            if (Grid.DataSource == null) return;
            using (var f = new Infragistics.UltraFindAndReplace(Grid))
            {
                f.ShowDialog();
                // The flag is combined, not assigned, so a closed dialog with no changes keeps
                // it. Pending DataTable edits still show up through HasChanges.
                m_hasChanges |= f.ChangesWereMade;
                if (f.ChangesWereMade)
                {
                    // Raised with null event arguments, and only when the dialog reports a change.
                    CellsUpdated?.Invoke(this, null);
                }
            }
        }

        /// <summary>
        /// Clears only this column's errors whose text contains "not a unique value", leaving other
        /// error kinds. Because every error row is scanned, the duplicate mark on the other rows of
        /// a pair also goes before the column is rechecked.
        /// </summary>
        private void CleanColumnUniqueErrors(string columnName)
        {
            DataRow[] gridDifferences = GetDataTableRowsWithError();

            if (gridDifferences == null) return;

            foreach (var row in gridDifferences)
            {
                if (row.GetColumnError(columnName).Contains("not a unique value"))
                {
                    row.SetColumnError(columnName, "");
                }
            }
        }

        /// <summary>
        /// Throws InvalidDataException when the grid is not bound to a BindingSource over a
        /// DataTable; inside the event handlers this is caught and shown.
        /// </summary>
        public DataTable GetGridDataTable()
        {
            var gridBS = ultraGrid.DataSource as BindingSource;
            if (gridBS == null)
            {
                throw new InvalidDataException("Grid binding source should not be null at this point. review the code.");
            }
            var table = gridBS.DataSource as DataTable;
            if (table == null)
            {
                throw new InvalidDataException("Grid data table should not be null at this point. review the code.");
            }
            return table;
        }

        /// <summary>
        /// Returns null rather than an empty array when the table has no errors, so callers test
        /// for null.
        /// </summary>
        private DataRow[] GetDataTableRowsWithError()
        {
            var dataTable = GetGridDataTable();
            if (dataTable.HasErrors)
            {
                return dataTable.GetErrors();
            }

            return null;
        }

        #region Grid Events ------------------------------------------

        private void UltraGrid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            try
            {
                // The grid's own prompt is turned off and a confirmation with the row count is
                // shown instead; any answer other than Yes cancels the deletion.
                e.DisplayPromptMsg = false;
                int c = e.Rows.Count();
                if (Common.Messaging.ShowYesNoMessage(string.Format(Properties.Resources.msgDeleteConfirmation, c), false)
                    != System.Windows.Forms.DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {
            try
            {
                // Forwarded with the grid as sender, so a subscriber can set e.Cancel to stop the
                // cell from activating.
                this.BeforeCellActivate?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            try
            {
                // Only UltraDropDown value lists are widened to the cell's width; errors here are
                // logged without a message.
                UltraDropDown dd = e.Cell.ValueListResolved as UltraDropDown;
                if (dd != null)
                {
                    dd.DropDownWidth = e.Cell.Column.CellSizeResolved.Width;
                }

            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        // Change appearance of add new cells.
        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                // Allows copy, cut, paste, undo and delete over selected ranges of cells.
                e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;

                e.Layout.Override.TemplateAddRowAppearance.BackColor = Color.White;
                e.Layout.Override.AddRowAppearance.BackColor = Color.White;
                // Makes the grid show the DataRow column errors that the validation code sets,
                // which is how errors reach the user.
                e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

                ultraGrid.DisplayLayout.Override.RowAppearance.BackColor = Color.White;
                ultraGrid.DisplayLayout.Override.ActiveCellAppearance.BackColor = Color.LightYellow;

                // Sheets with seven or fewer columns are stretched to the grid width, and the menu
                // item is checked so its toggle matches that state.
                if (e.Layout.Bands[0].Columns.Count <= 7)
                {
                    e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                    toolStripMenuItemSetEqualWidth.Checked = true;
                }

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {

            try
            {
                // UpdateData commits the edit to the bound DataRow, so the row holds the new value
                // before it is validated.
                m_hasChanges = true;
                ultraGrid.UpdateData();
                var rowView = e.Cell.Row.ListObject as DataRowView;
                if (rowView != null)
                {
                    var row = rowView.Row;
                    CellError cellError = new CellError(this.SheetTabIndex, e.Cell.Row.Index, e.Cell.Column.Key);
                    // DeleteCellError is raised only when the cell had non-blank error text and
                    // someone is subscribed.
                    if (!string.IsNullOrWhiteSpace(row.GetColumnError(e.Cell.Column.Key)) && this.DeleteCellError != null)
                    {
                        this.DeleteCellError(cellError);
                    }
                    // The old message is removed before the check, so a now-valid value leaves no
                    // stale error.
                    row.SetColumnError(e.Cell.Column.Key, "");

                    TemplateColumn templateColumn = this.TemplateSheet.GetColumn(e.Cell.Column.Key);

                    if (templateColumn == null)
                    {
                        throw new ArgumentException(
                            string.Format("Review code, column '{0}' should exist in the template at this point.",
                                e.Cell.Column.Key));
                    }

                    // For a unique column, listeners are told first, then the local unique errors
                    // are cleared, and then the whole column is checked again.
                    if (templateColumn.Rules.Where(oo =>
                        oo.Type == ValidationRule.ValidationRuleType.Unique).FirstOrDefault() != null)
                    {
                        this.ClearUniqueError?.Invoke(this.SheetTabIndex, e.Cell.Column.Key);
                        CleanColumnUniqueErrors(e.Cell.Column.Key);
                        m_eddDataValidation.IsUniqueValue((this.ultraGrid.DataSource as BindingSource).DataSource as DataTable, this.SheetTabIndex, e.Cell.Column.Key);
                    }

                    // The check uses e.Cell.Text, the displayed text, and fills cellError by ref;
                    // its message becomes the column error.
                    if (!m_eddDataValidation.IsCellDataValid(templateColumn, row, e.Cell.Text, ref cellError))
                    {
                        row.SetColumnError(e.Cell.Column.Key, cellError.ErrorMessage);
                    }

                    // Raised after every update, valid or not, with the CellError that the check
                    // filled.
                    this.CellUpdated?.Invoke(cellError);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }


        private void ultraGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Up and Down leave edit mode, move one cell and enter edit mode again, so arrow
                // keys move between rows even while editing. Enter only commits, F2 only starts
                // editing, and other keys pass through.
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        ultraGrid.PerformAction(UltraGridAction.ExitEditMode, false, false);
                        ultraGrid.PerformAction(UltraGridAction.AboveCell, false, false);
                        e.Handled = true;
                        ultraGrid.PerformAction(UltraGridAction.EnterEditMode, false, false);
                        break;
                    case Keys.Down:
                        ultraGrid.PerformAction(UltraGridAction.ExitEditMode, false, false);
                        ultraGrid.PerformAction(UltraGridAction.BelowCell, false, false);
                        e.Handled = true;
                        ultraGrid.PerformAction(UltraGridAction.EnterEditMode, false, false);
                        break;
                    case Keys.Enter:
                        ultraGrid.PerformAction(UltraGridAction.ExitEditMode, false, false);
                        e.Handled = true;
                        break;
                    case Keys.F2:
                        ultraGrid.PerformAction(UltraGridAction.EnterEditMode, false, false);
                        e.Handled = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ultraGrid_AfterRowsDeleted(object sender, EventArgs e)
        {
            try
            {
                // AcceptChanges below drops the deleted rows from the table, so the flag alone
                // keeps HasChanges true and DiscardChanges cannot bring them back.
                m_hasChanges = true;
                ultraGrid.UpdateData();
                

                var grid = GetGridDataTable();
                grid.AcceptChanges();
                this.RowsDeleted?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Occurs before the UltraGrid takes a specified action. Cancellable.
        /// </summary>
        /// <remarks>This will fire after the UltraGrid receives a KeyDown event.</remarks>
        /// <param name="sender">Object that fired the event.</param>
        /// <param name="e">Event arguments.</param>        
        private void ultraGrid_BeforePerformAction(Object sender, BeforeUltraGridPerformActionEventArgs e)
        {
            // When a new row is added while the grid holds exactly one row, the template row moves
            // to the top; the after-action handler moves it back to the bottom.
            try
            {
                if (e.UltraGridAction == UltraGridAction.AddNewRow && ultraGrid.Rows.Count == 1)
                {
                    ultraGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnTop;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Occurs after the UltraGrid takes a specified action.
        /// </summary>
        /// <param name="sender">Object that fired the event.</param>
        /// <param name="e">Event arguments.</param>
        private void ultraGrid_AfterPerformAction(Object sender, AfterUltraGridPerformActionEventArgs e)
        {
            try
            {
                // Each AddNewRow action ends with the template row at the bottom again.
                if (e.UltraGridAction == UltraGridAction.AddNewRow && ultraGrid.DisplayLayout.Override.AllowAddNew != AllowAddNew.TemplateOnBottom)
                {
                    ultraGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion -------------------------------------------------------------

        #region Toolbar Events -----------------------------------------------

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Shared by the toolbar button and the Delete menu item. DeleteSelectedRows fires
                // BeforeRowsDeleted, which shows the confirmation.
                if (ultraGrid.Selected.Rows.Count <= 0)
                {
                    Messaging.ShowInformationMessage(Properties.Resources.SelectRowsToDelete);
                    return;
                }

                ultraGrid.DeleteSelectedRows(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion -------------------------------------------------------------

        #region Context Menu Events -----------------------------------

        private void toolStripMenuItemSetEqualWidth_Click(object sender, EventArgs e)
        {
            try
            {
                // CheckOnClick changes Checked before Click runs, so Checked is already the new
                // state. When unchecked, every column gets a fixed width of 100.
                if (toolStripMenuItemSetEqualWidth.Checked)
                {
                    ultraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                }
                else
                {
                    ultraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.None;
                    foreach (var col in ultraGrid.DisplayLayout.Bands[0].Columns)
                    {
                        col.Width = 100;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripMenuItemApplyValueToAllEmptyCells_Click(object sender, EventArgs e)
        {
            try
            {
                // With no active cell the item is disabled and nothing is filled.
                if (this.Grid.ActiveCell == null)
                {
                    this.toolStripMenuItemApplyValueToAllEmptyCells.Enabled = false;
                }
                else
                {
                    if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.ApplyToAllConfirmationMessage, 
                        Grid.ActiveCell.Value, 
                        Grid.ActiveCell.Column.Header.Caption), false) == System.Windows.Forms.DialogResult.Yes)
                    {
                        var columnName = this.Grid.ActiveCell.Column.Key;
                        var table = this.GetGridDataTable();
                        // A cell counts as empty when it is null or its text is blank; DBNull also
                        // counts, since its ToString is empty. For example, rows "A", "" and
                        // DBNull with active value "A" get two cells filled.
                        foreach (DataRow row in table.Rows)
                        {
                            if ((row[columnName] == null) || (string.IsNullOrWhiteSpace(row[columnName].ToString())))
                            {
                                row[columnName] = this.Grid.ActiveCell.Value;
                            }
                        }

                        // The fill is committed at once, so it is not a pending DataTable change;
                        // the flag records it instead.
                        table.AcceptChanges();
                        m_hasChanges = true;
                        this.Grid.UpdateData();

                        this.CellsUpdated?.Invoke(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (ultraGrid.DataSource == null || ultraGrid.Rows.Count <= 0)
                {
                    this.toolStripMenuItemApplyValueToAllEmptyCells.Enabled = false;
                }
                // Commits any cell still being edited before the menu shows. The item's final
                // state depends only on whether a cell is active.
                ultraGrid.UpdateData();
                this.toolStripMenuItemApplyValueToAllEmptyCells.Enabled = this.Grid.ActiveCell != null;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void toolStripMenuItemFindReplace_Click(object sender, EventArgs e)
        {
            try
            {
                FindAndReplace();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void addRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds a row to band 0 through the grid; the flag is set so HasChanges reports the
                // insertion.
                this.ultraGrid.DisplayLayout.Bands[0].AddNew();
                m_hasChanges = true;
                this.RowInserted?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion Context Menu events


        #region EDD Data Validation events --------------------------------
        private void eddDataValidation_InvalidData(ValidationLog validationLog)
        {
            try
            {
                // Passes the validator's log on unchanged; an exception from a subscriber is shown
                // but not logged.
                if (this.InvalidData != null)
                {
                    this.InvalidData(validationLog);
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        private void eddDataValidation_ProgressChanged(int progress, int total)
        {
            try
            {
                // Passes the validator's progress count and total on unchanged.
                if (this.ProgressChanged != null)
                {
                    this.ProgressChanged(progress, total);
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
        }
        #endregion -------------------------------------
    }
}

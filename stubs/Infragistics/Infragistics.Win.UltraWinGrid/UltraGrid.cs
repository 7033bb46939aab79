// Stands in for Infragistics.Win.UltraWinGrid.UltraGrid: the grid control. Its events are raised
// from the inner DataGridView's events at the moments their names say (cell edits, clicks,
// activation, selection, sorting, deletion, insertion, list drop-downs, data errors).
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public partial class UltraGrid : UltraGridBase
    {
        UltraGridRow lastActiveRow; UltraGridCell editingCell, committing; bool rowDirty, restoringSelection;
        DataGridViewSelectedRowCollection lastSelection; DataGridViewCell lastCurrent;

        public UltraGrid()
        {
            var v = View;
            v.CellBeginEdit += View_CellBeginEdit;
            v.CellEndEdit += (s, e) =>
            {   // the edited value has been written to the row's item by now
                var done = committing; editingCell = committing = null;
                if (done == null) return;
                OnAfterCellUpdate(new CellEventArgs(done)); AfterExitEditMode?.Invoke(this, EventArgs.Empty); };
            v.RowValidated += (s, e) => { if (rowDirty) { rowDirty = false; var r = RowAt(e.RowIndex); if (r != null) AfterRowUpdate?.Invoke(this, new RowEventArgs(r)); } };
            v.DataError += View_DataError;
            v.EditingControlShowing += View_EditingControlShowing;
            v.CurrentCellDirtyStateChanged += (s, e) => { if (v.IsCurrentCellDirty && v.CurrentCell is DataGridViewCheckBoxCell && ActiveCell != null) CellChange?.Invoke(this, new CellEventArgs(ActiveCell)); };
            v.CellClick += (s, e) =>
            {
                var c = CellAt(e.RowIndex, e.ColumnIndex);
                if (c == null) return;
                ClickCell?.Invoke(this, new ClickCellEventArgs(c));
                var click = c.Column.CellClickAction != CellClickAction.Default ? c.Column.CellClickAction : DisplayLayout.Override.CellClickAction;
                if ((click == CellClickAction.Default || click == CellClickAction.Edit || click == CellClickAction.EditAndSelectText) && !v.IsCurrentCellInEditMode && ActiveCell == c)
                    v.BeginEdit(click == CellClickAction.EditAndSelectText);
            };
            v.CellContentClick += View_CellContentClick;
            v.CellDoubleClick += (s, e) =>
            {
                var c = CellAt(e.RowIndex, e.ColumnIndex);
                if (c != null) DoubleClickCell?.Invoke(this, new DoubleClickCellEventArgs(c));
                var r = RowAt(e.RowIndex);
                if (r != null) DoubleClickRow?.Invoke(this, new DoubleClickRowEventArgs(r));
            };
            v.CurrentCellChanged += View_CurrentCellChanged;
            v.SelectionChanged += View_SelectionChanged;
            v.ColumnHeaderMouseClick += View_ColumnHeaderMouseClick;
            v.KeyDown += View_KeyDown;
            v.UserAddedRow += (s, e) =>
            {
                // BeforeRowInsert is raised after the user's new row already exists, so its Cancel
                // is never read, whereas in UltraWinGrid cancelling it stops the row from being
                // added.
                BeforeRowInsert?.Invoke(this, new BeforeRowInsertEventArgs(DisplayLayout.Bands[0]));
                foreach (var r in Rows.Sync()) { FireInitializeRow(r); AfterRowInsert?.Invoke(this, new RowEventArgs(r)); }
            };
            v.Leave += (s, e) => { if (ExitEditModeOnLeave) v.EndEdit(); };
        }

        public bool ExitEditModeOnLeave { get; set; } = true;
        public KeyActionMappings KeyActionMappings { get; } = new KeyActionMappings();

        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializeRowEventHandler InitializeRow;
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;
        public event CellEventHandler AfterCellUpdate, CellChange, AfterCellListCloseUp, CellListSelect, ClickCellButton;
        public event CancelableCellEventHandler BeforeCellActivate, BeforeCellListDropDown;
        public event ClickCellEventHandler ClickCell;
        public event DoubleClickCellEventHandler DoubleClickCell;
        public event DoubleClickRowEventHandler DoubleClickRow;
        public event EventHandler AfterCellActivate, AfterRowActivate, AfterExitEditMode, AfterRowsDeleted;
        public event BeforeSelectChangeEventHandler BeforeSelectChange;
        public event AfterSelectChangeEventHandler AfterSelectChange;
        public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;
        public event BeforeRowInsertEventHandler BeforeRowInsert;
        public event RowEventHandler AfterRowInsert, AfterRowUpdate;
        public event BandEventHandler AfterSortChange;
        public event AfterRowFilterChangedEventHandler AfterRowFilterChanged;
        public event CellDataErrorEventHandler CellDataError;
        public event ErrorEventHandler Error;
        public event BeforeColumnChooserDisplayedEventHandler BeforeColumnChooserDisplayed;
        public event BeforeUltraGridPerformActionEventHandler BeforePerformAction;
        public event AfterUltraGridPerformActionEventHandler AfterPerformAction;
        public event BeforePrintEventHandler BeforePrint;
        public event InitializePrintPreviewEventHandler InitializePrintPreview;

        protected override void OnInitializeLayout(InitializeLayoutEventArgs e) => InitializeLayout?.Invoke(this, e);
        protected override void OnInitializeRow(InitializeRowEventArgs e) => InitializeRow?.Invoke(this, e);
        protected override void OnBeforeCellUpdate(BeforeCellUpdateEventArgs e) => BeforeCellUpdate?.Invoke(this, e);
        protected override void OnAfterCellUpdate(CellEventArgs e) { rowDirty = true; AfterCellUpdate?.Invoke(this, e); }
        protected override void OnAfterRowFilterChanged(UltraGridColumn column) => AfterRowFilterChanged?.Invoke(this, new AfterRowFilterChangedEventArgs(column));

        void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null) return;
            var upd = DisplayLayout.Bands[0].Override.AllowUpdate != DefaultableBoolean.Default ? DisplayLayout.Bands[0].Override.AllowUpdate : DisplayLayout.Override.AllowUpdate;
            if (cell.ActivationResolved != Activation.AllowEdit || upd == DefaultableBoolean.False) { e.Cancel = true; return; }
            if (View.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell cc) FillCombo(cc.Items, cell.ValueListResolved);
            editingCell = cell; changedText = null;
        }

        internal override bool OnCommitting(UltraGridCell cell, object newValue)
        {
            var before = new BeforeCellUpdateEventArgs(cell, newValue);
            BeforeCellUpdate?.Invoke(this, before);
            if (!before.Cancel) committing = cell;
            return !before.Cancel;
        }

        void View_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            var cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null) { e.ThrowException = false; return; }
            if ((e.Context & DataGridViewDataErrorContexts.Formatting) != 0 && (e.Context & DataGridViewDataErrorContexts.Commit) == 0) { e.ThrowException = false; return; }
            DataErrorRaised(cell, e.Exception, View.CurrentCell?.EditedFormattedValue, e);
        }

        /// <summary>CellDataError, then Error (ErrorType.Data); an unhandled error is shown to the user.</summary>
        void DataErrorRaised(UltraGridCell cell, Exception ex, object invalid, EventArgs source)
        {
            var cde = new CellDataErrorEventArgs();
            CellDataError?.Invoke(this, cde);
            if (cde.RaiseErrorEvent)
            {
                var ee = new ErrorEventArgs(ErrorType.Data, "Unable to update the data value: " + ex.Message, new DataErrorInfo(ex, invalid, cell), null);
                Error?.Invoke(this, ee);
                if (!ee.Cancel) MessageBox.Show(this, ee.ErrorText, "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (source is DataGridViewDataErrorEventArgs de) { de.ThrowException = false; de.Cancel = cde.StayInEditMode; }
            if (source is DataGridViewCellValidatingEventArgs ve) ve.Cancel = cde.StayInEditMode;
            if (cde.RestoreOriginalValue && !cde.StayInEditMode) View.CancelEdit();
        }

        void View_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var cell = editingCell;
            if (cell == null) return;
            e.Control.TextChanged -= EditingControl_TextChanged;
            e.Control.TextChanged += EditingControl_TextChanged;
            if (e.Control is ComboBox cb)
            {
                cb.DropDown -= Combo_DropDown; cb.DropDown += Combo_DropDown;
                cb.SelectionChangeCommitted -= Combo_Select; cb.SelectionChangeCommitted += Combo_Select;
                cb.DropDownClosed -= Combo_Closed; cb.DropDownClosed += Combo_Closed;
            }
        }
        void EditingControl_TextChanged(object sender, EventArgs e) { if (editingCell != null && View.IsCurrentCellInEditMode) RaiseCellChange(((Control)sender).Text); }
        /// <summary>The editor text CellChange was last raised for in this edit.</summary>
        string changedText;
        void RaiseCellChange(string text) { if (text == changedText) return; changedText = text; CellChange?.Invoke(this, new CellEventArgs(editingCell)); }
        void Combo_DropDown(object sender, EventArgs e)
        {
            if (editingCell == null) return;
            var ce = new CancelableCellEventArgs(editingCell);
            BeforeCellListDropDown?.Invoke(this, ce);
            var cb = (ComboBox)sender;
            if (ce.Cancel) { BeginInvoke((Action)(() => cb.DroppedDown = false)); return; }
            string text = cb.Text;
            FillCombo(cb.Items, editingCell.ValueListResolved);
            if (View.CurrentCell is DataGridViewComboBoxCell cc) FillCombo(cc.Items, editingCell.ValueListResolved);
            cb.SelectedIndex = cb.FindStringExact(text);
        }
        void Combo_Select(object sender, EventArgs e)
        {
            if (editingCell == null) return;
            if (editingCell.ValueListResolved is ValueList vl) vl.SelectedItemIndex = ((ComboBox)sender).SelectedIndex;
            else if (editingCell.ValueListResolved != null) editingCell.ValueListResolved.SelectedItemIndex = ((ComboBox)sender).SelectedIndex;
            CellListSelect?.Invoke(this, new CellEventArgs(editingCell));
            // Picking an item changes the cell's text (Mono's drop-down list raises no TextChanged).
            if (editingCell != null && View.IsCurrentCellInEditMode) RaiseCellChange(((ComboBox)sender).Text);
        }
        void Combo_Closed(object sender, EventArgs e) { if (editingCell != null) AfterCellListCloseUp?.Invoke(this, new CellEventArgs(editingCell)); }

        void View_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null) return;
            var vc = View.Columns[e.ColumnIndex];
            if (vc is DataGridViewButtonColumn) ClickCellButton?.Invoke(this, new CellEventArgs(cell));
            else if (vc is DataGridViewLinkColumn && (cell.Editor ?? cell.Column.Editor) is FormattedLinkLabel.FormattedLinkEditor fe) fe.OnLinkClicked(cell.Text);
        }

        void View_CurrentCellChanged(object sender, EventArgs e)
        {
            if (Binding > 0) return;
            var cell = ActiveCell;
            if (cell != null)
            {
                // The view's current cell has already moved when BeforeCellActivate is raised. A
                // cancel here only withholds AfterCellActivate and leaves the new cell active,
                // whereas in UltraWinGrid it keeps the previous cell active.
                var be = new CancelableCellEventArgs(cell);
                BeforeCellActivate?.Invoke(this, be);
                if (!be.Cancel) AfterCellActivate?.Invoke(this, EventArgs.Empty);
            }
            var row = ActiveRow;
            if (row != null && row != lastActiveRow) { lastActiveRow = row; AfterRowActivate?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>BeforeSelectChange may cancel: the previous selection is then put back.</summary>
        void View_SelectionChanged(object sender, EventArgs e)
        {
            if (restoringSelection) return;
            // BeforeSelectChange comes after the view's selection has already changed, and a
            // cancel puts the earlier rows back. UltraWinGrid raises it before the change, so
            // there a cancel means the selection never changes.
            var be = new BeforeSelectChangeEventArgs();
            BeforeSelectChange?.Invoke(this, be);
            if (be.Cancel && lastSelection != null)
            {
                restoringSelection = true;
                try
                {
                    View.ClearSelection();
                    if (lastCurrent?.DataGridView == View) View.CurrentCell = lastCurrent;
                    foreach (DataGridViewRow r in lastSelection) if (r.Index >= 0) r.Selected = true;
                }
                finally { restoringSelection = false; }
                return;
            }
            lastSelection = View.SelectedRows; lastCurrent = View.CurrentCell;
            AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs());
        }

        void View_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var c = ColumnAt(e.ColumnIndex);
            if (c == null || e.Button != MouseButtons.Left) return;
            var action = c.Band.Override.HeaderClickAction != HeaderClickAction.Default ? c.Band.Override.HeaderClickAction : DisplayLayout.Override.HeaderClickAction;
            if (action != HeaderClickAction.SortSingle && action != HeaderClickAction.SortMulti) return;
            var next = c.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending;
            if (action == HeaderClickAction.SortSingle || (ModifierKeys & Keys.Control) == 0)
                foreach (var o in c.Band.SortedColumns.ToList()) if (o != c) o.sortIndicator = SortIndicator.None;
            foreach (var o in c.Band.Columns) c.Band.SortedColumns.Set(o);
            c.SortIndicator = next;
            AfterSortChange?.Invoke(this, new BandEventArgs(c.Band));
        }

        void View_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete || View.IsCurrentCellInEditMode || DisplayLayout.Bands.Count == 0) return;
            var del = DisplayLayout.Bands[0].Override.AllowDelete != DefaultableBoolean.Default ? DisplayLayout.Bands[0].Override.AllowDelete : DisplayLayout.Override.AllowDelete;
            if (del == DefaultableBoolean.False || View.SelectedRows.Count == 0) return;
            DeleteSelectedRows();
            e.Handled = true;
        }

        /// <summary>Deletes the selected rows after BeforeRowsDeleted (and its prompt) allows it.</summary>
        public void DeleteSelectedRows() => DeleteSelectedRows(true);
        public void DeleteSelectedRows(bool displayPrompt)
        {
            var rows = Selected.Rows.ToArray();
            if (rows.Length > 0) DeleteRows(rows, displayPrompt);
        }

        internal override bool DeleteRows(UltraGridRow[] rows, bool displayPrompt)
        {
            var be = new BeforeRowsDeletedEventArgs(rows) { DisplayPromptMsg = displayPrompt };
            BeforeRowsDeleted?.Invoke(this, be);
            if (be.Cancel) return false;
            if (be.DisplayPromptMsg && MessageBox.Show(this, "You have selected " + rows.Length + " row(s) for deletion.\nChoose Yes to delete the rows or No to exit.",
                "Delete Rows", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes) return false;
            try { base.DeleteRows(rows, false); }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                var ee = new ErrorEventArgs(ErrorType.Generic, ex.Message, null, null);
                Error?.Invoke(this, ee);
                if (!ee.Cancel) MessageBox.Show(this, ex.Message, "Delete Rows", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            AfterRowsDeleted?.Invoke(this, EventArgs.Empty);
            return true;
        }

        internal override UltraGridRow AddNewRow(UltraGridBand band)
        {
            var be = new BeforeRowInsertEventArgs(band);
            BeforeRowInsert?.Invoke(this, be);
            if (be.Cancel) return null;
            var row = base.AddNewRow(band);
            if (row != null) AfterRowInsert?.Invoke(this, new RowEventArgs(row));
            return row;
        }

        /// <summary>Commits the edit in progress and the active row's pending changes to the data source.</summary>
        public void UpdateData()
        {
            var cm = View.DataSource != null ? BindingContext[View.DataSource] as CurrencyManager : null;
            // A new row the user entered but left untouched stays uncommitted: it is no record.
            // An empty list (or one whose position was left behind by a removal) has no current row.
            bool hasCurrent = cm != null && cm.Position >= 0 && cm.Position < cm.Count;
            if (!View.IsCurrentCellDirty && hasCurrent && cm.Current is DataRowView item && item.IsNew && item.Row.Table.Columns.Cast<DataColumn>().All(c => Equals(item.Row[c], c.DefaultValue))) return;
            View.EndEdit();
            cm?.EndCurrentEdit();
            if (rowDirty) { rowDirty = false; if (ActiveRow != null) AfterRowUpdate?.Invoke(this, new RowEventArgs(ActiveRow)); }
        }

        public void ExitEditMode() => PerformAction(UltraGridAction.ExitEditMode);

        public UltraGridState CurrentState
        {
            get
            {
                // Only the InEdit, Cell, Row, RowDirty and HasSelection flags are ever set here,
                // whereas UltraWinGrid's state also reports where the active cell and row stand,
                // such as first or last.
                var s = UltraGridState.None;
                if (View.IsCurrentCellInEditMode) s |= UltraGridState.InEdit;
                if (View.CurrentCell != null) s |= UltraGridState.Cell | UltraGridState.Row;
                if (rowDirty || View.IsCurrentRowDirty) s |= UltraGridState.RowDirty;
                if (View.SelectedCells.Count > 0) s |= UltraGridState.HasSelection;
                return s;
            }
        }

        /// <summary>Does a keyboard action on the grid between BeforePerformAction (which may cancel) and AfterPerformAction.</summary>
        public bool PerformAction(UltraGridAction action) => PerformAction(action, false, false);
        public bool PerformAction(UltraGridAction action, bool shift, bool control)
        {
            var be = new BeforeUltraGridPerformActionEventArgs(action);
            BeforePerformAction?.Invoke(this, be);
            if (be.Cancel) return false;
            bool done = true;
            var cur = View.CurrentCell;
            // An action missing from this switch does nothing, yet it returns true and still
            // raises both events, whereas UltraWinGrid carries out each UltraGridAction. Copy, Cut
            // and Paste here also skip the AllowMultiCellOperations setting that UltraWinGrid
            // checks before doing them.
            switch (action)
            {
                case UltraGridAction.ExitEditMode: done = !View.IsCurrentCellInEditMode || View.EndEdit(); break;
                case UltraGridAction.EnterEditMode: done = cur != null && View.BeginEdit(true); break;
                case UltraGridAction.ActivateCell: View.Focus(); break;
                case UltraGridAction.NextCell:
                case UltraGridAction.NextCellByTab: done = Move(0, 1); break;
                case UltraGridAction.AboveCell: done = Move(-1, 0); break;
                case UltraGridAction.BelowCell: done = Move(1, 0); break;
                case UltraGridAction.CommitRow: UpdateData(); break;
                case UltraGridAction.CommitAndAddRow: UpdateData(); done = DisplayLayout.Bands.Count > 0 && AddNewRow(DisplayLayout.Bands[0]) != null; break;
                case UltraGridAction.AddNewRow: done = DisplayLayout.Bands.Count > 0 && AddNewRow(DisplayLayout.Bands[0]) != null; break;
                case UltraGridAction.Copy: done = Copy(); break;
                case UltraGridAction.Cut: done = Copy(); if (done) foreach (DataGridViewCell c in View.SelectedCells) { var mc = CellAt(c.RowIndex, c.ColumnIndex); if (mc != null && mc.ActivationResolved == Activation.AllowEdit) mc.Value = DBNull.Value; } break;
                case UltraGridAction.Paste: done = Paste(); break;
            }
            AfterPerformAction?.Invoke(this, new AfterUltraGridPerformActionEventArgs(action));
            return done;
        }

        bool Move(int dRow, int dCol)
        {
            var cur = View.CurrentCell;
            if (cur == null) return false;
            int r = cur.RowIndex, c = cur.ColumnIndex;
            do
            {
                if (dCol != 0) { c += dCol; if (c >= View.Columns.Count) { c = 0; r++; } }
                r += dRow;
                if (r < 0 || r >= View.Rows.Count) return false;
            } while (!View.Columns[c].Visible || !View.Rows[r].Visible);
            View.CurrentCell = View.Rows[r].Cells[c];
            return true;
        }

        bool Copy()
        {
            var content = View.GetClipboardContent();
            if (content == null) return false;
            Clipboard.SetDataObject(content);
            return true;
        }

        /// <summary>Writes tab- and line-separated clipboard text into the cells from the active cell on.</summary>
        bool Paste()
        {
            var cur = View.CurrentCell;
            string text = Clipboard.GetText();
            if (cur == null || string.IsNullOrEmpty(text)) return false;
            var lines = text.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            var cols = View.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            int c0 = cols.IndexOf(View.Columns[cur.ColumnIndex]), r = cur.RowIndex;
            foreach (var line in lines)
            {
                while (r < View.Rows.Count && !View.Rows[r].Visible) r++;
                if (r >= View.Rows.Count || View.Rows[r].IsNewRow) break;
                var parts = line.Split('\t');
                for (int i = 0; i < parts.Length && c0 + i < cols.Count; i++)
                {
                    var cell = CellAt(r, cols[c0 + i].Index);
                    if (cell == null || cell.ActivationResolved != Activation.AllowEdit) continue;
                    try { cell.Value = parts[i]; }
                    catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException)
                    {
                        var ee = new ErrorEventArgs(ErrorType.MultiCellOperation, ex.Message, null, new MultiCellOperationErrorInfo(ex, MultiCellOperation.Paste));
                        Error?.Invoke(this, ee);
                        if (!ee.MultiCellOperationErrorInfo.CanContinueWithRemainingCells) return false;
                    }
                }
                r++;
            }
            return true;
        }

        /// <summary>Shows the column chooser: a list of the columns to tick visible.</summary>
        public void ShowColumnChooser(bool modal)
        {
            var dialog = new ColumnChooserDialog(this);
            var be = new BeforeColumnChooserDisplayedEventArgs(dialog);
            BeforeColumnChooserDisplayed?.Invoke(this, be);
            if (be.Cancel) { dialog.Dispose(); return; }
            dialog.ColumnChooserControl.Fill();
            if (modal) using (dialog) dialog.ShowDialog(FindForm());
            else dialog.Show(FindForm());
        }
        public void ShowColumnChooser() => ShowColumnChooser(false);

        /// <summary>Previews the grid's visible rows and columns for printing (InitializePrintPreview may cancel).</summary>
        public void PrintPreview()
        {
            using (var doc = new GridPrintDocument(this))
            {
                doc.BeginPrint += (s, e) =>
                {
                    if (doc.PrintController is System.Drawing.Printing.PreviewPrintController) return;
                    var bp = new CancelablePrintEventArgs(doc); BeforePrint?.Invoke(this, bp); e.Cancel = bp.Cancel;
                };
                var pe = new CancelablePrintPreviewEventArgs(doc);
                InitializePrintPreview?.Invoke(this, pe);
                if (pe.Cancel) return;
                using (var dlg = new PrintPreviewDialog { Document = doc, Width = 800, Height = 600 }) dlg.ShowDialog(FindForm());
            }
        }
    }

    /// <summary>Stands in for the grid's key-action table: which actions the grid's state allows.</summary>
    public class KeyActionMappings
    {
        public bool IsActionAllowed(UltraGridAction action, long currentState)
        {
            // This method decides from fixed rules on the state flags, whereas UltraWinGrid's
            // KeyActionMappings is a collection of key mappings, each naming the state its action
            // needs, that code can add to or clear.
            var s = (UltraGridState)currentState;
            bool edit = (s & UltraGridState.InEdit) != 0, cell = (s & UltraGridState.Cell) != 0;
            switch (action)
            {
                case UltraGridAction.ExitEditMode: return edit;
                case UltraGridAction.EnterEditMode: return cell && !edit;
                case UltraGridAction.CommitRow: return (s & UltraGridState.RowDirty) != 0;
                case UltraGridAction.Copy: return !edit && ((s & UltraGridState.HasSelection) != 0 || cell);
                case UltraGridAction.Cut:
                case UltraGridAction.Paste: return !edit && cell;
                default: return cell || action == UltraGridAction.AddNewRow;
            }
        }
        public bool IsActionAllowed(UltraGridAction action, UltraGridState currentState) => IsActionAllowed(action, (long)currentState);
    }
}

// Stands in for UltraGridRow, UltraGridCell, RowsCollection, CellsCollection, the Selected
// collections and the row scroll region of Infragistics.Win.UltraWinGrid: the rows of a band over
// the items of its bound list, cells reading and writing the items' properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        List<UltraGridRow> items = new List<UltraGridRow>();
        readonly Dictionary<object, UltraGridRow> byItem = new Dictionary<object, UltraGridRow>();
        internal RowsCollection(UltraGridBand band, IList list, UltraGridRow parent) { Band = band; List = list; ParentRow = parent; }
        public UltraGridBand Band { get; }
        internal IList List { get; }
        internal UltraGridRow ParentRow { get; }

        internal static object KeyOf(object item) => item is DataRowView v ? (object)v.Row : item;

        /// <summary>Brings the rows in line with the list; returns the rows that are new.</summary>
        internal List<UltraGridRow> Sync()
        {
            var added = new List<UltraGridRow>();
            var next = new List<UltraGridRow>(List?.Count ?? 0);
            var seen = new HashSet<object>();
            if (List != null)
                foreach (var item in List)
                {
                    var key = KeyOf(item);
                    if (!byItem.TryGetValue(key, out var row)) { row = new UltraGridRow(this, item); byItem[key] = row; added.Add(row); }
                    row.ListObject = item;
                    seen.Add(key); next.Add(row);
                }
            foreach (var k in byItem.Keys.Where(k => !seen.Contains(k)).ToList()) { byItem[k].IsDeleted = true; byItem.Remove(k); }
            items = next;
            return added;
        }

        internal UltraGridRow Find(object item) => item != null && byItem.TryGetValue(KeyOf(item), out var r) ? r : null;

        public UltraGridRow this[int index] => items[index];
        public int Count => items.Count;
        public int IndexOf(UltraGridRow row) => items.IndexOf(row);
        public UltraGridRow[] All => items.ToArray();
        public int FilteredInRowCount => items.Count(r => !r.IsFilteredOut);
        public UltraGridRow[] GetFilteredInNonGroupByRows() => items.Where(r => !r.IsFilteredOut).ToArray();
        /// <summary>
        /// Both ExpandAll and CollapseAll here ignore recursive and change only this collection's
        /// rows, whereas in UltraWinGrid a true recursive also expands or collapses the descendant
        /// rows.
        /// </summary>
        public void ExpandAll(bool recursive) { foreach (var r in items) r.Expanded = true; }
        public void CollapseAll(bool recursive) { foreach (var r in items) r.Expanded = false; }
        /// <summary>Re-reads the rows from the list and redraws them.</summary>
        public void Refresh(RefreshRow action) { Band.Grid?.RefreshRows(this, action == RefreshRow.FireInitializeRow); }
        public IEnumerator<UltraGridRow> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public enum RefreshRow { ReloadData, FireInitializeRow }

    public class UltraGridRow
    {
        internal UltraGridRow(RowsCollection rows, object item) { ParentCollection = rows; ListObject = item; Cells = new CellsCollection(this); }
        internal RowsCollection ParentCollection { get; }
        public object ListObject { get; internal set; }
        public UltraGridBand Band => ParentCollection.Band;
        public UltraGridRow ParentRow => ParentCollection.ParentRow;
        public CellsCollection Cells { get; }
        public int Index => ParentCollection.IndexOf(this);
        /// <summary>The item's index in the bound list as the data source orders it (the grid's sort reorders rows, not the list).</summary>
        public int ListIndex => ListObject is DataRowView v ? v.Row.Table.Rows.IndexOf(v.Row) : ParentCollection.List?.IndexOf(ListObject) ?? -1;
        /// <summary>
        /// IsDataRow and IsFilterRow are fixed at true and false, whereas in UltraWinGrid special
        /// rows such as the filter row or a group-by row give IsDataRow false.
        /// </summary>
        public bool IsDataRow => true;
        public bool IsFilterRow => false;
        public bool IsDeleted { get; internal set; }
        public bool Expanded { get; set; }
        internal bool IsFilteredOut { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        bool hidden; public bool Hidden { get => hidden; set { hidden = value; Band.Grid?.SyncRowVisibility(this); } }
        int height; public int Height { get => height > 0 ? height : Band.Grid?.RowHeight ?? 20; set { height = value; Band.Grid?.SyncRowVisibility(this); } }
        public bool Selected { get => Band.Grid?.IsSelected(this) ?? false; set => Band.Grid?.SelectRow(this, value); }

        ChildBandsCollection childBands;
        public ChildBandsCollection ChildBands => childBands ?? (childBands = new ChildBandsCollection(this));

        /// <summary>Makes this the active row.</summary>
        public bool Activate() { Band.Grid?.ActivateRow(this); return true; }
        /// <summary>Removes the row's item from the list (the grid's delete events are raised).</summary>
        public bool Delete() => Delete(false);
        public bool Delete(bool displayPrompt) => Band.Grid?.DeleteRows(new[] { this }, displayPrompt) ?? false;
        /// <summary>Drops the pending changes of the row's item.</summary>
        public void CancelUpdate()
        {
            Band.Grid?.CancelCurrentEdit();
            if (ListObject is IEditableObject e) e.CancelEdit();
        }
    }

    /// <summary>The filter row type: this grid shows its filters above the rows, so no row is of this type.</summary>
    public sealed class UltraGridFilterRow : UltraGridRow { UltraGridFilterRow(RowsCollection rows) : base(rows, null) { } }

    public class ChildBandsCollection : IEnumerable<UltraGridChildBand>
    {
        readonly UltraGridRow row;
        List<UltraGridChildBand> items;
        internal ChildBandsCollection(UltraGridRow row) { this.row = row; }
        List<UltraGridChildBand> Items => items ?? (items = row.Band.Layout == null ? new List<UltraGridChildBand>() :
            row.Band.Layout.Bands.Where(b => b.ParentBand == row.Band).Select(b => new UltraGridChildBand(row, b)).ToList());
        public UltraGridChildBand this[int index] => Items[index];
        public UltraGridChildBand this[string key] => Items.First(c => c.Band.Key == key);
        public UltraGridChildBand this[UltraGridBand band] => Items.First(c => c.Band == band);
        public int Count => Items.Count;
        public IEnumerator<UltraGridChildBand> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
    }

    public class UltraGridChildBand
    {
        internal UltraGridChildBand(UltraGridRow parent, UltraGridBand band) { ParentRow = parent; Band = band; }
        public UltraGridRow ParentRow { get; }
        public UltraGridBand Band { get; }
        public string Key => Band.Key;
        RowsCollection rows;
        /// <summary>The child rows: the related items of the parent row's item.</summary>
        public RowsCollection Rows
        {
            get
            {
                if (rows == null)
                {
                    IList list = null;
                    if (ParentRow.ListObject is DataRowView drv && Band.RelationName != null) list = drv.CreateChildView(Band.RelationName);
                    else if (Band.Key != null) list = TypeDescriptor.GetProperties(ParentRow.ListObject)[Band.Key]?.GetValue(ParentRow.ListObject) as IList;
                    rows = new RowsCollection(Band, list, ParentRow);
                    foreach (var r in rows.Sync()) Band.Grid?.FireInitializeRow(r);
                }
                return rows;
            }
        }
    }

    public class CellsCollection : Infragistics.Shared.KeyedSubObjectsCollectionBase, IEnumerable<UltraGridCell>
    {
        readonly UltraGridRow row;
        readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();
        internal CellsCollection(UltraGridRow row) { this.row = row; }
        public UltraGridCell this[UltraGridColumn column] { get { if (!cells.TryGetValue(column, out var c)) cells[column] = c = new UltraGridCell(row, column); return c; } }
        public UltraGridCell this[string key] => this[row.Band.Columns[key]];
        public UltraGridCell this[int index] => this[row.Band.Columns[index]];
        public override bool Exists(string key) => row.Band.Columns.Exists(key);
        public int Count => row.Band.Columns.Count;
        internal bool TryGet(UltraGridColumn column, out UltraGridCell cell) => cells.TryGetValue(column, out cell);
        public IEnumerator<UltraGridCell> GetEnumerator() => row.Band.Columns.All.Select(c => this[c]).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, UltraGridColumn column) { Row = row; Column = column; }
        public UltraGridRow Row { get; }
        public UltraGridColumn Column { get; }
        public UltraGridBand Band => Row.Band;
        UltraGridBase Grid => Row.Band.Grid;
        internal object unboundValue;

        /// <summary>The value of the row item's property (unbound columns keep it here).</summary>
        public object Value
        {
            get => Column.Property != null ? (Row.ListObject == null ? null : Column.Property.GetValue(Row.ListObject)) : unboundValue;
            set { if (Grid != null) Grid.SetCellValue(this, value, true); else StoreValue(value); }
        }
        /// <summary>Sets the value; the update events are raised unless suppressed.</summary>
        public void SetValue(object value, bool storeInUndoStack) => Value = value;
        /// <summary>
        /// Both SetValue overloads ignore storeInUndoStack, and this one also ignores
        /// suppressErrorMessagePrompt. They only assign Value, so no undo entry is recorded and no
        /// prompt is suppressed, whereas UltraWinGrid honours both arguments.
        /// </summary>
        public void SetValue(object value, bool storeInUndoStack, bool suppressErrorMessagePrompt) => Value = value;

        internal void StoreValue(object value)
        {
            if (Column.Property == null) { unboundValue = value; return; }
            var p = Column.Property;
            if (value == null && Row.ListObject is DataRowView) value = DBNull.Value;
            else if (value != null && !(value is DBNull) && !p.PropertyType.IsInstanceOfType(value))
            {
                var t = System.Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                value = value is string s && s.Length == 0 && t != typeof(string) ? (Row.ListObject is DataRowView ? (object)DBNull.Value : null)
                    : t.IsEnum ? Enum.ToObject(t, value is string es ? Enum.Parse(t, es) : value) : Convert.ChangeType(value, t, System.Globalization.CultureInfo.CurrentCulture);
            }
            p.SetValue(Row.ListObject, value);
        }

        /// <summary>The shown text: the editor's text while editing, else the value through the value list or format.</summary>
        public string Text => IsInEditMode ? Grid.EditText : Column.GetText(Value, this);
        public Appearance Appearance { get; set; } = new Appearance();
        Activation activation; public Activation Activation { get => activation; set { activation = value; Grid?.InvalidateRow(Row); } }
        internal Activation ActivationResolved => (Activation)Math.Max((int)activation, (int)Column.CellActivation);
        IValueList valueList; public IValueList ValueList { get => valueList; set { valueList = value; Grid?.SyncCell(this); } }
        public IValueList ValueListResolved => valueList ?? Column.ValueList;
        ColumnStyle style; public ColumnStyle Style { get => style; set { style = value; Grid?.SyncCell(this); } }
        EmbeddableEditorBase editor; public EmbeddableEditorBase Editor { get => editor; set { editor = value; Grid?.InvalidateRow(Row); } }
        /// <summary>The editor the cell is edited with (a plain text editor when none is set).</summary>
        public EmbeddableEditorBase EditorResolved
        {
            get
            {
                var e = editor ?? Column.Editor ?? (resolved ?? (resolved = Column.DataType == typeof(System.Drawing.Color) ? new ColorPickerEditor() : (EmbeddableEditorBase)new EditorWithText()));
                if (Grid != null) e.EditSite = Grid.EditSiteFor(this);
                return e;
            }
        }
        EmbeddableEditorBase resolved;
        public string ToolTipText { get; set; }
        public int Width => Column.Width;
        /// <summary>
        /// IsDataCell and IsFilterRowCell are fixed at true and false, whereas in UltraWinGrid a
        /// cell of the filter row gives IsFilterRowCell true.
        /// </summary>
        public bool IsDataCell => true;
        public bool IsFilterRowCell => false;
        public bool IsInEditMode => Grid != null && Grid.IsEditing(this);
        public bool Activated
        {
            get => Grid?.ActiveCell == this;
            set { if (Grid == null) return; if (value) Grid.ActiveCell = this; else if (Grid.ActiveCell == this) { Grid.View.EndEdit(); Grid.ActiveCell = null; } }
        }
        public bool Selected { get => Grid?.IsSelected(this) ?? false; set => Grid?.SelectCell(this, value); }
        public bool DroppedDown { get => Grid?.IsDroppedDown(this) ?? false; set => Grid?.DropDown(this, value); }
        public string SelText => IsInEditMode ? Grid.EditSelText : "";
        /// <summary>Makes this the active cell.</summary>
        public bool Activate() { Grid?.ActivateCell(this); return true; }
        /// <summary>Drops the edit in progress in this cell.</summary>
        public void CancelUpdate() { if (IsInEditMode) Grid.CancelCellEdit(); }
        public UIElement GetUIElement() => Grid?.CellElement(this);
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        readonly UltraGridBase grid;
        internal SelectedRowsCollection(UltraGridBase grid) { this.grid = grid; }
        List<UltraGridRow> Items => grid.GetSelectedRows();
        public int Count => Items.Count;
        public UltraGridRow this[int index] => Items[index];
        public void Clear() { foreach (var r in Items) grid.SelectRow(r, false); }
        public void Add(UltraGridRow row) => grid.SelectRow(row, true);
        public void AddRange(UltraGridRow[] rows) { foreach (var r in rows) grid.SelectRow(r, true); }
        public bool Contains(UltraGridRow row) => Items.Contains(row);
        public IEnumerator<UltraGridRow> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedColsCollection : IEnumerable<ColumnHeader>
    {
        internal readonly List<ColumnHeader> Items = new List<ColumnHeader>();
        public int Count => Items.Count;
        public ColumnHeader this[int index] => Items[index];
        public IEnumerator<ColumnHeader> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
    }

    public class Selected
    {
        internal Selected(UltraGridBase grid) { Rows = new SelectedRowsCollection(grid); }
        public SelectedRowsCollection Rows { get; }
        public SelectedColsCollection Columns { get; } = new SelectedColsCollection();
    }

    public class RowScrollRegion
    {
        readonly UltraGridBase grid;
        internal RowScrollRegion(UltraGridBase grid) { this.grid = grid; }
        /// <summary>Scrolls so that the row shows.</summary>
        public void ScrollRowIntoView(UltraGridRow row) => grid.ScrollIntoView(row);
    }

    public class RowScrollRegionsCollection : IEnumerable<RowScrollRegion>
    {
        readonly RowScrollRegion[] items;
        /// <summary>
        /// This collection always holds one region, the whole grid, whereas UltraWinGrid lets the
        /// grid be split into several row scroll regions.
        /// </summary>
        internal RowScrollRegionsCollection(RowScrollRegion region) { items = new[] { region }; }
        public RowScrollRegion this[int index] => items[index];
        public int Count => items.Length;
        public IEnumerator<RowScrollRegion> GetEnumerator() => ((IEnumerable<RowScrollRegion>)items).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>The UI element of a row (hit-testing returns it for a row selector).</summary>
    public class RowUIElement : UIElement
    {
        internal RowUIElement(UIElement parent, System.Drawing.Rectangle rect, UltraGridRow row) : base(parent, rect, row) { Row = row; }
        public UltraGridRow Row { get; }
    }
}

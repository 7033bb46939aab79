// Stands in for Infragistics.Win.UltraWinGrid.UltraGridBase: binds a data source (DataTable,
// DataView, DataSet and its relations, BindingSource, lists) into bands, columns and rows and
// shows band 0 through a System.Windows.Forms.DataGridView that fills the control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public abstract partial class UltraGridBase : Control, ISupportInitialize
    {
        internal readonly DataGridView View = new BindingView();
        readonly Dictionary<DataGridViewColumn, UltraGridColumn> byView = new Dictionary<DataGridViewColumn, UltraGridColumn>();
        IBindingList watched;
        int updating;

        protected UltraGridBase()
        {
            DisplayLayout = new UltraGridLayout(this);
            Selected = new Selected(this);
            RowScrollRegions = new RowScrollRegionsCollection(ActiveRowScrollRegion = new RowScrollRegion(this));
            View.Dock = DockStyle.Fill;
            View.AutoGenerateColumns = false;
            View.AllowUserToAddRows = false;
            View.AllowUserToDeleteRows = false;
            View.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            View.CellFormatting += View_CellFormatting;
            View.DataBindingComplete += (s, e) => SyncAllRows();
            View.RowsAdded += (s, e) => { for (int i = e.RowIndex; i < e.RowIndex + e.RowCount && i < View.Rows.Count; i++) SyncRowVisibility(i); };
            Controls.Add(View);
        }

        public UltraGridLayout DisplayLayout { get; }
        public Selected Selected { get; }
        public RowScrollRegion ActiveRowScrollRegion { get; }
        internal RowScrollRegionsCollection RowScrollRegions { get; }
        /// <summary>Empty (never null) until a data source is bound, as the real grid.</summary>
        public RowsCollection Rows { get; private set; } = new RowsCollection(null, new object[0], null);
        internal int RowHeight => View.RowTemplate.Height;

        object dataSource; string dataMember = "";
        public object DataSource { get => dataSource; set { dataSource = value; DataBind(); } }
        public string DataMember { get => dataMember; set { dataMember = value ?? ""; if (dataSource != null) DataBind(); } }

        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// Unlike the real grid, whose BeginUpdate stops the control from painting until EndUpdate,
        /// this stub only suspends the inner view's layout, so painting goes on. Column and layout
        /// settings are not handed to the view until the outermost EndUpdate brings the count back
        /// to zero.
        /// </summary>
        public void BeginUpdate() { updating++; View.SuspendLayout(); }
        public void EndUpdate() { if (updating > 0 && --updating == 0) { View.ResumeLayout(); SyncAll(); } }
        public DefaultableBoolean UseOsThemes { get; set; }

        static IList ResolveList(object source, string member)
        {
            if (source == null) return null;
            if (source is DataSet ds && string.IsNullOrEmpty(member)) return ds.Tables.Count > 0 ? ds.Tables[0].DefaultView : null;
            return ListBindingHelper.GetList(source, member) as IList;
        }

        /// <summary>Binds the data source: builds the bands, raises InitializeLayout once and InitializeRow per row.</summary>
        public void DataBind()
        {
            if (watched != null) watched.ListChanged -= List_ListChanged;
            var list = ResolveList(dataSource, dataMember);
            DisplayLayout.Bands.Clear();
            byView.Clear();
            foreach (var b in filterBoxes.Values) b.Dispose();
            filterBoxes.Clear();
            View.DataSource = null;
            View.Columns.Clear();
            // Mono's grid keeps the index of its first shown column when its columns go, and its next
            // paint then reads a column that is gone: a new binding starts at the first column.
            typeof(DataGridView).GetField("first_col_index", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(View, 0);
            Rows = new RowsCollection(null, new object[0], null);
            // Unbound, the grid still has its first band (with no columns), as the real grid does.
            if (list == null) { DisplayLayout.Bands.Add(new UltraGridBand(string.Empty, -1)); return; }
            var band0 = BuildBand(list, ListBindingHelper.GetListName(list, null), -1, null, new List<Type>());
            Rows = new RowsCollection(band0, list, null);
            watched = list as IBindingList;
            if (watched != null) watched.ListChanged += List_ListChanged;
            foreach (var c in band0.Columns) AddViewColumn(c);
            rowWithoutActiveCell = null;
            Bind(() => View.DataSource = list, false);
            var newRows = Rows.Sync();
            OnInitializeLayout(new InitializeLayoutEventArgs(DisplayLayout));
            foreach (var r in newRows) FireInitializeRow(r);
            SyncAll();
        }

        /// <summary>
        /// A band with its child bands, down to MaxBandDepth bands. The real grid makes the bands of a
        /// recursive list as its rows are expanded; here an item type already on the path (path
        /// holds the item types of the bands above) gets no further band, so it ends.
        /// </summary>
        UltraGridBand BuildBand(IList list, string key, int parentIndex, string relation, List<Type> path)
        {
            var template = DisplayLayout.BandsSerializer.Count > DisplayLayout.Bands.Count ? DisplayLayout.BandsSerializer[DisplayLayout.Bands.Count] : null;
            var band = new UltraGridBand(key, parentIndex) { RelationName = relation };
            DisplayLayout.Bands.Add(band);
            var props = ListBindingHelper.GetListItemProperties(list);
            var children = new List<PropertyDescriptor>();
            // A table's columns show their captions, as the real grid does.
            var table = (list as DataView ?? (list as BindingSource)?.List as DataView)?.Table;
            foreach (PropertyDescriptor p in props)
            {
                if (typeof(IList).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(byte[])) { children.Add(p); continue; }
                var col = template != null && template.Columns.Exists(p.Name) ? template.Columns[p.Name] : new UltraGridColumn(p.Name);
                col.Property = p;
                if (col.Header.Caption == col.Key && !string.IsNullOrEmpty(p.DisplayName)) col.Header.Caption = table != null && table.Columns.Contains(p.Name) ? table.Columns[p.Name].Caption : p.DisplayName;
                band.Columns.Insert(col);
            }
            if (template != null) foreach (var c in template.Columns.ToList()) if (c.Property == null && !band.Columns.Exists(c.Key)) band.Columns.Insert(c);
            int index = DisplayLayout.Bands.Count - 1;
            var itemType = ListBindingHelper.GetListItemType(list);
            if (path.Count + 1 >= DisplayLayout.MaxBandDepth || (!(list is DataView) && path.Contains(itemType))) return band;
            path = new List<Type>(path) { itemType };
            foreach (var p in children)
            {
                IList childList = null;
                if (list is DataView dv && dv.Table?.ChildRelations.Contains(p.Name) == true) childList = dv.Table.ChildRelations[p.Name].ChildTable.DefaultView;
                else { var t = ItemType(p.PropertyType); childList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(t)); }
                BuildBand(childList, p.Name, index, list is DataView ? p.Name : null, path);
            }
            return band;
        }

        /// <summary>
        /// The item type of a list type (Mono's ListBindingHelper.GetListItemType answers
        /// RuntimeType for a Type).
        /// </summary>
        static Type ItemType(Type listType) => listType.IsArray ? listType.GetElementType()
            : new[] { listType }.Concat(listType.GetInterfaces()).Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))
                .Select(i => i.GetGenericArguments()[0]).FirstOrDefault() ?? typeof(object);

        /// <summary>
        /// Mono's view picks a current cell of its own whenever it binds its list (given a list,
        /// its window made, its binding context changed); the grid activates a cell only when the
        /// user or the code does. While the view binds, its cell changes are no activation
        /// (Binding), and the cell current before stays current (none for a new list).
        /// </summary>
        internal int Binding;
        void Bind(Action bind, bool keep)
        {
            var at = keep ? View.CurrentCellAddress : new Point(-1, -1);
            Binding++;
            try { bind(); View.CurrentCell = at.Y >= 0 && at.Y < View.RowCount && at.X < View.ColumnCount ? View[at.X, at.Y] : null; }
            finally { Binding--; }
        }
        sealed class BindingView : DataGridView
        {
            protected override void OnHandleCreated(EventArgs e) { if (Parent is UltraGridBase g) g.Bind(() => base.OnHandleCreated(e), true); else base.OnHandleCreated(e); }
            protected override void OnBindingContextChanged(EventArgs e) { if (Parent is UltraGridBase g) g.Bind(() => base.OnBindingContextChanged(e), true); else base.OnBindingContextChanged(e); }
        }

        void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (Rows?.Band == null) return;
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                if (e.NewIndex >= 0 && e.NewIndex < Rows.List.Count) { var r = Rows.Find(Rows.List[e.NewIndex]); if (r != null) FireInitializeRow(r); }
                return;
            }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorChanged || e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted) return;
            foreach (var r in Rows.Sync()) FireInitializeRow(r);
            if (DisplayLayout.Bands.Count > 0 && DisplayLayout.Bands[0].ColumnFilters.Active.Any()) ApplyFilters();
        }

        internal void FireInitializeRow(UltraGridRow row) => OnInitializeRow(new InitializeRowEventArgs(row));
        protected virtual void OnInitializeLayout(InitializeLayoutEventArgs e) { }
        protected virtual void OnInitializeRow(InitializeRowEventArgs e) { }

        // ---- view <-> model ----
        internal UltraGridRow RowAt(int viewIndex)
        {
            if (Rows == null || viewIndex < 0 || viewIndex >= View.Rows.Count) return null;
            var vr = View.Rows[viewIndex];
            return vr.IsNewRow ? null : Rows.Find(vr.DataBoundItem) ?? (viewIndex < Rows.Count ? Rows[viewIndex] : null);
        }
        internal int ViewIndex(UltraGridRow row)
        {
            if (row == null || row.Band.Index != 0 || row.ParentCollection != Rows) return -1;
            for (int i = 0; i < View.Rows.Count; i++) if (!View.Rows[i].IsNewRow && RowsCollection.KeyOf(View.Rows[i].DataBoundItem) == RowsCollection.KeyOf(row.ListObject)) return i;
            return -1;
        }
        internal UltraGridColumn ColumnAt(int viewColumn) => viewColumn >= 0 && viewColumn < View.Columns.Count && byView.TryGetValue(View.Columns[viewColumn], out var c) ? c : null;
        internal DataGridViewColumn ViewColumn(UltraGridColumn column) => byView.FirstOrDefault(p => p.Value == column).Key;
        internal UltraGridCell CellAt(int row, int col) { var r = RowAt(row); var c = ColumnAt(col); return r == null || c == null ? null : r.Cells[c]; }

        void AddViewColumn(UltraGridColumn c) { var vc = NewViewColumn(c); View.Columns.Add(vc); byView[vc] = c; }

        /// <summary>The view column that shows a column with its style: combo, button, link, check box, image or text.</summary>
        static DataGridViewColumn NewViewColumn(UltraGridColumn c)
        {
            var t = System.Nullable.GetUnderlyingType(c.DataType) ?? c.DataType;
            DataGridViewColumn vc = WantsCombo(c) ? new ValueListColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton, FlatStyle = FlatStyle.Flat }
                : c.Style == ColumnStyle.Button ? new DataGridViewButtonColumn()
                : WantsLink(c) ? new DataGridViewLinkColumn()
                : t == typeof(bool) ? new CheckColumn()
                : t == typeof(byte[]) || typeof(Image).IsAssignableFrom(t) ? new ImageColumn()
                : (DataGridViewColumn)new TextColumn();
            vc.Name = c.Key; vc.DataPropertyName = c.Property?.Name ?? ""; vc.SortMode = DataGridViewColumnSortMode.Programmatic;
            if (c.Property != null) vc.ValueType = c.Property.PropertyType;
            return vc;
        }
        static bool WantsCombo(UltraGridColumn c) => c.ValueList != null && c.Style != ColumnStyle.Edit;
        static bool WantsLink(UltraGridColumn c) => c.Style == ColumnStyle.Hyperlink || c.Style == ColumnStyle.FormattedText || c.Editor is FormattedLinkLabel.FormattedLinkEditor;

        // View cells hand each committed edit to the grid (Commit), whatever order the runtime raises its events in.
        sealed class TextColumn : DataGridViewTextBoxColumn { public TextColumn() { CellTemplate = new TextCell(); } }
        sealed class CheckColumn : DataGridViewCheckBoxColumn { public CheckColumn() { CellTemplate = new CheckCell(); } }
        sealed class ImageColumn : DataGridViewImageColumn { public ImageColumn() { CellTemplate = new ImageCell(); } }
        /// <summary>Mono's image cell converts every value to an image and throws on an empty one
        /// (DBNull, no bytes) or bytes that hold no image: such a cell shows no image.</summary>
        sealed class ImageCell : DataGridViewImageCell
        {
            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            {
                if (value == null || value is DBNull || value is byte[] bytes && bytes.Length == 0) return null;
                try { return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context); }
                catch (ArgumentException) { return null; }
            }
        }
        sealed class TextCell : DataGridViewTextBoxCell
        {
            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter) =>
                Commit(this, base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter));
        }
        sealed class CheckCell : DataGridViewCheckBoxCell
        {
            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter) =>
                Commit(this, base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter));
        }

        /// <summary>An edit is being written: BeforeCellUpdate may cancel it (the old value is then kept).</summary>
        static object Commit(DataGridViewCell viewCell, object newValue)
        {
            var grid = viewCell.DataGridView?.Parent as UltraGridBase;
            var cell = grid?.CellAt(viewCell.RowIndex, viewCell.ColumnIndex);
            if (cell == null) return newValue;
            object old = cell.Value;
            if (Equals(old, newValue) || (old == null || old is DBNull) && (newValue == null || newValue is DBNull)) return newValue;
            if (!grid.OnCommitting(cell, newValue)) return cell.Column.Property == null ? old : old ?? DBNull.Value;
            if (cell.Column.Property == null) cell.unboundValue = newValue is DBNull ? null : newValue;
            return newValue;
        }
        internal virtual bool OnCommitting(UltraGridCell cell, object newValue) => true;

        internal void OnColumnsChanged(UltraGridBand band)
        {
            if (band.Index != 0) return;
            foreach (var c in band.Columns) if (c.Property == null && ViewColumn(c) == null) { AddViewColumn(c); SyncColumn(c); }
        }

        /// <summary>Hands the column's settings to its view column.</summary>
        internal void SyncColumn(UltraGridColumn c)
        {
            if (updating > 0 || c.Band == null || c.Band.Index != 0) return;
            var vc = ViewColumn(c);
            if (vc == null) return;
            if (WantsCombo(c) != vc is DataGridViewComboBoxColumn || (c.Style == ColumnStyle.Button) != vc is DataGridViewButtonColumn || WantsLink(c) != vc is DataGridViewLinkColumn)
            {
                var nc = NewViewColumn(c);
                int idx = vc.Index;
                byView.Remove(vc); View.Columns.Remove(vc); View.Columns.Insert(idx, nc); byView[nc] = c; vc = nc;
            }
            if (vc is DataGridViewComboBoxColumn cc) FillCombo(cc.Items, c.ValueList);
            vc.HeaderText = c.Header.Caption;
            vc.Visible = !c.Hidden;
            vc.ReadOnly = c.CellActivation != Activation.AllowEdit;
            if (DisplayLayout.AutoFitStyle != AutoFitStyle.ResizeAllColumns) vc.Width = Math.Max(c.Width, 5);
            if (c.MinWidth > 0) vc.MinimumWidth = c.MinWidth;
            vc.DefaultCellStyle.Format = c.Format ?? "";
            vc.ToolTipText = c.Header.ToolTipText ?? "";
            if (c.Header.VisiblePosition >= 0) try { vc.DisplayIndex = Math.Min(c.Header.VisiblePosition, View.Columns.Count - 1); } catch (InvalidOperationException) { }
            vc.HeaderCell.SortGlyphDirection = c.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending : c.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
        }

        /// <summary>The value list's items (DataValue shown as DisplayText) for a view combo.</summary>
        internal static List<ValueListItem> ComboItems(IValueList vl)
        {
            if (vl is ValueList v) return v.ValueListItems.ToList();
            var items = new List<ValueListItem>();
            for (int i = 0; vl != null && i < vl.ItemCount; i++) { int k = -1; var t = vl.GetText(i); items.Add(new ValueListItem(vl.GetValue(t, ref k), t)); }
            return items;
        }
        internal static void FillCombo(IList items, IValueList vl) { items.Clear(); foreach (var i in ComboItems(vl)) items.Add(i.DisplayText); }

        /// <summary>A view column whose combo lists the value list's display texts.</summary>
        sealed class ValueListColumn : DataGridViewComboBoxColumn { public ValueListColumn() { CellTemplate = new ValueListCell(); } }

        /// <summary>A combo cell that turns the chosen display text back into the value list's data value.</summary>
        internal sealed class ValueListCell : DataGridViewComboBoxCell
        {
            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
            {
                var cell = (DataGridView?.Parent as UltraGridBase)?.CellAt(RowIndex, ColumnIndex);
                string text = formattedValue as string;
                if (cell == null || text == null) return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
                int i = -1;
                object v = cell.ValueListResolved?.GetValue(text, ref i);
                if (i < 0) v = text.Length == 0 ? null : text;
                // The bound property's type (Mono's combo cell reports string whatever its column's
                // type, so an object picked from the list was committed as its text).
                var declared = cell.Column.Property?.PropertyType ?? ValueType ?? typeof(object);
                var type = System.Nullable.GetUnderlyingType(declared) ?? declared;
                if (v == null) return Commit(this, cell.Column.Property == null ? null : (object)DBNull.Value);
                return Commit(this, type.IsInstanceOfType(v) || type == typeof(object) ? v : type.IsEnum ? Enum.ToObject(type, v) : TypeDescriptor.GetConverter(type).ConvertFrom(null, System.Globalization.CultureInfo.CurrentCulture, v is string ? v : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)));
            }
        }

        internal void SyncAll()
        {
            if (updating > 0 || DisplayLayout.Bands.Count == 0) return;
            var o = DisplayLayout.Override; var b0 = DisplayLayout.Bands[0];
            foreach (var c in b0.Columns) SyncColumn(c);
            View.AutoSizeColumnsMode = DisplayLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            if (DisplayLayout.AutoFitStyle == AutoFitStyle.ExtendLastColumn)
            { var last = View.Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None); if (last != null) last.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill; }
            var addNew = b0.Override.AllowAddNew != AllowAddNew.Default ? b0.Override.AllowAddNew : o.AllowAddNew;
            View.AllowUserToAddRows = (addNew == AllowAddNew.TemplateOnBottom || addNew == AllowAddNew.TemplateOnTop) && (Rows?.List as IBindingList)?.AllowNew != false;
            var upd = b0.Override.AllowUpdate != DefaultableBoolean.Default ? b0.Override.AllowUpdate : o.AllowUpdate;
            View.ReadOnly = upd == DefaultableBoolean.False;
            View.RowHeadersVisible = o.RowSelectors != DefaultableBoolean.False;
            View.ColumnHeadersVisible = b0.ColHeadersVisible;
            var click = o.CellClickAction;
            var selRow = o.SelectTypeRow;
            View.SelectionMode = click == CellClickAction.RowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
            View.MultiSelect = selRow != SelectType.Single && selRow != SelectType.SingleAutoDrag && selRow != SelectType.None;
            View.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            View.AllowUserToResizeColumns = o.AllowColSizing != AllowColSizing.None;
            View.AllowUserToResizeRows = o.RowSizing != RowSizing.Fixed && o.RowSizing != RowSizing.AutoFixed;
            View.AllowUserToOrderColumns = o.AllowColMoving != AllowColMoving.NotAllowed;
            if (o.DefaultRowHeight > 0) View.RowTemplate.Height = o.DefaultRowHeight;
            View.BackgroundColor = DisplayLayout.Appearance.BackColor.IsEmpty ? SystemColors.AppWorkspace : DisplayLayout.Appearance.BackColor;
            if (!o.HeaderAppearance.BackColor.IsEmpty) { View.EnableHeadersVisualStyles = false; View.ColumnHeadersDefaultCellStyle.BackColor = o.HeaderAppearance.BackColor; }
            SyncFilterStrip();
            SyncAllRows();
        }

        Panel filterStrip;
        readonly Dictionary<UltraGridColumn, TextBox> filterBoxes = new Dictionary<UltraGridColumn, TextBox>();

        /// <summary>With row filtering allowed, a strip of text boxes over the columns filters the rows whose text starts with the typed text.</summary>
        void SyncFilterStrip()
        {
            var b0 = DisplayLayout.Bands[0];
            bool show = (b0.Override.AllowRowFiltering != DefaultableBoolean.Default ? b0.Override.AllowRowFiltering : DisplayLayout.Override.AllowRowFiltering) == DefaultableBoolean.True;
            if (filterStrip == null)
            {
                if (!show) return;
                filterStrip = new Panel { Dock = DockStyle.Top, Height = 22 };
                Controls.Add(filterStrip);
                EventHandler place = (s, e) => PlaceFilterBoxes();
                View.ColumnWidthChanged += (s, e) => PlaceFilterBoxes(); View.ColumnDisplayIndexChanged += (s, e) => PlaceFilterBoxes();
                View.ColumnStateChanged += (s, e) => PlaceFilterBoxes(); View.Scroll += (s, e) => PlaceFilterBoxes();
                View.Resize += place; View.DataBindingComplete += (s, e) => PlaceFilterBoxes();
            }
            filterStrip.Visible = show;
            foreach (var c in b0.Columns)
                if (!filterBoxes.ContainsKey(c))
                {
                    var box = new TextBox { BorderStyle = BorderStyle.FixedSingle };
                    var col = c;
                    box.TextChanged += (s, e) =>
                    {
                        var f = col.Band.ColumnFilters[col];
                        f.FilterConditions.Clear();
                        if (box.Text.Length > 0) f.FilterConditions.Add(FilterComparisionOperator.StartsWith, box.Text); else ApplyFilters();
                        OnAfterRowFilterChanged(col);
                    };
                    filterBoxes[c] = box; filterStrip.Controls.Add(box);
                }
            PlaceFilterBoxes();
        }

        void PlaceFilterBoxes()
        {
            if (filterStrip == null || !filterStrip.Visible) return;
            foreach (var p in filterBoxes)
            {
                var vc = ViewColumn(p.Key);
                var r = vc == null || !vc.Visible ? Rectangle.Empty : View.GetColumnDisplayRectangle(vc.Index, false);
                p.Value.Visible = r.Width > 0;
                if (r.Width > 0) p.Value.SetBounds(r.X, 0, r.Width, filterStrip.Height);
            }
        }

        protected virtual void OnAfterRowFilterChanged(UltraGridColumn column) { }

        void SyncAllRows() { for (int i = 0; i < View.Rows.Count; i++) SyncRowVisibility(i); }

        internal void SyncRowVisibility(UltraGridRow row) { int i = ViewIndex(row); if (i >= 0) SyncRowVisibility(i); }
        void SyncRowVisibility(int i)
        {
            var r = RowAt(i);
            if (r == null) return;
            var vr = View.Rows[i];
            bool visible = !r.Hidden && !r.IsFilteredOut;
            if (vr.Visible != visible)
            {
                try
                {
                    if (!visible && View.CurrentCell != null && View.CurrentCell.RowIndex == i) View.CurrentCell = null;
                    vr.Visible = visible;
                }
                catch (InvalidOperationException)
                {   // the currency manager's current row cannot be hidden: move it to a row that stays shown
                    var cm = View.DataSource == null ? null : BindingContext?[View.DataSource] as CurrencyManager;
                    for (int j = 0; cm != null && j < View.Rows.Count; j++)
                    {
                        var o = RowAt(j);
                        if (j == i || o == null || o.Hidden || o.IsFilteredOut) continue;
                        cm.Position = j;
                        try { vr.Visible = visible; } catch (InvalidOperationException) { }
                        break;
                    }
                }
            }
            if (r.Height > 0 && r.Height != vr.Height && r.Height != RowHeight) vr.Height = r.Height;
        }

        internal void InvalidateRow(UltraGridRow row) { int i = ViewIndex(row); if (i >= 0) View.InvalidateRow(i); }

        internal void SyncCell(UltraGridCell cell)
        {
            int r = ViewIndex(cell.Row); var vc = ViewColumn(cell.Column);
            if (r < 0 || vc == null) return;
            var vl = cell.ValueListResolved;
            bool combo = vl != null && cell.Style != ColumnStyle.Edit;
            var cur = View.Rows[r].Cells[vc.Index];
            if (combo && !(cur is DataGridViewComboBoxCell))
            {
                var nc = new ValueListCell { DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton, FlatStyle = FlatStyle.Flat };
                FillCombo(nc.Items, vl);
                try { View.Rows[r].Cells[vc.Index] = nc; } catch (InvalidOperationException) { }
            }
            else if (!combo && cur is DataGridViewComboBoxCell && !(vc is DataGridViewComboBoxColumn))
                try { View.Rows[r].Cells[vc.Index] = new DataGridViewTextBoxCell(); } catch (InvalidOperationException) { }
            else if (cur is DataGridViewComboBoxCell cc) FillCombo(cc.Items, vl);
        }

        /// <summary>Shows each cell's value through its value list or format and its appearances.</summary>
        void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null) return;
            var o = DisplayLayout.Override; var f = View.Font;
            if (e.RowIndex % 2 == 1) o.RowAlternateAppearance.ApplyTo(e.CellStyle, f);
            o.RowAppearance.ApplyTo(e.CellStyle, f);
            o.CellAppearance.ApplyTo(e.CellStyle, f);
            cell.Column.CellAppearance.ApplyTo(e.CellStyle, f);
            cell.Row.Appearance.ApplyTo(e.CellStyle, f);
            cell.Appearance.ApplyTo(e.CellStyle, f);
            if (cell.ActivationResolved == Activation.Disabled && !cell.Appearance.ForeColorDisabled.IsEmpty) e.CellStyle.ForeColor = cell.Appearance.ForeColorDisabled;
            var vc = View.Columns[e.ColumnIndex];
            // An empty image cell shows nothing, as on .NET (Mono's image cell cannot format DBNull).
            if (vc is DataGridViewImageColumn && e.Value is DBNull) { e.Value = null; e.FormattingApplied = true; }
            if (vc is DataGridViewCheckBoxColumn || vc is DataGridViewImageColumn) return;
            if (vc.DataPropertyName.Length == 0) { e.Value = cell.unboundValue; }
            if (View.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell || cell.ValueListResolved != null || cell.Column.Format == null && cell.Editor?.Owner?.Settings?.Format != null)
            { e.Value = cell.Column.GetText(e.Value, cell); e.FormattingApplied = true; }
            if (!string.IsNullOrEmpty(cell.ToolTipText)) View.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = cell.ToolTipText;
        }

        // ---- sorting and filtering ----
        internal void ApplySort(UltraGridBand band)
        {
            if (band.Index != 0 || Rows?.Band == null) return;
            View.EndEdit();
            var sorted = band.SortedColumns.Where(c => c.Property != null).ToList();
            // On a DataView, the sort is written into the view's own Sort property, so the bound
            // data source itself changes order. The real grid sorts its own rows and leaves the
            // data source's sort alone.
            if (Rows.List is DataView dv)
                dv.Sort = string.Join(", ", sorted.Select(c => "[" + c.Key + "]" + (c.SortIndicator == SortIndicator.Descending ? " DESC" : "")));
            else if (Rows.List is IBindingList bl && bl.SupportsSorting)
            {
                // On any other bindable list, only the first sorted column is applied. The real
                // grid sorts by every column in SortedColumns.
                if (sorted.Count == 0) bl.RemoveSort();
                else bl.ApplySort(sorted[0].Property, sorted[0].SortIndicator == SortIndicator.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending);
            }
            foreach (var r in Rows.Sync()) FireInitializeRow(r);
            foreach (var c in band.Columns) { var vc = ViewColumn(c); if (vc != null) vc.HeaderCell.SortGlyphDirection = c.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending : c.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None; }
            SyncAllRows();
        }

        /// <summary>Marks the rows that the bands' column filters leave out and hides them.</summary>
        internal void ApplyFilters()
        {
            if (Rows?.Band == null) return;
            View.EndEdit();
            var filters = DisplayLayout.Bands[0].ColumnFilters.Active.ToList();
            foreach (var r in Rows) r.IsFilteredOut = !filters.All(f => f.Passes(r));
            SyncAllRows();
        }

        internal void RefreshRows(RowsCollection rows, bool fireInitializeRow)
        {
            var added = rows.Sync();
            foreach (var r in fireInitializeRow ? rows.ToList() : added) FireInitializeRow(r);
            View.Invalidate();
        }

        internal void AutoResize(UltraGridColumn c)
        {
            var vc = ViewColumn(c);
            if (vc != null) { View.AutoResizeColumn(vc.Index, DataGridViewAutoSizeColumnMode.AllCells); c.Width = vc.Width; }
        }

        // ---- selection and activation ----
        internal List<UltraGridRow> GetSelectedRows() =>
            View.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => RowAt(r.Index)).Where(r => r != null).ToList();
        internal bool IsSelected(UltraGridRow row) { int i = ViewIndex(row); return i >= 0 && View.Rows[i].Selected; }
        internal virtual void SelectRow(UltraGridRow row, bool on) { int i = ViewIndex(row); if (i >= 0) View.Rows[i].Selected = on; }
        internal bool IsSelected(UltraGridCell cell) { int i = ViewIndex(cell.Row); var vc = ViewColumn(cell.Column); return i >= 0 && vc != null && View.Rows[i].Cells[vc.Index].Selected; }
        internal void SelectCell(UltraGridCell cell, bool on) { int i = ViewIndex(cell.Row); var vc = ViewColumn(cell.Column); if (i >= 0 && vc != null) View.Rows[i].Cells[vc.Index].Selected = on; }

        /// <summary>The active row once its active cell is cleared: the row stays active, as in the grid.</summary>
        UltraGridRow rowWithoutActiveCell;
        public UltraGridRow ActiveRow
        {
            get => View.CurrentCell == null ? rowWithoutActiveCell : RowAt(View.CurrentCell.RowIndex);
            set { rowWithoutActiveCell = null; if (value == null) View.CurrentCell = null; else ActivateRow(value); }
        }
        public UltraGridCell ActiveCell
        {
            get => View.CurrentCell == null ? null : CellAt(View.CurrentCell.RowIndex, View.CurrentCell.ColumnIndex);
            set { if (value == null) { rowWithoutActiveCell = ActiveRow; View.CurrentCell = null; } else { rowWithoutActiveCell = null; ActivateCell(value); } }
        }
        internal void ActivateRow(UltraGridRow row)
        {
            int i = ViewIndex(row);
            if (i < 0 || !View.Rows[i].Visible) return;
            // The current column, else the first one shown (Mono's Columns.GetFirstColumn finds none).
            var col = View.CurrentCell != null && View.Columns[View.CurrentCell.ColumnIndex].Visible ? View.CurrentCell.ColumnIndex
                : View.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault()?.Index ?? -1;
            if (col >= 0) View.CurrentCell = View.Rows[i].Cells[col];
        }
        internal void ActivateCell(UltraGridCell cell)
        {
            int i = ViewIndex(cell.Row); var vc = ViewColumn(cell.Column);
            if (i >= 0 && vc != null && vc.Visible && View.Rows[i].Visible) View.CurrentCell = View.Rows[i].Cells[vc.Index];
        }
        internal void ScrollIntoView(UltraGridRow row)
        {
            int i = ViewIndex(row);
            if (i >= 0 && View.Rows[i].Visible) try { View.FirstDisplayedScrollingRowIndex = i; } catch (InvalidOperationException) { }
        }

        // ---- editing ----
        internal bool IsEditing(UltraGridCell cell) => View.IsCurrentCellInEditMode && ActiveCell == cell;
        internal string EditText => View.CurrentCell?.EditedFormattedValue?.ToString() ?? "";
        internal string EditSelText => (View.EditingControl as TextBoxBase)?.SelectedText ?? "";
        internal void CancelCellEdit() => View.CancelEdit();
        internal void CancelCurrentEdit() { View.CancelEdit(); if (View.DataSource != null) (BindingContext?[View.DataSource] as CurrencyManager)?.CancelCurrentEdit(); }
        internal bool IsDroppedDown(UltraGridCell cell) => IsEditing(cell) && View.EditingControl is ComboBox cb && cb.DroppedDown;
        internal void DropDown(UltraGridCell cell, bool on)
        {
            if (on && !IsEditing(cell)) { ActivateCell(cell); View.BeginEdit(false); }
            if (View.EditingControl is ComboBox cb) cb.DroppedDown = on;
        }

        internal IEditSite EditSiteFor(UltraGridCell cell) => new CellEditSite(this, cell);
        sealed class CellEditSite : IEditSite
        {
            readonly UltraGridBase grid; readonly UltraGridCell cell;
            public CellEditSite(UltraGridBase grid, UltraGridCell cell) { this.grid = grid; this.cell = cell; }
            public bool IsInEditMode => grid.IsEditing(cell);
            public object Value
            {
                get
                {
                    if (!IsInEditMode) return cell.Value;
                    object edited = grid.View.CurrentCell.EditedFormattedValue;
                    if (cell.Column.DataType == typeof(Color) && edited is string s && s.Length > 0) return ColorTranslator.FromHtml(s);
                    // An item picked from the cell's value list is its data value, as in the real grid.
                    int index = -1;
                    object listed = edited is string text ? cell.ValueListResolved?.GetValue(text, ref index) : null;
                    return index >= 0 ? listed : edited;
                }
                set { if (IsInEditMode && grid.View.EditingControl != null) grid.View.EditingControl.Text = Convert.ToString(value); else cell.Value = value; }
            }
            public bool ExitEditMode(bool forceExit, bool applyChanges)
            {
                if (!IsInEditMode) return true;
                if (!applyChanges) return grid.View.CancelEdit() && grid.View.EndEdit();
                return grid.View.EndEdit() || forceExit && grid.View.CancelEdit();
            }
        }

        /// <summary>Writes a cell's value, raising BeforeCellUpdate (which may cancel) and AfterCellUpdate.</summary>
        internal void SetCellValue(UltraGridCell cell, object value, bool fireEvents)
        {
            if (fireEvents)
            {
                var before = new BeforeCellUpdateEventArgs(cell, value);
                OnBeforeCellUpdate(before);
                if (before.Cancel) return;
            }
            cell.StoreValue(value);
            int i = ViewIndex(cell.Row);
            if (i >= 0) View.InvalidateRow(i);
            if (fireEvents) OnAfterCellUpdate(new CellEventArgs(cell));
        }
        protected virtual void OnBeforeCellUpdate(BeforeCellUpdateEventArgs e) { }
        protected virtual void OnAfterCellUpdate(CellEventArgs e) { }

        /// <summary>
        /// Only the root band of a bindable list can take a new row here; any other band throws.
        /// The real grid can also add rows to a child band, under the active parent row.
        /// </summary>
        internal virtual UltraGridRow AddNewRow(UltraGridBand band)
        {
            if (band.Index != 0 || !(Rows?.List is IBindingList bl)) throw new NotSupportedException("Rows can be added to the root band of a bindable list only.");
            View.EndEdit();
            var item = bl.AddNew();
            (BindingContext?[View.DataSource] as CurrencyManager)?.EndCurrentEdit();
            foreach (var r in Rows.Sync()) FireInitializeRow(r);
            var row = Rows.Find(item);
            if (row != null) ActivateRow(row);
            return row;
        }
        /// <summary>
        /// In this stub, displayPrompt is ignored, no event is raised and the result is always
        /// true. With displayPrompt set, the real grid asks the user to confirm the deletion, and a
        /// BeforeRowsDeleted handler can cancel it.
        /// </summary>
        internal virtual bool DeleteRows(UltraGridRow[] rows, bool displayPrompt)
        {
            View.EndEdit();
            foreach (var r in rows) r.ParentCollection.List?.Remove(r.ListObject);
            return true;
        }

        // ---- UI elements ----
        internal UIElement GetUIElement() => new GridElement(this);
        internal UIElement CellElement(UltraGridCell cell)
        {
            var root = new GridElement(this);
            int i = ViewIndex(cell.Row); var vc = ViewColumn(cell.Column);
            var rect = i >= 0 && vc != null ? View.GetCellDisplayRectangle(vc.Index, i, false) : Rectangle.Empty;
            rect.Offset(View.Location);
            return new UIElement(new RowUIElement(root, Rectangle.Empty, cell.Row), rect, cell, cell.Column);
        }
        sealed class GridElement : UIElement
        {
            readonly UltraGridBase grid;
            public GridElement(UltraGridBase grid) : base(null, grid.ClientRectangle, grid) { this.grid = grid; }
            public override UIElement ElementFromPoint(Point point)
            {
                var v = grid.View; var hit = v.HitTest(point.X - v.Left, point.Y - v.Top);
                Rectangle R(int c, int r) { var x = v.GetCellDisplayRectangle(c, r, false); x.Offset(v.Location); return x; }
                if (hit.Type == DataGridViewHitTestType.Cell)
                {
                    var cell = grid.CellAt(hit.RowIndex, hit.ColumnIndex);
                    if (cell == null) return this;
                    var row = new RowUIElement(this, v.GetRowDisplayRectangle(hit.RowIndex, false), cell.Row);
                    return new UIElement(row, R(hit.ColumnIndex, hit.RowIndex), cell, cell.Column);
                }
                if (hit.Type == DataGridViewHitTestType.RowHeader) { var r = grid.RowAt(hit.RowIndex); return r == null ? this : new RowUIElement(this, R(-1, hit.RowIndex), r); }
                if (hit.Type == DataGridViewHitTestType.ColumnHeader) { var c = grid.ColumnAt(hit.ColumnIndex); return c == null ? this : new UIElement(this, R(hit.ColumnIndex, -1), c.Header, c); }
                return this;
            }
        }
    }
}

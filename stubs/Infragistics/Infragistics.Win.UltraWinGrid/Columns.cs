// Stands in for UltraGridColumn, ColumnHeader, ColumnsCollection and the row filters
// (ColumnFilter, FilterCondition and their collections) of Infragistics.Win.UltraWinGrid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Infragistics.Win.UltraWinGrid
{
    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        readonly List<UltraGridColumn> items = new List<UltraGridColumn>();
        internal ColumnsCollection(UltraGridBand band) { Band = band; }
        public UltraGridBand Band { get; }
        /// <summary>Adds an unbound column (its values live in the grid's cells).</summary>
        public UltraGridColumn Add(string key) => Add(key, key);
        public UltraGridColumn Add(string key, string caption)
        {
            var c = new UltraGridColumn(key); c.Header.Caption = caption;
            Insert(c); Band.Grid?.OnColumnsChanged(Band);
            return c;
        }
        public void AddRange(object[] columns) { foreach (UltraGridColumn c in columns) Insert(c); }
        internal void Insert(UltraGridColumn c) { c.Band = Band; c.Header.VisiblePosition = c.Header.VisiblePosition < 0 ? items.Count : c.Header.VisiblePosition; items.Add(c); }
        public UltraGridColumn this[int index] => items[index];
        public UltraGridColumn this[string key] => items.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("Key not found: " + key, nameof(key));
        public bool Exists(string key) => items.Any(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        public int Count => items.Count;
        public ColumnEnumerator GetEnumerator() => new ColumnEnumerator(items);
        IEnumerator<UltraGridColumn> IEnumerable<UltraGridColumn>.GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        public UltraGridColumn[] All => items.ToArray();
    }

    public class ColumnEnumerator : IEnumerator<UltraGridColumn>
    {
        readonly List<UltraGridColumn> items; int pos = -1;
        internal ColumnEnumerator(List<UltraGridColumn> items) { this.items = items; }
        public UltraGridColumn Current => items[pos];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++pos < items.Count;
        public void Reset() => pos = -1;
        public void Dispose() { }
    }

    public class ColumnHeader
    {
        readonly UltraGridColumn column;
        internal ColumnHeader(UltraGridColumn column) { this.column = column; }
        string caption;
        public string Caption { get => caption ?? column.Key; set { caption = value; column.Changed(); } }
        int pos = -1;
        public int VisiblePosition { get => pos; set { pos = value; column.Changed(); } }
        public Appearance Appearance { get; set; } = new Appearance();
        public string ToolTipText { get; set; }
        public int Height { get; set; }
        public UltraGridColumn Column => column;
        public UltraGridBand Band => column.Band;
    }

    public class UltraGridColumn
    {
        public UltraGridColumn(string key) { Key = key; Header = new ColumnHeader(this); }
        public string Key { get; }
        public UltraGridBand Band { get; internal set; }
        public ColumnHeader Header { get; }
        internal PropertyDescriptor Property { get; set; }
        public int Index => Band == null ? -1 : Band.Columns.ToList().IndexOf(this);
        public Type DataType { get => Property?.PropertyType ?? dataType ?? typeof(string); set => dataType = value; }
        Type dataType;
        public int Level { get; set; }
        public bool IsVisibleInLayout => !Hidden;

        bool hidden; public bool Hidden { get => hidden; set { hidden = value; Changed(); } }
        int width = 100; public int Width { get => width; set { width = value; Changed(); } }
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public bool LockedWidth { get; set; }
        string format; public string Format { get => format; set { format = value; Changed(); } }
        public IFormatProvider FormatInfo { get; set; }
        Activation activation; public Activation CellActivation { get => activation; set { activation = value; Changed(); } }
        IValueList valueList; public IValueList ValueList { get => valueList; set { valueList = value; Changed(); } }
        ColumnStyle style; public ColumnStyle Style { get => style; set { style = value; Changed(); } }
        EmbeddableEditorBase editor; public EmbeddableEditorBase Editor { get => editor; set { editor = value; Changed(); } }
        public Appearance CellAppearance { get; set; } = new Appearance();
        public Appearance CellButtonAppearance { get; set; } = new Appearance();
        public ExcludeFromColumnChooser ExcludeFromColumnChooser { get; set; }
        public bool TabStop { get; set; } = true;
        public DefaultableBoolean CellMultiLine { get; set; }
        public string MaskInput { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public object DefaultCellValue { get; set; }
        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }
        public TipStyle TipStyleCell { get; set; }
        public CellDisplayStyle CellDisplayStyle { get; set; }
        public Nullable Nullable { get; set; }
        public IComparer SortComparer { get; set; }
        public UltraGridGroup Group { get; set; }
        public RowLayoutColumnInfo RowLayoutColumnInfo { get; } = new RowLayoutColumnInfo();
        public Size CellSizeResolved => new Size(Width, Band?.Grid?.RowHeight ?? 20);

        internal SortIndicator sortIndicator;
        public SortIndicator SortIndicator
        {
            get => sortIndicator;
            set { sortIndicator = value; if (Band != null) { Band.SortedColumns.Set(this); Band.Grid?.ApplySort(Band); } }
        }

        /// <summary>The column's cells can no longer be entered.</summary>
        public void DisableColumn() => CellActivation = Activation.Disabled;
        public void PerformAutoResize(PerformAutoSizeType type) => Band?.Grid?.AutoResize(this);
        public void PerformAutoResize() => PerformAutoResize(PerformAutoSizeType.VisibleRows);

        internal void Changed() => Band?.Grid?.SyncColumn(this);

        /// <summary>The text a value is shown with: through the value list or the format.</summary>
        internal string GetText(object value, UltraGridCell cell = null)
        {
            if (value == null || value is DBNull) return "";
            var vl = cell?.ValueList ?? ValueList;
            if (vl != null) { int i = -1; var t = vl.GetText(value, ref i); if (t != null) return t; }
            string f = Format ?? (cell?.Editor ?? Editor)?.Owner?.Settings?.Format;
            if (!string.IsNullOrEmpty(f) && value is IFormattable fm) return fm.ToString(f, FormatInfo ?? CultureInfo.CurrentCulture);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    public class ColumnFiltersCollection
    {
        readonly Dictionary<UltraGridColumn, ColumnFilter> items = new Dictionary<UltraGridColumn, ColumnFilter>();
        readonly UltraGridBand band;
        internal ColumnFiltersCollection(UltraGridBand band) { this.band = band; }
        public ColumnFilter this[UltraGridColumn column] { get { if (!items.TryGetValue(column, out var f)) items[column] = f = new ColumnFilter(column); return f; } }
        public ColumnFilter this[string key] => this[band.Columns[key]];
        public ColumnFilter this[int index] => this[band.Columns[index]];
        public void ClearAllFilters() { foreach (var f in items.Values) f.FilterConditions.Clear(); band.Grid?.ApplyFilters(); }
        internal IEnumerable<ColumnFilter> Active => items.Values.Where(f => f.FilterConditions.Count > 0);
    }

    public class ColumnFilter
    {
        internal ColumnFilter(UltraGridColumn column) { Column = column; FilterConditions = new FilterConditionsCollection(this); }
        public UltraGridColumn Column { get; }
        public FilterConditionsCollection FilterConditions { get; }
        FilterLogicalOperator op;
        public FilterLogicalOperator LogicalOperator { get => op; set { op = value; Column.Band?.Grid?.ApplyFilters(); } }
        internal bool Passes(UltraGridRow row)
        {
            if (FilterConditions.Count == 0) return true;
            var v = row.Cells[Column].Value;
            return LogicalOperator == FilterLogicalOperator.And ? FilterConditions.All(c => c.Meets(v, Column)) : FilterConditions.Any(c => c.Meets(v, Column));
        }
    }

    public class FilterConditionsCollection : IEnumerable<FilterCondition>
    {
        readonly List<FilterCondition> items = new List<FilterCondition>();
        readonly ColumnFilter filter;
        internal FilterConditionsCollection(ColumnFilter filter) { this.filter = filter; }
        public FilterCondition Add(FilterComparisionOperator op, object compareValue)
        {
            var c = new FilterCondition(op, compareValue); items.Add(c);
            filter.Column.Band?.Grid?.ApplyFilters();
            return c;
        }
        public void Clear() => items.Clear();
        public int Count => items.Count;
        public IEnumerator<FilterCondition> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class FilterCondition
    {
        public FilterCondition(FilterComparisionOperator op, object compareValue) { ComparisionOperator = op; CompareValue = compareValue; }
        public FilterComparisionOperator ComparisionOperator { get; set; }
        public object CompareValue { get; set; }

        /// <summary>Whether a cell value meets this condition (text operators compare display text, ignoring case).</summary>
        internal bool Meets(object value, UltraGridColumn column)
        {
            string text = column.GetText(value), cmp = CompareValue is DBNull || CompareValue == null ? "" : CompareValue.ToString();
            switch (ComparisionOperator)
            {
                case FilterComparisionOperator.Equals: return Compare(value, text) == 0;
                case FilterComparisionOperator.NotEquals: return Compare(value, text) != 0;
                case FilterComparisionOperator.LessThan: return Compare(value, text) < 0;
                case FilterComparisionOperator.LessThanOrEqualTo: return Compare(value, text) <= 0;
                case FilterComparisionOperator.GreaterThan: return Compare(value, text) > 0;
                case FilterComparisionOperator.GreaterThanOrEqualTo: return Compare(value, text) >= 0;
                case FilterComparisionOperator.StartsWith: return text.StartsWith(cmp, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.EndsWith: return text.EndsWith(cmp, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.Contains: return text.IndexOf(cmp, StringComparison.CurrentCultureIgnoreCase) >= 0;
                case FilterComparisionOperator.DoesNotContain: return text.IndexOf(cmp, StringComparison.CurrentCultureIgnoreCase) < 0;
                case FilterComparisionOperator.Like: return Like(text, cmp);
                case FilterComparisionOperator.NotLike: return !Like(text, cmp);
            }
            // Operators that are not listed above pass every value in this stub, while
            // Infragistics applies each of its operators; for example, Match and DoesNotMatch test
            // the value against a regular expression.
            return true;
        }

        int Compare(object value, string text)
        {
            object c = CompareValue is UltraGridCell cell ? cell.Value : CompareValue;
            bool vNull = value == null || value is DBNull, cNull = c == null || c is DBNull || (c is string s0 && s0.Length == 0);
            if (vNull || cNull) return vNull && cNull ? 0 : vNull ? -1 : 1;
            if (value is IComparable a)
            {
                try { return a.CompareTo(Convert.ChangeType(c, value.GetType(), CultureInfo.CurrentCulture)); }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException) { }
            }
            var t = c.ToString();
            return string.Equals(text, t, StringComparison.CurrentCultureIgnoreCase) || string.Equals(value.ToString(), t, StringComparison.CurrentCultureIgnoreCase)
                ? 0 : string.Compare(text, t, StringComparison.CurrentCultureIgnoreCase);
        }

        static bool Like(string text, string pattern) =>
            Regex.IsMatch(text, "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
    }
}

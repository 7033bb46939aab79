// Stands in for Infragistics.Documents.Excel.Workbook, WorksheetCollection, Worksheet, WorksheetRow(s),
// WorksheetCell and WorkbookFormat: sheets of cell values kept in memory and written to a real file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Infragistics.Documents.Excel
{
    public enum WorkbookFormat { Excel97To2003, Excel2007 }

    public class Workbook
    {
        public Workbook() : this(WorkbookFormat.Excel97To2003) { }
        public Workbook(WorkbookFormat format) { CurrentFormat = format; Worksheets = new WorksheetCollection(this); }

        public WorkbookFormat CurrentFormat { get; private set; }
        public WorksheetCollection Worksheets { get; }

        /// <summary>Writes the workbook in its format; a .xlsx or .xls file name picks the format that name needs.</summary>
        public void Save(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            WorkbookFormat format = ext == ".xlsx" ? WorkbookFormat.Excel2007 : ext == ".xls" ? WorkbookFormat.Excel97To2003 : CurrentFormat;
            if (Worksheets.Count == 0) throw new InvalidOperationException("A workbook needs at least one worksheet to be saved.");
            using (var stream = File.Create(fileName)) Save(stream, format);
        }

        void Save(Stream stream, WorkbookFormat format)
        {
            if (format == WorkbookFormat.Excel2007) XlsxFile.Write(this, stream);
            else XlsFile.Write(this, stream);
        }

        /// <summary>Reads a workbook written as .xlsx or .xls (cell values only).</summary>
        public static Workbook Load(string fileName)
        {
            using (var stream = File.OpenRead(fileName)) return Load(stream);
        }

        public static Workbook Load(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            byte[] bytes = buffer.ToArray();
            if (bytes.Length > 4 && bytes[0] == 0x50 && bytes[1] == 0x4B) return XlsxFile.Read(new MemoryStream(bytes));
            return XlsFile.Read(bytes);
        }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        readonly Workbook workbook;
        readonly List<Worksheet> sheets = new List<Worksheet>();
        internal WorksheetCollection(Workbook workbook) { this.workbook = workbook; }

        public Worksheet Add(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > 31 || name.IndexOfAny(new[] { ':', '\\', '/', '?', '*', '[', ']' }) >= 0)
                throw new ArgumentException("A worksheet name must have 1 to 31 characters and none of : \\ / ? * [ ].", nameof(name));
            if (Exists(name)) throw new ArgumentException($"A worksheet named '{name}' already exists.", nameof(name));
            var sheet = new Worksheet(workbook, name);
            sheets.Add(sheet);
            return sheet;
        }

        public bool Exists(string name) => sheets.Exists(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        public int Count => sheets.Count;
        public Worksheet this[int index] => sheets[index];
        public Worksheet this[string name] => sheets.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)) ?? throw new KeyNotFoundException(name);
        public IEnumerator<Worksheet> GetEnumerator() => sheets.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Worksheet
    {
        internal Worksheet(Workbook workbook, string name) { Workbook = workbook; Name = name; Rows = new WorksheetRowCollection(); }
        public Workbook Workbook { get; }
        public string Name { get; set; }
        public WorksheetRowCollection Rows { get; }
    }

    /// <summary>The rows of a sheet, made on first use; enumerates only rows that were used, in order.</summary>
    public class WorksheetRowCollection : IEnumerable<WorksheetRow>
    {
        readonly SortedDictionary<int, WorksheetRow> rows = new SortedDictionary<int, WorksheetRow>();
        public WorksheetRow this[int index]
        {
            get
            {
                // This stub accepts rows up to 1048575 whatever the workbook's format, while
                // Infragistics limits the row index by the current format (65536 rows for Excel
                // 97-2003); here a row beyond the .xls limit is accepted and fails only when the
                // sheet is saved as .xls.
                if (index < 0 || index > 1048575) throw new ArgumentOutOfRangeException(nameof(index));
                if (!rows.TryGetValue(index, out var row)) rows[index] = row = new WorksheetRow(index);
                return row;
            }
        }
        public IEnumerator<WorksheetRow> GetEnumerator() => rows.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class WorksheetRow
    {
        internal WorksheetRow(int index) { Index = index; Cells = new WorksheetCellCollection(); }
        public int Index { get; }
        public WorksheetCellCollection Cells { get; }
    }

    public class WorksheetCellCollection : IEnumerable<WorksheetCell>
    {
        readonly SortedDictionary<int, WorksheetCell> cells = new SortedDictionary<int, WorksheetCell>();
        public WorksheetCell this[int index]
        {
            get
            {
                // Columns up to 16383 are accepted for every format in this stub, whereas
                // Infragistics allows only 256 columns in an Excel 97-2003 workbook; here the .xls
                // limit is enforced only by WriteSheet at save time.
                if (index < 0 || index > 16383) throw new ArgumentOutOfRangeException(nameof(index));
                if (!cells.TryGetValue(index, out var cell)) cells[index] = cell = new WorksheetCell(index);
                return cell;
            }
        }
        public IEnumerator<WorksheetCell> GetEnumerator() => cells.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class WorksheetCell
    {
        internal WorksheetCell(int columnIndex) { ColumnIndex = columnIndex; }
        public int ColumnIndex { get; }
        /// <summary>A number, date, bool or text; DBNull and null leave the cell empty.</summary>
        public object Value { get; set; }

        /// <summary>The value as a number (dates as Excel serial days), or null when it is not numeric.</summary>
        internal double? Number
        {
            get
            {
                switch (Value)
                {
                    case DateTime d: return d.ToOADate();
                    case TimeSpan t: return t.TotalDays;
                    case bool _: case string _: case char _: case null: case DBNull _: return null;
                    case IConvertible c when c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.Decimal: return c.ToDouble(null);
                    default: return null;
                }
            }
        }
        internal bool IsEmpty => Value == null || Value is DBNull;
        internal string Text => Value is IFormattable f ? f.ToString(null, System.Globalization.CultureInfo.CurrentCulture) : Value?.ToString() ?? "";
    }
}

// Stands in for Infragistics.Win.UltraWinDataSource.UltraDataSource: an in-memory table whose
// band columns are declared at design time; a grid binds to it as to any list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataSource : Component, IListSource, ISupportInitialize
    {
        readonly DataTable table = new DataTable("Band 0");
        public UltraDataSource() { Band = new UltraDataBand(table); }
        public UltraDataSource(IContainer container) : this() { container?.Add(this); }
        public UltraDataBand Band { get; }
        public bool ContainsListCollection => false;
        public IList GetList() => table.DefaultView;
        /// <summary>
        /// Initialisation is a no-op here, and binders get the inner DataTable's DefaultView. There
        /// is no Rows collection for adding rows in code, which the library's UltraDataSource has.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraDataBand
    {
        internal UltraDataBand(DataTable table) { Columns = new UltraDataColumnsCollection(table); }
        public UltraDataColumnsCollection Columns { get; }
    }

    public class UltraDataColumnsCollection
    {
        readonly DataTable table;
        internal UltraDataColumnsCollection(DataTable table) { this.table = table; }
        public void AddRange(object[] columns) { foreach (UltraDataColumn c in columns) Add(c); }
        void Add(UltraDataColumn c) => c.Column = table.Columns.Add(c.Key, c.DataType);
    }

    public class UltraDataColumn
    {
        public UltraDataColumn(string key) { Key = key; }
        public string Key { get; }
        internal DataColumn Column { get; set; }
        Type type = typeof(string);
        public Type DataType { get => Column?.DataType ?? type; set { type = value; if (Column != null && Column.Table.Rows.Count == 0) Column.DataType = value; } }
    }
}

/*
 * Wraps one DataRow so its column values can be read or written as strings, turned into a filter
 * expression matching every column, converted to Base64 text and back, and ordered column by
 * column. Every member works on the row passed to the constructor and takes its columns from that
 * row's table.
 */
using System;
using System.Data;
using System.Xml.XPath;
using Telnetia.Utilities.XML;
using Telnetia.Utilities;
using Telnetia.NotifyManager;
using Telnetia.Serialization.ArraySerialization;

namespace telnetia.aoc.business {
	/// <summary>
	/// This class is a collection of fields.
	/// </summary>
	public class TAoMultiField : IComparable {
		/// <summary>
		/// Returns null when the table has no columns. The setter converts each string to its
		/// column's type, so value needs at least one entry per column.
		/// </summary>
		public string[] AsStringArray {
			get {
				string[] res = null;
				if ( m_row.Table.Columns.Count > 0 ) {
					res = new string[ m_row.Table.Columns.Count ];
					for ( int i = 0; i < m_row.Table.Columns.Count; i++ ) {
						res[ i ] = m_row.ItemArray.GetValue( i ).ToString();
					}
				}
				return res;
			}
			set {
				try {
					if ( m_row.Table.Columns.Count > 0 ) {
						for ( int i = 0; i < m_row.Table.Columns.Count; i++ ) {
							m_row[ i ] = Convert.ChangeType( value[ i ], m_row.Table.Columns[ i ].DataType );
						}
					}
				} catch ( Exception ex ) {
					throw ex;
				}
			}
		}
		private DataRow m_row;
		public string Filter {
			get {
				string filter = "";
				// Each column adds [Name] = 'value', joined by AND, for example [A] = '1' AND [B]
				// = 'x'.
				for ( int i = 0; i < m_row.Table.Columns.Count; i++ ) {
					string column = "[" + m_row.Table.Columns[ i ].ColumnName + "]";
					// Quotes are doubled, so O'Neil becomes 'O''Neil' inside the literal.
					string val = m_row[ i ].ToString().Replace( "'", "''" );
					if ( filter.Length > 0 ) {
						filter += " AND " + column + " = " + "'" + val.ToString() + "'";
					} else {
						filter = column + " = " + "'" + val.ToString() + "'";
					}
				}
				return filter;
			}
		}
		#region ctors...
		public TAoMultiField( DataRow row ) {
			m_row = row;
		}
		#endregion

		#region public members...
		public object this[ string field_name ] {
			get {
				return m_row[ field_name ];
			}
		}
		public override int GetHashCode() {
			return m_row.GetHashCode();
		}
		public string Serialize() {
			return TBase64Serializer.ObjectToString( m_row );
		}
		/// <summary>
		/// Expects text produced by Serialize.
		/// </summary>
		public static TAoMultiField Deserialize( string serialized_object ) {
			DataRow row = (DataRow)TBase64Serializer.StringToObject( serialized_object );
			return new TAoMultiField( row );
		}
		#endregion

		#region public_members...
		public override string ToString() {
			string[] array = this.AsStringArray;
			string res = "";
			for ( int i = 0; array != null && i < array.Length; i++ ) {
				res += array[ i ];
			}
			// With no columns, or only empty values, the type name is returned instead.
			if ( res.Length == 0 ) {
				return base.ToString();
			}
			return res;
		}
		/// <summary>
		/// Returns the first nonzero column comparison. Each value must implement IComparable, and
		/// obj must have the same column layout.
		/// </summary>
		public int CompareTo( object obj ) {
			TAoMultiField f = (TAoMultiField)obj;
			for ( int i = 0; i < m_row.Table.Columns.Count; i++ ) {
				IComparable c1 = (IComparable)m_row.ItemArray[ i ];
				int res = c1.CompareTo( f.m_row.ItemArray[ i ] );
				if ( res != 0 ) {
					return res;
				}
			}
			return 0;
		}
		#endregion
	}
}

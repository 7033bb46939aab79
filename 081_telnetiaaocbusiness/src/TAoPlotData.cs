/*
 * Holds a plot's rows in a DataTable whose columns come from a source schema, and sorts the rows
 * into plot groups and, within each plot group, series groups. SetTemplate must run first: it
 * builds the table, the filtered view, the grouping column tables, the index lists and the group
 * collections. SetData then loads rows, and each row updates the groups. RetrieveData reads one
 * column back, either for all rows or through a row filter built from a plot key and a series key.
 */
using System;
using System.Collections;
using System.Data;

using Telnetia.Aoc.Storage;
using Telnetia.ChemUnits;

using Telnetia.Serialization;
using Telnetia.Serialization.ArraySerialization;

namespace telnetia.aoc.business {
	/// <summary>
	/// This class contains the data of a plot,
	/// grouped by plot and series keys.
	/// </summary>
	[Serializable]
	public class TAoPlotData {
		#region fields...
		private DataTable m_data;
		/// <summary>
		/// One view is shared by all reads, and each retrieval resets its RowFilter.
		/// </summary>
		[NonSerialized]
		private DataView m_filtered_data;
		private TAoPlotGroupCollection m_plot_group_collection = null;
		/// <summary>
		/// These tables hold only column definitions; new rows made from them serve as key rows for
		/// grouping.
		/// </summary>
		internal DataTable m_plot_grouping_columns;
		internal DataTable m_series_grouping_columns;
		/// <summary>
		/// Each entry is the schema position of a grouping column, in the order the columns were
		/// added, which matches the column order of the key row.
		/// </summary>
		internal ArrayList m_plot_column_index;
		internal ArrayList m_series_group_index;
		/// <summary>
		/// Used as a sorted set of every series key across all plot groups; the values are null.
		/// </summary>
		private SortedList m_all_series_keys;
		#endregion

		#region public properties...
		public IList PlotKeys {
			get {
				return m_plot_group_collection.PlotKeys;
			}
		}
		internal SortedList AllSeriesKeys {
			get {
				return m_all_series_keys;
			}
		}
		public IList SeriesKeys {
			get {
				// Fails until SetTemplate has run, because the list is created there.
				return m_all_series_keys.GetKeyList();
			}
		}
		public TAoPlotGroupCollection PlotGroupCollection {
			get {
				return m_plot_group_collection;
			}
		}
		public DataTable Data {
			get {
				return m_data;
			}
		}
		public DataView FilteredData {
			get {
				return m_filtered_data;
			}
		}
		#endregion

		#region public ctors...
		public TAoPlotData() {
		}
		#endregion

		#region public members...S
		/// <summary>
		/// The 2D array is laid out as [column, row], the same layout GetData returns.
		/// </summary>
		public static TAoPlotData Deserialize( string serialized_array, AoSrcSchemaType src_schema ) {
			object[,] array = TBase64Serializer.StringToObject2DArray( serialized_array );
			TAoPlotData res = new TAoPlotData();
			res.SetTemplate( src_schema );
			res.SetData( array );
			return res;
		}

		public void SetData( object[,] data ) {
			// Rows are cleared, but plot groups and series keys built by earlier calls remain, and
			// new ones are added.
			m_data.Rows.Clear();
			// E.g. an array with GetLength(0)=3 and GetLength(1)=2 gives two rows of three values,
			// each stored at row[j] and converted to its column type.
			int columns = data.GetLength( 0 );
			int rows = data.GetLength( 1 );
			for ( int i = 0; i < rows; i++ ) {
				DataRow row = m_data.NewRow();
				for ( int j = 0; j < columns; j++ ) {
					row[ j ] = data[ j, i ];
				}
				m_data.Rows.Add( row );
				// Grouping happens as each row is added, so groups are created in input order,
				// while the collections keep them sorted by key.
				m_plot_group_collection.UpdatePlotGroups( row );
			}
		}
		public object[,] GetData() {
			object[,] res = null;
			int n_cols = m_data.Columns.Count;
			int n_rows = m_data.Rows.Count;
			// Returns null rather than an empty array when there are no columns or no rows.
			if ( n_cols > 0 && n_rows > 0 ) {
				res = new object[ n_cols, n_rows ];
				for ( int i = 0; i < n_rows; i++ ) {
					DataRow row = m_data.Rows[ i ];
					for ( int j = 0; j < n_cols; j++ ) {
						res[ j, i ] = row[ j ];
					}
				}
			}
			return res;
		}
		private Type SchemaTypeToDotNet( string schema_type ) {
			// Schema types not listed below, including an empty or unknown name, become object
			// columns.
			Type dot_net_type = typeof( object );
			switch ( schema_type ) {
				case "xs:string": {
					dot_net_type = typeof( string );
					break;
				}
				case "xs:integer": {
					dot_net_type = typeof( int );
					break;
				}
				case "xs:double": {
					dot_net_type = typeof( double );
					break;
				}
				// Date, time and dateTime all map to DateTime.
				case "xs:date": {
					dot_net_type = typeof( DateTime );
					break;
				}
				case "xs:time": {
					dot_net_type = typeof( DateTime );
					break;
				}
				case "xs:dateTime": {
					dot_net_type = typeof( DateTime );
					break;
				}
			}
			return dot_net_type;
		}

		public void SetTemplate( AoSrcSchemaType src_schema ) {
			// Every field is replaced, so calling this again discards rows, groups and keys.
			m_data = new DataTable();
			m_filtered_data = new DataView( m_data );
			m_plot_grouping_columns = new DataTable();
			m_series_grouping_columns = new DataTable();
			m_plot_column_index = new ArrayList();
			m_series_group_index = new ArrayList();
			m_plot_group_collection = new TAoPlotGroupCollection( this );
			m_all_series_keys = new SortedList();
			try {
				for ( int i = 0; i < src_schema.AoColumnCount; i++ ) {
					TAoColumn column = src_schema.GetAoColumnAt( i );
					String field_type = column.Type2.Value;
					Type dot_net_type = SchemaTypeToDotNet( field_type );
					string name = column.Name.Value;
					bool is_plot_grouping = false;
					// A missing flag counts as false.
					if ( column.HasIsPlotGrouping() ) {
						is_plot_grouping = column.IsPlotGrouping.BoolValue();
					}
					bool is_series_grouping = false;
					if ( column.HasIsSeriesGouping() ) {
						is_series_grouping = column.IsSeriesGouping.BoolValue();
					}
					// The schema position i is recorded as the grouping index; it equals the table
					// column position only while column names are unique.
					AddColumn( name, dot_net_type, is_plot_grouping, is_series_grouping, i );
				}
			} catch ( Exception ex ) {
				// Any failure is rethrown as AquaChartingException carrying only the original
				// message.
				throw new AquaChartingException( "business.TAoPlotData.ErrorSettingTemplate", ex.Message );
			}
		}

		public object[] RetrieveData( TAoMultiField plot_grouping, TAoMultiField series_grouping, string field_name ) {
			object[] res = null;
			if ( m_data.Columns.Contains( field_name ) ) {
				int field_number = m_data.Columns.IndexOf( field_name );
				SetFilter( plot_grouping, series_grouping );
				// Returns null, never an empty array, when the field is unknown or no row matches;
				// the view keeps the filter afterwards.
				if ( m_filtered_data.Count > 0 ) {
					res = new object[ m_filtered_data.Count ];
					int i = 0;
					IEnumerator enumerator = m_filtered_data.GetEnumerator();
					while ( enumerator.MoveNext() ) {
						DataRowView row = (DataRowView)enumerator.Current;
						// Values come out in the view's order, which follows the table's row order
						// because no Sort is set.
						res[ i++ ] = row[ field_number ];
					}
				}
			}
			return res;
		}
		public object[] RetrieveData( string field_name ) {
			object[] res = null;
			if ( m_data.Columns.Contains( field_name ) ) {
				int field_idx = m_data.Columns.IndexOf( field_name );
				// An empty filter shows every row.
				m_filtered_data.RowFilter = "";
				if ( m_filtered_data.Count > 0 ) {
					res = new object[ m_filtered_data.Count ];
					int i = 0;
					IEnumerator enumerator = m_filtered_data.GetEnumerator();
					while ( enumerator.MoveNext() ) {
						DataRowView row = (DataRowView)enumerator.Current;
						res[ i++ ] = row[ field_idx ];
					}
				}
			}
			return res;
		}

		public void SetFilter( TAoMultiField plot_grouping, TAoMultiField series_grouping ) {
			string plot_filter = plot_grouping.Filter;
			string series_filter = series_grouping.Filter;
			// E.g. a plot filter "[Well] = '3'" and a series filter "[Analyte] = 'Lead'" give
			// "[Well] = '3' AND [Analyte] = 'Lead'"; if both are empty, the view shows all rows.
			// Neither key may be null.
			string filter_array = plot_filter;
			if ( series_filter.Length > 0 ) {
				if ( plot_filter.Length > 0 ) {
					filter_array = filter_array + " AND " + series_filter;
				} else {
					filter_array = series_filter;
				}
			}
			m_filtered_data.RowFilter = filter_array;
		}
		#endregion

		#region private members...
		private void AddColumn( string field_name, Type type, bool is_plot_grouping_field, bool is_series_grouping_field, int index ) {
			if ( m_data.Columns.Contains( field_name ) ) {
				// A repeated name only retypes the existing column, so the table then has fewer
				// columns than the schema.
				m_data.Columns[ field_name ].DataType = type;
			} else {
				m_data.Columns.Add( field_name, type );
			}
			if ( is_plot_grouping_field ) {
				AddGroupingField( m_plot_grouping_columns, m_plot_column_index, field_name, type, index );
			}
			if ( is_series_grouping_field ) {
				AddGroupingField( m_series_grouping_columns, m_series_group_index, field_name, type, index );
			}
		}

		public void AddGroupingField( DataTable column_table, IList index_array, string field_name, Type type, int index ) {
			// The index is added only for a new name, so the first position of a repeated name is
			// kept.
			if ( column_table.Columns.Contains( field_name ) ) {
				column_table.Columns[ field_name ].DataType = type;
			} else {
				column_table.Columns.Add( field_name, type );
				index_array.Add( index );
			}
		}
		#endregion

		#region inner class...
		/// <summary>
		/// Keeps one TAoPlotGroup per distinct plot key in a SortedList ordered by
		/// TAoMultiField.CompareTo; the indexer and PlotKeys follow that sorted order, not creation
		/// order.
		/// </summary>
		[Serializable]
		public class TAoPlotGroupCollection {

			#region properties...
			public TAoPlotGroup this[ int index ] {
				get {
					return (TAoPlotGroup)m_plot_groups.GetByIndex( index );
				}
			}
			public int Count {
				get {
					return m_plot_groups.Count;
				}
			}
			public IList PlotKeys {
				get {
					return m_plot_groups.GetKeyList();
				}
			}
			#endregion

			#region private fields...
			private readonly TAoPlotData m_plot_data;
			private SortedList m_plot_groups = null;
			#endregion

			#region ctors&dtors...
			internal TAoPlotGroupCollection( TAoPlotData plot_data ) {
				m_plot_data = plot_data;
				m_plot_groups = new SortedList();
			}
			#endregion

			#region internal members...
			internal void UpdatePlotGroups( DataRow r ) {
				// The key row is built from the grouping table but is never added to it.
				DataRow plot_field = m_plot_data.m_plot_grouping_columns.NewRow();
				int i; int j;
				for ( i = 0; i < m_plot_data.m_plot_column_index.Count; i++ ) {
					j = (int)m_plot_data.m_plot_column_index[ i ];
					// Copies r's value at each recorded schema position into key column i.
					plot_field[ i ] = r[ j ];
				}
				TAoMultiField plot_key = new TAoMultiField( plot_field );
				// The lookup uses CompareTo, so rows with equal grouping values share one group.
				// With no plot grouping columns every key compares equal, and all rows fall into a
				// single group.
				TAoPlotGroup plot_group = (TAoPlotGroup)m_plot_groups[ plot_key ];
				if ( plot_group == null ) {
					plot_group = new TAoPlotGroup( m_plot_data );
					plot_group.PlotKey = plot_key;
					m_plot_groups[ plot_key ] = plot_group;
				}
				// The row is passed on for series grouping whether the plot group is new or
				// already existed.
				plot_group.SeriesCollection.UpdateSeriesGroups( r );
			}
			#endregion
		}
		#endregion
	}
}

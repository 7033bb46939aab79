/*
 * Represents one plot group and its series groups. The plot data's group collection creates a
 * group for each new plot key. The group's series collection then splits incoming rows by the
 * series grouping fields. It keeps a SortedList per plot group and also records each key in the
 * plot data's shared set of all series keys. Groups hold only keys, not the rows themselves.
 */
using System.Collections;
using System.Data;

// INNER CLASSES...
namespace telnetia.aoc.business {
	public class TAoPlotGroup {
		#region inner classes...
		public class TAoSeriesGroupCollection {
			TAoPlotData m_plot_data;
			SortedList m_series_groups = null;
			internal TAoSeriesGroupCollection( TAoPlotData plot_data ) {
				m_series_groups = new SortedList();
				m_plot_data = plot_data;
			}

			public TAoSeriesGroup this[ int index ] {
				get {
					return (TAoSeriesGroup)m_series_groups.GetByIndex( index );
				}
			}
			public int Count {
				get {
					return m_series_groups.Count;
				}
			}
			public void UpdateSeriesGroups( DataRow r ) {
				// With no series grouping columns nothing is recorded, so the plot group has no
				// series and the shared key set stays empty.
				if ( m_plot_data.m_series_group_index.Count > 0 ) {
					DataRow series_field = m_plot_data.m_series_grouping_columns.NewRow();
					int i; int j;
					for ( i = 0; i < m_plot_data.m_series_group_index.Count; i++ ) {
						j = (int)m_plot_data.m_series_group_index[ i ];
						series_field[ i ] = r[ j ];
					}
					TAoMultiField series_key = new TAoMultiField( series_field );
					// Equal series values resolve to the same key through CompareTo, giving one
					// series group per distinct combination within this plot group.
					TAoSeriesGroup series_group = (TAoSeriesGroup)m_series_groups[ series_key ];
					if ( series_group == null ) {
						series_group = new TAoSeriesGroup( m_plot_data );
						series_group.SeriesKey = series_key;
						m_series_groups[ series_key ] = series_group;
					}

					// Assigning through the indexer adds the key, or overwrites it without
					// throwing when it is already present.
					m_plot_data.AllSeriesKeys[ series_key ] = null;
				}
			}
		}
		#endregion

		#region fields...
		readonly TAoPlotData m_plot_data;
		private TAoPlotGroup.TAoSeriesGroupCollection m_series_collection = null;
		private DataTable m_plot_grouping_fields;
		private DataTable m_series_grouping_fields;
		private ArrayList m_plot_grouping_field_index;
		private ArrayList m_series_grouping_field_index;
		private TAoMultiField m_plot_key = null;
		#endregion

		#region properties...
		public TAoMultiField PlotKey {
			get {
				return m_plot_key;
			}
			set {
				m_plot_key = value;
			}
		}
		public TAoPlotGroup.TAoSeriesGroupCollection SeriesCollection {
			get {
				return m_series_collection;
			}
		}
		public DataTable PlotGroupingFields {
			get {
				return m_plot_grouping_fields;
			}
		}
		public DataTable SeriesGroupingFields {
			get {
				return m_series_grouping_fields;
			}
		}
		#endregion

		#region ctors&dtors...
		public TAoPlotGroup( TAoPlotData plot_data ) {
			m_plot_data = plot_data;
			// These are references to the plot data's current tables and lists; a later
			// SetTemplate replaces them on the plot data but not here.
			m_plot_grouping_fields = plot_data.m_plot_grouping_columns;
			m_series_grouping_fields = plot_data.m_series_grouping_columns;
			m_plot_grouping_field_index = plot_data.m_plot_column_index;
			m_series_grouping_field_index = plot_data.m_series_group_index;
			m_series_collection = new TAoPlotGroup.TAoSeriesGroupCollection( plot_data );
		}
		#endregion
	}
}

/*
 * Holds the series key of one series group and a reference to the plot data it was built from; the
 * rows stay in the plot data.
 */
namespace telnetia.aoc.business {
	public class TAoSeriesGroup {
		#region fields...
		private TAoMultiField m_series_key;
		private TAoPlotData m_plot_data;
		#endregion

		#region properties...
		public TAoMultiField SeriesKey {
			get {
				return m_series_key;
			}
			set {
				m_series_key = value;
			}
		}
		#endregion

		#region ctors&dtors...
		public TAoSeriesGroup( TAoPlotData plot_data ) {
			m_plot_data = plot_data;
		}
		#endregion
	}
}

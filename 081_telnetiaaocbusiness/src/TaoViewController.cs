/*
 * Keeps the application's plots in one shared instance, created by a static initializer and
 * reached through Instance. AddPlot and ReplacePlot build a TAoPlot from a template and store it.
 * They then raise OnPlotAdded synchronously, so handlers already see the plot in Plots.
 */
using System.Collections;
using telnetia.aoc.business.configuration;
using Telnetia.Utilities.XML;
using Telnetia.Utilities;

namespace telnetia.aoc.business {
	public class TaoViewController {
		#region singleton...
		private static TaoViewController m_instance = new TaoViewController();
		#endregion

		#region events...
		public delegate void OnPlotAddedEvent( TAoPlot plot );
		public event OnPlotAddedEvent OnPlotAdded;
		#endregion

		#region properties...
		public IList Plots {
			get {
				return m_plot_collection.Plots;
			}
		}
		public static TaoViewController Instance {
			get {
				return m_instance;
			}
		}
		#endregion

		#region fields...
		private TAoPlotCollection m_plot_collection;
		#endregion


		#region ctors...
		private TaoViewController() {
			m_plot_collection = new TAoPlotCollection();
		}
		#endregion

		#region public members...
		public TAoPlot AddPlot( Telnetia.Aoc.Storage.TAoPlotTemplate plot_template ) {
			TAoPlot plot = new TAoPlot( plot_template );
			m_plot_collection.AddPlot( plot );
			FireOnAddPlot( plot );
			return plot;
		}
		public void ReplacePlot( Telnetia.Aoc.Storage.TAoPlotTemplate plot_template, int index ) {
			TAoPlot plot = new TAoPlot( plot_template );

			// index must already exist in the list; the old plot is dropped, and the event raised
			// is the same one AddPlot raises.
			m_plot_collection.Plots[ index ] = plot;
			FireOnAddPlot( plot );
		}

		private void FireOnAddPlot( TAoPlot plot ) {
			if ( OnPlotAdded != null ) {
				OnPlotAdded( plot );
			}
		}
		#endregion
	}
}

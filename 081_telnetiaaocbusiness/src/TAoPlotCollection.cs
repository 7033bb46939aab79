/*
 * Keeps the plots in an ArrayList created by the constructor. AddPlot appends them in call order,
 * and the Plots setter can swap in another list. The settings object is only held for callers.
 */
using System.Collections;

namespace telnetia.aoc.business {
	public class TAoPlotCollection {
		#region fields...
		private IList taoPlots;
		private TaoSettings plotSettings;
		#endregion

		#region properties...
		public IList Plots {
			get {
				return taoPlots;
			}
			set {
				taoPlots = value;
			}
		}
		public TaoSettings PlotSettings {
			get {
				return plotSettings;
			}
			set {
				plotSettings = value;
			}
		}
		#endregion

		#region construction...
		public TAoPlotCollection() {
			taoPlots = new ArrayList();
		}
		#endregion

		#region private members...
		private void SetDefaultSettings() {
			new TaoSettings();
		}
		#endregion

		#region public members...
		public void PlotGroupingOk() {

		}
		public void AddPlot( TAoPlot plot ) {
			taoPlots.Add( plot );
		}
		#endregion
	}
}

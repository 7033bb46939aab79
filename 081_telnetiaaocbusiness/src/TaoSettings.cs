/*
 * Names the page settings: name, number of lines and number of columns.
 */
namespace telnetia.aoc.business {
	public class TaoSettings {
		#region enums...
		public enum PlotPageSettings {
			Name,
			NumberOfLines,
			NumberOfColumns
		}
		#endregion

		#region ctor...
		public TaoSettings() {
		}
		#endregion
	}
}

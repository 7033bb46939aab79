/*
 * Groups the property names for plot, series, axis and page settings as nested enums; the class
 * itself holds no state. Enum values follow declaration order from 0, e.g. PlotAxis.title is 15.
 */
using System.Drawing.Drawing2D;
using Telnetia.Utilities;
using Telnetia.Utilities.XML;
using Telnetia.NotifyManager;
using Telnetia.Serialization.ArraySerialization;

namespace telnetia.aoc.business {
	public class TaoProperties {
		#region enums...
		public enum PlotSettings {
			name,
			title,
			background,
			origin,
			showLegend
		}
		public enum SeriesSettings {
			name
		}
		public enum PlotAxis {
			length,
			color,
			lineWidth,
			minValue,
			maxValue,
			majorTickInterval,
			minorTicksInterval,
			minorTicks,
			tickLabels,
			tickInside,
			majorTickLength,
			showGrid,
			gridStyle,
			position,
			logScale,
			title,
			dateFormat
		}
		public enum PlotPageSettings {
			name
		}
		#endregion

		#region fields...
		#endregion

		#region properties...
		#endregion

		#region ctor...
		public TaoProperties() {
		}
		#endregion
	}
}

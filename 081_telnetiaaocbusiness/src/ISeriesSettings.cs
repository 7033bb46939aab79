/*
 * Declares what a chart series' appearance settings provide: series colour, label visibility,
 * label font and colour, the series kind, and a way to copy the settings.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telnetia.Utilities;

namespace telnetia.aoc.business {
	#region interface...
	public interface ISeriesSettings {
		#region properties...
		Color SeriesColor {
			get;
			set;
		}
		bool LabelVisible {
			get;
			set;
		}
		Font LabelFont {
			get;
			set;
		}
		Color LabelColor {
			get;
			set;
		}
		#endregion

		#region methods...
		SeriesType GetSeriesType();
		ISeriesSettings Clone();
		#endregion
	}
	#endregion
}

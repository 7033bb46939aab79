using System.Drawing;
using System.Drawing.Drawing2D;

namespace telnetia.aoc.business
{
	public partial class IntervalSettings
	{
		/// <summary>
		/// Defaults of an interval: a solid line of width 1 and a visible circle marker of 4x4,
		/// both in color; labels hidden; proportional markers off, from 4x4 to 12x12.
		/// </summary>
		private void InitializeSettings(bool lineVisible, Color color)
		{
			this.lineWidth = 1;
			this.lineColor = color;
			this.lineStyle = DashStyle.Solid;
			this.lineVisible = lineVisible;
			this.markerFont = new Font("Arial", 8);
			this.markerFontColor = Color.Black;
			this.markerSymbol = MarkerSymbol.Circle;
			this.markerVisible = true;
			this.markerColor = color;
			this.MarkerSize = new Size(4, 4);
			this.labelVisible = false;
			this.proportionalParameter = false;
			this.minMarkerSize = new Size(4, 4);
			this.maxMarkerSize = new Size(12, 12);
			this.markerPreFix = "";
			this.markerPosFix = "";
			this.minValue = 0;
			this.maxValue = 0;
		}
	}
}

using System.Drawing;
using telnetia.aoc.business;
using telnetia.aoc.business.internacionalization;

namespace telnetia.aoc.designer.adapters
{
	/// <summary>
	/// PlotSettingsAxisTickPropertyGridWrapper class
	/// </summary>
	public class PlotSettingsAxisTickPropertyGridWrapper
	{
		private PlotAxis plotAxis;

		/// <summary>
		/// PlotSettingsAxisTickPropertyGridWrapper constructor
		/// </summary>
		/// <param name="plotAxis">The axis to be changed.</param>
		public PlotSettingsAxisTickPropertyGridWrapper(PlotAxis plotAxis)
		{
			// The wrapper keeps a reference, so every setter writes straight to the shared axis.
			this.plotAxis = plotAxis;
		}
		/// <summary>
		/// TickLabel Format.
		/// </summary>
		public string TickLabelFormat
		{
			get
			{
				return plotAxis.TickLabelFormat;
			}
			set
			{
				plotAxis.TickLabelFormat=value;
			}
		}
		/// <summary>
		/// TickLabel Angle.
		/// </summary>
		public int TickLabelAngle
		{
			get
			{
				return plotAxis.TickLabelAngle;
			}
			set
			{
				plotAxis.TickLabelAngle=value;
			}
		}
		/// <summary>
		/// TickLabel Font.
		/// </summary>
		public Font TickLabelFont
		{
			get
			{
				return plotAxis.TickLabelFont;
			}
			set
			{
				plotAxis.TickLabelFont=value;
			}
		}
		/// <summary>
		/// TickLabel Color.
		/// </summary>
		public Color TickLabelColor
		{
			get
			{
				return plotAxis.TickLabelColor;
			}
			set
			{
				plotAxis.TickLabelColor=value;
			}
		}
	}
}

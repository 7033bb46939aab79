using System.ComponentModel;
using telnetia.aoc.business;
using telnetia.aoc.business.util;

namespace telnetia.aoc.designer.adapters
{
	/// <summary>
	/// PlotSettingsLegendPropertyGridWrapper class
	/// </summary>
	public class PlotSettingsLegendPropertyGridWrapper
	{
		private PlotSettings plotSettings;

		/// <summary>
		/// PlotSettingsLegendPropertyGridWrapper constructor
		/// </summary>
		/// <param name="plotSettings">the plotted chart</param>
		public PlotSettingsLegendPropertyGridWrapper(PlotSettings plotSettings)
		{
			// Every setter writes directly to this shared PlotSettings object.
			this.plotSettings = plotSettings;
		}

		/// <summary>
		/// Legend visible.
		/// </summary>
		[CategoryAttribute("Details"), TypeConverter(typeof(BoolRelationConverter))]
		public string LegendVisible
		{
			get
			{
				return Util.ConvertBoolToYesOrNo(plotSettings.LegendVisible);
			}
			set
			{
				// Yes/no text is converted to the legend visibility flag.
				plotSettings.LegendVisible = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
		/// <summary>
		/// Legend Alignment.
		/// </summary>
		public Alignment LegendAlignment
		{
			get
			{
				return plotSettings.LegendAlignment;
			}
			set
			{
				plotSettings.LegendAlignment=value;
			}
		}
		/// <summary>
		/// Legend Style.
		/// </summary>
		public LegendStyle LegendStyle
		{
			get
			{
				return plotSettings.LegendStyle;
			}
			set
			{
				plotSettings.LegendStyle=value;
			}
		}

		/// <summary>
		/// Vertical space between legend elements.
		/// </summary>
		public int VertSpacing
		{
			get
			{
				return plotSettings.VertSpacing;
			}
			set
			{
				// Passed through without a range check on this side.
				plotSettings.VertSpacing = value;
			}
		}

		/// <summary>
		/// Legend Inverted.
		/// </summary>
		[TypeConverter(typeof(BoolRelationConverter)), CategoryAttribute("Details")]
		public string LegendInverted
		{
			get
			{
				return Util.ConvertBoolToYesOrNo(plotSettings.LegendInverted);
			}
			set
			{
				plotSettings.LegendInverted = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
		/// <summary>
		/// Legend CheckBoxes.
		/// </summary>
		[CategoryAttribute("Details"), TypeConverter(typeof(BoolRelationConverter))]
		public string LegendCheckBoxes
		{
			get
			{
				return Util.ConvertBoolToYesOrNo(plotSettings.LegendCheckBoxes);
			}
			set
			{
				plotSettings.LegendCheckBoxes = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}

		/// <summary>
		/// Color the text for each series. As the color of the series..
		/// </summary>
		[TypeConverter(typeof(BoolRelationConverter)), CategoryAttribute("Details")]
		public string LegendFontSeriesColor
		{
			get
			{
				return Util.ConvertBoolToYesOrNo(plotSettings.LegendFontSeriesColor);
			}
			set
			{
				// When yes, legend text takes each series' color.
				plotSettings.LegendFontSeriesColor = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
	}
}

using System.ComponentModel;
using System.Drawing;
using telnetia.aoc.business;
using telnetia.aoc.business.util;

namespace telnetia.aoc.designer.adapters
{
	/// <summary>
	/// PlotSettingsTitlePropertyGridWrapper
	/// </summary>
	public class PlotSettingsTitlePropertyGridWrapper
	{
		private PlotSettings plotSettings;

		/// <summary>
		/// PlotSettingsTitlePropertyGridWrapper constructor
		/// </summary>
		/// <param name="plotSettings">the plotted chart</param>
		public PlotSettingsTitlePropertyGridWrapper(PlotSettings plotSettings)
		{
			// Title edits apply directly to this PlotSettings object.
			this.plotSettings = plotSettings;
		}
		/// <summary>
		/// Plot title.
		/// </summary>
		public string PlotTitle
		{
			get
			{
				return plotSettings.PlotTitle;
			}
			set
			{
				plotSettings.PlotTitle = value;
			}
		}
		/// <summary>
		/// Is the plot title visible.
		/// </summary>
		[CategoryAttribute("Details"),TypeConverter(typeof(BoolRelationConverter))]
		public string PlotTitleVisible
		{
			get
			{
				// Visibility is shown as a yes/no string and mapped back on set.
				return Util.ConvertBoolToYesOrNo(plotSettings.PlotTitleVisible);
			}
			set
			{
				plotSettings.PlotTitleVisible = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
		/// <summary>
		/// Plot title font.
		/// </summary>
		public Font PlotTitleFont
		{
			get
			{
				return plotSettings.PlotTitleFont;
			}
			set
			{
				plotSettings.PlotTitleFont = value;
			}
		}
		/// <summary>
		/// Plot title color.
		/// </summary>
		public Color PlotTitleColor
		{
			get
			{
				return plotSettings.PlotTitleColor;
			}
			set
			{
				plotSettings.PlotTitleColor=value;
			}
		}
		/// <summary>
		/// Plot title alignment
		/// </summary>
		public TitleAlignment PlotTitleAlignment
		{
			get
			{
				return plotSettings.PlotTitleAlignment;
			}
			set
			{
				// Written without any validation on this side.
				plotSettings.PlotTitleAlignment=value;
			}
		}
	}
}

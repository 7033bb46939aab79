using System;
using System.ComponentModel;
using System.Drawing;
using telnetia.aoc.business;

namespace telnetia.aoc.designer.adapters
{
	/// <summary>
	/// PlotSettingsPropertyGridWrapper class
	/// </summary>
	public class PlotSettingsPropertyGridWrapper
	{
		private PlotSettings plotSettings;

		/// <summary>
		/// PlotSettingsPropertyGridWrapper constructor
		/// </summary>
		/// <param name="plotSettings">the plotted chart</param>
		public PlotSettingsPropertyGridWrapper(PlotSettings plotSettings) 
		{
			// Reads LeftAxis at construction, so a null plotSettings or LeftAxis throws here.
			Console.WriteLine("Constructor do PlotSettingsPropertyGridWrapper: "+plotSettings.LeftAxis.AxisMaxValue);
			this.plotSettings = plotSettings;
		}

		/// <summary>
		/// Name of the plot.
		/// </summary>
		public string PlotName
		{
			get 
			{
				return plotSettings.PlotName;
			}
		}
		/// <summary>
		/// The size of the plot.
		/// </summary>
		public Size PlotSize
		{
			get
			{
				return plotSettings.PlotSize;
			}
			set
			{
				plotSettings.PlotSize = value;
			}
		}
		/// <summary>
		/// The location of the plot.
		/// </summary>
		public Point PlotLocation
		{
			get
			{
				return plotSettings.PlotLocation;
			}
			set
			{
				plotSettings.PlotLocation=value;
			}
		}
		/// <summary>
		/// A filter for the plot.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor DataFilter
		{
			get
			{
				// Each read builds a new adapter over the same PlotSettings, so the expanded
				// sub-grid always shows current values.
				return new PropertyGridAdapter(new PlotSettingsDataFilterPropertyGridWrapper(plotSettings));
			}
		}

		/// <summary>
		/// Returns title wrapper for the plot.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor Title
		{
			get
			{
				return new PropertyGridAdapter(new PlotSettingsTitlePropertyGridWrapper(plotSettings));
			}
		}
		/// <summary>
		/// Plots back ground color.
		/// </summary>
		public Color BackGroundColor
		{
			get
			{
				return plotSettings.BackGroundColor;
			}
			set
			{
				plotSettings.BackGroundColor = value;
			}
		}

		/// <summary>
		/// Plots legend properties wrapper.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor Legend
		{
			get
			{
				return new PropertyGridAdapter(new PlotSettingsLegendPropertyGridWrapper(plotSettings));
			}
		}

		/// <summary>
		/// Plots left axis properties wrapper.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor LeftAxis
		{
			get
			{
				Console.WriteLine("Get do PlotSettingsPropertyGridWrapper: "+plotSettings.LeftAxis.AxisMaxValue);
				return new PropertyGridAdapter(new PlotSettingsAxisPropertyGridWrapper(plotSettings.LeftAxis));
			}
		}

		/// <summary>
		/// Plots bottom axis properties wrapper.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor BottomAxis
		{
			get
			{	
				// Time plots edit the bottom axis min and max as dates, and all other plot types
				// edit them as plain doubles. The choice is made on every read.
				if (TaoDesignController.Instance.GetPlotType()==Shared.enPlotTypes.TIME)
				{
					return new PropertyGridAdapter(new PlotSettingsAxisWithDateTimeMinMaxValuePropertyGridWrapper(plotSettings.BottomAxis));
				}
				else
				{
					return new PropertyGridAdapter(new PlotSettingsAxisPropertyGridWrapper(plotSettings.BottomAxis));
				}
			}
		}

		/// <summary>
		/// The default series type for the plot.
		/// </summary>
		public SeriesType SeriesType
		{
			get
			{
				// Maps to DefaultSeriesType, so the grid shows the shorter name.
				return plotSettings.DefaultSeriesType;
			}
			set
			{
				plotSettings.DefaultSeriesType=value;
			}
		}
	}
}

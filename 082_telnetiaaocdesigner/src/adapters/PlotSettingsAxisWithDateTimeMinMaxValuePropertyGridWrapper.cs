/*
 * Shows a PlotAxis in a property grid the same way as the numeric axis wrapper, but presents min
 * and max as DateTime values. It converts them to and from the axis's double values as OLE
 * Automation dates. The min and max setters convert and store the value directly and do not
 * compare one bound with the other. The wrapper adds a date-time format string, offered from
 * DateTimeFormatConverter's fixed list, and a tick interval. Grid, Title and TickLabel expand into
 * sub-wrappers that share the same axis.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using telnetia.aoc.business;
using telnetia.aoc.business.internacionalization;
using telnetia.aoc.business.util;


namespace telnetia.aoc.designer.adapters
{

	/// <summary>
	/// PlotSettingsAxisWithDateTimeMinMaxValuePropertyGridWrapper class
	/// </summary>
	public class PlotSettingsAxisWithDateTimeMinMaxValuePropertyGridWrapper
	{
		/// <summary>
		/// This is shared with the Grid, Title and TickLabel sub-wrappers.
		/// </summary>
		private PlotAxis plotAxis;

		/// <summary>
		/// PlotSettingsAxisWithDateTimeMinMaxValuePropertyGridWrapper constructor
		/// </summary>
		/// <param name="plotAxis">PlotAxis object</param>
		public PlotSettingsAxisWithDateTimeMinMaxValuePropertyGridWrapper(PlotAxis plotAxis)
		{
			this.plotAxis = plotAxis;
		}

		/// <summary>
		/// Axis Pen Width
		/// </summary>
		public int AxisPenWidth
		{
			get
			{
				return (plotAxis.AxisPenWidth);
			}
			set
			{
				plotAxis.AxisPenWidth=value;
			}
		}
		/// <summary>
		/// Axis Visible
		/// </summary>
		[CategoryAttribute("Details"), TypeConverter(typeof(BoolRelationConverter))]
		public string AxisVisible
		{
			get
			{
				// The bool flag is shown as a yes/no string and parsed back on set through Util.
				return Util.ConvertBoolToYesOrNo(plotAxis.AxisVisible);
			}
			set
			{
				plotAxis.AxisVisible = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
		/// <summary>
		/// Axis Inverted
		/// </summary>
		[TypeConverter(typeof(BoolRelationConverter)),CategoryAttribute("Details")]
		public string AxisInverted
		{
			get
			{
				return Util.ConvertBoolToYesOrNo(plotAxis.AxisInverted);
			}
			set
			{
				plotAxis.AxisInverted = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
		/// <summary>
		/// Axis Logscale
		/// </summary>
		[TypeConverter(typeof(BoolRelationConverter)),CategoryAttribute("Details")]
		public string AxisLogScale
		{
			get
			{
				return Util.ConvertBoolToYesOrNo(plotAxis.AxisLogScale);
			}
			set
			{
				plotAxis.AxisLogScale = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
		/// <summary>
		/// Axis max value.
		/// </summary>
		public DateTime AxisMaxValue
		{
			get
			{
				// The stored double counts days from the OLE Automation base date, and its
				// fraction is the time of day. For example, 1.5 means one day and twelve hours
				// after that base. FromOADate throws ArgumentException for values outside the
				// range it accepts.
				return DateTime.FromOADate(plotAxis.AxisMaxValue);
			}
			set
			{
				// ToOADate turns the chosen date back into the days-and-fraction double the axis
				// stores. A time of 06:00 adds 0.25 to the whole day count.
				plotAxis.AxisMaxValue=value.ToOADate();
			}
		}
		/// <summary>
		/// Axis min value.
		/// </summary>
		public DateTime AxisMinValue
		{
			get
			{
				return DateTime.FromOADate(plotAxis.AxisMinValue);
			}
			set
			{
				// The min is converted the same way as the max.
				plotAxis.AxisMinValue=value.ToOADate();
			}
		}
		/// <summary>
		/// Axis AutoMax
		/// </summary>
		[TypeConverter(typeof(BoolRelationConverter))]
		[CategoryAttribute("Details")]
		public string AxisAutoMax
		{
			get
			{
				return Util.ConvertBoolToYesOrNo(plotAxis.AxisAutoMax);
			}
			set
			{
				plotAxis.AxisAutoMax = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
		/// <summary>
		/// Axis AutoMin
		/// </summary>
		[TypeConverter(typeof(BoolRelationConverter))]
		[CategoryAttribute("Details")]
		public string AxisAutoMin
		{
			get
			{
				return Util.ConvertBoolToYesOrNo(plotAxis.AxisAutoMin);
			}
			set
			{
				plotAxis.AxisAutoMin = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
		/// <summary>
		///  TickLabelFormat
		/// </summary>
		[TypeConverter(typeof(DateTimeFormatConverter))]
		[CategoryAttribute("Details")]
		public string DateTimeFormat
		{
			get
			{
				// The grid offers the patterns from DateTimeFormatConverter. That list is not
				// exclusive, so other format text can be typed in and is stored as given.
				return plotAxis.DateTimeFormat;
			}
			set
			{
				plotAxis.DateTimeFormat=value;
			}
		}
		/// <summary>
		/// TickInterval
		/// </summary>
		public AxesTickInterval TickInterval
		{
			get
			{
				// The enum is passed through unchanged, and the grid's default enum handling
				// supplies the choices.
				return plotAxis.TickInterval;
			}
			set
			{
				plotAxis.TickInterval=value;
			}
		}
		/// <summary>
		/// Grid Pen width
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor Grid
		{
			// A new adapter is built on every read, so the node reflects the axis as it is now.
			get{return new PropertyGridAdapter(new PlotSettingsAxisGridPropertyGridWrapper(plotAxis));}
		}
		/// <summary>
		/// Title
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor Title
		{
			get{return new PropertyGridAdapter(new PlotSettingsAxisTitlePropertyGridWrapper(plotAxis));}
		}
		/// <summary>
		/// TickMark.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor TickLabel
		{
			get{return new PropertyGridAdapter(new PlotSettingsAxisTickPropertyGridWrapper(plotAxis));}
		}
	}
}

/*
 * Shows one PlotAxis in a property grid. Boolean flags appear as yes/no strings through the Util
 * converters, with BoolRelationConverter supplying the dropdown. The min and max setters keep min
 * no greater than max by checking each new value against the other stored bound and publishing a
 * message instead of storing a value that breaks this. Grid, Title and TickLabel each return a new
 * PropertyGridAdapter around a sub-wrapper that shares this same axis, so edits in those expanded
 * nodes reach this axis directly. ExpandOptionsConverter shows those nodes with an empty text
 * value.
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
	/// PlotSettingsAxisPropertyGridWrapper
	/// </summary>
	public class PlotSettingsAxisPropertyGridWrapper
	{
		///<summary>
		/// PlotAxis object
		///</summary>
		public PlotAxis plotAxis;
		/// <summary>
		/// PlotSettingsAxisPropertyGridWrapper Constructor
		/// </summary>
		/// <param name="plotAxis">The axis to be changed.</param>
		public PlotSettingsAxisPropertyGridWrapper(PlotAxis plotAxis)
		{
			// The axis is shared with the sub-wrappers created below, and no copy is made.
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
		[CategoryAttribute("Details")]
		[TypeConverter(typeof(BoolRelationConverter))]
		public string AxisVisible
		{
			get
			{
				// The axis stores a bool, and the grid sees and edits the yes/no string produced
				// by Util.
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
		[CategoryAttribute("Details")]
		[TypeConverter(typeof(BoolRelationConverter))]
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
		[CategoryAttribute("Details")]
		[TypeConverter(typeof(BoolRelationConverter))]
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
		public double AxisMaxValue
		{
			get
			{
				Console.WriteLine("Get do Wrapper: AxisMax: "+plotAxis.AxisMaxValue);
				return plotAxis.AxisMaxValue;
			}
			set
			{
				// Only a strictly smaller value is refused. With min 10, setting max to 5 is
				// rejected, while setting it to 10 is accepted.
				if(value<plotAxis.AxisMinValue)
				{
					MessagePublisher.publishInformation("designer.controls.SettingsViewer.MaxCanNotLesserThanMin");
					// Returning here leaves the stored max unchanged after the message.
					return;
				}
				plotAxis.AxisMaxValue=value;
			}
		}
		/// <summary>
		/// Axis min value.
		/// </summary>
		public double AxisMinValue
		{
			get
			{
				return plotAxis.AxisMinValue;
			}
			set
			{
				// Only a strictly larger value is refused. With max 100, setting min to 150 is
				// rejected, while setting it to 100 is accepted.
				if(value>plotAxis.AxisMaxValue)
				{
					MessagePublisher.publishInformation("designer.controls.SettingsViewer.MinCanNotBiggerThanMax");
					// Returning here leaves the stored min unchanged.
					return;
				}
				plotAxis.AxisMinValue=value;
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
		[CategoryAttribute("Details")]
		[TypeConverter(typeof(BoolRelationConverter))]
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
		/// Returns grid wrapper
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor Grid
		{
			// A new adapter and wrapper are built on every read, so the node always shows the
			// current axis state and nothing is cached.
			get{return new PropertyGridAdapter(new PlotSettingsAxisGridPropertyGridWrapper(plotAxis));}
		}
		/// <summary>
		/// Returns title wrapper
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor Title
		{
			get{return new PropertyGridAdapter(new PlotSettingsAxisTitlePropertyGridWrapper(plotAxis));}
		}

		/// <summary>
		/// Returns tick label wrapper.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor TickLabel
		{
			get{return new PropertyGridAdapter(new PlotSettingsAxisTickPropertyGridWrapper(plotAxis));}
		}
	}
}

using System.ComponentModel;
using System.Drawing;
using telnetia.aoc.business;
using telnetia.aoc.business.internacionalization;
using telnetia.aoc.business.util;

namespace telnetia.aoc.designer.adapters
{
	/// <summary>
	/// Summary description for PlotSettingsAxisTitlePropertyGridWrapper.
	/// </summary>
	public class PlotSettingsAxisTitlePropertyGridWrapper
	{
		private PlotAxis plotAxis;

		/// <summary>
		/// PlotSettingsAxisTitlePropertyGridWrapper constructor
		/// </summary>
		/// <param name="plotAxis">The axis to be changed.</param>
		public PlotSettingsAxisTitlePropertyGridWrapper(PlotAxis plotAxis)
		{
			// Edits in the Title sub-grid change this axis object directly.
			this.plotAxis = plotAxis;
		}

		/// <summary>
		/// Axis title.
		/// </summary>
		public string AxisTitle
		{
			get
			{
				return plotAxis.AxisTitle;
			}
			set
			{
				plotAxis.AxisTitle=value;
			}
		}
		/// <summary>
		/// Axis title visible.
		/// </summary>
		[CategoryAttribute("Details")]
		[TypeConverter(typeof(BoolRelationConverter))]
		public string AxisTitleVisible
		{
			get
			{
				// The yes/no string round-trips through Util to the axis boolean.
				return Util.ConvertBoolToYesOrNo(plotAxis.AxisTitleVisible);
			}
			set
			{
				plotAxis.AxisTitleVisible = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
		/// <summary>
		/// Axis Title Angle.
		/// </summary>
		public int AxisTitleAngle
		{
			get
			{
				return plotAxis.AxisTitleAngle;
			}
			set
			{
				plotAxis.AxisTitleAngle=value;
			}
		}
		/// <summary>
		/// Axis Title font.
		/// </summary>
		public Font AxisTitleFont
		{
			get
			{
				return plotAxis.AxisTitleFont;
			}
			set
			{
				plotAxis.AxisTitleFont=value;
			}
		}
		/// <summary>
		/// Axis Title color.
		/// </summary>
		public Color AxisTitleColor
		{
			get
			{
				return plotAxis.AxisTitleColor;
			}
			set
			{
				plotAxis.AxisTitleColor=value;
			}
		}
	}
}

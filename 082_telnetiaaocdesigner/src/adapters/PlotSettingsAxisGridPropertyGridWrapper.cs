using System.ComponentModel;
using telnetia.aoc.business;
using telnetia.aoc.business.util;


namespace telnetia.aoc.designer.adapters
{
	/// <summary>
	/// Summary description for PlotSettingsAxisGridPropertyGridWrapper.
	/// </summary>
	public class PlotSettingsAxisGridPropertyGridWrapper 
	{
		private PlotAxis plotAxis;

		/// <summary>
		/// PlotSettingsAxisGridPropertyGridWrapper Constructor
		/// </summary>
		/// <param name="plotAxis">The axis to be changed.</param>
		public PlotSettingsAxisGridPropertyGridWrapper(PlotAxis plotAxis)
		{
			this.plotAxis = plotAxis;
		}

		/// <summary>
		/// Grid visible
		/// </summary>
		[TypeConverter(typeof(BoolRelationConverter))]
		[CategoryAttribute("Details")]
		public string AxisShowGrig
		{
			get
			{
				// The grid edits this as a yes/no string, and BoolRelationConverter supplies the
				// choices. It is mapped back to a bool on set.
				return Util.ConvertBoolToYesOrNo(plotAxis.AxisShowGrig);
			}
			set
			{
				plotAxis.AxisShowGrig = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
        ///<summary>
        ///Grid Style
        ///</summary>
		public GridStyle AxisGridStyle
		{
			get
			{
				return (plotAxis.AxisGridStyle);
			}
			set
			{
				plotAxis.AxisGridStyle=value;
			}
		}
	}
}

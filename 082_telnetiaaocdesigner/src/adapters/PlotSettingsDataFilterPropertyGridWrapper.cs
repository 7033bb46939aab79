/*
 * Shows the data filter of a PlotSettings object as a yes/no active flag and a numeric value. The
 * value setter tries the assignment. If PlotSettings throws ArgumentOutOfRangeException, it
 * publishes a message and writes back the value that was in place before.
 */
using System;
using System.ComponentModel;
using telnetia.aoc.business;
using telnetia.aoc.business.internacionalization;
using telnetia.aoc.business.util;

namespace telnetia.aoc.designer.adapters
{

	/// <summary>
	/// Summary description for PlotSettingsAxisGridPropertyGridWrapper.
	/// </summary>
	public class PlotSettingsDataFilterPropertyGridWrapper
	{
		private PlotSettings m_plotSettings;
		/// <summary>
		/// Constructor for the class.
		/// </summary>
		/// <param name="plotSettings">The plot settings</param>
		public PlotSettingsDataFilterPropertyGridWrapper(PlotSettings plotSettings)
		{
			m_plotSettings = plotSettings;
		}

		/// <summary>
		/// Filter Active.
		/// </summary>
		[TypeConverter(typeof(BoolRelationConverter))]
		[CategoryAttribute("Details")]
		public string Active
		{
			get
			{
				// The bool FilterActive is shown as a yes/no string for the BoolRelationConverter
				// dropdown.
				return Util.ConvertBoolToYesOrNo(m_plotSettings.FilterActive);
			}
			set
			{
				m_plotSettings.FilterActive = Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
		/// <summary>
		/// Filter Value.
		/// </summary>
		public double Value
		{
			get
			{
				return m_plotSettings.Filter;
			}
			set
			{
				// The previous value is read before the attempt, so it can be written back if the
				// new one is refused.
				double lastFilter = m_plotSettings.Filter;
				try
				{
					m_plotSettings.Filter = value;
				}
				catch(ArgumentOutOfRangeException){
					MessagePublisher.publishInformation("designer.adapters.PlotSettingsPropertyGridWrapper.InvalidFilter");
					// This restores the earlier filter in case the refused assignment left a
					// different value stored. Exceptions other than ArgumentOutOfRangeException
					// are not caught here.
					m_plotSettings.Filter = lastFilter;
					return;
				}
			}
		}
	}
}

/*
 * A plot line that records a best-fit type, a period and the name of the series it is computed
 * from. Like other PlotLine objects, it is stored by base64 serialization in the template's
 * "PlotTemplate_Lines" settings and read back by GetPlotTemplateLines. Only Period can change
 * after construction.
 */
using System;
using Telnetia.Serialization.ArraySerialization;
using Telnetia.Aoc.Storage;


namespace telnetia.aoc.business
{
	/// <summary>
	/// Summary description for BestFitLine.
	/// </summary>
	[Serializable]
	public class BestFitLine : PlotLine
	{
		BestFitType type;
		int period;
		string sourceSeries;

		public BestFitLine(string id, BestFitType type, int period, string sourceSeries, SeriesSettings lSettings) : base(id, lSettings)
		{
			this.Period = period;
			this.type = type;
			this.sourceSeries = sourceSeries; 
		}

		public int Period
		{
			get
			{
				return period;
			}
			set
			{
				period = value;
			}
		}

		public BestFitType Type
		{
			get
			{
				return type;
			}
		}

		public string SourceSeries
		{
			get
			{
				return sourceSeries;
			}
		}
	}
}

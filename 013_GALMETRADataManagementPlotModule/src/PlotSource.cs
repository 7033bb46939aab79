/*
 * Pairs a plot data source kind with its localized display text and builds the list of sources
 * offered for a plot type.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.PlotModule
{
	public class PlotSource
	{
		public PlotDataSource Type { get; set; }
		public string Text { get; set; }
		
		public static List<PlotSource> GetAllSources(PlotType type, bool queriesSupported)
		{
			List<PlotSource> list = new List<PlotSource>();

			// The seven chemistry-based sources are listed only when the license makes the
			// chemistry feature available.
			if (Core.Licensing.Instance.ChemistryFeatureAvailable())
			{
				list.Add(new PlotSource() { Type = PlotDataSource.ActiveSampleSet, Text = Properties.Resources.PlotSourceActiveSampleSet });
				list.Add(new PlotSource() { Type = PlotDataSource.ActiveSamples, Text = Properties.Resources.PlotSourceActiveSamples });
				list.Add(new PlotSource() { Type = PlotDataSource.ActiveStation, Text = Properties.Resources.PlotSourceActiveStation });
				list.Add(new PlotSource() { Type = PlotDataSource.SampleSet, Text = Properties.Resources.PlotSourceSampleSet });
				list.Add(new PlotSource() { Type = PlotDataSource.Station, Text = Properties.Resources.PlotSourceStation });
				list.Add(new PlotSource() { Type = PlotDataSource.Sample, Text = Properties.Resources.PlotSourceSample });
				list.Add(new PlotSource() { Type = PlotDataSource.Symbol, Text = Properties.Resources.PlotSourceSymbol });
			}

			// The query source is added only when queries are supported and the plot type is not
			// chemical. It can therefore be the only entry when chemistry is unlicensed, and when
			// neither condition holds the list is empty.
			if (queriesSupported && !type.IsChemical())
			{
			    list.Add(new PlotSource() { Type = PlotDataSource.Query, Text = Properties.Resources.PlotSourceQuery });
			}

			return list;
		}
	}
}

using System;
using System.Collections;
using telnetia.aoc.business;
using telnetia.aoc.Shared;

namespace GALMETRA.Tests.Aoc
{
	/// <summary>
	/// Builds chart designs the way the designer does: a page, plots, a query schema and a mapping.
	/// </summary>
	internal static class AocDesign
	{
		public const string Query = "Concentrations";

		public const string SrcSchema =
			"<AoSrcSchema><Id>q1</Id>" +
			"<AoColumn><Name>Date</Name><Type>xs:dateTime</Type></AoColumn>" +
			"<AoColumn><Name>Conc</Name><Type>xs:double</Type></AoColumn>" +
			"<AoColumn><Name>MCL</Name><Caption>MCL</Caption><Type>xs:double</Type></AoColumn>" +
			"<AoColumn><Name>Station</Name><Type>xs:string</Type></AoColumn>" +
			"</AoSrcSchema>";

		/// <summary>
		/// A new design with a plot "Lines" (line series) and a plot "Bars" (bar series), both
		/// mapped Date -> x, Conc -> y, MCL -> standards, one series per Station.
		/// </summary>
		public static TaoDesignController NewDesign()
		{
			return NewDesign(out _);
		}

		public static TaoDesignController NewDesign(out Telnetia.Aoc.Storage.AocType root)
		{
			TaoDesignController.Reset();
			TaoViewController.Instance.Plots.Clear();
			TaoDesignController c = TaoDesignController.Instance;
			root = c.CreatePlotPageDesign("Page");
			AddMappedPlot(c, "Lines", SrcSchema, settings => settings.DefaultSeriesType = SeriesType.Line, "AyValue", "Conc", "Standards", "MCL");
			AddMappedPlot(c, "Bars", SrcSchema, settings => settings.DefaultSeriesType = SeriesType.Bar, "AyValue", "Conc", "Standards", "MCL");
			return c;
		}

		/// <summary>
		/// The page of NewDesign as the designer saves it; the controller and the viewer's plots
		/// are then reset.
		/// </summary>
		public static string SavedDesign()
		{
			string design = null;
			TaoDesignController c = NewDesign();
			c.OnSavePlotPageDesigner += xml => design = xml;
			c.SavePlotPageDesigner();
			TaoDesignController.Reset();
			TaoViewController.Instance.Plots.Clear();
			return design;
		}

		/// <summary>
		/// A line plot of the query of the given schema: Date on x, the given target and source
		/// column pairs mapped, a series per Station; its settings changed as given.
		/// </summary>
		internal static void AddMappedPlot(TaoDesignController c, string name, string schema, Action<PlotSettings> settings, params string[] mapping)
		{
			c.AddNewPlot(enPlotTypes.Line, "", name);
			c.AddSchemas(new[] { Query }, new[] { schema });
			c.UpdatePlotSrcSchema(Query);
			c.SetColumn("AxTime", "Date");
			for (int i = 0; i < mapping.Length; i += 2)
				c.SetColumn(mapping[i], mapping[i + 1]);
			c.SetColumn(false, new ArrayList { "Station" }, c.GetAoColumns(Query));
			PlotSettings plotSettings = c.GetPlotSettings();
			settings(plotSettings);
			c.SetPlotSettings(plotSettings);
		}

		/// <summary>
		/// Query rows (columns x rows, in the schema's column order): two stations, three dates.
		/// </summary>
		public static object[,] Rows()
		{
			object[,] data = new object[4, 6];
			string[] stations = { "S1", "S1", "S1", "S2", "S2", "S2" };
			for (int i = 0; i < 6; i++)
			{
				data[0, i] = new DateTime(2020, 1, 1).AddDays(i % 3);
				data[1, i] = 1.0 + i;
				data[2, i] = 5.0;
				data[3, i] = stations[i];
			}
			return data;
		}
	}
}

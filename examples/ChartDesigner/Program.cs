using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using telnetia.aoc.business;
using telnetia.aoc.designer;
using telnetia.aoc.Shared;

namespace ChartDesigner
{
	/// <summary>
	/// Starts the chart designer as a host program does: its only query is a small table of sample
	/// concentrations, saved plot templates are kept for the session, and a saved design is
	/// written to ChartDesign.xml (in the current folder), which the next start opens.
	/// </summary>
	internal static class Program
	{
		private const string Query = "Samples";
		private static readonly DataTable table = SampleTable();
		private static readonly List<string> templates = new List<string>();

		[STAThread]
		private static void Main()
		{
			string designFile = Path.GetFullPath("ChartDesign.xml");
			string design = File.Exists(designFile) ? File.ReadAllText(designFile) : FirstDesign();

			TaoViewController.Instance.OnPlotAdded += plot => plot.OnGetData += (p, plotGrouping, seriesGrouping, query) => p.SetData(Rows(table));
			FormDesigner designer = FormDesigner.Instance();
			designer.GetSchemaHandler += type => TaoDesignController.Instance.AddSchemas(new[] { Query }, new[] { Schema(table) });
			designer.GetTemplateListHandler += type =>
			{
				if (templates.Count > 0)
					TaoDesignController.Instance.SetTemplateList(templates.ConvertAll(t => "Template " + (templates.IndexOf(t) + 1)).ToArray(), templates.ToArray(), 0);
			};
			designer.SavePlotTemplateHandler += template => templates.Add(template);
			designer.SavePlotPageDesignerHandler += xml => File.WriteAllText(designFile, xml);
			designer.SaveAsPlotPageDesignerHandler += xml => File.WriteAllText(designFile, xml);
			designer.Execute("Samples", design, false, true, 0, "");
		}

		/// <summary>
		/// A design with one time plot of the table: concentration over date, a series per station.
		/// </summary>
		private static string FirstDesign()
		{
			TaoDesignController c = TaoDesignController.Instance;
			c.CreatePlotPageDesign("Samples");
			c.AddNewPlot(enPlotTypes.Line, "", "Concentrations");
			c.AddSchemas(new[] { Query }, new[] { Schema(table) });
			c.UpdatePlotSrcSchema(Query);
			c.SetColumn("AxTime", "Date");
			c.SetColumn("AyValue", "Conc");
			c.SetColumn(false, new System.Collections.ArrayList { "Station" }, c.GetAoColumns(Query));
			string design = null;
			c.OnSavePlotPageDesigner += xml => design = xml;
			c.SavePlotPageDesigner();
			TaoDesignController.Reset();
			TaoViewController.Instance.Plots.Clear();
			return design;
		}

		private static DataTable SampleTable()
		{
			DataTable t = new DataTable(Query);
			t.Columns.Add("Date", typeof(DateTime));
			t.Columns.Add("Conc", typeof(double));
			t.Columns.Add("Station", typeof(string));
			Random random = new Random(7);
			foreach (string station in new[] { "MW-1", "MW-2", "MW-3" })
				for (int month = 0; month < 12; month++)
					t.Rows.Add(new DateTime(2024, 1, 15).AddMonths(month), Math.Round(2 + 6 * random.NextDouble(), 2), station);
			return t;
		}

		/// <summary>
		/// The query schema of a table: one AoColumn per column, with its XML schema type.
		/// </summary>
		private static string Schema(DataTable t)
		{
			string xml = "<AoSrcSchema><Id>" + t.TableName + "</Id>";
			foreach (DataColumn column in t.Columns)
			{
				string type = column.DataType == typeof(DateTime) ? "xs:dateTime" : column.DataType == typeof(double) ? "xs:double" : "xs:string";
				xml += "<AoColumn><Name>" + column.ColumnName + "</Name><Type>" + type + "</Type></AoColumn>";
			}
			return xml + "</AoSrcSchema>";
		}

		/// <summary>
		/// The table's values as the plots take them: [column, row].
		/// </summary>
		private static object[,] Rows(DataTable t)
		{
			object[,] rows = new object[t.Columns.Count, t.Rows.Count];
			for (int r = 0; r < t.Rows.Count; r++)
				for (int c = 0; c < t.Columns.Count; c++)
					rows[c, r] = t.Rows[r][c];
			return rows;
		}
	}
}

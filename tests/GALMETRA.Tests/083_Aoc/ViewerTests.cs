using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using telnetia.aoc.business;
using telnetia.aoc.Shared;
using telnetia.aoc.viewer.controls;
using Telnetia.Aoc.Storage;
using Xunit;

namespace GALMETRA.Tests.Aoc
{
	public class ViewerTests
	{
		[Fact]
		public void ViewerDrawsEachPlotWithASeriesPerStationAndItsMclLines()
		{
			AocDesign.NewDesign(out AocType root);
			foreach (TAoPlot plot in TaoViewController.Instance.Plots)
				plot.OnGetData += (sender, plotGrouping, seriesGrouping, query) => sender.SetData(AocDesign.Rows());

			using (Form form = new Form { Width = 900, Height = 700 })
			{
				Viewer viewer = new Viewer(root) { Dock = DockStyle.Fill };
				form.Controls.Add(viewer);
				form.Show();
				viewer.Draw(true);

				TaoPlotPage page = Assert.IsType<TaoPlotPage>(viewer.Controls[0]);
				Assert.Equal(2, page.plotViewList.Count);
				foreach (TaoPlotView view in page.plotViewList)
					Assert.Equal(4, view.tChart.Series.Count);
				Assert.IsType<Steema.TeeChart.Styles.Bar>(((TaoPlotView)page.plotViewList[1]).tChart.Series[0]);

				using (Bitmap image = page.CreatePageBitmap())
					Assert.True(CountDrawn(image) > 500);
			}
		}

		// The filter drops a point that moved less than it: its uncertainty is dropped with it, so
		// each error bar stays on its own point.
		[Fact]
		public void ErrorBarsStayOnThePointsTheFilterKeeps()
		{
			object[,] rows = Rows(new[] { 1.0, 1.2, 3.0 }, new object[] { 0.1, 0.2, 0.3 }, new object[] { DBNull.Value, DBNull.Value, DBNull.Value });
			using (var script = new GALMETRA.Tests.EventPlanning.ModalScript())
			using (Form form = new Form { Width = 900, Height = 700 })
			{
				TaoPlotView view = DrawPlot(form, rows, settings => { settings.FilterActive = true; settings.Filter = 0.5; }, "AyValue", "Conc", "Uncertainty", "Unc");

				Steema.TeeChart.Styles.Error errors = view.tChart.Series.OfType<Steema.TeeChart.Styles.Error>().Single(s => s.YValues[0] == 1.0);
				Assert.Equal(new[] { 1.0, 3.0 }, errors.YValues.Value);
				Assert.Equal(new[] { 0.1, 0.3 }, errors.ErrorValues.Value);
				Assert.Empty(script.Seen);
			}
		}

		// A legend click over a plot with error bars, the legend showing column names: each
		// series' visibility is stored under its own key.
		[Fact]
		public void ALegendClickStoresEachSeriesVisibilityUnderItsKey()
		{
			object[,] rows = Rows(new[] { 1.0, 2.0, 3.0 }, new object[] { 0.1, 0.2, 0.3 }, new object[] { DBNull.Value, DBNull.Value, DBNull.Value });
			using (Form form = new Form { Width = 900, Height = 700 })
			{
				TaoPlotView view = DrawPlot(form, rows, settings => settings.LegendStyle = LegendStyle.COLUMN_NAME, "AyValue", "Conc", "Uncertainty", "Unc");
				view.tChart.Series.OfType<Steema.TeeChart.Styles.Line>().Single(s => s.YValues[0] == 1.0).Visible = false;
				view.tChart.Bitmap.Dispose();
				Rectangle legend = view.GetLegendBounds();

				typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view.tChart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, legend.X + legend.Width / 2, legend.Y + legend.Height / 2, 0) });

				Assert.False(((SeriesSettings)TaoPlotView.GetSeriesSettings(view.M_Plot.PlotTemplate, "S1")).GetSettings(0).LineVisible);
				Assert.True(((SeriesSettings)TaoPlotView.GetSeriesSettings(view.M_Plot.PlotTemplate, "S2")).GetSettings(0).LineVisible);
			}
		}

		// No Y column mapped: each series is drawn from its detection limits times the ND factor.
		[Fact]
		public void DetectionLimitsStandInForAnUnmappedYColumn()
		{
			object[,] rows = Rows(new[] { 1.0, 2.0, 3.0 }, new object[] { DBNull.Value, DBNull.Value, DBNull.Value }, new object[] { 2.0, 4.0, 6.0 });
			using (var script = new GALMETRA.Tests.EventPlanning.ModalScript())
			using (Form form = new Form { Width = 900, Height = 700 })
			{
				TaoPlotView view = DrawPlot(form, rows, settings => TaoDesignController.Instance.SetNdFactor("0.5"), "DetectionLimit", "DL");

				Steema.TeeChart.Styles.Line s1 = view.tChart.Series.OfType<Steema.TeeChart.Styles.Line>().First();
				Assert.Equal(new[] { 1.0, 2.0, 3.0 }, s1.YValues.Value);
				Assert.Empty(script.Seen);
			}
		}

		// A plot just added, with no query mapped yet, draws no series: its axes keep finite limits.
		[Fact]
		public void APlotWithNoSeriesKeepsFiniteAxes()
		{
			TaoDesignController.Reset();
			TaoViewController.Instance.Plots.Clear();
			AocType root = TaoDesignController.Instance.CreatePlotPageDesign("Page");
			TaoDesignController.Instance.AddNewPlot(enPlotTypes.Line, "", "Plot");
			using (Form form = new Form { Width = 900, Height = 700 })
			{
				TaoPlotView view = Show(form, root);
				view.tChart.Bitmap.Dispose();

				Assert.Empty(view.tChart.Series);
				PlotSettings drawn = view.M_Plot.PlotSettings;
				Assert.False(double.IsInfinity(drawn.LeftAxis.AxisMinValue) || double.IsInfinity(drawn.LeftAxis.AxisMaxValue));
				Assert.False(double.IsInfinity(drawn.BottomAxis.AxisMinValue) || double.IsInfinity(drawn.BottomAxis.AxisMaxValue));
			}
		}

		private const string Schema =
			"<AoSrcSchema><Id>q1</Id>" +
			"<AoColumn><Name>Date</Name><Type>xs:dateTime</Type></AoColumn>" +
			"<AoColumn><Name>Conc</Name><Type>xs:double</Type></AoColumn>" +
			"<AoColumn><Name>Unc</Name><Type>xs:double</Type></AoColumn>" +
			"<AoColumn><Name>DL</Name><Type>xs:double</Type></AoColumn>" +
			"<AoColumn><Name>Station</Name><Type>xs:string</Type></AoColumn>" +
			"</AoSrcSchema>";

		/// <summary>
		/// Rows of Schema for stations S1 and S2 on three dates: S1 takes the given values, S2
		/// ten times them.
		/// </summary>
		private static object[,] Rows(double[] conc, object[] unc, object[] dl)
		{
			object[,] data = new object[5, 6];
			for (int i = 0; i < 6; i++)
			{
				double factor = i < 3 ? 1 : 10;
				data[0, i] = new DateTime(2020, 1, 1).AddDays(i % 3);
				data[1, i] = conc[i % 3] * factor;
				data[2, i] = unc[i % 3] is double u ? (object)(u * factor) : DBNull.Value;
				data[3, i] = dl[i % 3] is double d ? (object)(d * factor) : DBNull.Value;
				data[4, i] = i < 3 ? "S1" : "S2";
			}
			return data;
		}

		/// <summary>
		/// A design with one line plot of Schema (Date on x, a series per Station, the given target
		/// and source column pairs mapped), drawn by a viewer on the form.
		/// </summary>
		private static TaoPlotView DrawPlot(Form form, object[,] rows, Action<PlotSettings> settings, params string[] mapping)
		{
			TaoDesignController.Reset();
			TaoViewController.Instance.Plots.Clear();
			TaoDesignController c = TaoDesignController.Instance;
			AocType root = c.CreatePlotPageDesign("Page");
			AocDesign.AddMappedPlot(c, "Plot", Schema, settings, mapping);
			foreach (TAoPlot plot in TaoViewController.Instance.Plots)
				plot.OnGetData += (sender, plotGrouping, seriesGrouping, query) => sender.SetData(rows);
			return Show(form, root);
		}

		private static TaoPlotView Show(Form form, AocType root)
		{
			Viewer viewer = new Viewer(root) { Dock = DockStyle.Fill };
			form.Controls.Add(viewer);
			form.Show();
			viewer.Draw(true);
			return (TaoPlotView)((TaoPlotPage)viewer.Controls[0]).plotViewList[0];
		}

		private static int CountDrawn(Bitmap image)
		{
			int drawn = 0;
			for (int x = 0; x < image.Width; x += 3)
				for (int y = 0; y < image.Height; y += 3)
					if (image.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
						drawn++;
			return drawn;
		}
	}
}

/*
 * Checks three kinds of plot line: formula lines computed from a source series, MCL lines taken
 * from a new design's template, and best-fit lines stored in a template's series settings. Each
 * test builds its input directly or from AocDesign.NewDesign and asserts on the lines that come
 * back. The last test shows that a second best-fit line with the same id replaces the first rather
 * than being added beside it.
 */
using System.Collections;
using telnetia.aoc.business;
using Telnetia.Aoc.Storage;
using Xunit;

namespace GALMETRA.Tests.Aoc
{
	public class PlotLineTests
	{
		[Fact]
		public void FormulaLinesComputeFromTheSourceValues()
		{
			double[] y = { 0, 1, 4 };
			SeriesSettings s = new SeriesSettings(new IntervalSettings(false));

			Assert.Equal(new[] { 2.5, 2.5, 2.5 }, new FormulaLine(FormulaType.Cte, "c", 2.5, null, s).Calculate(y, 9, 0));
			// With y = {0, 1, 4}, the inverse line expects 9 (the second Calculate argument) where
			// y is 0, then 1/1 = 1 and 1/4 = 0.25.
			Assert.Equal(new[] { 9, 1, 0.25 }, new FormulaLine(FormulaType.Inv, "i", 0, "S1", s).Calculate(y, 9, 0));
			// The log line follows the same pattern: 9 where y is 0, then log 1 = 0 and the
			// natural log of 4.
			Assert.Equal(new[] { 9, 0, System.Math.Log(4) }, new FormulaLine(FormulaType.Log, "l", 0, "S1", s).Calculate(y, 9, 0));
		}

		[Fact]
		public void MclLinesComeFromTheColumnsMappedToStandards()
		{
			TaoDesignController c = AocDesign.NewDesign();
			TAoPlotTemplate template = c.GetTAoPlotTemplate();

			IList lines = PlotLine.GetMCLLines(template);

			// The new design gives exactly one MCL line, and both its id and its column are "MCL".
			MCLLine line = Assert.IsType<MCLLine>(Assert.Single(lines));
			Assert.Equal("MCL", line.LineId);
			Assert.Equal("MCL", line.ColumnName);
		}

		[Fact]
		public void BestFitLinesAreKeptInTheSeriesSettingsOfTheTemplate()
		{
			TAoSeriesSettings settings = new TAoSeriesSettings();
			SeriesSettings lineSettings = new SeriesSettings(new IntervalSettings(true));
			PlotLine.CreatePlotTemplateLines(settings, new BestFitLine("avg", BestFitType.Mov_Aver, 3, "S1", lineSettings));
			PlotLine.CreatePlotTemplateLines(settings, new BestFitLine("avg", BestFitType.Exp_Mov_Aver, 5, "S1", lineSettings));

			// Both calls use the id "avg", so only one line is left, and it holds the later type
			// and period.
			BestFitLine stored = Assert.IsType<BestFitLine>(Assert.Single(PlotLine.GetPlotTemplateLines(settings)));
			Assert.Equal(BestFitType.Exp_Mov_Aver, stored.Type);
			Assert.Equal(5, stored.Period);
			Assert.Equal("S1", stored.SourceSeries);
		}
	}
}

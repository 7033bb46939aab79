/*
 * Checks plot-page rules on a seeded PlotProject. Each test builds a plot on a new collection
 * view, fills it through PlotDataFiller, then asserts on the plot's series, on its clone, or on
 * the view's error list. The view's private m_errors list and its clone button are reached by name
 * through ProductShell.Field, so these strings must match the view's members.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using KnownTables = GALMETRA.DataManagement.Core.Data.KnownTables;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.PlotModule.Plots;
using Xunit;

namespace GALMETRA.Tests.PlotModule
{
    /// <summary>
    /// The rules the plot jobs rest on, through the plot page as the shell opens it.
    /// </summary>
    public class PlotRuleTests
    {
        [Fact]
        public void ANewGroupedPlotWithNoParameterPickedIsEmptyWithoutAnError()
        {
            using (var project = new PlotProject("PlotEmptySlots"))
            {
                PlotView view = PlotProject.NewCollection();
                // All three grouped kinds share one view, so the single error check after the loop
                // covers every one of them.
                foreach (PlotType type in new[] { PlotType.BoxAndWhisker, PlotType.Histogram, PlotType.StackedBar })
                {
                    Plot plot = project.AddSampleSetPlot(view, type);
                    PlotDataFiller.FillPlot(plot, view);
                    // With no parameter picked, the filler yields no series at all rather than
                    // empty ones.
                    Assert.Empty(plot.Series);
                    using (var bitmap = new Bitmap(320, 240))
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        // Drawing a plot with no series must not throw; the rectangle matches the
                        // bitmap, so the whole plot area is painted.
                        plot.Draw(graphics, new RectangleF(0, 0, 320, 240));
                    }
                }
                // Fill problems are collected on the view rather than thrown, so an empty list is
                // what shows that no fill in the loop reported one.
                Assert.Empty(ProductShell.Field<List<string>>(view, "m_errors"));
            }
        }

        [Fact]
        public void AClonedPlotOfOneStationKeepsItsStation()
        {
            using (var project = new PlotProject("PlotClone"))
            {
                PlotView view = PlotProject.NewCollection();
                var plot = (Plot)view.AddPlot(PlotType.Piper);
                plot.DataSettings.DataSource = PlotDataSource.Station;
                // Index 1 picks the second seeded station; the four points it yields are what the
                // clone must carry over.
                plot.DataSettings.StationId = project.StationIds[1];
                PlotDataFiller.FillPlot(plot, view);
                Assert.Equal(4, plot.Series.Sum(s => s.Points.Count));

                // The clone is added after the original, which is why it is read at index 1 of the
                // view's Plots list.
                ProductShell.Field<ToolStripButton>(view, "buttonClone").PerformClick();
                var plots = ProductShell.Field<List<Plot>>(view, "Plots");
                Plot clone = plots[1];
                Assert.Equal(project.StationIds[1], clone.DataSettings.StationId);
                // An equal point count shows the clone was filled from the same station, not only
                // given its id.
                Assert.Equal(4, clone.Series.Sum(s => s.Points.Count));
            }
        }

        [Fact]
        public void ASampleWithoutADateLeavesTheOtherSamplesInATimeSeries()
        {
            using (var project = new PlotProject("PlotNoDate"))
            {
                // Clears SampleDate on the first seeded sample only, directly in the database,
                // before the plot is built, so the fill reads the null.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(new[] { KnownTables.Sample["SampleDate"] }, new object[] { null })
                    .Where(Condition.Equal(KnownTables.Sample["Id"], project.SampleIds[0])));
                PlotView view = PlotProject.NewCollection();
                Plot plot = project.AddSampleSetPlot(view, PlotType.TimeSeries);
                // Two parameters against the date: a point each for the eleven dated samples.
                plot.DataSettings.Parameters.Add(new PlotParameter(plot.Settings.Axes[1].Name));
                PlotJobTests.PickIons(plot);
                PlotDataFiller.FillPlot(plot, view);
                // Eleven dated samples times two parameters gives 22; the undated sample is
                // dropped without failing the series.
                Assert.Equal(22, plot.Series.Sum(s => s.Points.Count));
                Assert.Empty(ProductShell.Field<List<string>>(view, "m_errors"));
            }
        }

        [Fact]
        public void AStackedBarPlotByMonthAndYearListsItsMonthsInCalendarOrder()
        {
            using (var project = new PlotProject("PlotMonths"))
            {
                PlotView view = PlotProject.NewCollection();
                Plot plot = project.AddSampleSetPlot(view, PlotType.StackedBar);
                PlotParameter dates = plot.DataSettings.Parameters[0];
                // The first parameter's choices become the sample date alone, so MonthYear
                // grouping has dates to put into buckets.
                dates.Parameters = new List<IParameter> { KnownParameters.SampleDate };
                // The chained assignment sets Label and then Parameter to the date's name.
                dates.Parameter = dates.Label = KnownParameters.SampleDate.Name;
                PlotJobTests.PickIons(plot);
                plot.DataSettings.GroupingSettings.GroupType = SeriesGrouping.MonthYear;
                // Without ShowEmptyCategories only the four sampled months would appear; with it,
                // February, March, May, June, August and September are added as empty categories.
                plot.DataSettings.GroupingSettings.ShowEmptyCategories = true;
                PlotDataFiller.FillPlot(plot, view);
                // Samples in January, April, July and October 2019, and the months between them.
                Assert.Equal(Enumerable.Range(1, 10).Select(m => new DateTime(2019, m, 1).ToString("yyyy MMMM")), plot.Series.Select(s => s.Title));
            }
        }
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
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
                foreach (PlotType type in new[] { PlotType.BoxAndWhisker, PlotType.Histogram, PlotType.StackedBar })
                {
                    Plot plot = project.AddSampleSetPlot(view, type);
                    PlotDataFiller.FillPlot(plot, view);
                    Assert.Empty(plot.Series);
                    using (var bitmap = new Bitmap(320, 240))
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        plot.Draw(graphics, new RectangleF(0, 0, 320, 240));
                    }
                }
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
                plot.DataSettings.StationId = project.StationIds[1];
                PlotDataFiller.FillPlot(plot, view);
                Assert.Equal(4, plot.Series.Sum(s => s.Points.Count));

                ProductShell.Field<ToolStripButton>(view, "buttonClone").PerformClick();
                var plots = ProductShell.Field<List<Plot>>(view, "Plots");
                Plot clone = plots[1];
                Assert.Equal(project.StationIds[1], clone.DataSettings.StationId);
                Assert.Equal(4, clone.Series.Sum(s => s.Points.Count));
            }
        }
    }
}

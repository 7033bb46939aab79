using System.Drawing;
using System.Windows.Forms;
using telnetia.aoc.business;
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

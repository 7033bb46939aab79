// Stands in for Steema.TeeChart.Export of TeeChart for .NET: exporting the chart as an image
// (to the clipboard or a file).
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Steema.TeeChart.Export
{
	public class Exporter
	{
		internal Exporter(TChart chart)
		{
			Image = new ImageExport(chart);
		}

		public ImageExport Image { get; }
	}

	public class ImageExport
	{
		internal ImageExport(TChart chart)
		{
			Bitmap = new BitmapFormat(chart);
		}

		public BitmapFormat Bitmap { get; }
	}

	public class BitmapFormat
	{
		private readonly TChart chart;

		internal BitmapFormat(TChart chart)
		{
			this.chart = chart;
		}

		public void CopyToClipboard()
		{
			using (var bitmap = chart.Bitmap)
				Clipboard.SetImage(bitmap);
		}

		public void Save(string fileName)
		{
			using (var bitmap = chart.Bitmap)
				bitmap.Save(fileName, ImageFormat.Bmp);
		}
	}
}

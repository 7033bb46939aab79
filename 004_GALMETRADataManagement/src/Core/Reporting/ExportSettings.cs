/*
 * Carries export parameters as settable properties: output path, image size with and without
 * margins, image format and template path.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace GALMETRA.DataManagement.Core.Reporting
{
	public class ExportSettings
	{
		public string Path { get; set; }

		public Size Resolution { get; set; }

		public Size ResolutionWithMargins { get; set; }

		public ImageFormat ImageFormat { get; set; }

		public string TemplatePath { get; set; }
	}
}

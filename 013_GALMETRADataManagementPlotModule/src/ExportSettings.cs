/*
 * Plain data holders for plot export: ExportSettings gathers the target path, sizes, page layout,
 * image format, template path and plots to output, while two small classes pair a display name
 * with a size or an image format.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace GALMETRA.DataManagement.PlotModule {
    class ResolutionCategory {
        public string Name { get; set; }
        public Size Resolution { get; set; }
    }

    class ImageType {
        public string Name { get; set; }
        public ImageFormat Format { get; set; }
    }

    public class ExportSettings {
        public string Path { get; set; }
        public Size Resolution { get; set; }
        public Size ResolutionWithMargins { get; set; }
        public bool SinglePlot { get; set; }
        public bool SinglePage { get; set; }
        public Size PageLayout { get; set; }
        public bool SinglePlotPerImage { get; set; }
        public ImageFormat ImageFormat { get; set; }
        /// <summary>
        /// Starts as an empty list and can't be replaced from outside, so callers add plots to it.
        /// </summary>
        public List<Plot> Plots { get; private set; } = new List<Plot>();
        public string TemplatePath { get; set; }
    }
}

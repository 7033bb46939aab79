using System.Drawing;
using System.Drawing.Imaging;

namespace GALMETRA.DataManagement.Core.Reporting
{
    /// <summary>
    /// Class that holds the reporting export settings
    /// </summary>
    public class ExportSettings
    {
        /// <summary>
        /// The export path
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The export resolution
        /// </summary>
        public Size Resolution { get; set; }

        /// <summary>
        /// The export resolution with margins
        /// </summary>
        public Size ResolutionWithMargins { get; set; }

        /// <summary>
        /// The export image format
        /// </summary>
        public ImageFormat ImageFormat { get; set; }

        /// <summary>
        /// The export template path
        /// </summary>
        public string TemplatePath { get; set; }
    }
}

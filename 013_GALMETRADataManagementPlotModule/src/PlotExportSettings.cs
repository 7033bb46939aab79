using System.Collections.Generic;
using System.Drawing;
using GALMETRA.DataManagement.Core.Reporting;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// The export settings of a plot collection: the plots, and whether they go out one plot, one
    /// page or one plot per image (set by PlotExportSettingsControl).
    /// </summary>
    public class PlotExportSettings : ExportSettings
    {
        public bool SinglePlot { get; set; }
        public bool SinglePage { get; set; }
        /// <summary>
        /// The page grid as columns by rows.
        /// </summary>
        public Size PageLayout { get; set; }
        public bool SinglePlotPerImage { get; set; }
        /// <summary>
        /// Created here with no public setter, so callers fill this same list.
        /// </summary>
        public List<Plot> Plots { get; private set; } = new List<Plot>();
    }
}

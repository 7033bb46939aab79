using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.WellProfileModule
{
    /// <summary>
    /// What the export of well profiles writes: one station or a station group, to a PowerPoint
    /// file made from a template or to images (OutputPath is the file, or for a group the folder),
    /// with the depth per page and the deepest depth shown.
    /// </summary>
    public class WellProfileExportOptions
    {
        public WellProfileExportOptions(string outputPath, string templateName, IStationGroup stationGroup)
        {
            OutputPath = outputPath;
            TemplateName = templateName;
            StationGroup = stationGroup;
        }

        public WellProfileExportOptions(string outputPath, string templateName, IStation station)
        {
            OutputPath = outputPath;
            TemplateName = templateName;
            Station = station;
        }

        public string OutputPath { get; set; }
        public string TemplateName { get; set; }
        public IStationGroup StationGroup { get; private set; }
        public IStation Station { get; private set; }
        public bool PrintSingleStation => Station != null;
        public ExportType ExportType { get; set; }
        public bool UseDepthPerPage { get; set; }
        public double DepthPerPage { get; set; }
        public bool UseStationGroupMaxDepth { get; set; }
        public bool UseSpecifiedMaxDepth { get; set; }
        public double SpecifiedMaxDepth { get; set; }
    }
}

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// The export settings of a plot collection: the plots, and whether they go out one plot, one
    /// page or one plot per image (set by PlotExportSettingsControl).
    /// </summary>
    public class PlotExportSettings : ExportSettings
    {
    }
}

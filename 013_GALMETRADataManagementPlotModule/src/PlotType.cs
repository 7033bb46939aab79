/*
 * Names each kind of plot. A plot reports its kind through its PlotType property, and the view's
 * AddPlot method takes one of these values to create a plot.
 */
namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Specifies the type of a plot
    /// </summary>
    public enum PlotType
    {
        BoxAndWhisker,
        Depth,
        DetectionSummary,
        Durov,
        Geothermometer,
        GiggenbachTernary,
        Histogram,
        LudwigLangelier,
        MeteoricWaterLine,
        Pie,
        Piper,
        Probability,
        Radial,
        Quantile,
        Scatter,
        Schoeller,
        StackedBar,
        Stiff,
        Ternary,
        TimeSeries,
        Wilcox
    }
}

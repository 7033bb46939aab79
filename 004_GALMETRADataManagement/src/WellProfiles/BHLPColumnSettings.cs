
/*
 * Key strings for column and plot settings such as series style, axes, grid and legend. The values
 * mix upper-case and mixed-case text and often differ from the constant names: Logarithmic is
 * HORIZONTALLOGSCALE, HorizontalGridColor is HORIZONTALGRIDCOLORVISIBLE and
 * VerticalMajorTickInterval is VerticalMaxTickInterval. Look up a key by its value, not its name.
 * Renaming a constant is harmless, but editing a value changes the key that every user writes and
 * reads.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
  internal class BHLPColumnSettings
  {
    #region Constants

    public const string Settings = "Settings";

    public const string Item = "Item";

    public const string SeriesSettings = "SeriesSettings";

    public const string PlotSettings = "PlotSettings";

    public const string ShowElevation = "ShowElevation";

    public const string SeriesColor = "SERIECOLOR";

    public const string SymbolColor = "SERIESYMBOLCOLOR";

    public const string PlotStyle = "SERIEPLOTSTYLE";

    public const string SeriesTitle = "SeriesTitle";

    public const string LineWidth = "SERIELINEWIDTH";

    public const string HorizontalAxisAuto = "HORIZONTALAXISAUTO";

    public const string HorizontalMajorTickInterval = "HORIZONTALAXISINTERVAL";

    /// <summary>
    /// The horizontal and vertical minor tick keys both end in MinTickInterval, while the vertical
    /// major key uses Max, not Major.
    /// </summary>
    public const string HorizontalMinorTickInterval = "HorizontalMinTickInterval";

    public const string HorizontalAxisMax = "HORIZONTALAXISMAX";

    public const string HorizontalAxisMin = "HORIZONTALAXISMIN";

    public const string HorizontalGridLinesVisible = "HORIZONTALGRIDLINESVISIBLE";

    public const string HorizontalGridColor = "HORIZONTALGRIDCOLORVISIBLE";

    public const string HorizontalFormat = "HorizontalFormat";

    public const string VerticalGridLinesVisible = "VERTICALGRIDLINESVISIBLE";

    public const string VerticalGridColor = "VERTICALGRIDCOLORVISIBLE";

    public const string VerticalAxisAuto = "VerticalAxisAuto";

    public const string VerticalDisplayUnit = "VerticalDisplayUnit"; 

    public const string VerticalFormat = "VerticalFormat";

    public const string VerticalMajorTickInterval = "VerticalMaxTickInterval";

    public const string VerticalMinorTickInterval = "VerticalMinTickInterval";

    public const string VerticalPercentage = "VerticalPercentage";

    public const string ShowVerticalAxis = "ShowVerticalAxis";

    public const string ShowLegend = "LEGENDVISIBLE";

    public const string LegendBackgroundColor = "LEGENDBACKGROUNDCOLOR";

    public const string LegendOutlineColor = "LEGENDOUTLINECOLOR";

    public const string LegendX = "LegendX";

    public const string LegendY = "LegendY";

    public const string Logarithmic = "HORIZONTALLOGSCALE";

    public const string Transparency = "Transparency";
    #endregion
  }
}

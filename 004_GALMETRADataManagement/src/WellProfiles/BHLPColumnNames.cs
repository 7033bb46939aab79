/*
 * String identifiers for the column kinds in WellProfiles; each value is the constant's name plus
 * Column, except WellConstruction, whose value is WCColumn.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
  internal class BHLPColumnNames
  {
    #region Constantes

    public const string Lithology = "LithologyColumn";

    public const string Interval = "IntervalColumn";

    public const string Scale = "ScaleColumn";

    public const string WaterLevel = "WaterLevelColumn";

    public const string Drilling = "DrillingColumn";

    public const string Filling = "FillingColumn";

    public const string Screen = "ScreenColumn";

    public const string Plot = "PlotColumn";

    public const string Casing = "CasingColumn";

    public const string WellConstruction = "WCColumn";

    public const string Depth = "DepthColumn";

    #endregion
  }
}

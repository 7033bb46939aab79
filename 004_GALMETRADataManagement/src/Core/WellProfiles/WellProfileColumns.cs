/*
 * Names and constants for well profile display. TrueVerticalDepthMethods lists the two method
 * names for computing true vertical depth. WellProfileProperties holds the string keys for each
 * profile table and its descriptive column, together with the fill colour used for missing
 * lithology.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Core.WellProfiles
{
  /// <summary>
  /// These method names are static fields that are not const or readonly, so any code can reassign
  /// them at run time.
  /// </summary>
  public class TrueVerticalDepthMethods
  {
    public static string Mining = "Mining";
    public static string OilAndGas = "OilAndGas";
  }


  /// <summary>
  /// Each key is a const string, so its value is compiled into the code that uses it.
  /// </summary>
  public class WellProfileProperties
  {
    public const string LithologyTable = "WellProfileLithologyTable";
    public const string LithologyDescription = "WellProfileLithologyDiscription";
    public const string HydrogeologyTable = "WellProfileHydrogeologyTable";
    public const string HydrogeologyDescription = "WellProfileHydrogeologyDescription";
    public const string ModelTable = "WellProfileModelTable";
    public const string ModelLayerType = "WellProfileModelLayerType";
    public const string DrillingTable = "WellProfileDrillingTable";
    public const string DrillingMethod = "WellProfileDrillingMethod";
    public const string DrillingInclination = "WellProfileDrillingInclination";
    public const string DrillingAzimuth = "WellProfileDrillingAzimuth";
    public const string TrueVerticalDepthMethod = "WellProfileTrueDepthMethod";
    public const string CasingTable = "WellProfileCasingTable";
    public const string CasingMaterial = "WellProfileCasingMaterial";
    public const string FillingTable = "WellProfileFillingTable";
    public const string FillingMaterial = "WellProfileFillingMaterial";
    public const string ScreenTable = "WellProfileScreenTable";
    public const string ScreenType = "WellProfileScreenType";
    public const string WaterLevelTable = "WellProfileWaterLevelTable";
    public const string WaterLevelDepth = "WellProfileWaterLevelDepth";
    public const string WaterLevelType = "WellProfileWaterLevelType";

    /// <summary>
    /// The colour is stored once in a static field and the property only returns it, so every
    /// caller gets the same value.
    /// </summary>
    private static Color m_missingLithologyColor = Color.FromArgb(192, 208, 192);
    public static Color MissingLithologyColor { get { return m_missingLithologyColor; } }
  }
}

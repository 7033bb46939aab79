/*
 * Gives named access to frequently used units, grouped by unit category. Every property calls
 * GetUnitItem, which keeps one static dictionary shared by all subclasses, so each category and
 * name is fetched from UnitManager once and then reused. A lookup that returned null is tried
 * again on the next access. ClearCache empties the dictionary, so later accesses fetch fresh
 * items. The ghost units in ConcentrationUnits are not cached and stay null until CreateGhostUnits
 * runs.
 */
using System.Collections.Generic;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Units
{
  public abstract class KnownUnits
  {
    private static Dictionary<string, IUnitItem> m_knownUnits = new Dictionary<string, IUnitItem>();

    public static IUnitItem GetUnitItem(int unitCategory, string unitName)
    {
      // For example, category 6 with "mg/L" gives the key "6-mg/L", so the same name in two
      // categories gets two separate entries.
      string key = $"{unitCategory}-{unitName}";

      if (m_knownUnits.ContainsKey(key) == false)
      {
        m_knownUnits.Add(key, UnitManager.GetUnitItem(unitCategory, unitName));
      }
      else if (m_knownUnits[key] == null)
      {
        m_knownUnits[key] = UnitManager.GetUnitItem(unitCategory, unitName);
      }
      return m_knownUnits[key];
    }

    public static void ClearCache()
    {
      m_knownUnits.Clear();
    }

  }


  public class ConcentrationUnits : KnownUnits
  {
    public static IUnitItem gPerL => GetUnitItem(6, "g/L");

    public static IUnitItem mgPerL => GetUnitItem(6, "mg/L");

    public static IUnitItem ugPerL => GetUnitItem(6, "µg/L");

    public static IUnitItem eqPerL => GetUnitItem(6, "eq/L");

    public static IUnitItem meqPerL => GetUnitItem(6, "meq/L");

    public static IUnitItem molPerL => GetUnitItem(6, "mol/L");

    public static IUnitItem mmolPerL => GetUnitItem(6, "mmol/L");

    /// <summary>
    /// These three ghost units are null until CreateGhostUnits has been called.
    /// </summary>
    public static IUnitItem FrenchDegrees { get; private set; }

    public static IUnitItem mgPerLN { get; private set; }

    public static IUnitItem mgPerLP { get; private set; }

    /// <summary>
    /// Each ghost unit is created only if it is still null, so calling this again keeps the
    /// existing instances. All three are given category 6.
    /// </summary>
    internal static void CreateGhostUnits()
    {
      if (FrenchDegrees == null)
        FrenchDegrees = GhostUnit.Create("mg/L CaCO3", "French degrees", -600, 6);

      if (mgPerLN == null)
        mgPerLN = GhostUnit.Create("mg/L-N", "mg/L Nitrogen", -601, 6);

      if (mgPerLP == null)
        mgPerLP = GhostUnit.Create("mg/L-P", "mg/L Phosphorus", -602, 6);
    }
  }
  public class TemperatureUnits : KnownUnits
  {
    public static IUnitItem Celsius => GetUnitItem(33, "°C");

    public static IUnitItem Fahrenheit => GetUnitItem(33, "°F");

    public static IUnitItem Kelvin => GetUnitItem(33, "K");
  }
  public class LengthUnits : KnownUnits
  {
    public static IUnitItem Meters => GetUnitItem(3, "m");
  }
  public class AngleUnits : KnownUnits
  {
    public static IUnitItem Degrees => GetUnitItem(26, "degree");
  }
  public class PercentageUnits : KnownUnits
  {
    /// <summary>
    /// Represents the percentage unit '%'
    /// </summary>
    public static IUnitItem Percent => GetUnitItem(16, "%");
    /// <summary>
    /// Represents the permille unit '‰'
    /// </summary>
    public static IUnitItem Permille => GetUnitItem(16, "‰");
  }


  public class EnergyDensity : KnownUnits
  {
    public static IUnitItem jPerGram => GetUnitItem(Categories.EnergyDensityId, "J/g");
  }

  public class RedoxPotentialUnits : KnownUnits
  {
    public static IUnitItem V => GetUnitItem(Categories.RedoxPotential.CategoryId, "V");
  }
}

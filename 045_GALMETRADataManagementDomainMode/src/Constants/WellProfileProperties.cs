/*
 * Holds fixed string keys for the well-profile settings, grouped by section: lithology,
 * hydrogeology, drilling, casing, filling, screen and water level. Each group has one table key
 * plus further keys for the same section, and each constant shares its name with a property of the
 * well-profile settings entity.
 */
namespace GALMETRA.DataManagement.DomainModel.Constants
{
    /// <summary>
    /// Only const fields, which are compile-time constants: referencing assemblies embed the
    /// values, so changing a value needs them rebuilt.
    /// </summary>
    public class WellProfileProperties
    {
        public const string LithologyTable = "WellProfileLithologyTable";
        public const string LithologyDescription = "WellProfileLithologyDiscription";
        public const string HydrogeologyTable = "WellProfileHydrogeologyTable";
        public const string HydrogeologyDescription = "WellProfileHydrogeologyDescription";

        public const string DrillingTable = "WellProfileDrillingTable";
        public const string DrillingMethod = "WellProfileDrillingMethod";
        public const string DrillingInclination = "WellProfileDrillingInclination";
        public const string DrillingAzimuth = "WellProfileDrillingAzimuth";
        /// <summary>
        /// Unlike its neighbours, this value does not repeat the constant's name: it reads
        /// TrueDepthMethod rather than TrueVerticalDepthMethod.
        /// </summary>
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
    }
}

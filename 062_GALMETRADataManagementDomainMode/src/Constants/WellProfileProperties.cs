namespace GALMETRA.DataManagement.DomainModel.Interface.Constants
{
    /// <summary>
    /// Contains information about the well profile properties.
    /// </summary>
    public static class WellProfileProperties
    {
        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileLithologyTable properties.
        /// </summary>
        public const string LithologyTable = "WellProfileLithologyTable";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileLithologyDiscription properties.
        /// </summary>
        public const string LithologyDescription = "WellProfileLithologyDiscription";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileHydrogeologyTable properties.
        /// </summary>
        public const string HydrogeologyTable = "WellProfileHydrogeologyTable";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileHydrogeologyDescription properties.
        /// </summary>
        public const string HydrogeologyDescription = "WellProfileHydrogeologyDescription";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileDrillingTable properties.
        /// </summary>
        public const string DrillingTable = "WellProfileDrillingTable";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileDrillingMethod properties.
        /// </summary>
        public const string DrillingMethod = "WellProfileDrillingMethod";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileDrillingInclination properties.
        /// </summary>
        public const string DrillingInclination = "WellProfileDrillingInclination";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileDrillingAzimuth properties.
        /// </summary>
        public const string DrillingAzimuth = "WellProfileDrillingAzimuth";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileTrueDepthMethod properties.
        /// </summary>
        public const string TrueVerticalDepthMethod = "WellProfileTrueDepthMethod";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileCasingTable properties.
        /// </summary>
        public const string CasingTable = "WellProfileCasingTable";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileCasingMaterial properties.
        /// </summary>
        public const string CasingMaterial = "WellProfileCasingMaterial";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileFillingTable properties.
        /// </summary>
        public const string FillingTable = "WellProfileFillingTable";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileFillingMaterial properties.
        /// </summary>
        public const string FillingMaterial = "WellProfileFillingMaterial";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileScreenTable properties.
        /// </summary>
        public const string ScreenTable = "WellProfileScreenTable";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileScreenType properties.
        /// </summary>
        public const string ScreenType = "WellProfileScreenType";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileWaterLevelTable properties.
        /// </summary>
        public const string WaterLevelTable = "WellProfileWaterLevelTable";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileWaterLevelDepth properties.
        /// </summary>
        public const string WaterLevelDepth = "WellProfileWaterLevelDepth";

        /// <summary>
        /// Contains information about the PROP_VAL of the WellProfileWaterLevelType properties.
        /// </summary>
        public const string WaterLevelType = "WellProfileWaterLevelType";
    }
}

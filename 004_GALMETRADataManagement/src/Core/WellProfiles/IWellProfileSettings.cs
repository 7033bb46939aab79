/*
 * Holds, as strings, which table a well profile reads for each kind of data and which of that
 * table's fields it uses. Each region pairs one table property with its field properties. The same
 * settings are returned by IColumnDataProvider.GetWellProfileSettings and are read and saved
 * through IWellProfileSettingsProvider.
 */
namespace GALMETRA.DataManagement.Core.WellProfiles
{
    public interface IWellProfileSettings
    {
        #region Lithology Properties

        string LithologyTable { get; set; }
        string LithologyDescription { get; set; }

        #endregion

        #region Hydrogeology Properties

        string HydrogeologyTable { get; set; }
        string HydrogeologyDescription { get; set; }

        #endregion

        #region DrillingInterval Properties

        /// <summary>
        /// Drilling is one of only two groups with more than one field setting. Besides the method,
        /// it names the inclination and azimuth fields and the true vertical depth method.
        /// </summary>
        string DrillingTable { get; set; }
        string DrillingMethod { get; set; }
        string DrillingInclination { get; set; }
        string DrillingAzimuth { get; set; }
        string TrueVerticalDepthMethod { get; set; }

        #endregion

        #region Casing Properties

        string CasingTable { get; set; }
        string CasingMaterial { get; set; }

        #endregion

        #region Screen Properties

        string ScreenTable { get; set; }
        string ScreenType { get; set; }

        #endregion

        #region Filling Properties

        string FillingTable { get; set; }
        string FillingMaterial { get; set; }

        #endregion

        #region Water Level Properties

        /// <summary>
        /// Water level is the other group with more than one field setting, needing both a type and
        /// a depth field.
        /// </summary>
        string WaterLevelTable { get; set; }
        string WaterLevelType { get; set; }
        string WaterLevelDepth { get; set; }

        #endregion

        #region Model Properties

        string ModelTable { get; set; }
        string ModelLayerType { get; set; }

        #endregion
    }
}

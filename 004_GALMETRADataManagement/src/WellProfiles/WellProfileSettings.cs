/*
 * Records which table, and which fields of that table, supply each part of a station's well
 * profile: lithology, hydrogeology, drilling, casing, screen, filling, water levels and model
 * layers. Each group pairs one table name with one or more field names meant to be read from that
 * table. The Category and Description attributes let a property grid show the settings in named
 * groups with a help line. Every setter turns null into an empty string, so no getter ever returns
 * null.
 */
using System.ComponentModel;
using System.Linq;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Plain string storage behind IWellProfileSettings; no setter checks that a named table or
    /// field exists.
    /// </summary>
    public class WellProfileSettings : IWellProfileSettings
    {
        #region Private Variables

        /// <summary>
        /// Every backing field starts as an empty string, not null, so a new instance already meets
        /// the getters' non-null rule.
        /// </summary>
        private string m_lithologyTable = string.Empty;
        private string m_lithologyDescription = string.Empty;

        private string m_hydroGeologyTable = string.Empty;
        private string m_hydroGeologyDescription = string.Empty;

        /// <summary>
        /// Drilling has the most settings: one table and four field names read from it.
        /// </summary>
        private string m_drillingTable = string.Empty;
        private string m_drillingMethod = string.Empty;
        private string m_drillingInclination = string.Empty;
        private string m_drillingAzimuth = string.Empty;
        private string m_trueVerticalDepthMethod = string.Empty;

        private string m_casingTable = string.Empty;
        private string m_casingMaterial = string.Empty;

        private string m_fillingTable = string.Empty;
        private string m_fillingMaterial = string.Empty;

        private string m_screenTable = string.Empty;
        private string m_screenType = string.Empty;

        /// <summary>
        /// The water level group pairs one table with two field names; the model group that follows
        /// pairs one table with one.
        /// </summary>
        private string m_waterLevelTable = string.Empty;
        private string m_waterLevelType = string.Empty;
        private string m_waterLevelDepth = string.Empty;
        private string m_modelTable = string.Empty;
        private string m_modelLayerType = string.Empty;
        #endregion

        /// <summary>
        /// A property grid uses the Category text as the group heading and the Description as the
        /// help line; properties share a group only when their Category strings match exactly.
        /// </summary>
        [Category("Lithology"), Description("The table containing the lithology information for the station")]
        public string LithologyTable
        {
            get
            {
                return m_lithologyTable;
            }
            set
            {
                // Only null is replaced; any other value, empty or whitespace included, is stored
                // unchanged and without trimming.
                if (value == null) { m_lithologyTable = string.Empty; return; }
                m_lithologyTable = value;
            }
        }

        /// <summary>
        /// Holds a field name, not a description; it is set apart from LithologyTable, so changing
        /// the table leaves this name as it was.
        /// </summary>
        [Category("Lithology"), Description("The field from the chosen LithologyTable that holds the lithology description")]
        public string LithologyDescription
        {
            get
            {
                return m_lithologyDescription;
            }
            set
            {
                if (value == null) { m_lithologyDescription = string.Empty; return; }
                m_lithologyDescription = value;
            }
        }

        /// <summary>
        /// Starts the Hydrogeology group, under the same null-to-empty rule as lithology.
        /// </summary>
        [Category("Hydrogeology"), Description("The table containing the hydrogeology information for the station")]
        public string HydrogeologyTable
        {
            get
            {
                return m_hydroGeologyTable;
            }
            set
            {
                if (value == null) { m_hydroGeologyTable = string.Empty; return; }
                m_hydroGeologyTable = value;
            }
        }

        /// <summary>
        /// Field name read from the table named by HydrogeologyTable; an empty value is kept like
        /// any other name.
        /// </summary>
        [Category("Hydrogeology"), Description("The field from the chosen HydrogeologyTable that holds the hydrogeology description/contents")]
        public string HydrogeologyDescription
        {
            get
            {
                return m_hydroGeologyDescription;
            }
            set
            {
                if (value == null) { m_hydroGeologyDescription = string.Empty; return; }
                m_hydroGeologyDescription = value;
            }
        }

        /// <summary>
        /// The table for the four drilling field names below, from DrillingMethod to
        /// TrueVerticalDepthMethod.
        /// </summary>
        [Category("Drilling"), Description("The table containing the drilling information for the station")]
        public string DrillingTable
        {
            get
            {
                return m_drillingTable;
            }
            set
            {
                if (value == null) { m_drillingTable = string.Empty; return; }
                m_drillingTable = value;
            }
        }

        /// <summary>
        /// Each drilling setter checks only for null; nothing here ties the name to DrillingTable.
        /// </summary>
        [Category("Drilling"), Description("The field from the chosen DrillingTable that holds the drilling method")]
        public string DrillingMethod
        {
            get
            {
                return m_drillingMethod;
            }
            set
            {
                if (value == null) { m_drillingMethod = string.Empty; return; }
                m_drillingMethod = value;
            }
        }

        /// <summary>
        /// Stores the name of the inclination field, not an angle, so no angle range applies.
        /// </summary>
        [Category("Drilling"), Description("The field from the chosen DrillingTable that holds the drilling inclination")]
        public string DrillingInclination
        {
            get
            {
                return m_drillingInclination;
            }
            set
            {
                if (value == null) { m_drillingInclination = string.Empty; return; }
                m_drillingInclination = value;
            }
        }

        /// <summary>
        /// Like inclination, this is a field name, kept exactly as given.
        /// </summary>
        [Category("Drilling"), Description("The field from the chosen DrillingTable that holds the drilling azimuth")]
        public string DrillingAzimuth
        {
            get
            {
                return m_drillingAzimuth;
            }
            set
            {
                if (value == null) { m_drillingAzimuth = string.Empty; return; }
                m_drillingAzimuth = value;
            }
        }

        /// <summary>
        /// Its Category places it with the other drilling fields in a property grid.
        /// </summary>
        [Category("Drilling"), Description("The field from the chosen DrillingTable that holds the true vertical depth method")]
        public string TrueVerticalDepthMethod
        {
            get
            {
                return m_trueVerticalDepthMethod;
            }
            set
            {
                if (value == null) { m_trueVerticalDepthMethod = string.Empty; return; }
                m_trueVerticalDepthMethod = value;
            }
        }

        /// <summary>
        /// Table for casing; CasingMaterial names the field read from it.
        /// </summary>
        [Category("Casing"), Description("The table containing the casing information for the station")]
        public string CasingTable
        {
            get
            {
                return m_casingTable;
            }
            set
            {
                if (value == null) { m_casingTable = string.Empty; return; }
                m_casingTable = value;
            }
        }

        /// <summary>
        /// Field name for the casing type or material, kept without trimming.
        /// </summary>
        [Category("Casing"), Description("The field from the chosen CasingTable that holds the casing type/material")]
        public string CasingMaterial
        {
            get
            {
                return m_casingMaterial;
            }
            set
            {
                if (value == null) { m_casingMaterial = string.Empty; return; }
                m_casingMaterial = value;
            }
        }

        /// <summary>
        /// Table for screens, paired with ScreenType below.
        /// </summary>
        [Category("Screen"), Description("The table containing the screen information for the station")]
        public string ScreenTable
        {
            get
            {
                return m_screenTable;
            }
            set
            {
                if (value == null) { m_screenTable = string.Empty; return; }
                m_screenTable = value;
            }
        }

        /// <summary>
        /// Field name for the screen type or material, read against ScreenTable.
        /// </summary>
        [Category("Screen"), Description("The field from the chosen ScreenTable that holds the screen type/material")]
        public string ScreenType
        {
            get
            {
                return m_screenType;
            }
            set
            {
                if (value == null) { m_screenType = string.Empty; return; }
                m_screenType = value;
            }
        }

        /// <summary>
        /// Table for filling, paired with FillingMaterial below.
        /// </summary>
        [Category("Filling"), Description("The table containing the filling information for the station")]
        public string FillingTable
        {
            get
            {
                return m_fillingTable;
            }
            set
            {
                if (value == null) { m_fillingTable = string.Empty; return; }
                m_fillingTable = value;
            }
        }

        /// <summary>
        /// Field name for the filling material or type; null becomes an empty string.
        /// </summary>
        [Category("Filling"), Description("The field from the chosen FillingTable that holds the filling material/type")]
        public string FillingMaterial
        {
            get
            {
                return m_fillingMaterial;
            }
            set
            {
                if (value == null) { m_fillingMaterial = string.Empty; return; }
                m_fillingMaterial = value;
            }
        }

        /// <summary>
        /// Getters in this group are written on one line but follow the same rule: they return what
        /// the setter stored, never null.
        /// </summary>
        [Category("Water Levels"), Description("The table containing the water level information for the station")]
        public string WaterLevelTable
        {
            get { return m_waterLevelTable; }
            set
            {
                if (value == null) { m_waterLevelTable = string.Empty; return; }
                m_waterLevelTable = value;
            }
        }

        /// <summary>
        /// Field name for the measurement type, read against WaterLevelTable.
        /// </summary>
        [Category("Water Levels"), Description("The field from the chosen WaterLevelsTable that holds the water level measurement type")]

        public string WaterLevelType
        {
            get { return m_waterLevelType; }
            set
            {
                if (value == null) { m_waterLevelType = string.Empty; return; }
                m_waterLevelType = value;
            }
        }
        /// <summary>
        /// A field name stored as text, so no unit or depth range applies to it.
        /// </summary>
        [Category("Water Levels"), Description("The field from the chosen ModelTable that holds the water level measurement depth")]

        public string WaterLevelDepth
        {
            get { return m_waterLevelDepth; }
            set
            {
                if (value == null) { m_waterLevelDepth = string.Empty; return; }
                m_waterLevelDepth = value;
            }
        }

        /// <summary>
        /// Table for model layers, paired with ModelLayerType.
        /// </summary>
        [Category("Model"), Description("The table containing the model layer information for the station ")]

        public string ModelTable
        {
            get { return m_modelTable; }
            set
            {
                if (value == null) { m_modelTable = string.Empty; return; }
                m_modelTable = value;
            }
        }
        /// <summary>
        /// Field name whose values give the layer type; the class stores only the name.
        /// </summary>
        [Category("Model"), Description("The field from the chosen ModelTable that holds the model layer type (aquifer/aquifuge/aquitard/)")]

        public string ModelLayerType
        {
            get { return m_modelLayerType; }
            set
            {
                // The same null guard as every other setter here.
                if (value == null) { m_modelLayerType = string.Empty; return; }
                m_modelLayerType = value;
            }
        }
    }
}

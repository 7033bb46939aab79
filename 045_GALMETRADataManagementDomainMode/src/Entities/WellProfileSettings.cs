/*
 * Stores the names that make up a well-profile configuration: for each of seven sections, a table
 * name and one or more further named values. Every setter turns null into an empty string, so the
 * getters never return null. AreValid walks the sections in a fixed order and stops at the first
 * failure. It requires each checked value to have non-whitespace text, and each table name to
 * differ from every table name checked before it.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Infrastructure.Interface;

namespace GALMETRA.DataManagement.DomainModel.Entities
{
    /// <summary>
    /// Mutable holder with no constructor logic; all fields start empty, so a new instance fails
    /// AreValid until every required value has been set.
    /// </summary>
    public class WellProfileSettings : IWellProfileSettings
    {
        #region Properties
        /// <summary>
        /// Setter pattern shared by every property here: null is stored as an empty string, and any
        /// other value, including whitespace-only text, is stored as given without trimming.
        /// </summary>
        public string LithologyTable
        {
            get
            {
                return this.m_lithologyTable;
            }
            set
            {
                // Returning early keeps null out of the field, so callers can read the property
                // and call string methods on it without a null check.
                if (value == null)
                {
                    this.m_lithologyTable = string.Empty;
                    return;
                }
                this.m_lithologyTable = value;
            }
        }
        public string LithologyDescription
        {
            get
            {
                return this.m_lithologyDescription;
            }
            set
            {
                if (value == null)
                {
                    this.m_lithologyDescription = string.Empty;
                    return;
                }
                this.m_lithologyDescription = value;
            }
        }
        public string HydrogeologyTable
        {
            get
            {
                return this.m_hydroGeologyTable;
            }
            set
            {
                if (value == null)
                {
                    this.m_hydroGeologyTable = string.Empty;
                    return;
                }
                this.m_hydroGeologyTable = value;
            }
        }
        public string HydrogeologyDescription
        {
            get
            {
                return this.m_hydroGeologyDescription;
            }
            set
            {
                if (value == null)
                {
                    this.m_hydroGeologyDescription = string.Empty;
                    return;
                }
                this.m_hydroGeologyDescription = value;
            }
        }
        public string DrillingTable
        {
            get
            {
                return this.m_drillingTable;
            }
            set
            {
                if (value == null)
                {
                    this.m_drillingTable = string.Empty;
                    return;
                }
                this.m_drillingTable = value;
            }
        }
        public string DrillingMethod
        {
            get
            {
                return this.m_drillingMethod;
            }
            set
            {
                if (value == null)
                {
                    this.m_drillingMethod = string.Empty;
                    return;
                }
                this.m_drillingMethod = value;
            }
        }
        public string DrillingInclination
        {
            get
            {
                return this.m_drillingInclination;
            }
            set
            {
                if (value == null)
                {
                    this.m_drillingInclination = string.Empty;
                    return;
                }
                this.m_drillingInclination = value;
            }
        }
        public string DrillingAzimuth
        {
            get
            {
                return this.m_drillingAzimuth;
            }
            set
            {
                if (value == null)
                {
                    this.m_drillingAzimuth = string.Empty;
                    return;
                }
                this.m_drillingAzimuth = value;
            }
        }
        /// <summary>
        /// AreValid never reads this value, so it may stay empty and the settings still count as
        /// valid.
        /// </summary>
        public string TrueVerticalDepthMethod
        {
            get
            {
                return this.m_trueVerticalDepthMethod;
            }
            set
            {
                if (value == null)
                {
                    this.m_trueVerticalDepthMethod = string.Empty;
                    return;
                }
                this.m_trueVerticalDepthMethod = value;
            }
        }
        public string CasingTable
        {
            get
            {
                return this.m_casingTable;
            }
            set
            {
                if (value == null)
                {
                    this.m_casingTable = string.Empty;
                    return;
                }
                this.m_casingTable = value;
            }
        }
        public string CasingMaterial
        {
            get
            {
                return this.m_casingMaterial;
            }
            set
            {
                if (value == null)
                {
                    this.m_casingMaterial = string.Empty;
                    return;
                }
                this.m_casingMaterial = value;
            }
        }
        public string ScreenTable
        {
            get
            {
                return this.m_screenTable;
            }
            set
            {
                if (value == null)
                {
                    this.m_screenTable = string.Empty;
                    return;
                }
                this.m_screenTable = value;
            }
        }
        public string ScreenType
        {
            get
            {
                return this.m_screenType;
            }
            set
            {
                if (value == null)
                {
                    this.m_screenType = string.Empty;
                    return;
                }
                this.m_screenType = value;
            }
        }
        public string FillingTable
        {
            get
            {
                return this.m_fillingTable;
            }
            set
            {
                if (value == null)
                {
                    this.m_fillingTable = string.Empty;
                    return;
                }
                this.m_fillingTable = value;
            }
        }
        public string FillingMaterial
        {
            get
            {
                return this.m_fillingMaterial;
            }
            set
            {
                if (value == null)
                {
                    this.m_fillingMaterial = string.Empty;
                    return;
                }
                this.m_fillingMaterial = value;
            }
        }
        public string WaterLevelTable
        {
            get
            {
                return this.m_waterLevelTable;
            }
            set
            {
                if (value == null)
                {
                    this.m_waterLevelTable = string.Empty;
                    return;
                }
                this.m_waterLevelTable = value;
            }
        }
        public string WaterLevelType
        {
            get
            {
                return this.m_waterLevelType;
            }
            set
            {
                if (value == null)
                {
                    this.m_waterLevelType = string.Empty;
                    return;
                }
                this.m_waterLevelType = value;
            }
        }
        public string WaterLevelDepth
        {
            get
            {
                return this.m_waterLevelDepth;
            }
            set
            {
                if (value == null)
                {
                    this.m_waterLevelDepth = string.Empty;
                    return;
                }
                this.m_waterLevelDepth = value;
            }
        }
        #endregion

        #region Private data members
        /// <summary>
        /// Backing fields start as empty strings rather than null, matching what the setters store
        /// when given null.
        /// </summary>
        private string m_lithologyTable = string.Empty;
        private string m_lithologyDescription = string.Empty;
        private string m_hydroGeologyTable = string.Empty;
        private string m_hydroGeologyDescription = string.Empty;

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

        private string m_waterLevelTable = string.Empty;
        private string m_waterLevelType = string.Empty;
        private string m_waterLevelDepth = string.Empty;
        #endregion

        #region Public methods
        /// <summary>
        /// Returns true only when all seventeen values it checks hold non-whitespace text and the
        /// seven table names are pairwise distinct. It returns false at the first failing check and
        /// gives no hint of which value failed.
        /// </summary>
        public bool AreValid()
        {
            // Table names accepted so far. Contains compares with ordinal, case-sensitive string
            // equality, so "Wells", "wells" and "Wells " count as three different tables.
            List<string> existedTables = new List<string>();

            // Lithology is checked first, so the list is still empty and only the blank check
            // applies.
            if (string.IsNullOrWhiteSpace(this.LithologyTable))
                return false;
            // A table name is added only after it passes its own checks, so each later table is
            // compared only against earlier ones.
            existedTables.Add(this.LithologyTable);
            if (string.IsNullOrWhiteSpace(this.LithologyDescription))
               return false;

            // Example: LithologyTable "Litho" and HydrogeologyTable "Litho" fail here, because
            // "Litho" is already in the list.
            if (string.IsNullOrWhiteSpace(this.HydrogeologyTable) || existedTables.Contains(this.HydrogeologyTable))
                return false;
            existedTables.Add(this.HydrogeologyTable);
            if (string.IsNullOrWhiteSpace(this.HydrogeologyDescription))
                return false;

            // Only table names take part in the duplicate check. Descriptive values such as
            // DrillingMethod may equal each other or equal a table name without failing.
            if (string.IsNullOrWhiteSpace(this.DrillingTable) || existedTables.Contains(this.DrillingTable))
                return false;
            existedTables.Add(this.DrillingTable);
            // Drilling needs three descriptive values. Method, azimuth and inclination are checked
            // in that order, but since all must pass, the order affects only which check fails
            // first.
            if (string.IsNullOrWhiteSpace(this.DrillingMethod))
                return false;
            if (string.IsNullOrWhiteSpace(this.DrillingAzimuth))
                return false;
            if (string.IsNullOrWhiteSpace(this.DrillingInclination))
                return false;

            // Casing is the fourth table, so its name is compared against lithology, hydrogeology
            // and drilling.
            if (string.IsNullOrWhiteSpace(this.CasingTable) || existedTables.Contains(this.CasingTable))
                return false;
            existedTables.Add(this.CasingTable);
            if (string.IsNullOrWhiteSpace(this.CasingMaterial))
                return false;

            // Filling is checked before screen, the reverse of the property order. This changes
            // only which test fails first, not the result.
            if (string.IsNullOrWhiteSpace(this.FillingTable) || existedTables.Contains(this.FillingTable))
                return false;
            existedTables.Add(this.FillingTable);
            if (string.IsNullOrWhiteSpace(this.FillingMaterial))
                return false;

            // Screen is compared against the five table names added before it.
            if (string.IsNullOrWhiteSpace(this.ScreenTable) || existedTables.Contains(this.ScreenTable))
                return false;
            existedTables.Add(this.ScreenTable);
            if (string.IsNullOrWhiteSpace(this.ScreenType))
                return false;

            // Water level is the last table checked, so at this point the list holds the other six
            // table names.
            if (string.IsNullOrWhiteSpace(this.WaterLevelTable) || existedTables.Contains(this.WaterLevelTable))
                return false;
            existedTables.Add(this.WaterLevelTable);
            if (string.IsNullOrWhiteSpace(this.WaterLevelType))
                return false;
            // Water level needs both a type and a depth value; either being empty or
            // whitespace-only fails the whole set.
            if (string.IsNullOrWhiteSpace(this.WaterLevelDepth))
                return false;

            // Reached only when every check above has passed.
            return true;
        }
        #endregion
    }
}

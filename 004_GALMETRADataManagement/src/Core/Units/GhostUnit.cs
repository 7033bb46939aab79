/*
 * Defines units that exist only in memory. Each one is registered once by short name in a static
 * table, and after units are loaded, Reload adds every registered unit to the unit list of its
 * category in UnitManager. The private constructor means instances are made only through Create.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core.Units
{
    public class GhostUnit : IUnitItem
    {
        private GhostUnit() { }
        #region Static Methods

        static Dictionary<string, GhostUnit> m_registeredUnits = new Dictionary<string, GhostUnit>();
        public static GhostUnit Create(string shortName, string fullName, int id, int categoryId)
        {
            // Short names must be unique across the process: a second Create with the same short
            // name throws and leaves the first unit in place.
            if (m_registeredUnits.ContainsKey(shortName))
            {
                throw new ArgumentException("A GhostUnit with the shortName " + shortName + " has already been declared.");
            }
            GhostUnit m_unit = new GhostUnit() { ShortName = shortName, Name = fullName, UnitId = id, CategoryId = categoryId };
            m_registeredUnits.Add(shortName, m_unit);
            return m_unit;
        }

        public static void Reload()
        {
            foreach (GhostUnit unit in m_registeredUnits.Values)
            {
                DataManagement.Data.UnitCategory category = DataManagement.Data.UnitManager.GetUnitCategory(unit.CategoryId);
                // Units whose category id is not loaded are skipped, and the Contains check stops
                // repeated Reload calls from adding the same unit twice.
                if (category != null && !category.Units.Contains(unit))
                {
                    DataManagement.Data.UnitManager.GetUnitCategory(unit.CategoryId).Units.Add(unit);
                }
            }
        }
        #endregion
        #region Unit Members

        public int UnitId { get; set; }

        public int CategoryId { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public double Offset { get; set; }

        public double Multiplier { get; set; }

        public bool IsComplex { get; set; }

        /// <summary>
        /// The list-valued members return null and IsVisible returns false, so only the values
        /// passed to Create and the settable properties carry data.
        /// </summary>
        public ArrayList CategoriesList
        {
            get
            {
                return null;
            }
        }

        public string CategoriesString { get; set; }

        public ArrayList PowersList
        {
            get
            {
                return null;
            }
        }

        public string PowersString { get; set; }

        public ArrayList IdList
        {
            get
            {
                return null;
            }
        }

        public string IdString { get; set; }

        public bool IsVisible
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}

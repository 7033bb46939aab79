/*
 * Looks up fixed unit categories by numeric id through UnitManager on every read, so each result
 * reflects whatever units were last loaded.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Units
{
    public static class Categories
    {
        public static UnitCategory Length
        {
            get { return GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(3); }
        }

        public static UnitCategory Concentration
        {
            get { return GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(6); }
        }

        public static UnitCategory Temperature
        {
            get { return GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(33); }
        }

        public static UnitCategory EnergyDensity
        {
            // Uses the EnergyDensityId constant because ValidateCategories inserts this category
            // under that same id whenever this lookup returns null.
            get { return GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(EnergyDensityId); }
        }

        public static UnitCategory RedoxPotential
        {
            get { return GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(32); }
        }

        public static int EnergyDensityId
        {
            get { return 57; }
        }
    }
}

/*
 * Extends the core KnownTables with the well profile tables. Six properties look up their table
 * name in the WellProfileService.Instance settings on every read, so no name is cached here. The
 * template and annotation tables use fixed names.
 */
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.WellProfiles.Services;

namespace GALMETRA.DataManagement.WellProfiles.Data
{
    public class KnownTables : Core.Data.KnownTables
    {
        /// <summary>
        /// Each read calls GetWellProfileSettings again, so a changed LithologyTable setting is
        /// used on the next access.
        /// </summary>
        public static Table Lithology { get { return GetTable(WellProfileService.Instance.GetWellProfileSettings().LithologyTable); } }
        public static Table Drilling { get { return GetTable(WellProfileService.Instance.GetWellProfileSettings().DrillingTable); } }
        public static Table Casing { get { return GetTable(WellProfileService.Instance.GetWellProfileSettings().CasingTable); } }
        public static Table WaterLevel { get { return GetTable(WellProfileService.Instance.GetWellProfileSettings().WaterLevelTable); } }
        public static Table Screen { get { return GetTable(WellProfileService.Instance.GetWellProfileSettings().ScreenTable); } }
        public static Table Filling { get { return GetTable(WellProfileService.Instance.GetWellProfileSettings().FillingTable); } }
        public static Table WellProfileTemplate { get { return GetTable("BHLP"); } }
        public static Table WellProfileAnnotation { get { return GetTable("WellProfileAnnotation"); } }
    }
}

/*
 * Extends the core KnownFields with typed access to the Map table's fields. Each field is looked
 * up by its Structure.Map column name in KnownTables.Map. Every property repeats the lookup on
 * each read and caches nothing.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.MapManager.Data
{
    /// <summary>
    /// Field names must match the column names of the Map table (Structure.Map).
    /// </summary>
    public class KnownFields : GALMETRA.DataManagement.Core.Data.KnownFields
    {
        public static class Map
        {
            public static Field Id => KnownTables.Map[Structure.Map.Id];

            public static Field ProjectId => KnownTables.Map[Structure.Map.Project];

            public static Field Name => KnownTables.Map[Structure.Map.Name];

            public static Field FolderId => KnownTables.Map[Structure.Map.FolderId];

            public static Field Data => KnownTables.Map[Structure.Map.Data];

            public static Field Version => KnownTables.Map[Structure.Map.Version];
        }
    }
}

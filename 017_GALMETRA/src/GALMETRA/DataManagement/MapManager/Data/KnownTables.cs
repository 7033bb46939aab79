/*
 * Adds the Map table to the core KnownTables. It is fetched by its Structure.Map name through
 * GetTable on every read.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.MapManager.Data
{
    public class KnownTables : GALMETRA.DataManagement.Core.Data.KnownTables
    {
        public static Table Map
        {
            get
            {
                return GetTable(Structure.Map.TableName);
            }
        }
    }
}

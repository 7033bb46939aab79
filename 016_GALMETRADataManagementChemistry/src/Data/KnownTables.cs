/*
 * Adds Table accessors for the three symbol tables, each fetched by name through the inherited
 * GetTable on every read.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.Data
{
    public class KnownTables : GALMETRA.DataManagement.Core.Data.KnownTables
    {
        public static Table Symbol { get { return GetTable(Structure.Symbol.TableName); } }
        public static Table SymbolGroup { get { return GetTable(Structure.SymbolGroup.TableName); } }
        public static Table SymbolSample { get { return GetTable(Structure.SymbolSample.TableName); } }
    }
}

/*
 * Resolves the four plot tables by their database names through the inherited GetTable, which is
 * called again on every property read. Subclassing the core KnownTables keeps the core tables
 * available through this same class.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.PlotModule.Data
{
    internal class KnownTables : GALMETRA.DataManagement.Core.Data.KnownTables
    {
        public static Table Plot
        {
            get
            {
                return GetTable("SYS_Plot");
            }
        }

        public static Table PlotTheme
        {
            get
            {
                return GetTable("SYS_PlotTheme");
            }
        }

        public static Table PlotTemplate
        {
            get
            {
                return GetTable("SYS_PlotTemplate");
            }
        }

        public static Table PlotCollection
        {
            get
            {
                return GetTable("SYS_PlotCollection");
            }
        }
    }
}

/*
 * Resolves the plot design, template and type tables by the names in Structure, calling GetTable
 * each time a property is read.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.TimeSeriesModule.Data
{
    class KnownTables : GALMETRA.DataManagement.Core.Data.KnownTables
    {
        public static Table PlotDesign => GetTable(Structure.PlotDesign.TableName);
        public static Table PlotTemplate => GetTable(Structure.PlotTemplate.TableName);
        public static Table PlotType => GetTable(Structure.PlotType.TableName);
    }
}

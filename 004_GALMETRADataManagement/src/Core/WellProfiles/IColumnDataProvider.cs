/*
 * Declares the lookups a well profile column calls to get its data: the well profile settings, the
 * interval, depth and water-level tables for a given column, the station data of a table, and
 * field and table definitions looked up by name.
 */
using System.Data;

namespace GALMETRA.DataManagement.Core.WellProfiles
{
    public interface IColumnDataProvider
    {
        IWellProfileSettings GetWellProfileSettings();

        DataTable GetIntervalData(GALMETRA.DataManagement.WellProfiles.IntervalColumn intervalColumn);
        DataTable GetDepthData(GALMETRA.DataManagement.WellProfiles.DepthColumn depthColumn);
        DataTable GetWaterLevelData(GALMETRA.DataManagement.WellProfiles.WaterLevelColumn depthColumn);
        DataTable GetStationData(DataManagement.Data.Table table);

        DataManagement.Data.Field GetField(string tableName, string fieldName);
        DataManagement.Data.Table GetTable(string tableName);
    }
}

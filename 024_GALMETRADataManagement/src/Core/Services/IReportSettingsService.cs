/*
 * Report settings store with lookup by type, name or id, inserts, updates and deletes that each
 * return an int, and a change event. The type is passed as an int, so callers cast ReportType; for
 * example (int)ReportType.Query is 11.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// The codes are not contiguous: 10 through 15, then Plot at 19, and Unknown at -1. _3DView
    /// starts with an underscore because C# identifiers cannot begin with a digit.
    /// </summary>
    public enum ReportType { Unknown = -1, Station = 10, Query = 11, Map = 12, CrossSection = 13, _3DView = 14, BHLP = 15, Plot = 19 };

    public delegate void ReportSettingsItemsChangedHandler(object sender, EventArgs e);
    public interface IReportSettingsService
    {
        event ReportSettingsItemsChangedHandler ReportSettingsItemsChanged;
        List<IReportSettings> GetReportSettingsByType(int type);
        IReportSettings GetReportSettingsByName(string name, int type);
        IReportSettings GetReportSettingById(int id);
        int UpdateReportSettings(IReportSettings reportSettings);
        int UpdateReportSettings(int id, int type, string name, Nullable<int> folderId, string data);
        int InsertReportSettings(IReportSettings reportSettings);
        int InsertReportSettings(string Name, int type, Nullable<int> folderId, string jsonData);
        int DeleteReportSettings(int id);
        int DeleteReportSettings(IReportSettings settings);
    }
}

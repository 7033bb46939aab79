/*
 * Plain data holder built by ReportSettingService. An Id of 0 or less marks a setting not yet
 * stored: inserts require that, and updates reject it.
 */
using System;

namespace GALMETRA.DataManagement.Core.Services
{
    class ReportSettings : IReportSettings
    {
        public int Id { get; set; }
        public int? FolderId { get; set; }
        public string Name { get; set; }
        public int ProjectId { get; set; }
        public int Type { get; set; }
        public string Data { get; set; }

        public ReportSettings()
        {

        }
    }
}

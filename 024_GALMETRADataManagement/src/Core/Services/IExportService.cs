/*
 * Export contract: writes tables and Infragistics grids to files in the formats of ExportFileType,
 * fills Office templates, and keeps a list of web publish destinations. The read-only folder and
 * file name properties group fixed locations for online sharing, mobile data collection, FTP and
 * Office templates.
 */
using System.Data;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using System.Text;
using GALMETRA.Common.Net;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IExportService
    {

        #region Standard Folders
        string OnlineSharingDefaultProjectFolder { get; }
        string OnlineSharingScriptsZipSource { get; }
        string MobileDataCollectionDefaultProjectFolder { get; }
        string OnlineSharingTemporaryFolder { get; }
        string EDDTemplateJSONFileName { get; }
        string ZalnevexStationsFileName { get; }
        string MobileDataCollectionScriptsZipFile { get; }
        string MobileFolderName { get; }
        string MobileWebFolder { get; }
        string MobileLinksProjectFolder { get; }
        string MobileLinksFileName { get; }
        string WHFtpHost { get; }
        string WHFtpMobileBaseFolder { get;}
        string MobileDataFolder { get; }
        string OfficeTemplatesFolderPath { get; }
        string ExcelChartsTemplatesFolderPath { get; }
        string ExcelTablesTemplatesFolderPath { get; }
        string ExcelPivotTablesTemplatesFolderPath { get; }
        string PPTBHLPTemplatesFolderPath { get; }
        string PPTQueriesTemplatesFolderPath { get; }
        string PPTCrossSectionsTemplatesFolderPath { get; }
        string PPTMapsTemplatesFolderPath { get; }
        string PPT3DViewTemplatesFolderPath { get; }
        string WordCOCTemplatesFolderPath { get; }
        string WordEventPlansTemplatesFolderPath { get; }
        string WordEventPlansTemplatesFile { get; }
        #endregion

        void Export(DataTable data);
        /// <summary>
        /// The two grid overloads differ only by a data type filter string; both take a flag for
        /// whether hidden columns are exported.
        /// </summary>
        void Export(UltraGrid dataGrid, bool includeHiddenColumns);
        void Export(UltraGrid dataGrid, string dataTypefilter, bool includeHiddenColumns);
        /// <summary>
        /// Reports the written path through the out fileName and returns a bool. promptToOpen
        /// defaults to true, and that default is compiled into callers.
        /// </summary>
        bool ExportDataTableToCSVFile(DataTable data, out string fileName, Encoding encoding, bool promptToOpen = true);
        /// <summary>
        /// Same as the next overload, without the Encoding argument.
        /// </summary>
        bool ExportDataTableToFile(DataTable data, ExportFileType exportType, string fileName);
        bool ExportDataTableToFile(DataTable data, ExportFileType exportType, string fileName, Encoding encoding);
        /// <summary>
        /// includeNotVisibleColumns plays the role that includeHiddenColumns has in the other grid
        /// methods.
        /// </summary>
        bool ExportUltraGridToFile(UltraGrid data, ExportFileType exportType, string fileName, bool includeNotVisibleColumns);

        /// <summary>
        /// Paired with GetWebLinkList: this method takes a whole list of destinations and the other
        /// returns one.
        /// </summary>
        void UpdateWebLinkList(List<PublishDestinationInfo> links);
        List<PublishDestinationInfo> GetWebLinkList();
        void ExportToExcelTemplate(DataTable queryTable, string header);
        void ExportToExcelTemplate(UltraGrid data, string header, bool includeHiddenColumns);
        void ExportToExcelChartTemplate(DataTable queryTable);
        void ExportToExcelPivotTemplate(string queryName);
    }
}

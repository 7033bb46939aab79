/*
 * Module numbers start at 1, so no module has id zero.
 */
namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Member IDs for the known Application Modules.
    /// </summary>
    public enum ModuleId
    {     
        Station = 1,
        Query,
        TimeSeries,
        /// <summary>
        /// BoreholeLog is set to 5, so 4 is skipped. The members after it continue 6, 7 and so on,
        /// up to QcReportModule at 18.
        /// </summary>
        BoreholeLog = 5,
        Map,
        CrossSection,
        _3DScene,
        Reports,
        OnlineSharing,
        Plot,
        Sample,
        Statistics,
        ReportSettings,
        Simulations,
        Import,
        TrendTest,
        QcReportModule
    }
}

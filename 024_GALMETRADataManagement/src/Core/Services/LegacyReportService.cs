using System;
using System.Runtime.InteropServices;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Provides access to the old report editor.
    /// </summary>
    public class LegacyReportService : IReportEditorService
    {
        #region ZALNEVEX_OpenDBReport
        /// <summary>
        /// Open a new report using the passed in request string.
        /// </summary>
        /// <param name="strTitle">Title for the new report document.</param>
        /// <param name="strName">Name of the report to open from the database.</param>
        /// <param name="template_report">Open the report as a template?</param>
        /// <remarks>
        /// If there is no report document open when this function is called, a new report 
        /// document will be created, the database will be opened, and the requested report 
        /// will be opened and displayed if possible.
        /// If a report document is already open when this function is called then the 
        /// database is initially closed, then the requested report is opened and displayed.
        /// If the database is already open then tag and/or name for the request will be merged 
        /// with those already appearing in the Report List for the Report Document.
        /// </remarks>
        [DllImport("hgbrpt.dll", EntryPoint = "open_dbreport", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_OpenDBReport(string strTitle, string strName, bool template_report);
        #endregion

        #region ZALNEVEX_InitReport
        /// <summary>
        /// This command will open a ODBC connection to HGAnalyst, get PID, 
        /// set FieldList and DisplayFieldList, and print report
        /// </summary>
        /// <param name="strConn">Connection String.</param>
        /// <param name="idProject">ProjectID.</param>
        [DllImport("hgbrpt.dll", EntryPoint = "init_report", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_InitReport(string strConn, int idProject);
        #endregion

        #region ZALNEVEX_CloseReport
        /// <summary>
        /// CloseReports Report_Document out. Must call this procedure to terminate program and 
        /// avoid memory leaks. 
        /// </summary>
        [DllImport("hgbrpt.dll", EntryPoint = "close_report", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_CloseReport();
        #endregion

        #region ZALNEVEX_NewQReport
        /// <summary>
        /// This command will open a ODBC connection to HGAnalyst, create a new report layout, 
        /// create a new reportList for this new report, get PID for all queries, set FieldList 
        /// and DisplayFieldList, and print report.
        /// </summary>
        /// <param name="strConn"> ODBC connection string</param>
        /// <param name="strSQLCmd"> SQL Command </param>
        /// <param name="strTitle"> Report Title </param>
        /// <param name="nReportType"> Report Type </param>
        /// <param name="reportCallback">A delegate to a function to be called when a HGRViewerError occurs</param>
        [DllImport("hgbrpt.dll", EntryPoint = "new_qreport", CharSet = CharSet.Ansi)]
        private static extern bool ZALNEVEX_NewQReport(string strConn, string strSQLCmd, string strTitle, int nReportType, IntPtr reportCallback);

        #endregion

        #region IReportEditorService Members
        /// <summary>
        /// Occurs when a query is sent to the report editor.
        /// </summary>
        public event EventHandler<IQueryRecord> LaunchReportEditorFromDataQuery;

        /// <summary>
        /// Occurs when a query is sent to the 3D plume interpolator.
        /// </summary>
        public event EventHandler<IQueryRecord> LaunchInterpolate3DPlumeFromDataQuery;

        /// <summary>
        /// Occurs when a query is sent to the lab QC assessment.
        /// </summary>
        public event EventHandler<IQueryRecord> LaunchPerformLabQCAssessmentFromDataQuery;

        /// <summary>
        /// Sends a query to an old report editor form.
        /// </summary>
        /// <param name="queryRecord">The query to be sent.</param>
        public void LaunchQueryReport(IQueryRecord queryRecord)
        {
            // The event is raised only when a subscriber exists, so with no handlers the call does
            // nothing and the query is dropped silently.
            if (LaunchReportEditorFromDataQuery != null)
                LaunchReportEditorFromDataQuery(this, queryRecord);
        }

        /// <summary>
        /// Sends a query to the 3D plume interpolator.
        /// </summary>
        /// <param name="queryRecord">The query to be sent.</param>
        public void Launch3DInterpolator(IQueryRecord queryRecord)
        {
            // With no subscriber the query is ignored; the handler decides how the interpolator
            // opens.
            if (LaunchInterpolate3DPlumeFromDataQuery != null)
                LaunchInterpolate3DPlumeFromDataQuery(this, queryRecord);
        }

        /// <summary>
        /// Sends a query to the lab QC assessment.
        /// </summary>
        /// <param name="queryRecord">The query to be sent.</param>
        public void LaunchQAQC(IQueryRecord queryRecord)
        {
            // With no subscriber the query is ignored; the handler decides how the assessment
            // runs.
            if (LaunchPerformLabQCAssessmentFromDataQuery != null)
                LaunchPerformLabQCAssessmentFromDataQuery(this, queryRecord);
        }

        /// <summary>
        /// Launch built-in report editor and display the open database reports.
        /// </summary>
        /// <param name="name">Name of the report to open.</param>
        public void OpenReport(string name)
        {
            // The native call passes false so the report opens as a report and not as a template;
            // the title is the literal "Report".
            ZALNEVEX_OpenDBReport("Report", name, false);
            // Usage is recorded after the native call returns, so an exception from the native
            // side skips the record.
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.OldReportEditor, "Open");
        }

        /// <summary>
        /// Opens a report template in Report Manager
        /// </summary>
        /// <param name="name">Name of the template to open.</param>
        public void OpenReportTemplate(string name)
        {
            // Passing true opens the named report as a template under the title "Template".
            ZALNEVEX_OpenDBReport("Template", name, true);
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.OldReportEditor, "Open");
        }

        /// <summary>
        /// Initial report engine
        /// 
        /// Deprecated: no longer in use
        /// </summary>
        /// <param name="strConn">Connection string.</param>
        /// <param name="idProject">Project ID.</param>
        public void InitReport(string strConn, int idProject)
        {
            // In a 64-bit process the method returns before the native library is loaded at all,
            // so the call is skipped there.
            if (Environment.Is64BitProcess)
                return;

            // The native library is loaded on the first call into it, so only 32-bit processes
            // ever touch it.
            ZALNEVEX_InitReport(strConn, idProject);
        }

        /// <summary>
        /// Closes report engine
        /// 
        /// Deprecated: no longer in use
        /// </summary>
        public void CloseReport()
        {
            // Same 64-bit guard as InitReport; the native close is never attempted in a 64-bit
            // process.
            if (Environment.Is64BitProcess)
                return;

            // The native declaration says this must be called to end the report document and
            // release its memory.
            ZALNEVEX_CloseReport();
        }

        /// <summary>
        /// The NewQReport function allows you to create reports from the supplied database server name.
        /// </summary>
        /// <param name="strConn">ODBC connection string</param>
        /// <param name="strSQLCmd">SQL Command</param>
        /// <param name="strTitle">Report Title</param>
        /// <param name="reportCallback">A function to be called when a HGRViewerError occurs</param>
        public bool NewQReport(string strConn, string strSQLCmd, string strTitle, ReportCallbackDelegate reportCallback)
        {
            // create the report callback delegate for use in native code
            IntPtr callbackPtr = Marshal.GetFunctionPointerForDelegate(reportCallback);

            // The report type is fixed at 11 here, unlike NewDataReport, and the delegate is
            // converted without a null check. The caller must keep the delegate alive while native
            // code may still call it, because only the pointer is handed over.
            return ZALNEVEX_NewQReport(strConn, strSQLCmd, strTitle, 11, callbackPtr);
        }

        /// <summary>
        /// Creates a new station report
        /// </summary>
        /// <param name="strConn">ODBC connection string</param>
        /// <param name="strSQLCmd">SQL Command</param>
        /// <param name="strTitle">Report Title</param>
        /// <param name="reportCallback">A function to be called when a HGRViewerError occurs</param>
        public bool NewStationReport(string strConn, string strSQLCmd, string strTitle, ReportCallbackDelegate reportCallback)
        {
            // Station reports share the native entry point and differ only in the report type
            // value.
            return NewDataReport(strConn, strSQLCmd, strTitle, (int)ReportType.Station, reportCallback);
        }

        /// <summary>
        /// Creates a new query report
        /// </summary>
        /// <param name="strConn">ODBC connection string</param>
        /// <param name="strSQLCmd">SQL Command</param>
        /// <param name="strTitle">Report Title</param>
        /// <param name="reportCallback">A function to be called when a HGRViewerError occurs</param>
        public bool NewQueryReport(string strConn, string strSQLCmd, string strTitle, ReportCallbackDelegate reportCallback)
        {
            // Query reports pass their own report type value to the same native entry point.
            return NewDataReport(strConn, strSQLCmd, strTitle, (int)ReportType.Query, reportCallback);
        }

        /// <summary>
        /// Creates a new data report
        /// </summary>
        /// <param name="strConn">ODBC connection string</param>
        /// <param name="strSQLCmd">SQL Command</param>
        /// <param name="strTitle">Report Title</param>
        /// <param name="type">The type of report</param>
        /// <param name="reportCallback">A function to be called when a HGRViewerError occurs</param>
        private bool NewDataReport(string strConn, string strSQLCmd, string strTitle, int type, ReportCallbackDelegate reportCallback)
        {
            // create the report callback delegate for use in native code
            IntPtr callbackPtr = reportCallback == null
                ? IntPtr.Zero
                : Marshal.GetFunctionPointerForDelegate(reportCallback);

            // A null callback becomes IntPtr.Zero, so the native side gets no error callback. Any
            // non-null delegate must outlive the native use of the pointer.
            return ZALNEVEX_NewQReport(strConn, strSQLCmd, strTitle, type, callbackPtr);
        } 
        #endregion
    }
}

using System;
using GALMETRA.DataManagement.Core.Services;
using Microsoft.Practices.CompositeUI;
using GALMETRA.DataManagement.Infrastructure.Library.Utility;


namespace GALMETRA.DataManagement.ReportEditor.Services
{
    /// <summary>
    /// Registered with CompositeUI as IReportEditorService and created only when first requested.
    /// </summary>
    [Service(typeof(IReportEditorService), AddOnDemand = true)]
    public class ReportService : IReportEditorService
    {
        /// <summary>
        /// Entry points of the native report engine, with strings marshalled as ANSI. The DLL loads
        /// on the first call, so the 64-bit checks below keep InitReport and CloseReport from
        /// loading it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("hgbrpt.dll", EntryPoint = "open_dbreport", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification="Legacy code")]		
		private static extern void ZALNEVEX_OpenDBReport(string strTitle, string strName, bool template_report);

        [System.Runtime.InteropServices.DllImport("hgbrpt.dll", EntryPoint = "init_report", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "Legacy code")]		
		private static extern void ZALNEVEX_InitReport(string strConn, int idProject);
		
        [System.Runtime.InteropServices.DllImport("hgbrpt.dll", EntryPoint = "close_report", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "Legacy code")]		
		private static extern void ZALNEVEX_CloseReport();

        [System.Runtime.InteropServices.DllImport("hgbrpt.dll", EntryPoint = "new_qreport", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "Legacy code")]		
		private static extern bool ZALNEVEX_NewQReport(string strConn, string strSQLCmd, string strTitle, int nReportType, IntPtr reportCallback);

        /// <summary>
        /// Opens the saved report.
        /// </summary>
        /// <param name="name">The name.</param>
        public void OpenReport(string name)
        {
            // Passing the title "Report" with the template flag false opens a saved report. The
            // usage event is sent only after the native call returns.
            ZALNEVEX_OpenDBReport("Report", name, false);
            AnonymousUsageAPI.SendUserAction("Old Report", "Opened");
        }

        /// <summary>
        /// Opens the report template.
        /// </summary>
        /// <param name="name">The name.</param>
        public void OpenReportTemplate(string name)
        {
            ZALNEVEX_OpenDBReport("Template", name, true);
            AnonymousUsageAPI.SendUserAction("Old Report Template", "Opened");
        }

        /// <summary>
        /// Inits the report.
        /// </summary>
        /// <param name="strConn">The string conn.</param>
        /// <param name="idProject">The id project.</param>
        public void InitReport(string strConn, int idProject)
        {
            // Old report module is not compatible for x64 and hangs forever when trying to display a report
            if (Environment.Is64BitProcess)
            {
                // Skipping this leaves the native engine uninitialised in 64-bit processes.
                return;
            }

            ZALNEVEX_InitReport(strConn, idProject);
        }

        /// <summary>
        /// Closes the report.
        /// </summary>
        public void CloseReport()
        {
            // Old report module is not compatible for x64 and hangs forever when trying to display a report
            if (!Environment.Is64BitProcess)
            {
                ZALNEVEX_CloseReport();
            }
        }

        /// <summary>
        /// Creates the new query report.
        /// </summary>
        /// <param name="strConn">The string conn.</param>
        /// <param name="strSQLCmd">The string SQL CMD.</param>
        /// <param name="strTitle">The title.</param>
        /// <param name="reportCallback"></param>
        /// <returns></returns>
        public bool NewQReport(string strConn, string strSQLCmd, string strTitle, ReportCallbackDelegate reportCallback)
        {
            // A null callback throws here, unlike in NewDataReport. The delegate must stay
            // referenced by the caller while native code may call it, because the function pointer
            // does not keep it alive.
            IntPtr callback = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(reportCallback);
            // 11 is ReportType.Query.
            return ZALNEVEX_NewQReport(strConn, strSQLCmd, strTitle, 11, callback);
        }

        public bool NewStationReport(string strConn, string strSQLCmd, string strTitle, ReportCallbackDelegate reportCallback)
        {
            // 10 is ReportType.Station.
            return NewDataReport(strConn, strSQLCmd, strTitle, 10, reportCallback);
        }

        public bool NewQueryReport(string strConn, string strSQLCmd, string strTitle, ReportCallbackDelegate reportCallback)
        {
            // 11 is ReportType.Query, the same type NewQReport uses, but this path accepts a null
            // callback.
            return NewDataReport(strConn, strSQLCmd, strTitle, 11, reportCallback);
        }

        private bool NewDataReport(string strConn, string strSQLCmd, string strTitle, int type, ReportCallbackDelegate reportCallback)
        {
            // A null callback is passed to the engine as a zero pointer.
            IntPtr callback = (reportCallback == null) ? IntPtr.Zero : System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(reportCallback);
            return ZALNEVEX_NewQReport(strConn, strSQLCmd, strTitle, type, callback);
        }
    }
}

/*
 * Report editor service: launches reports, 3D interpolation and lab QC assessment for a query
 * record, and opens and initializes reports against a connection string and project id. It also
 * creates new reports from an SQL command and a title, and has three events that carry a query
 * record.
 */
using System;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IReportEditorService
    {
        event EventHandler<IQueryRecord> LaunchReportEditorFromDataQuery;
        event EventHandler<IQueryRecord> LaunchInterpolate3DPlumeFromDataQuery;
        event EventHandler<IQueryRecord> LaunchPerformLabQCAssessmentFromDataQuery;
        void Launch3DInterpolator(IQueryRecord queryRecord);
        void LaunchQueryReport(IQueryRecord queryRecord);
        void LaunchQAQC(IQueryRecord queryRecord);
        void OpenReport(string name);
        void OpenReportTemplate(string name);
        void InitReport(string strConn, int idProject);
        void CloseReport();
        bool NewQReport(string strConn, string strSQLCmd, string strTitle, ReportCallbackDelegate reportCallback);
        bool NewQueryReport(string strConn, string strSQLCmd, string strTitle, ReportCallbackDelegate reportCallback);
        bool NewStationReport(string strConn, string strSQLCmd, string strTitle, ReportCallbackDelegate reportCallback);
    }
    
    /// <summary>
    /// Parameterless callback returning a bool. NewQReport, NewQueryReport and NewStationReport
    /// share one signature, return a bool and each take this callback.
    /// </summary>
    public delegate bool ReportCallbackDelegate();
}

/*
 * Office report contract: builds PowerPoint reports and templates, prints a query result into a
 * template, and adds controls to a report editor. It exposes OfficeReportCreated together with a
 * public method named to fire it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PrintReady;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IReportService
    {
        event EventHandler OfficeReportCreated;

        event EventHandler<ReportEditorLaunchingEventArgs> ReportEditorLaunching;

        void AddReportEditorControls(IReportEditor reportEditor);
        void FireOfficeReportCreated();

        void CreatePowerPointReport(string filePath, Slide[] slides, bool portraitOrientation);
        void CreatePowerPointTemplate(string filePath, List<string> queryTags, List<string> imageTags, string name);
        void PrintQueryToPowerPoint(string templateFilePath, string outputFileName, DataTable queryResult, IQueryRecord queryRecord);
    }

}

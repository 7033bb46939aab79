/*
 * Places one report component in a named rectangle. The constructor asks the given tool for a new
 * component, so a null tool fails at construction.
 */
using System;
using System.Drawing;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.ReportEditor.Services
{
    [Serializable]
    public class ReportComponentHost
    {
        public string Name { get; set; }

        public RectangleF Area { get; set; }

        public IReportTool ReportTool { get; }

        public IReportComponent Component { get; }

        public ReportComponentHost(IReportTool reportTool)
        {
            ReportTool = reportTool;
            Component = ReportTool.CreateNewComponent();
        }
    }
}

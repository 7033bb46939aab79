/*
 * Named, ordered list of report tools. GetTools returns the internal list itself, so changes a
 * caller makes to it change this collection too.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Services
{
    public class ReportToolCollection : IReportToolCollection
    {
        public string Name { get; set; }


        List<IReportTool> m_tools = new List<IReportTool>();


        public void AddTool(IReportTool tool)
        {
            m_tools.Add(tool);
        }
        public List<IReportTool> GetTools()
        {
            return m_tools;
        }

    }
}

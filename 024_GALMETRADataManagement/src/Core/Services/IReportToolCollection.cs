/*
 * Named group of report tools, returned as a list.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IReportToolCollection
    {
        string Name { get; }
        List<IReportTool> GetTools();
    }
}

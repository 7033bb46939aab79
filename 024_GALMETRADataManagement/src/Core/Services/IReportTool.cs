/*
 * Report tool with a name and an icon that creates new components.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IReportTool
    {
        string Name { get; }
        Image Icon { get; }
        IReportComponent CreateNewComponent();
    }
}

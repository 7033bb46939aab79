/*
 * Abstract report tool with a settable name and icon; each subclass decides what component
 * CreateNewComponent builds.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Core.Services
{
    public abstract class ReportTool : IReportTool
    {

        public string Name { get; set; }


        public Image Icon { get; set; }

        public abstract IReportComponent CreateNewComponent();
    }
}

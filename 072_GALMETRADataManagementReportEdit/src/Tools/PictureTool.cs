/*
 * Toolbox entry named Image whose components are PictureComponent instances with an empty file
 * path.
 */
using System.Drawing;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.ReportEditor.Tools
{
    public class PictureTool : ReportTool
    {
        public PictureTool()
        {
            Name = "Image";
            Icon = Properties.Resources.photo_landscape;
        }

        public override IReportComponent CreateNewComponent()
        {
            return new PictureComponent();
        }
    }

}

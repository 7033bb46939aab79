using System.IO;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.ExportModule.PrintToPowerPoint;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Print to PowerPoint for a cross section: the section drawn off screen to an image, then the
    /// export module's "send image to PowerPoint" dialog with the "PPT Cross Sections" templates.
    /// </summary>
    public class PrintToPowerPointForm : SendImageToPowerPoint
    {
        public PrintToPowerPointForm(ImageCreator imageCreator, ICrossSection crossSection)
            : base(CoreServices.Export.PPTCrossSectionsTemplatesFolderPath, CreateImage(imageCreator, crossSection), crossSection.Name)
        {
        }

        private static string CreateImage(ImageCreator imageCreator, ICrossSection crossSection)
        {
            string imagePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bmp");
            imageCreator.CreateImage(crossSection, imagePath);
            return imagePath;
        }
    }
}

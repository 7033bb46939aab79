/*
 * Image component: draws its picture file into the given area, or a stock landscape picture when
 * the file is missing, and gives no Open XML element, so export leaves it out.
 */
using System.Drawing;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.ReportEditor.Tools
{
    public class PictureComponent : IReportComponent
    {
        public string FilePath { get; set; } = string.Empty;

        public void Draw(Graphics g, RectangleF area)
        {
            if (File.Exists(FilePath))
            {
                // The image is loaded from disk on each draw and disposed right after.
                using (var img = Image.FromFile(FilePath))
                {
                    g.DrawImage(img, area);
                }
            }
            else
                g.DrawImage(Properties.Resources.photo_landscape, area);
        }

        public object GetElement()
        {
            return null;
        }
    }


}

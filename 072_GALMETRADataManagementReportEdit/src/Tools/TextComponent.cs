using DocumentFormat.OpenXml.Drawing;
using System.Drawing;
using GALMETRA.DataManagement.Core.Services;
using Text = DocumentFormat.OpenXml.Drawing.Text;

namespace GALMETRA.DataManagement.ReportEditor.Tools
{
    public class TextComponent : IReportComponent
    {
        public string Text { get; set; } = string.Empty;
        
        public void Draw(Graphics g, RectangleF area)
        {
            // Text wraps inside area; anything falling outside it is clipped.
            g.DrawString(Text, SystemFonts.DefaultFont, Brushes.Black, area);
        }

        /// <summary>
        /// Builds a WordprocessingML paragraph (the body of the exported document takes no
        /// other), holding all text in one run.
        /// </summary>
        public object GetElement()
        {
            return new DocumentFormat.OpenXml.Wordprocessing.Paragraph(
                new DocumentFormat.OpenXml.Wordprocessing.Run(
                    new DocumentFormat.OpenXml.Wordprocessing.Text(this.Text)));
        }
    }
}

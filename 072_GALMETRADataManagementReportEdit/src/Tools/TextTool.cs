/*
 * Toolbox entry named Text with a text icon; each component it creates is a new TextComponent.
 */
using System.Drawing;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using RunProperties = DocumentFormat.OpenXml.Wordprocessing.RunProperties;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.ReportEditor.Tools
{
    public class TextTool : ReportTool
    {
        public TextTool()
        {
            Name = "Text";
            Icon = Properties.Resources.text_binary;
        }

        public override IReportComponent CreateNewComponent()
        {
            return new TextComponent();
        }
    }
}

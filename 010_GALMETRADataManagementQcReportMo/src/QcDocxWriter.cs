/*
 * Packages already rendered page bitmaps into a Word document. Write creates the package and, for
 * each bitmap, AddPng stores it as a PNG image part and returns its relationship ID, which
 * ImageParagraph embeds in an inline picture sized to the content area. Every page after the first
 * is preceded by a page-break paragraph, and one closing section sets the page size and margins
 * for all of them. Write never disposes the bitmaps, so the caller keeps ownership of them.
 */
namespace GALMETRA.DataManagement.QcReportModule
{
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Wordprocessing;
    using NOpenXml = DocumentFormat.OpenXml.Wordprocessing;
    using NDrawing = DocumentFormat.OpenXml.Drawing;
    using NPictures = DocumentFormat.OpenXml.Drawing.Pictures;
    using NWp = DocumentFormat.OpenXml.Drawing.Wordprocessing;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;

    /// <summary>
    /// Writes the composed report as a real .docx: one PNG image per page
    /// (the text is not selectable) on a US Letter page with 0.5"
    /// margins. Uses the OpenXml SDK (DocumentFormat.OpenXml.dll).
    /// </summary>
    internal static class QcDocxWriter
    {
        /// <summary>
        /// English Metric Units per inch, the DrawingML length unit; for example, 7.5 in becomes
        /// 6,858,000 EMU.
        /// </summary>
        private const long EmuPerInch = 914400;

        // Page = content + margins. Content is the rendered size in inches;
        // margins put the US-Letter page a half inch larger on each side.
        private const uint TwipsLetterW = 12240, TwipsLetterH = 15840, TwipsHalfInch = 720;

        /// <summary>
        /// contentWin and contentHin are in inches, and every picture gets that same extent, so
        /// each bitmap is stretched to it whatever its pixel size. An empty list still yields a
        /// valid document holding only the section settings.
        /// </summary>
        public static void Write(string path, List<Bitmap> pages, float contentWin, float contentHin)
        {
            // The cast truncates to whole EMU; 10.0 in gives 9,144,000.
            long cx = (long)(contentWin * EmuPerInch);
            long cy = (long)(contentHin * EmuPerInch);

            using (WordprocessingDocument doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = doc.AddMainDocumentPart();
                main.Document = new Document();
                Body body = new Body();

                for (int i = 0; i < pages.Count; i++)
                {
                    // The break sits in its own paragraph before every page but the first, so no
                    // blank page trails the last image.
                    if (i > 0) body.Append(new Paragraph(new Run(new Break() { Type = BreakValues.Page })));
                    string rel = AddPng(main, pages[i]);
                    // i + 1 gives each drawing a distinct, nonzero docPr id.
                    body.Append(ImageParagraph(rel, cx, cy, (uint)(i + 1)));
                }

                // Appended after all image paragraphs because Word expects the body's section
                // properties last; 12240 x 15840 twips is 8.5 x 11 in at 1440 twips per inch.
                body.Append(new SectionProperties(
                    new NOpenXml.PageSize { Width = TwipsLetterW, Height = TwipsLetterH },
                    new NOpenXml.PageMargin { Top = (int)TwipsHalfInch, Bottom = (int)TwipsHalfInch,
                        Left = TwipsHalfInch, Right = TwipsHalfInch, Header = 0, Footer = 0, Gutter = 0 }));
                main.Document.Append(body);
                main.Document.Save();
            }
        }

        /// <summary>
        /// Returns the relationship ID that the picture's Blip Embed must reference to show this
        /// image.
        /// </summary>
        private static string AddPng(MainDocumentPart main, Bitmap bmp)
        {
            ImagePart part = main.AddImagePart(ImagePartType.Png);
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                // Save leaves the stream at its end; without rewinding, FeedData would copy no
                // bytes into the part.
                ms.Position = 0;
                part.FeedData(ms);
            }
            return main.GetIdOfPart(part);
        }

        /// <summary>
        /// The size appears twice, in the Inline Extent and the Transform2D Extents, and both take
        /// the same cx and cy. NoChangeAspect only locks the aspect ratio when the picture is
        /// resized in Word.
        /// </summary>
        private static Paragraph ImageParagraph(string relId, long cx, long cy, uint id)
        {
            return new Paragraph(new Run(new NOpenXml.Drawing(new NWp.Inline(
                new NWp.Extent { Cx = cx, Cy = cy },
                new NWp.EffectExtent { LeftEdge = 0, TopEdge = 0, RightEdge = 0, BottomEdge = 0 },
                new NWp.DocProperties { Id = id, Name = "QC page " + id },
                new NWp.NonVisualGraphicFrameDrawingProperties(new NDrawing.GraphicFrameLocks { NoChangeAspect = true }),
                new NDrawing.Graphic(new NDrawing.GraphicData(
                    new NPictures.Picture(
                        new NPictures.NonVisualPictureProperties(
                            new NPictures.NonVisualDrawingProperties { Id = id, Name = "QC page " + id },
                            new NPictures.NonVisualPictureDrawingProperties()),
                        new NPictures.BlipFill(new NDrawing.Blip { Embed = relId }, new NDrawing.Stretch(new NDrawing.FillRectangle())),
                        new NPictures.ShapeProperties(
                            new NDrawing.Transform2D(new NDrawing.Offset { X = 0, Y = 0 }, new NDrawing.Extents { Cx = cx, Cy = cy }),
                            new NDrawing.PresetGeometry(new NDrawing.AdjustValueList()) { Preset = NDrawing.ShapeTypeValues.Rectangle })))
                { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" })
            )
            { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U })));
        }
    }
}

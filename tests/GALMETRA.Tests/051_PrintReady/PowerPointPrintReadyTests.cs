/*
 * Tests PowerPointPrintReady on real presentation files. AddTags writes a template that carries
 * text tags, image tags and an optional query name. AddSlides then makes slides from that template
 * with the tags replaced. The helpers Slides and TextOf read the slides back in deck order, with
 * their non-empty paragraph text. The tests cover one slide per query row with images, a table
 * filled from a DataTable, a template without tags, and a file that is not a package.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using PrintReady;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace GALMETRA.Tests.PrintReady
{
    public class PowerPointPrintReadyTests
    {
        /// <summary>
        /// Only builds a random name; nothing is created until the code under test writes the file.
        /// </summary>
        private static string TempFile(string extension) => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);

        /// <summary>
        /// Follows SlideIdList, so slides come back in presentation order, not in part order.
        /// </summary>
        private static List<P.Slide> Slides(PresentationDocument document) =>
            document.PresentationPart.Presentation.SlideIdList.Elements<P.SlideId>()
                    .Select(id => ((SlidePart)document.PresentationPart.GetPartById(id.RelationshipId)).Slide).ToList();

        /// <summary>
        /// Empty paragraphs are dropped, so a tag replaced by null leaves no empty entry in the
        /// joined text.
        /// </summary>
        private static string TextOf(P.Slide slide) => string.Join("|", slide.Descendants<A.Paragraph>().Select(p => p.InnerText).Where(t => t != ""));

        [Fact]
        public void FillsAQueryTemplateWithOneSlidePerRow()
        {
            // As the report service does: a template tagged for a query, then one slide per row.
            string path = TempFile(".pptx");
            try
            {
                var ppr = new PowerPointPrintReady();
                // Two text tags, one image tag and the query name "Wells", which GetQueryname
                // reads back.
                ppr.AddTags(path, new List<string> { "#Well#", "#Depth#" }, new List<string> { "#Photo#" }, "Wells");
                Assert.Equal("Wells", ppr.GetQueryname(path));

                // Local factory for one slide per query row; each slide gets its own 40x20 bitmap.
                Slide Row(string well, string depth) => new Slide
                {
                    Placeholders = new[] { new Placeholder { Name = "#Well#", Value = well }, new Placeholder { Name = "#Depth#", Value = depth } },
                    ImagePlaceholders = new[] { new ImagePlaceholder { Name = "#Photo#", Image = new Bitmap(40, 20) } }
                };
                // Passed with true; afterwards the deck is expected to be portrait, with its
                // height greater than its width.
                ppr.AddSlides(path, new[] { Row("MW-1", "12.5"), Row("MW-2", null) }, true);

                using (var document = PresentationDocument.Open(path, false))
                {
                    List<P.Slide> slides = Slides(document);
                    // One slide per Slide entry, in the order given, with the null depth adding no
                    // text.
                    Assert.Equal(new[] { "MW-1|12.5", "MW-2" }, slides.Select(TextOf));
                    // The image tag's box became a picture of the photo's 2:1 proportions.
                    foreach (P.Slide slide in slides)
                    {
                        P.Picture picture = slide.Descendants<P.Picture>().Single();
                        Assert.Equal("#Photo#", picture.NonVisualPictureProperties.NonVisualDrawingProperties.Description.Value);
                        A.Extents size = picture.ShapeProperties.Transform2D.Extents;
                        // Width over height of a 40x20 bitmap is 2, checked to two decimal places.
                        Assert.Equal(2.0, (double)size.Cx.Value / size.Cy.Value, 2);
                        // The blip's embed id must resolve to an image part of the same slide.
                        Assert.NotNull(slide.SlidePart.GetPartById(picture.BlipFill.Blip.Embed.Value) as ImagePart);
                    }
                    P.SlideSize slideSize = document.PresentationPart.Presentation.SlideSize;
                    Assert.True(slideSize.Cy.Value > slideSize.Cx.Value);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FillsTheTableHoldingADataTagAndAddsTheSlideImage()
        {
            string path = TempFile(".pptx");
            string image = TempFile(".png");
            try
            {
                using (var bitmap = new Bitmap(30, 60)) bitmap.Save(image, System.Drawing.Imaging.ImageFormat.Png);
                var ppr = new PowerPointPrintReady();
                // This overload takes no image tags and an empty query name, which GetQueryname
                // later returns as "".
                ppr.AddTags(path, new List<string> { "#STATIONNAME#" }, "");
                using (var document = PresentationDocument.Open(path, true))
                {
                    // A one-cell table holding the data tag, as a template author draws it.
                    P.Slide slide = Slides(document)[0];
                    // The frame is built from raw XML with explicit namespaces; the table's single
                    // cell holds the data tag #Samples#.
                    slide.CommonSlideData.ShapeTree.Append(new P.GraphicFrame(
                        "<p:graphicFrame xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\">" +
                        "<p:nvGraphicFramePr><p:cNvPr id=\"9\" name=\"Table\"/><p:cNvGraphicFramePr/><p:nvPr/></p:nvGraphicFramePr>" +
                        "<p:xfrm><a:off x=\"0\" y=\"5000000\"/><a:ext cx=\"6000000\" cy=\"370840\"/></p:xfrm><a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/table\">" +
                        "<a:tbl><a:tblGrid><a:gridCol w=\"6000000\"/></a:tblGrid><a:tr h=\"370840\"><a:tc><a:txBody><a:bodyPr/><a:p><a:r><a:t>#Samples#</a:t></a:r></a:p></a:txBody></a:tc></a:tr></a:tbl>" +
                        "</a:graphicData></a:graphic></p:graphicFrame>"));
                    // The slide part is saved before the document closes, so the table is in the
                    // file that GetDataTags reads.
                    slide.Save();
                }

                // GetDataTags finds only the tag inside the table, not the text tag #STATIONNAME#.
                Assert.Equal(new[] { "#Samples#" }, PowerPointPrintReady.GetDataTags(path));
                Assert.Equal("", ppr.GetQueryname(path));

                // The table is named after the data tag #Samples# that its rows are meant to fill.
                var samples = new DataTable("#Samples#");
                // The header row is expected to show the caption, not the column name.
                samples.Columns.Add("Depth").Caption = "Depth (m)";
                samples.Rows.Add("3.5");
                var entry = new Slide
                {
                    Image = new global::PrintReady.Image { ImagePath = image, ImageDesc = "MW-1" },
                    Placeholders = new[] { new Placeholder { Name = "#STATIONNAME#", Value = "MW-1" } },
                    Data = new[] { samples }
                };
                ppr.AddSlides(path, new[] { entry }, false);

                using (var document = PresentationDocument.Open(path, false))
                {
                    P.Slide slide = Slides(document).Single();
                    A.Table table = slide.Descendants<A.Table>().Single();
                    // The first row holds the header caption and the second the single data row.
                    Assert.Equal(new[] { "Depth (m)", "3.5" }, table.Elements<A.TableRow>().Select(r => r.InnerText));
                    Assert.Equal("MW-1", slide.Descendants<P.Picture>().Single().NonVisualPictureProperties.NonVisualDrawingProperties.Description.Value);
                    Assert.Contains("MW-1", TextOf(slide).Split('|'));
                }
            }
            finally
            {
                File.Delete(path);
                File.Delete(image);
            }
        }

        [Fact]
        public void ATemplateWithoutTagsGetsNewSlidesAndANonPackageIsAFormatError()
        {
            string path = TempFile(".pptx");
            string notAPackage = TempFile(".ppt");
            try
            {
                // A new path with no template: two empty Slide objects are expected to give two
                // slides.
                new PowerPointPrintReady().AddSlides(path, new[] { new Slide(), new Slide() }, false);
                // A null slide list adds nothing, so the count stays at 2.
                new PowerPointPrintReady().AddSlides(path, null, false);
                using (var document = PresentationDocument.Open(path, false))
                {
                    Assert.Equal(2, Slides(document).Count);
                }

                File.WriteAllText(notAPackage, "legacy binary deck");
                // Plain text with a .ppt extension is not an Open XML package, so reading it
                // throws FileFormatException.
                Assert.Throws<FileFormatException>(() => new PowerPointPrintReady().GetQueryname(notAPackage));
            }
            finally
            {
                File.Delete(path);
                File.Delete(notAPackage);
            }
        }
    }
}

/*
 * Writes PowerPoint packages with the OpenXML SDK, without running PowerPoint. Every public method
 * opens the file through OpenPresentation, and the writing methods first call EnsurePresentation,
 * so a missing or empty file becomes a minimal package with a master, a blank layout and a theme.
 * AddSlides picks the pattern slide and creates all target slides by cloning or appending. Only
 * after that does it fill each one through FillSlide, which replaces text tags, image-tag shapes
 * and data tables before it adds the main picture and the legends. Slide ids come from
 * InsertSlideId and shape ids from NextShapeId, both taking the current maximum plus one, so each
 * new element must be in the tree before the next id is requested.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.VariantTypes;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace PrintReady
{
    /// <summary>
    /// Fills PowerPoint (.pptx) templates through OpenXML.
    ///
    /// A template holds tags such as "#Depth#". Text tags are replaced by placeholder values, a
    /// shape whose whole text is an image tag is replaced by that picture, and a table holding a
    /// data tag is replaced by the data table of that name. The first slide holding a tag is the
    /// pattern: it is repeated once per <see cref="Slide"/>. A template without tags gets one new
    /// slide per <see cref="Slide"/>. The query a template was made for is kept in the custom
    /// document property "QueryName".
    /// </summary>
    public class PowerPointPrintReady
    {
        /// <summary>
        /// Name under which SetQueryName writes the query and GetQueryname looks it up.
        /// </summary>
        private const string QueryNameProperty = "QueryName";
        /// <summary>
        /// FormatId given to every custom property that SetQueryName creates.
        /// </summary>
        private const string CustomPropertyFormatId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}";
        /// <summary>
        /// A '#', one or more characters other than '#' or a line break, then a '#'. In "#A#B#"
        /// only "#A#" matches, because the search resumes at "B#"; "##" never matches.
        /// </summary>
        private static readonly Regex TagPattern = new Regex("#[^#\r\n]+#");

        // Slide sizes in EMU (914400 per inch): 10 x 7.5 inches landscape.
        private const long LongSide = 9144000;
        private const long ShortSide = 6858000;
        /// <summary>
        /// Height of every generated table row, and also the height given to each tag line in the
        /// AddTags text box.
        /// </summary>
        private const long TableRowHeight = 370840;

        /// <summary>
        /// The name of the query the template was made for, or an empty string when it names
        /// none. A file that is not a PowerPoint package throws a FileFormatException.
        /// </summary>
        public string GetQueryname(string filePath)
        {
            // Opened read-only, so reading the name never changes the file.
            using (PresentationDocument document = OpenPresentation(filePath, false))
            {
                // The null-conditional chain turns a package without a custom properties part, or
                // without the property, into a null property.
                CustomDocumentProperty property = document.CustomFilePropertiesPart?.Properties?
                    .Elements<CustomDocumentProperty>()
                    .FirstOrDefault(p => p.Name == QueryNameProperty);
                // Only a VTLPWSTR value is read; a property stored as another variant type also
                // yields an empty string.
                return property?.GetFirstChild<VTLPWSTR>()?.Text ?? string.Empty;
            }
        }

        /// <summary>
        /// Writes the query's tags on the first slide and records the query name.
        /// </summary>
        public void AddTags(string filePath, List<string> queryTags, string name)
        {
            // A null image-tag list adds no image boxes.
            AddTags(filePath, queryTags, null, name);
        }

        /// <summary>
        /// Writes the text tags, one per line, in a text box on the first slide and one box per
        /// image tag below it, and records the query name. A missing or empty file becomes a new
        /// blank presentation first.
        /// </summary>
        public void AddTags(string filePath, List<string> queryTags, List<string> imageTags, string name)
        {
            // A newly created file starts in portrait orientation; an existing file keeps its own
            // size here.
            EnsurePresentation(filePath, true);
            using (PresentationDocument document = OpenPresentation(filePath, true))
            {
                PresentationPart presentationPart = document.PresentationPart;
                // A presentation with no slides gets one appended on the blank layout, so the tags
                // always have a slide to go on.
                SlidePart slidePart = GetSlideParts(presentationPart).FirstOrDefault() ?? AppendSlide(presentationPart, null);
                P.ShapeTree shapeTree = slidePart.Slide.CommonSlideData.ShapeTree;
                P.SlideSize size = presentationPart.Presentation.SlideSize;
                // Margin is 1/20 of the slide width, e.g. 6858000 / 20 = 342900 EMU on a portrait
                // slide.
                long margin = size.Cx.Value / 20;

                // The box height grows with the tag count: 3 tags give 3 × 370840 = 1112520 EMU.
                if (queryTags != null && queryTags.Count > 0)
                {
                    shapeTree.Append(CreateTextShape(NextShapeId(slidePart.Slide), "Query tags", queryTags,
                                                     margin, margin, size.Cx.Value - 2 * margin, TableRowHeight * queryTags.Count));
                }

                if (imageTags != null)
                {
                    // Image boxes start one margin below the tag box; without query tags the top
                    // is two margins.
                    long top = margin + TableRowHeight * (queryTags?.Count ?? 0) + margin;
                    // Math.Max avoids a division by zero for an empty list. With a portrait slide
                    // and 2 image tags: (6858000 − 685800) / 2 = 3086100 wide, and 3/4 of that,
                    // 2314575, high.
                    long width = (size.Cx.Value - 2 * margin) / Math.Max(1, imageTags.Count);
                    for (int i = 0; i < imageTags.Count; i++)
                    {
                        shapeTree.Append(CreateTextShape(NextShapeId(slidePart.Slide), "Image tag " + (i + 1), new[] { imageTags[i] },
                                                         margin + i * width, top, width, width * 3 / 4));
                    }
                }
                // The slide is saved before the properties part is written, so both changes are in
                // the package when it is disposed.
                slidePart.Slide.Save();

                SetQueryName(document, name);
            }
        }

        /// <summary>
        /// The data tags of the template: the tags that stand in a table, in slide order, each
        /// once.
        /// </summary>
        public static string[] GetDataTags(string templatePath)
        {
            using (PresentationDocument document = OpenPresentation(templatePath, false))
            {
                // Only paragraphs inside tables are searched, so a tag that appears only in
                // ordinary text boxes is not returned.
                return GetSlideParts(document.PresentationPart)
                    .SelectMany(s => s.Slide.Descendants<A.Table>())
                    .SelectMany(t => t.Descendants<A.Paragraph>())
                    .SelectMany(p => TagPattern.Matches(ParagraphText(p)).Cast<Match>().Select(m => m.Value))
                    .Distinct()
                    .ToArray();
            }
        }

        /// <summary>
        /// Adds one slide per entry of slides (none for null) and sets the orientation. With a
        /// pattern slide, the pattern itself takes the first entry and copies of it the others.
        /// A missing or empty file becomes a new blank presentation first.
        /// </summary>
        public void AddSlides(string filePath, Slide[] slides, bool portraitOrientation)
        {
            // The orientation is passed so a new file starts the right way round; SetOrientation
            // below handles existing files.
            EnsurePresentation(filePath, portraitOrientation);
            using (PresentationDocument document = OpenPresentation(filePath, true))
            {
                PresentationPart presentationPart = document.PresentationPart;
                SetOrientation(presentationPart.Presentation, portraitOrientation);

                Slide[] entries = slides ?? new Slide[0];
                // The pattern is the first slide, in slide-list order, with a tag in any
                // paragraph, not only in tables.
                SlidePart pattern = GetSlideParts(presentationPart)
                    .FirstOrDefault(s => s.Slide.Descendants<A.Paragraph>().Any(p => TagPattern.IsMatch(ParagraphText(p))));

                List<SlidePart> targets = new List<SlidePart>();
                // With no pattern, or with no entries, the else branch runs; for zero entries it
                // adds nothing.
                if (pattern != null && entries.Length > 0)
                {
                    // Copies are made before anything is filled, so each starts from the
                    // untouched pattern.
                    targets.Add(pattern);
                    // Each copy goes after the previous one, so the copies follow the pattern in
                    // entry order. With 3 entries and the pattern second, the slides become
                    // pattern, copy 1 and copy 2 at positions 2 to 4, followed by the rest.
                    SlidePart previous = pattern;
                    for (int i = 1; i < entries.Length; i++)
                    {
                        // CloneSlide always copies from the pattern, never from the previous copy.
                        previous = CloneSlide(presentationPart, pattern, previous);
                        targets.Add(previous);
                    }
                }
                else
                {
                    // The layout of the current last slide is reused; with no slides it is null,
                    // and AppendSlide then falls back to the blank layout.
                    SlidePart last = GetSlideParts(presentationPart).LastOrDefault();
                    foreach (Slide entry in entries)
                    {
                        // All new slides are appended at the end, one per entry.
                        targets.Add(AppendSlide(presentationPart, last?.SlideLayoutPart));
                    }
                }

                P.SlideSize size = presentationPart.Presentation.SlideSize;
                for (int i = 0; i < entries.Length; i++)
                {
                    // A null entry leaves its slide as created, so a pattern copy keeps its tags.
                    if (entries[i] != null)
                    {
                        FillSlide(targets[i], entries[i], size.Cx.Value, size.Cy.Value);
                    }
                    // Every target slide is saved, filled or not, so clones and appended slides
                    // are written out.
                    targets[i].Slide.Save();
                }
                // Saves the slide id list and any orientation change.
                presentationPart.Presentation.Save();
            }
        }

        #region Filling

        /// <summary>
        /// Text runs first, so a name used both as a text placeholder and as an image tag is
        /// replaced as text, and its shape then no longer matches the image name.
        /// </summary>
        private static void FillSlide(SlidePart slidePart, Slide entry, long slideWidth, long slideHeight)
        {
            P.Slide slide = slidePart.Slide;

            foreach (Placeholder placeholder in entry.Placeholders ?? new Placeholder[0])
            {
                // A null value removes the tag.
                ReplaceText(slide, placeholder.Name, placeholder.Value ?? string.Empty);
            }

            foreach (ImagePlaceholder imagePlaceholder in entry.ImagePlaceholders ?? new ImagePlaceholder[0])
            {
                // The shape's whole trimmed text must equal the name, so a shape reading "#Map#
                // here" is not replaced. ToList lets shapes be removed inside the loop.
                foreach (P.Shape shape in slide.Descendants<P.Shape>().Where(s => ShapeText(s) == imagePlaceholder.Name).ToList())
                {
                    // A null image leaves the tag shape in place.
                    if (imagePlaceholder.Image == null) continue;
                    A.Transform2D bounds = shape.ShapeProperties?.Transform2D;
                    using (MemoryStream png = new MemoryStream())
                    {
                        // The image is always embedded as PNG, whatever its source format.
                        imagePlaceholder.Image.Save(png, ImageFormat.Png);
                        png.Position = 0;
                        string relId = AddImagePart(slidePart, png, ImagePartType.Png);
                        // A shape without its own transform, such as one positioned by its layout,
                        // falls back to a box at 1/20 of the slide with 1/3 of its size.
                        long x = bounds?.Offset?.X ?? slideWidth / 20, y = bounds?.Offset?.Y ?? slideHeight / 20;
                        long cx = bounds?.Extents?.Cx ?? slideWidth / 3, cy = bounds?.Extents?.Cy ?? slideHeight / 3;
                        // The picture is inserted right after the shape before the shape is
                        // removed, so it keeps the shape's place in drawing order.
                        shape.InsertAfterSelf(CreatePicture(NextShapeId(slide), relId, imagePlaceholder.Name,
                                                            Fit(x, y, cx, cy, imagePlaceholder.Image.Width, imagePlaceholder.Image.Height)));
                        shape.Remove();
                    }
                }
            }

            // Unnamed tables are skipped, because Contains with an empty name would match every
            // table.
            foreach (DataTable table in (entry.Data ?? new DataTable[0]).Where(t => !string.IsNullOrEmpty(t.TableName)))
            {
                // A frame matches when any paragraph of its tables contains the table name as a
                // substring.
                foreach (P.GraphicFrame frame in slide.Descendants<P.GraphicFrame>()
                                                      .Where(f => f.Descendants<A.Table>().Any(t => t.Descendants<A.Paragraph>().Any(p => ParagraphText(p).Contains(table.TableName))))
                                                      .ToList())
                {
                    // Only the first table in a matching frame is replaced.
                    A.Table template = frame.Descendants<A.Table>().First();
                    // Without a frame size the table takes 9/10 of the slide width.
                    long width = frame.Transform?.Extents?.Cx ?? slideWidth * 9 / 10;
                    template.InsertAfterSelf(CreateTable(table, width));
                    template.Remove();
                    if (frame.Transform?.Extents != null)
                    {
                        // Frame height is the header plus the data rows: 5 rows give 6 × 370840 =
                        // 2225040 EMU.
                        frame.Transform.Extents.Cy = TableRowHeight * (table.Rows.Count + 1);
                    }
                }
            }

            // The main image takes the slide below a title band, leaving a column on the right
            // for the legends when there are any.
            List<Image> legends = (entry.Legends ?? new Image[0]).Where(l => l != null && File.Exists(l.ImagePath)).ToList();
            // Only legends whose file exists are placed. On a 9144000 × 6858000 slide the margin
            // is 457200, the top is 1028700, the area height is 6858000 − 1028700 − 457200 =
            // 5372100, and the legend column is 1828800 wide.
            long margin = slideWidth / 20;
            long top = slideHeight * 3 / 20;
            long areaHeight = slideHeight - top - margin;
            long legendWidth = legends.Count > 0 ? slideWidth / 5 : 0;
            // Only the path's presence is checked; File.OpenRead in AddPicture throws for a file
            // that does not exist.
            if (entry.Image != null && !string.IsNullOrEmpty(entry.Image.ImagePath))
            {
                // On the example slide the main image box is 9144000 − 914400 − 1828800 = 6400800
                // wide.
                AddPicture(slidePart, entry.Image, margin, top, slideWidth - 2 * margin - legendWidth, areaHeight);
            }
            for (int i = 0; i < legends.Count; i++)
            {
                // Legends share the area equally: two legends get 2686050 each, the second
                // starting at 1028700 + 2686050.
                long legendHeight = areaHeight / legends.Count;
                AddPicture(slidePart, legends[i], slideWidth - margin - legendWidth, top + i * legendHeight, legendWidth, legendHeight);
            }
        }

        /// <summary>
        /// Replaces the tag in every paragraph. A tag split over several runs is found too: the
        /// paragraph's whole text then goes into its first run.
        /// </summary>
        private static void ReplaceText(P.Slide slide, string tag, string value)
        {
            // An empty tag is skipped, since Contains("") is always true and string.Replace throws
            // on an empty old value.
            if (string.IsNullOrEmpty(tag)) return;
            foreach (A.Paragraph paragraph in slide.Descendants<A.Paragraph>())
            {
                // Example: runs "#De", "pth#" and " m" join to "#Depth# m"; with value "12" the
                // first run becomes "12 m" and the others become empty, so the first run's
                // formatting then covers the whole line.
                List<A.Text> texts = paragraph.Descendants<A.Text>().ToList();
                string text = string.Concat(texts.Select(t => t.Text));
                if (texts.Count == 0 || !text.Contains(tag)) continue;

                texts[0].Text = text.Replace(tag, value);
                foreach (A.Text other in texts.Skip(1))
                {
                    other.Text = string.Empty;
                }
            }
        }

        private static void AddPicture(SlidePart slidePart, Image image, long x, long y, long cx, long cy)
        {
            // These defaults keep a 4:3 frame when the image cannot be read.
            int width = 4, height = 3;
            try
            {
                using (System.Drawing.Image bitmap = System.Drawing.Image.FromFile(image.ImagePath))
                {
                    width = bitmap.Width;
                    height = bitmap.Height;
                }
            }
            catch (Exception)
            {
                // A picture System.Drawing cannot decode (e.g. some metafiles) keeps a 4:3 frame.
            }

            // The file is read again as raw bytes, so the embedded picture is the original file,
            // not a re-encoded copy.
            using (FileStream stream = File.OpenRead(image.ImagePath))
            {
                // The part type follows the file extension, see ImageTypeOf.
                string relId = AddImagePart(slidePart, stream, ImageTypeOf(image.ImagePath));
                slidePart.Slide.CommonSlideData.ShapeTree.Append(
                    CreatePicture(NextShapeId(slidePart.Slide), relId, image.ImageDesc, Fit(x, y, cx, cy, width, height)));
            }
        }

        private static string AddImagePart(SlidePart slidePart, Stream data, PartTypeInfo type)
        {
            ImagePart imagePart = slidePart.AddImagePart(type);
            imagePart.FeedData(data);
            // The returned relationship id is what the picture's Blip Embed refers to.
            return slidePart.GetIdOfPart(imagePart);
        }

        private static PartTypeInfo ImageTypeOf(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg":
                    return ImagePartType.Jpeg;
                case ".gif":
                    return ImagePartType.Gif;
                case ".bmp":
                    return ImagePartType.Bmp;
                case ".emf":
                    return ImagePartType.Emf;
                case ".wmf":
                    return ImagePartType.Wmf;
                case ".tif":
                case ".tiff":
                    return ImagePartType.Tiff;
                // Unlisted extensions, .png among them, are stored as PNG.
                default:
                    return ImagePartType.Png;
            }
        }

        /// <summary>
        /// The largest frame of the picture's proportions inside the box, centred in it.
        /// </summary>
        private static A.Transform2D Fit(long x, long y, long cx, long cy, int pixelWidth, int pixelHeight)
        {
            // Example: an 800 × 600 picture in a 6400800 × 5372100 box gives scale min(8001,
            // 8953.5) = 8001, a 6400800 × 4800600 frame and a vertical offset of (5372100 −
            // 4800600) / 2 = 285750. Math.Max guards against a zero pixel size.
            double scale = Math.Min((double)cx / Math.Max(1, pixelWidth), (double)cy / Math.Max(1, pixelHeight));
            long width = (long)(pixelWidth * scale), height = (long)(pixelHeight * scale);
            return new A.Transform2D(
                new A.Offset { X = x + (cx - width) / 2, Y = y + (cy - height) / 2 },
                new A.Extents { Cx = width, Cy = height });
        }

        #endregion

        #region Elements

        private static P.Picture CreatePicture(uint id, string relId, string description, A.Transform2D transform)
        {
            // NoChangeAspect locks the proportions in the editor, and the stretch fill makes the
            // picture fill its frame exactly.
            return new P.Picture(
                new P.NonVisualPictureProperties(
                    new P.NonVisualDrawingProperties { Id = id, Name = "Picture " + id, Description = description ?? string.Empty },
                    new P.NonVisualPictureDrawingProperties(new A.PictureLocks { NoChangeAspect = true }),
                    new P.ApplicationNonVisualDrawingProperties()),
                new P.BlipFill(new A.Blip { Embed = relId }, new A.Stretch(new A.FillRectangle())),
                new P.ShapeProperties(transform, new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }));
        }

        private static P.Shape CreateTextShape(uint id, string name, IEnumerable<string> lines, long x, long y, long cx, long cy)
        {
            // Each line becomes its own paragraph, wrapped inside the box.
            P.TextBody body = new P.TextBody(new A.BodyProperties { Wrap = A.TextWrappingValues.Square }, new A.ListStyle());
            foreach (string line in lines)
            {
                body.Append(new A.Paragraph(new A.Run(new A.RunProperties { Language = "en-US", FontSize = 1400 }, new A.Text(line))));
            }

            return new P.Shape(
                new P.NonVisualShapeProperties(
                    new P.NonVisualDrawingProperties { Id = id, Name = name },
                    new P.NonVisualShapeDrawingProperties { TextBox = true },
                    new P.ApplicationNonVisualDrawingProperties()),
                new P.ShapeProperties(
                    new A.Transform2D(new A.Offset { X = x, Y = y }, new A.Extents { Cx = cx, Cy = cy }),
                    new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }),
                body);
        }

        /// <summary>
        /// A table with a header row of column captions and one row per data row.
        /// </summary>
        private static A.Table CreateTable(DataTable data, long width)
        {
            // The grid always has at least one column, so the width division below never divides
            // by zero.
            int columnCount = Math.Max(1, data.Columns.Count);
            A.TableGrid grid = new A.TableGrid();
            for (int i = 0; i < columnCount; i++)
            {
                // Integer division: 8229600 EMU over 3 columns gives 2743200 each.
                grid.Append(new A.GridColumn { Width = width / columnCount });
            }

            A.Table table = new A.Table(new A.TableProperties { FirstRow = true, BandRow = true }, grid);
            // The header row uses each column's Caption, which DataColumn defaults to its
            // ColumnName.
            table.Append(CreateRow(data.Columns.Cast<DataColumn>().Select(c => c.Caption)));
            foreach (DataRow row in data.Rows)
            {
                // null and DBNull cells become empty text.
                table.Append(CreateRow(row.ItemArray.Select(v => v == null || v == DBNull.Value ? string.Empty : v.ToString())));
            }
            return table;
        }

        private static A.TableRow CreateRow(IEnumerable<string> values)
        {
            // Every row gets the same height, which matches the frame height that FillSlide sets.
            A.TableRow row = new A.TableRow { Height = TableRowHeight };
            foreach (string value in values)
            {
                row.Append(new A.TableCell(
                    new A.TextBody(new A.BodyProperties(), new A.ListStyle(),
                                   new A.Paragraph(new A.Run(new A.RunProperties { Language = "en-US", FontSize = 1000 }, new A.Text(value)))),
                    new A.TableCellProperties()));
            }
            return row;
        }

        private static uint NextShapeId(P.Slide slide)
        {
            // Highest existing id plus one; with no drawing properties the default of 1 gives 2.
            // Because it is recomputed on each call, a new shape must be in the tree before the
            // next id is requested.
            return slide.Descendants<P.NonVisualDrawingProperties>().Select(p => p.Id?.Value ?? 0).DefaultIfEmpty(1u).Max() + 1;
        }

        private static string ParagraphText(A.Paragraph paragraph)
        {
            return string.Concat(paragraph.Descendants<A.Text>().Select(t => t.Text));
        }

        private static string ShapeText(P.Shape shape)
        {
            // Shapes without a text body yield null, so they never match an image tag.
            return shape.TextBody == null ? null : string.Join("\n", shape.TextBody.Elements<A.Paragraph>().Select(ParagraphText)).Trim();
        }

        #endregion

        #region Package

        /// <summary>
        /// Opens the package; a file that is not one throws a FileFormatException, as
        /// System.IO.Packaging does.
        /// </summary>
        private static PresentationDocument OpenPresentation(string filePath, bool editable)
        {
            try
            {
                // With editable false the package is opened read-only.
                return PresentationDocument.Open(filePath, editable);
            }
            catch (OpenXmlPackageException ex)
            {
                // Both SDK failures are raised as one exception type that carries the full path as
                // a Uri.
                throw new FileFormatException(new Uri(Path.GetFullPath(filePath)), ex.Message, ex);
            }
            catch (InvalidDataException ex)
            {
                throw new FileFormatException(new Uri(Path.GetFullPath(filePath)), ex.Message, ex);
            }
        }

        private static IEnumerable<SlidePart> GetSlideParts(PresentationPart presentationPart)
        {
            P.SlideIdList slideIds = presentationPart.Presentation.SlideIdList;
            // A presentation without a slide list yields no slides.
            if (slideIds == null) yield break;
            foreach (P.SlideId slideId in slideIds.Elements<P.SlideId>())
            {
                // Slides come in the order of the slide id list, which is the order shown in the
                // presentation.
                yield return (SlidePart)presentationPart.GetPartById(slideId.RelationshipId);
            }
        }

        /// <summary>
        /// Copies the pattern slide (content, pictures, layout) and places the copy after the
        /// given slide.
        /// </summary>
        private static SlidePart CloneSlide(PresentationPart presentationPart, SlidePart pattern, SlidePart after)
        {
            // The XML is copied byte for byte, so the copy starts identical to the pattern.
            SlidePart copy = presentationPart.AddNewPart<SlidePart>();
            using (Stream stream = pattern.GetStream(FileMode.Open, FileAccess.Read))
            {
                copy.FeedData(stream);
            }
            // Related parts such as the layout and pictures are linked to the copy under the same
            // relationship ids, so the r:id references in the copied XML still resolve. The notes
            // slide is left out, since it belongs to a single slide.
            foreach (IdPartPair pair in pattern.Parts.Where(p => !(p.OpenXmlPart is NotesSlidePart)).ToList())
            {
                copy.AddPart(pair.OpenXmlPart, pair.RelationshipId);
            }
            // External and hyperlink relationships are recreated with their original ids for the
            // same reason.
            foreach (ExternalRelationship relationship in pattern.ExternalRelationships)
            {
                copy.AddExternalRelationship(relationship.RelationshipType, relationship.Uri, relationship.Id);
            }
            foreach (HyperlinkRelationship relationship in pattern.HyperlinkRelationships)
            {
                copy.AddHyperlinkRelationship(relationship.Uri, relationship.IsExternal, relationship.Id);
            }

            // The copy is placed directly after the given slide in the slide list.
            InsertSlideId(presentationPart, copy, presentationPart.GetIdOfPart(after));
            return copy;
        }

        /// <summary>
        /// A new empty slide at the end, on the given layout or else the master's blank (or
        /// first) layout.
        /// </summary>
        private static SlidePart AppendSlide(PresentationPart presentationPart, SlideLayoutPart layout)
        {
            if (layout == null)
            {
                List<SlideLayoutPart> layouts = presentationPart.SlideMasterParts.SelectMany(m => m.SlideLayoutParts).ToList();
                // Falls back to the first layout of any master; First throws when no master has a
                // layout.
                layout = layouts.FirstOrDefault(l => l.SlideLayout.Type?.Value == P.SlideLayoutValues.Blank) ?? layouts.First();
            }

            SlidePart slidePart = presentationPart.AddNewPart<SlidePart>();
            // A minimal slide: an empty shape tree whose group has id 1, so the first shape added
            // gets id 2, plus the master's colour mapping.
            slidePart.Slide = new P.Slide(
                new P.CommonSlideData(new P.ShapeTree(
                    new P.NonVisualGroupShapeProperties(
                        new P.NonVisualDrawingProperties { Id = 1, Name = string.Empty },
                        new P.NonVisualGroupShapeDrawingProperties(),
                        new P.ApplicationNonVisualDrawingProperties()),
                    new P.GroupShapeProperties(new A.TransformGroup()))),
                new P.ColorMapOverride(new A.MasterColorMapping()));
            // The layout relationship is required for the slide to display.
            slidePart.AddPart(layout);

            // A null position appends the slide at the end.
            InsertSlideId(presentationPart, slidePart, null);
            return slidePart;
        }

        private static void InsertSlideId(PresentationPart presentationPart, SlidePart slidePart, string afterRelationshipId)
        {
            P.Presentation presentation = presentationPart.Presentation;
            if (presentation.SlideIdList == null)
            {
                P.SlideIdList list = new P.SlideIdList();
                // The slide list is placed after the notes master list when there is one,
                // otherwise after the master list, following the element order of the schema.
                presentation.InsertAfter(list, (OpenXmlElement)presentation.NotesMasterIdList ?? presentation.SlideMasterIdList);
            }

            // An empty list yields 256, the lowest slide id PresentationML allows; later ids are
            // the maximum plus one.
            uint nextId = presentation.SlideIdList.Elements<P.SlideId>().Select(s => s.Id.Value).DefaultIfEmpty(255u).Max() + 1;
            P.SlideId slideId = new P.SlideId { Id = nextId, RelationshipId = presentationPart.GetIdOfPart(slidePart) };
            P.SlideId after = afterRelationshipId == null ? null
                : presentation.SlideIdList.Elements<P.SlideId>().FirstOrDefault(s => s.RelationshipId == afterRelationshipId);
            // An unknown relationship id also appends at the end.
            if (after != null) after.InsertAfterSelf(slideId);
            else presentation.SlideIdList.Append(slideId);
        }

        private static void SetOrientation(P.Presentation presentation, bool portrait)
        {
            P.SlideSize size = presentation.SlideSize;
            // A presentation without a slide size keeps its dimensions.
            if (size == null) return;
            // Swaps only when the current shape differs from the request: 9144000 × 6858000 with
            // portrait true becomes 6858000 × 9144000. Type is cleared so no preset size name
            // stays on the swapped dimensions.
            if ((size.Cx.Value > size.Cy.Value) == portrait)
            {
                int width = size.Cx.Value;
                size.Cx = size.Cy.Value;
                size.Cy = width;
                size.Type = null;
            }
        }

        private static void SetQueryName(PresentationDocument document, string name)
        {
            // The custom properties part and its root are created on first use.
            CustomFilePropertiesPart part = document.CustomFilePropertiesPart ?? document.AddCustomFilePropertiesPart();
            if (part.Properties == null)
            {
                part.Properties = new DocumentFormat.OpenXml.CustomProperties.Properties();
            }

            // An existing property is reused and only its value is replaced.
            CustomDocumentProperty property = part.Properties.Elements<CustomDocumentProperty>().FirstOrDefault(p => p.Name == QueryNameProperty);
            if (property == null)
            {
                // Property ids start at 2 in every Office document.
                int nextId = part.Properties.Elements<CustomDocumentProperty>().Select(p => p.PropertyId?.Value ?? 1).DefaultIfEmpty(1).Max() + 1;
                // The new property takes the next free id and the shared FormatId.
                property = new CustomDocumentProperty { FormatId = CustomPropertyFormatId, PropertyId = nextId, Name = QueryNameProperty };
                part.Properties.Append(property);
            }
            // Clearing the children first drops any earlier value, of whatever variant type.
            property.RemoveAllChildren();
            property.Append(new VTLPWSTR(name ?? string.Empty));
            // The part's root is saved explicitly so the value reaches the package.
            part.Properties.Save();
        }

        /// <summary>
        /// Writes a blank presentation (one master, a blank layout and a theme, no slides) where
        /// the file is missing or empty.
        /// </summary>
        private static void EnsurePresentation(string filePath, bool portrait)
        {
            // A non-empty file is left untouched even if it is not a presentation;
            // OpenPresentation reports that afterwards.
            if (File.Exists(filePath) && new FileInfo(filePath).Length > 0) return;

            using (PresentationDocument document = PresentationDocument.Create(filePath, PresentationDocumentType.Presentation))
            {
                PresentationPart presentationPart = document.AddPresentationPart();
                // Fixed relationship ids tie the parts together: rId1 is the master from the
                // presentation and the layout from the master, matching the r:id values in the XML
                // below and in SlideMasterId.
                SlideMasterPart masterPart = presentationPart.AddNewPart<SlideMasterPart>("rId1");
                SlideLayoutPart layoutPart = masterPart.AddNewPart<SlideLayoutPart>("rId1");
                ThemePart themePart = masterPart.AddNewPart<ThemePart>("rId2");
                // The layout links back to its master, and the presentation links to the theme as
                // well.
                layoutPart.AddPart(masterPart, "rId1");
                presentationPart.AddPart(themePart, "rId2");

                // The parts are built from the XML strings defined below.
                themePart.Theme = new A.Theme(ThemeXml);
                masterPart.SlideMaster = new P.SlideMaster(MasterXml);
                layoutPart.SlideLayout = new P.SlideLayout(LayoutXml);

                // The slide list starts empty. The slide size follows the requested orientation,
                // while the notes size is always portrait.
                presentationPart.Presentation = new P.Presentation(
                    new P.SlideMasterIdList(new P.SlideMasterId { Id = 2147483648U, RelationshipId = "rId1" }),
                    new P.SlideIdList(),
                    new P.SlideSize { Cx = (Int32Value)(int)(portrait ? ShortSide : LongSide), Cy = (Int32Value)(int)(portrait ? LongSide : ShortSide) },
                    new P.NotesSize { Cx = ShortSide, Cy = LongSide },
                    new P.DefaultTextStyle());
            }
        }

        /// <summary>
        /// Namespace declarations shared by the master and layout XML.
        /// </summary>
        private const string Namespaces =
            "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" " +
            "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" " +
            "xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";

        /// <summary>
        /// Shape tree with only its group shape (id 1), used by both the master and the layout.
        /// </summary>
        private const string EmptyShapeTree =
            "<p:spTree><p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/></p:spTree>";

        /// <summary>
        /// One master with a theme-based background, the standard colour map, and a single layout
        /// reference rId1 matching the relationship made in EnsurePresentation.
        /// </summary>
        private const string MasterXml =
            "<p:sldMaster " + Namespaces + "><p:cSld><p:bg><p:bgRef idx=\"1001\"><a:schemeClr val=\"bg1\"/></p:bgRef></p:bg>" + EmptyShapeTree + "</p:cSld>" +
            "<p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" " +
            "accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>" +
            "<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"rId1\"/></p:sldLayoutIdLst>" +
            "<p:txStyles><p:titleStyle/><p:bodyStyle/><p:otherStyle/></p:txStyles></p:sldMaster>";

        /// <summary>
        /// Marked as a blank layout, so AppendSlide's search for a blank layout finds it.
        /// </summary>
        private const string LayoutXml =
            "<p:sldLayout " + Namespaces + " type=\"blank\" preserve=\"1\"><p:cSld name=\"Blank\">" + EmptyShapeTree + "</p:cSld>" +
            "<p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sldLayout>";

        /// <summary>
        /// Fill in the placeholder colour, reused in every style list of the theme.
        /// </summary>
        private const string SchemeFill = "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>";

        /// <summary>
        /// A minimal theme: colour, font and format schemes, with three entries in each style list,
        /// which is the minimum DrawingML requires.
        /// </summary>
        private const string ThemeXml =
            "<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" name=\"Office Theme\"><a:themeElements>" +
            "<a:clrScheme name=\"Office\"><a:dk1><a:sysClr val=\"windowText\" lastClr=\"000000\"/></a:dk1><a:lt1><a:sysClr val=\"window\" lastClr=\"FFFFFF\"/></a:lt1>" +
            "<a:dk2><a:srgbClr val=\"1F497D\"/></a:dk2><a:lt2><a:srgbClr val=\"EEECE1\"/></a:lt2><a:accent1><a:srgbClr val=\"4F81BD\"/></a:accent1>" +
            "<a:accent2><a:srgbClr val=\"C0504D\"/></a:accent2><a:accent3><a:srgbClr val=\"9BBB59\"/></a:accent3><a:accent4><a:srgbClr val=\"8064A2\"/></a:accent4>" +
            "<a:accent5><a:srgbClr val=\"4BACC6\"/></a:accent5><a:accent6><a:srgbClr val=\"F79646\"/></a:accent6><a:hlink><a:srgbClr val=\"0000FF\"/></a:hlink>" +
            "<a:folHlink><a:srgbClr val=\"800080\"/></a:folHlink></a:clrScheme>" +
            "<a:fontScheme name=\"Office\"><a:majorFont><a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:majorFont>" +
            "<a:minorFont><a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:minorFont></a:fontScheme>" +
            "<a:fmtScheme name=\"Office\"><a:fillStyleLst>" + SchemeFill + SchemeFill + SchemeFill + "</a:fillStyleLst>" +
            "<a:lnStyleLst><a:ln w=\"9525\">" + SchemeFill + "</a:ln><a:ln w=\"25400\">" + SchemeFill + "</a:ln><a:ln w=\"38100\">" + SchemeFill + "</a:ln></a:lnStyleLst>" +
            "<a:effectStyleLst><a:effectStyle><a:effectLst/></a:effectStyle><a:effectStyle><a:effectLst/></a:effectStyle><a:effectStyle><a:effectLst/></a:effectStyle></a:effectStyleLst>" +
            "<a:bgFillStyleLst>" + SchemeFill + SchemeFill + SchemeFill + "</a:bgFillStyleLst></a:fmtScheme></a:themeElements></a:theme>";

        #endregion
    }
}

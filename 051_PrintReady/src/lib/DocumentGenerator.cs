using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace PrintReady.lib
{
    /// <summary>
    /// What a document is generated from: the Word template, the object its content controls are
    /// filled from, and the document's type and version.
    /// </summary>
    public class DocumentGenerationInfo
    {
        public DocumentMetadata Metadata { get; set; }
        public object DataContext { get; set; }
        public byte[] TemplateData { get; set; }
        public bool IsDataBoundControls { get; set; }
    }

    /// <summary>
    /// A template element and the object it is filled from.
    /// </summary>
    public class OpenXmlElementDataContext
    {
        public OpenXmlElement Element { get; set; }
        public object DataContext { get; set; }
    }

    /// <summary>
    /// Fills a Word template whose content controls are tagged with placeholder names. Each
    /// control is handed, with its data context, to the handler for its kind of placeholder
    /// (<see cref="GetPlaceHolderTagToTypeCollection"/>); untagged or unknown controls go to
    /// <see cref="IgnorePlaceholderFound"/> and their inner controls are filled in the same
    /// context. A tag may carry a value after a colon ("PlaceholderStationName:12").
    /// </summary>
    public abstract class DocumentGenerator
    {
        private const char TagValueSeparator = ':';

        protected readonly DocumentGenerationInfo generationInfo;
        private Dictionary<string, PlaceHolderType> m_placeholderTypes;

        protected DocumentGenerator(DocumentGenerationInfo generationInfo)
        {
            this.generationInfo = generationInfo;
        }

        /// <summary>
        /// Fills a copy of the template (body, headers and footers) and returns the new document.
        /// </summary>
        public byte[] GenerateDocument()
        {
            m_placeholderTypes = GetPlaceHolderTagToTypeCollection();
            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(generationInfo.TemplateData, 0, generationInfo.TemplateData.Length);
                using (WordprocessingDocument document = WordprocessingDocument.Open(stream, true))
                {
                    MainDocumentPart mainPart = document.MainDocumentPart;
                    List<OpenXmlPartRootElement> roots = new List<OpenXmlPartRootElement> { mainPart.Document };
                    roots.AddRange(mainPart.HeaderParts.Select(h => (OpenXmlPartRootElement)h.Header));
                    roots.AddRange(mainPart.FooterParts.Select(f => (OpenXmlPartRootElement)f.Footer));
                    foreach (OpenXmlPartRootElement root in roots)
                    {
                        SetContentInPlaceholders(new OpenXmlElementDataContext { Element = root, DataContext = generationInfo.DataContext });
                        root.Save();
                    }
                }
                return stream.ToArray();
            }
        }

        protected abstract Dictionary<string, PlaceHolderType> GetPlaceHolderTagToTypeCollection();

        protected abstract void IgnorePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext);

        protected abstract void NonRecursivePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext);

        protected abstract void RecursivePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext);

        protected abstract void ContainerPlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext);

        /// <summary>
        /// Hands every outermost content control inside the element (not the element itself) to
        /// its handler, in document order.
        /// </summary>
        protected void SetContentInPlaceholders(OpenXmlElementDataContext openXmlElementDataContext)
        {
            OpenXmlElement scope = openXmlElementDataContext.Element;
            List<SdtElement> controls = scope.Descendants<SdtElement>()
                .Where(sdt => sdt.Ancestors<SdtElement>().TakeWhile(a => a != scope).FirstOrDefault() == null)
                .ToList();

            foreach (SdtElement control in controls)
            {
                GetTagValue(control, out string tag, out string value);
                OpenXmlElementDataContext context = new OpenXmlElementDataContext { Element = control, DataContext = openXmlElementDataContext.DataContext };

                if (tag == null || !m_placeholderTypes.TryGetValue(tag, out PlaceHolderType type))
                {
                    IgnorePlaceholderFound(tag, context);
                    SetContentInPlaceholders(context);
                    continue;
                }

                switch (type)
                {
                    case PlaceHolderType.ContainerPlaceholder:
                        ContainerPlaceholderFound(tag, context);
                        break;
                    case PlaceHolderType.RecursivePlaceHolder:
                        RecursivePlaceholderFound(tag, context);
                        break;
                    default:
                        NonRecursivePlaceholderFound(tag, context);
                        break;
                }
            }
        }

        /// <summary>
        /// Puts a copy of the element before it and fills the copy's inner controls from the data
        /// context; repeated calls keep the copies in call order. Returns the copy.
        /// </summary>
        protected OpenXmlElement CloneElementAndSetContentInPlaceholders(OpenXmlElementDataContext openXmlElementDataContext)
        {
            OpenXmlElement clone = openXmlElementDataContext.Element.CloneNode(true);
            openXmlElementDataContext.Element.InsertBeforeSelf(clone);
            SetContentInPlaceholders(new OpenXmlElementDataContext { Element = clone, DataContext = openXmlElementDataContext.DataContext });
            return clone;
        }

        /// <summary>
        /// Splits the control's tag into the placeholder name and the value after the colon;
        /// both are null for a control without a tag.
        /// </summary>
        protected void GetTagValue(SdtElement element, out string placeholderTagCleaned, out string placeholderValueCleaned)
        {
            placeholderTagCleaned = null;
            placeholderValueCleaned = null;
            string fullTag = element?.SdtProperties?.GetFirstChild<Tag>()?.Val?.Value;
            if (string.IsNullOrEmpty(fullTag)) return;

            int separator = fullTag.IndexOf(TagValueSeparator);
            placeholderTagCleaned = separator < 0 ? fullTag : fullTag.Substring(0, separator);
            placeholderValueCleaned = separator < 0 ? string.Empty : fullTag.Substring(separator + 1);
        }

        protected string GetFullTagValue(string placeholderTag, string placeholderValue)
        {
            return placeholderTag + TagValueSeparator + placeholderValue;
        }

        protected void SetTagValue(SdtElement element, string fullTagValue)
        {
            if (element == null) return;
            SdtProperties properties = element.SdtProperties ?? element.PrependChild(new SdtProperties());
            Tag tag = properties.GetFirstChild<Tag>() ?? properties.AppendChild(new Tag());
            tag.Val = fullTagValue;
        }

        /// <summary>
        /// Replaces the control's text: the first text keeps the content, the others are emptied,
        /// and the control no longer shows as placeholder text.
        /// </summary>
        protected void SetContentOfContentControl(SdtElement element, string content)
        {
            if (element == null) return;
            element.SdtProperties?.RemoveAllChildren<ShowingPlaceholder>();

            OpenXmlElement body = element.Elements().FirstOrDefault(e => e is SdtContentRun || e is SdtContentBlock || e is SdtContentCell || e is SdtContentRow);
            if (body == null) return;

            List<Text> texts = body.Descendants<Text>().ToList();
            if (texts.Count == 0)
            {
                Run run = new Run(new Text(content) { Space = SpaceProcessingModeValues.Preserve });
                Paragraph paragraph = body.Descendants<Paragraph>().FirstOrDefault();
                if (body is SdtContentRun) body.AppendChild(run);
                else if (paragraph != null) paragraph.AppendChild(run);
                else body.AppendChild(new Paragraph(run));
                return;
            }

            texts[0].Text = content;
            texts[0].Space = SpaceProcessingModeValues.Preserve;
            foreach (Text other in texts.Skip(1))
            {
                other.Text = string.Empty;
            }
        }
    }
}

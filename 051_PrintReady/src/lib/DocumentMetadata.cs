/*
 * Plain data holders: a document's type and version, and a content-control placeholder's name,
 * type and two XPath strings.
 */
using System;

namespace PrintReady.lib
{
    public class DocumentMetadata
    {
        public string DocumentType { get; set; }
        public string DocumentVersion { get; set; }
    }

    public class ContentControlXmlMetadata
    {
        public string PlaceHolderName;
        public PlaceHolderType Type;
        public string ControlTagXPath;
        public string ControlValueXPath;
    }
}

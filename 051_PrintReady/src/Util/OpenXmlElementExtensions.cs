using DocumentFormat.OpenXml;

namespace PrintReady.Util
{
    /// <summary>
    /// Lets the chart and sheet builders fill elements with collection initializers
    /// (<c>new SeriesText { new StringReference { ... } }</c>): OpenXML 3 elements have no Add
    /// method of their own, so this appends the child.
    /// </summary>
    internal static class OpenXmlElementExtensions
    {
        public static void Add(this OpenXmlElement parent, OpenXmlElement child)
        {
            parent.AppendChild(child);
        }
    }
}

/*
 * Turns a TMGBase tree into XML text: SaveToString starts an empty document and ToElement appends
 * one element per node, named by GetNodeName, carrying its Attributes and recursing into its
 * Nodes. LoadFromString and GetEntities return null.
 */
using System.Collections.Generic;
using System.Xml;

namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
  class TMGCatalog
    {
    /// <summary>
    /// Converts source to an XmlElement
    /// </summary>
    static XmlElement ToElement(TMGBase src, XmlNode parent)
    {
      XmlElement result = null;
      try
      {
        XmlDocument doc = parent.OwnerDocument;
        // For an XmlDocument parent OwnerDocument is null, so the document itself must create the
        // elements.
        if(parent is XmlDocument)
        { doc = parent as XmlDocument; }
        result = doc.CreateElement(src.GetNodeName());
        parent.AppendChild(result);
        foreach (KeyValuePair<string, string> pair in src.Attributes)
        {
          result.SetAttribute(pair.Key, pair.Value);
        }
        foreach (TMGBase node in src.Nodes)
        {
          ToElement(node, result);
        }
      }
      catch
      {

      }
      return result;
    }
    public static string SaveToString(TMGBase source)
    {
      XmlDocument doc = new XmlDocument();
      ToElement(source, doc);
      return doc.OuterXml;
    }
    public static TMGBase LoadFromString(string source)
    {
      TMGBase result = null;

      return result;
    }

    public static string GetEntities(string regionName, string catalog, List<int> entityList)
    {
      return null;
    }
  }
}

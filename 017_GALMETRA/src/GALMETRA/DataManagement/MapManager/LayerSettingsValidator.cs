using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Brings layer settings stored by another version up to date before they are read: the type
    /// references in the stored XML lose their version, culture and key (so that the types of this
    /// version are found), and the given references are replaced (old name, new name).
    /// </summary>
    public static class LayerSettingsValidator
    {
        private static readonly Regex s_assemblyDetails = new Regex(@",\s*Version=[^,""\]]+,\s*Culture=[^,""\]]+,\s*PublicKeyToken=[^,""\]]+");

        public static string UpdateXMLReference(string xml, Dictionary<string, string> specialURI)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return xml;
            }
            string result = s_assemblyDetails.Replace(xml, string.Empty);
            if (specialURI != null)
            {
                foreach (KeyValuePair<string, string> reference in specialURI)
                {
                    result = result.Replace(reference.Key, reference.Value);
                }
            }
            return result;
        }
    }
}

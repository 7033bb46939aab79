using System;
using System.Drawing;
using System.Xml.Linq;
using GALMETRA.Common;

namespace System.Xml.Linq
{
    /// <summary>
    /// Extension readers for XML attributes. A missing attribute gives the default value instead of
    /// throwing.
    /// </summary>
    public static class XAttributeExtentions
    {
        /// <summary>
        /// Reads a Boolean from an XAttribute.
        /// </summary>
        /// <param name="attribute">XAttribute containing the value</param>
        /// <param name="defaultValue">The default value if the XAttribute is null</param>
        public static bool ReadBool(this XAttribute attribute, bool defaultValue)
        {
            if (attribute == null) return defaultValue;

            bool result = defaultValue;
            bool tryParse = bool.TryParse(attribute.Value, out result);
            if (tryParse) return result;

            // Text other than "true" or "false" counts as true unless it is exactly "0", so "1"
            // and "yes" both read as true.
            return attribute.Value != "0";
        }
        /// <summary>
        /// Returns a BGR/ARGB color value from an XAttribute. The default value is Black.
        /// </summary>
        /// <param name="attribute">XAttribute containing the value</param>
        public static Color ReadColor(this XAttribute attribute)
        {
            if (attribute == null) return Color.Black;

            try
            {
                Color c = Color.FromArgb(Convert.ToInt32(attribute.Value));
                // Alpha is forced to 255, so any stored integer comes back opaque. Text that does
                // not parse is logged and gives Black.
                return Color.FromArgb(255, c.R, c.G, c.B);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, string.Format("Failed to read XAttribute value '{0}' as a Color.", attribute.Value));
                return Color.Black;
            }
        }
    }
}

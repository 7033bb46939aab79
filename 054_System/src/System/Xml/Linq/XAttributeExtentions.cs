/*
 * Reads an XAttribute as a bool or as an opaque Color, falling back when the attribute is null.
 */
using System.Xml.Linq;
using System.Drawing;
using GALMETRA.Common;
using System;

namespace System.Xml.Linq
{
    public static class XAttributeExtentions
    {
        public static bool ReadBool(this XAttribute attribute, bool defaultValue)
        {
            if (attribute == null)
            {
                return defaultValue;
            }

            bool output = defaultValue;
            if (bool.TryParse(attribute.Value, out output))
            {
                return output;
            }

            // Text that is not "true" or "false" in any case counts as true unless it is exactly
            // "0", so "1" or "yes" gives true. defaultValue applies only to a null attribute.
            return attribute.Value != "0";
        }

        public static Color ReadColor(this XAttribute attribute)
        {
            if (attribute == null)
            {
                return Color.Black;
            }

            try
            {
                // The decimal integer is read as ARGB and alpha is then forced to 255, so
                // "16711680" gives red.
                Color c = Color.FromArgb(Convert.ToInt32(attribute.Value));
                return Color.FromArgb(255, c.R, c.G, c.B);
            }
            catch (Exception e)
            {
                Logger.LogException(e, $"Failed to read XAttribute value '{attribute.Value}' as a Color.");
                return Color.Black;
            }
        }
    }
}

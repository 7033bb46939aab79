/*
 * Turns a color-surface settings table into an XML string and back, and serves as that table's
 * TypeConverter. ConvertTo builds a document rooted at an Attributes element and writes seven
 * scalar entries through BasicClassXmlConverter. When a color table is present, it also writes the
 * table as one newline-separated text element. ConvertFrom parses that string and reads the same
 * keys back by element name. If any read throws, it switches to fixed defaults. The two private
 * helpers alone define the color-table text layout, so they have to change together.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Xml;
using System.Text.RegularExpressions;
using System.Xml.Schema;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    public class SettingsColorSurfaceConverter : PropertyContainerConverter
    {

        /// <summary>
        /// Writes the colors as one element named by path under the document root. Each color is
        /// turned into text by the Color type's TypeConverter and followed by a newline. The root
        /// must already exist, because the element is appended to DocumentElement.
        /// </summary>
        private void ConvertColorArrayToXmlElement(string path, System.Drawing.Color[] colors, XmlDocument x)
        {

            XmlElement e = x.CreateElement(path);

            string strColors = "";

            foreach (System.Drawing.Color cl in colors)
            {
                Type colorType = cl.GetType();

                TypeConverter converter = TypeDescriptor.GetConverter(colorType);

                string str = (string)converter.ConvertTo(cl, typeof(string));

                strColors += str + "\n";
            }

            e.InnerText = strColors;

            x.DocumentElement.AppendChild(e);

        }

        /// <summary>
        /// Reads the element written by ConvertColorArrayToXmlElement and splits its text at each
        /// newline, so the array length equals the newline count and text after the last newline is
        /// not parsed. For example, "Red\nBlue\n" matches at indexes 3 and 8, which gives the
        /// substrings Red (0..3) and Blue (4..8). Returns null when the element is absent, and the
        /// caller stores that null as it is.
        /// </summary>
        private Color[] ConvertFromXmlElementToColorArray(string path, XmlDocument x)
        {
            XmlElement e = (XmlElement)x.DocumentElement.SelectSingleNode(path);

            if (e == null)
                return null;

            string strColor = e.InnerText;

            Regex rgx = new Regex("\n");
            MatchCollection mCol = rgx.Matches(strColor);

            Color[] colors = new Color[mCol.Count];

            int start = 0;

            int index = 0;
            foreach (Match m in mCol)
            {
                int end = m.Index;

                string hexColor = strColor.Substring(start, end-start);
                // Step past the newline itself so the next substring begins at the following
                // color.
                start = end+1;

                Type colorType = typeof(System.Drawing.Color);

                TypeConverter converter = TypeDescriptor.GetConverter(colorType);

                // Parsing uses the same converter type that produced the string. Text it cannot
                // parse throws, and ConvertFrom's catch then applies the default values.
                Color cl = (Color)converter.ConvertFrom(hexColor);
      
                colors[index] = cl;

                index++;

            }

            return colors;
          
        }



        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType.Equals(typeof(System.String)))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType.Equals(typeof(System.String)))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// LoadXml runs before the try, so malformed XML throws to the caller instead of producing
        /// defaults.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is System.String)
            {
                SettingsColorSurface settings = new SettingsColorSurface();

                XmlDocument doc = new XmlDocument();

                doc.LoadXml((string)value);

                try
                {
                    settings[StringKey.Attribute] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.Attribute, doc);
                    settings[StringKey.Category] = BasicClassXmlConverter.ConvertFrom<string>(StringKey.Category, doc);
                    settings[StringKey.Stretched] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.Stretched, doc);
                    settings[StringKey.NumOfClass] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.NumOfClass, doc);
                    settings[StringKey.ColorTable] = ConvertFromXmlElementToColorArray(StringKey.ColorTable, doc);
                    settings[StringKey.ShowColorFill] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ShowColorFill, doc);
                    settings[StringKey.Interval] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.Interval, doc);
                    settings[StringKey.Transparency] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.Transparency, doc);

                }
                catch
                {
                    // Any exception in the reads above resets all eight entries, discarding values
                    // that were already read. The defaults are attribute -1, five classes, no
                    // color table, color fill shown, and zero interval and transparency.
                    settings[StringKey.Attribute] = -1;
                    settings[StringKey.Category] = string.Empty;
                    settings[StringKey.Stretched] = false;
                    settings[StringKey.NumOfClass] = 5;
                    settings[StringKey.ColorTable] = null;
                    settings[StringKey.ShowColorFill] = true;
                    settings[StringKey.Interval] = 0.0;
                    settings[StringKey.Transparency] = 0;
                }

                return settings;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Each scalar entry is unboxed to its exact type, so all seven must hold values of those
        /// types; a null or a value of another type throws. Only the color table may be null, in
        /// which case its element is left out and ConvertFrom later stores null for it.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(System.String)))
            {
                SettingsColorSurface settings = (SettingsColorSurface)value;

                XmlDocument doc = new XmlDocument();

                XmlElement el = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));

                el.SetAttribute("TypeConverter", GetType().FullName);

                el.SetAttribute("Assembly", GetType().AssemblyQualifiedName);


                BasicClassXmlConverter.ConvertTo <int>(StringKey.Attribute, (int)settings[StringKey.Attribute], doc);
                BasicClassXmlConverter.ConvertTo<string>(StringKey.Category, (string)settings[StringKey.Category], doc);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.Stretched, (bool)settings[StringKey.Stretched], doc);
                BasicClassXmlConverter.ConvertTo<int>(StringKey.NumOfClass, (int)settings[StringKey.NumOfClass], doc);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowColorFill, (bool)settings[StringKey.ShowColorFill], doc);
                BasicClassXmlConverter.ConvertTo<double>(StringKey.Interval, (double)settings[StringKey.Interval], doc);
                BasicClassXmlConverter.ConvertTo<int>(StringKey.Transparency, (int)settings[StringKey.Transparency], doc);

                object colorCol = settings[StringKey.ColorTable];

                if (colorCol != null)
                {
                    ConvertColorArrayToXmlElement(StringKey.ColorTable, (Color[])colorCol, doc);
                }

                return doc.OuterXml;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

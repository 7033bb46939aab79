/*
 * Holds label display settings (a show flag, a label field index, and font family, size, style and
 * color) and converts them to and from an XML string. SettingsLabel declares the six typed
 * properties and sets their defaults in InitiateTable. SettingsLabelConverter writes each value
 * under its StringKey name and reads them back. It stores the font as a family name, which is
 * resolved again against the installed fonts on load.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using System.Drawing;

namespace GALMETRA.V3D.Settings
{
    [SettingsPageAttribute("/Labels/General")]
    [TypeConverter(typeof(SettingsLabelConverter))]
    public class SettingsLabel : PropertyTable
    {
        /// <summary>
        /// Each PropertySpec pairs a key with the type its stored value must have. The converter
        /// below casts to exactly these types (bool, int, FontFamily, float, FontStyle, Color) when
        /// saving.
        /// </summary>
        public SettingsLabel()
            : base()
        {
            this.Properties.Add(new PropertySpec(StringKey.ShowLabelOption, typeof(bool), "Lines", "Show labels option"));
            this.Properties.Add(new PropertySpec(StringKey.LabelField, typeof(int), "Lines", "Label field"));
            this.Properties.Add(new PropertySpec(StringKey.Font, typeof(FontFamily), "Lines", "Label font"));
            this.Properties.Add(new PropertySpec(StringKey.FontSize, typeof(float), "Lines", "Font size"));
            this.Properties.Add(new PropertySpec(StringKey.FontStyle, typeof(FontStyle), "Lines", "Font style"));
            this.Properties.Add(new PropertySpec(StringKey.FontColor, typeof(Color), "Lines", "Font color"));
        }

        /// <summary>
        /// These defaults differ from the converter's fallbacks. A fresh table shows labels and
        /// uses field 0 with Arial at 10 points, while a failed load hides labels and uses field -1
        /// with GenericSerif at 8.25 points.
        /// </summary>
        public override void InitiateTable()
        {
            float defaultFontSize = 10f;

            this[StringKey.ShowLabelOption] = true;
            this[StringKey.LabelField] = 0;
            this[StringKey.FontSize] = defaultFontSize;
            this[StringKey.FontStyle] = FontStyle.Regular;
            // The FontFamily constructor throws ArgumentException if Arial is not installed.
            this[StringKey.Font] = new FontFamily("Arial");
            this[StringKey.FontColor] = System.Drawing.Color.Bisque;

        }
    }

    public class SettingsLabelConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context,
            Type sourceType)
        {
            if (sourceType.Equals(typeof(String)))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context,
            Type destinationType)
        {
            if (destinationType.Equals(typeof(String)))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsLabel legendInfo = new SettingsLabel();
                XmlDocument doc = new XmlDocument();
                // Parsing happens outside the try block, so malformed XML reaches the caller as an
                // XmlException instead of producing the fallback values.
                doc.LoadXml((string)value);

                // A missing or malformed element sends every property to the fallbacks below.
                try
                {
                    legendInfo[StringKey.ShowLabelOption] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ShowLabelOption, doc);
                    legendInfo[StringKey.LabelField] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.LabelField, doc);

                    string fontfamilyName = BasicClassXmlConverter.ConvertFrom<string>(StringKey.Font, doc);
                    // A font not installed on this machine gives the fallback font only.
                    legendInfo[StringKey.Font] = BasicClassXmlConverter.InstalledFontFamily(fontfamilyName);
                    legendInfo[StringKey.FontSize] = BasicClassXmlConverter.ConvertFrom<float>(StringKey.FontSize, doc);
                    legendInfo[StringKey.FontStyle] = BasicClassXmlConverter.ConvertFrom<FontStyle>(StringKey.FontStyle, doc);
                    legendInfo[StringKey.FontColor] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.FontColor, doc);
                }
                catch //not found, use default
                {
                    // All six properties are overwritten here, so values read before the failure
                    // are discarded. For example, if reading FontSize throws, ShowLabelOption
                    // comes back false even when the stored value was true.
                    legendInfo[StringKey.ShowLabelOption] = false;
                    legendInfo[StringKey.LabelField] = -1;

                    legendInfo[StringKey.Font] = FontFamily.GenericSerif;
                    legendInfo[StringKey.FontSize] = 8.25f;
                    legendInfo[StringKey.FontStyle] = FontStyle.Regular;
                    legendInfo[StringKey.FontColor] = System.Drawing.Color.Bisque;
                }
                return legendInfo;
            }

            // Non-string input goes to TypeConverter's base implementation, which throws
            // NotSupportedException for types it cannot convert.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context,
            CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(String)))
            {
                // Every property must hold a value of its declared type; an unset key or a wrong
                // type makes the cast or unboxing below throw.
                SettingsLabel setting = (SettingsLabel)value;
                XmlDocument doc = new XmlDocument();
                XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                root.SetAttribute("TypeConverter", this.GetType().FullName);
                root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                //save
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowLabelOption, (bool)setting[StringKey.ShowLabelOption], doc);
                BasicClassXmlConverter.ConvertTo<int>(StringKey.LabelField, (int)setting[StringKey.LabelField], doc);
                // Only the family name is stored; size, style and color are saved as separate
                // elements.
                string fontfamilyName = ((FontFamily)setting[StringKey.Font]).Name;
                BasicClassXmlConverter.ConvertTo<string>(StringKey.Font, fontfamilyName, doc);
                BasicClassXmlConverter.ConvertTo<float>(StringKey.FontSize, (float)setting[StringKey.FontSize], doc);
                BasicClassXmlConverter.ConvertTo<FontStyle>(StringKey.FontStyle, (FontStyle)setting[StringKey.FontStyle], doc);
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.FontColor, (Color)setting[StringKey.FontColor], doc);
                return doc.OuterXml;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

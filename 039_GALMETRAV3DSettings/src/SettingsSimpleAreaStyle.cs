/*
 * Declares a five-key area style table and the converter that stores it as an XML string. The
 * constructor only declares the properties; InitiateTable supplies starting values, and the
 * converter either writes every key or rebuilds a table from XML. On reading, any failure resets
 * all five keys together; on writing, each value is cast straight to its declared type with no
 * fallback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;


namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// SettingsPage places this table on the /Area/General settings page, and the TypeConverter
    /// attribute is how TypeDescriptor-based code finds SettingsSimpleAreaStyleConverter for string
    /// conversion.
    /// </summary>
    [SettingsPage("/Area/General")]
    [TypeConverter(typeof(SettingsSimpleAreaStyleConverter))]
    public class SettingsSimpleAreaStyle : PropertyTable
    {
        /// <summary>
        /// Each PropertySpec pairs a StringKey with its value type, the Style category and a
        /// display label; the keys added here are exactly the five that both converter methods read
        /// and write.
        /// </summary>
        public SettingsSimpleAreaStyle()
        {
            this.Properties.Add(new PropertySpec(StringKey.ColorOption, typeof(ColorOption), "Style", "Color option"));
            this.Properties.Add(new PropertySpec(StringKey.Color, typeof(System.Drawing.Color), "Style", "Color"));
            this.Properties.Add(new PropertySpec(StringKey.Transparency, typeof(int), "Style", "Transparency"));
            this.Properties.Add(new PropertySpec(StringKey.ShowInCutaway, typeof(bool), "Style", "Show in Cutaway region"));
            this.Properties.Add(new PropertySpec(StringKey.Transparent, typeof(bool), "Style", "Transparent flag"));
        }

        /// <summary>
        /// Color defaults to Bisque here, the same fallback that ConvertFrom uses.
        /// </summary>
        public override void InitiateTable()
        {
            // These five assignments cover every key declared in the constructor, so a table fresh
            // from InitiateTable can go through ConvertTo without a null unboxing cast.
            base[StringKey.ColorOption] = ColorOption.ColorByCondition;
            base[StringKey.Color] = System.Drawing.Color.Bisque;
            base[StringKey.Transparency] = 0;
            base[StringKey.Transparent] = false;
            base[StringKey.ShowInCutaway] = false;
        }
    }

    public class SettingsSimpleAreaStyleConverter : PropertyContainerConverter
    {
        #region expandable object converter

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
            System.Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context,
            System.Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsSimpleAreaStyle Result = new SettingsSimpleAreaStyle();

                XmlDocument doc = new XmlDocument();
                // Malformed XML throws here, outside the try, and reaches the caller instead of
                // producing a default table.
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;

                // A throw from any of the five reads discards the values already read, because the
                // catch assigns all five afresh.
                try
                {
                    Result[StringKey.ColorOption] = BasicClassXmlConverter.ConvertFrom<ColorOption>(StringKey.ColorOption, doc);
                    Result[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<System.Drawing.Color>(StringKey.Color, doc);
                    Result[StringKey.Transparency] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.Transparency, doc);
                    Result[StringKey.ShowInCutaway] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ShowInCutaway, doc);
                    Result[StringKey.Transparent] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.Transparent, doc);

                }
                catch
                {
                    // Color falls back to Bisque here, as in InitiateTable.
                    Result[StringKey.ColorOption] = ColorOption.ColorByCondition;
                    Result[StringKey.Color] = System.Drawing.Color.Bisque;
                    Result[StringKey.Transparency] = 0;
                    Result[StringKey.ShowInCutaway] = false;
                    Result[StringKey.Transparent] = false;
                }
                return Result;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // value must be a SettingsSimpleAreaStyle, or the cast throws
                // InvalidCastException.
                SettingsSimpleAreaStyle Table = ((SettingsSimpleAreaStyle)value);

                XmlDocument doc = new XmlDocument();
                XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                root.SetAttribute("TypeConverter", this.GetType().FullName);
                root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                // These casts unbox without checks: a key that is still null throws
                // NullReferenceException and a key holding another type throws
                // InvalidCastException, so every key must hold its declared type before saving.
                BasicClassXmlConverter.ConvertTo<ColorOption>(StringKey.ColorOption, (ColorOption)Table[StringKey.ColorOption], doc);
                BasicClassXmlConverter.ConvertTo<System.Drawing.Color>(StringKey.Color, (System.Drawing.Color)Table[StringKey.Color], doc);
                BasicClassXmlConverter.ConvertTo<int>(StringKey.Transparency, (int)Table[StringKey.Transparency], doc);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowInCutaway, (bool)Table[StringKey.ShowInCutaway], doc);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.Transparent, (bool)Table[StringKey.Transparent], doc);            

                // The returned string is the whole document, with the Attributes root and its
                // TypeConverter and Assembly attributes included.
                return doc.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion
    }
}

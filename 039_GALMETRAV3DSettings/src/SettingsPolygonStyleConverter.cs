/*
 * Turns a SettingsPolygonStyle property table into an XML string and back, so settings code that
 * works through type converters can store it as text. ConvertTo builds an Attributes root tagged
 * with this converter's type names, then hands each of seven StringKey values to
 * BasicClassXmlConverter, writing a fixed fallback for any value that is null or of the wrong
 * type. ConvertFrom loads such a string, reads the same seven keys back through
 * BasicClassXmlConverter and, if any read throws, gives all seven hard-coded defaults. Both
 * directions handle strings themselves and pass every other type to PropertyContainerConverter.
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
    public class SettingsPolygonStyleConverter : PropertyContainerConverter
    {
        /// <summary>
        /// Strings are claimed here so stored text can reach ConvertFrom; any other source type
        /// gets the base converter's answer.
        /// </summary>
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
            System.Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// String is the only destination this class produces itself; other destination types are
        /// left to the base converter.
        /// </summary>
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
                SettingsPolygonStyle Result = new SettingsPolygonStyle();

                XmlDocument doc = new XmlDocument();
                // LoadXml runs before the try block, so text that is not well-formed XML throws
                // out of this method instead of reaching the defaults below.
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;

                // Keys are read one after another; if, say, the Transparency read throws after
                // four keys succeeded, control jumps to the catch and those four values are
                // overwritten too, so the table never mixes read values with defaults.
                try
                {
                    Result[StringKey.ShowAreaFillOption] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ShowAreaFillOption, doc);
                    Result[StringKey.ColorOption] = BasicClassXmlConverter.ConvertFrom<ColorOption>(StringKey.ColorOption, doc);
                    Result[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<System.Drawing.Color>(StringKey.Color, doc);
                    Result[StringKey.FillPattern] = BasicClassXmlConverter.ConvertFrom<FillPattern>(StringKey.FillPattern, doc);
                    Result[StringKey.Transparency] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.Transparency, doc);
                    Result[StringKey.ShowInCutaway] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ShowInCutaway, doc);
                    Result[StringKey.Transparent] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.Transparent, doc);

                }
                catch
                {
                    // Every key gets a known value here, so the returned table is complete even
                    // when the stored string is unusable.
                    Result[StringKey.ShowAreaFillOption] = true;
                    Result[StringKey.ColorOption] = ColorOption.ColorByCondition;
                    Result[StringKey.Color] = System.Drawing.Color.Bisque;
                    Result[StringKey.FillPattern] = FillPattern.Solid;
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
                // The cast requires value to be a SettingsPolygonStyle; anything else throws
                // InvalidCastException before any XML is built.
                SettingsPolygonStyle Table = ((SettingsPolygonStyle)value);

                XmlDocument doc = new XmlDocument();
                // The two attributes on the Attributes root record the converter's full type name
                // and its assembly-qualified name alongside the stored values.
                XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                root.SetAttribute("TypeConverter", this.GetType().FullName);
                root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                // Each key is type-checked before the unboxing cast, so a null or mismatched entry
                // never throws; for example, a Transparency entry holding a boxed long 5 fails the
                // int test and 0 is written instead.
                if (Table[StringKey.ShowAreaFillOption] is bool)
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowAreaFillOption, (bool)Table[StringKey.ShowAreaFillOption], doc);
                else BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowAreaFillOption, false, doc); ;

                // A missing or mistyped ColorOption is written as default(ColorOption), the enum's
                // zero value.
                if (Table[StringKey.ColorOption] is ColorOption)
                    BasicClassXmlConverter.ConvertTo<ColorOption>(StringKey.ColorOption, (ColorOption)Table[StringKey.ColorOption], doc);
                else BasicClassXmlConverter.ConvertTo<ColorOption>(StringKey.ColorOption, default(ColorOption), doc);

                if (Table[StringKey.Color] is System.Drawing.Color)
                    BasicClassXmlConverter.ConvertTo<System.Drawing.Color>(StringKey.Color, (System.Drawing.Color)Table[StringKey.Color], doc);
                else BasicClassXmlConverter.ConvertTo<System.Drawing.Color>(StringKey.Color, System.Drawing.Color.Bisque, doc);

                if (Table[StringKey.FillPattern] is FillPattern)
                    BasicClassXmlConverter.ConvertTo<FillPattern>(StringKey.FillPattern, (FillPattern)Table[StringKey.FillPattern], doc);
                else BasicClassXmlConverter.ConvertTo<FillPattern>(StringKey.FillPattern, default(FillPattern), doc);

                if (Table[StringKey.Transparency] is int)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.Transparency, (int)Table[StringKey.Transparency], doc);
                else BasicClassXmlConverter.ConvertTo<int>(StringKey.Transparency, 0, doc);

                if (Table[StringKey.ShowInCutaway] is bool)
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowInCutaway, (bool)Table[StringKey.ShowInCutaway], doc);
                else BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowInCutaway, false, doc);

                if (Table[StringKey.Transparent] is bool)
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.Transparent, (bool)Table[StringKey.Transparent], doc);
                else BasicClassXmlConverter.ConvertTo<bool>(StringKey.Transparent, false, doc);

                // OuterXml serialises the whole document, root attributes included, into the one
                // string that ConvertFrom expects.
                return doc.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

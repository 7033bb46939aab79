/*
 * Holds the style settings for surface contour lines as a property table and converts that table
 * to and from an XML string. The constructor only declares the typed keys, and InitiateTable fills
 * them with defaults. The converter's ConvertTo writes every key under an "Attributes" root
 * element and returns the document text. ConvertFrom parses that text and reads each key back by
 * name into a fresh table. If any single read fails, ConvertFrom replaces every key with a fixed
 * fallback set, so a partly read table is never returned.
 */
using System;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using System.Xml;
using System.Drawing;
using GALMETRA.V3D.Backbone.Utility;
using System.ComponentModel;

namespace GALMETRA.V3D.Settings
{
    [SettingsPage("/Lines/General")]
    [TypeConverter(typeof(SurfaceContourLineSettingsConverter))]
    public class SurfaceContourLineSettings : PropertyTable
    {
        /// <summary>
        /// Only declares each key with its value type, category and description; no values are set
        /// here. Callers must run InitiateTable or assign every key before the table is saved. The
        /// declared types matter: ConvertTo unboxes each value to exactly this type, so LineWidth
        /// must hold an int, not a double.
        /// </summary>
        public SurfaceContourLineSettings()
            : base()
        {
            this.Properties.Add(new PropertySpec(StringKey.ShowLineOption, typeof(bool), "Style", "Show lines option"));
            this.Properties.Add(new PropertySpec(StringKey.ColorOption, typeof(ColorOption), "Style", "Color option"));
            this.Properties.Add(new PropertySpec(StringKey.LineTypeOption, typeof(LineSymbol), "Style", "Type option"));
            this.Properties.Add(new PropertySpec(StringKey.LineWidth, typeof(int), "Style", "Line width"));
            this.Properties.Add(new PropertySpec(StringKey.Color, typeof(Color), "Style", "Line Color"));
            this.Properties.Add(new PropertySpec(StringKey.ShowLabelOption, typeof(bool), "Style", "Show lables"));
            this.Properties.Add(new PropertySpec(StringKey.NumOfDecimal, typeof(int), "Style", "Number of decimals for numeric label"));

            this.Properties.Add(new PropertySpec(StringKey.NumberOfContour, typeof(int), "Style", "Number of contour"));
            this.Properties.Add(new PropertySpec(StringKey.LabelInterval, typeof(double), "Style", "Label space"));
            this.Properties.Add(new PropertySpec(StringKey.LabelOffset, typeof(double), "Style", "Lable Margin"));

            // The font is kept as a FontFamily, with size, style and colour as separate keys, so a
            // drawable font has to be assembled from all four.
            this.Properties.Add(new PropertySpec(StringKey.Font, typeof(FontFamily), "Style", "Label font"));
            this.Properties.Add(new PropertySpec(StringKey.FontSize, typeof(float), "Style", "Font size"));
            this.Properties.Add(new PropertySpec(StringKey.FontStyle, typeof(FontStyle), "Style", "Font style"));
            this.Properties.Add(new PropertySpec(StringKey.FontColor, typeof(Color), "Style", "Font color"));

            this.Properties.Add(new PropertySpec(StringKey.Interval, typeof(double), "Style", "Contour Interval"));
            this.Properties.Add(new PropertySpec(StringKey.Maximum, typeof(double), "Style", "Maximum interval value for Contour lines"));
            this.Properties.Add(new PropertySpec(StringKey.Minimum, typeof(double), "Style", "Minimum interval value for Contour lines"));
            this.Properties.Add(new PropertySpec(StringKey.NumberFormat, typeof(string), "Style", "Label format"));
        }
        /// <summary>
        /// Fills every declared key with its default. Lines and labels are shown, with 8 contours,
        /// black homogeneous lines of width 1 and a range of 0 to 100. Labels use a 10-point
        /// regular sans-serif font in black with format "0.0". Each literal matches the declared
        /// type. For example, LabelInterval gets 100.0 (a double); an int 100 there would make the
        /// (double) unbox in ConvertTo throw InvalidCastException.
        /// </summary>
        public override void InitiateTable()
        {
            this[StringKey.ShowLineOption] = true;
            this[StringKey.ShowLabelOption] = true;
            this[StringKey.NumberOfContour] = 8;

            this[StringKey.ColorOption] = ColorOption.Homogen;
            this[StringKey.LineTypeOption] = LineSymbol.Simple;
            this[StringKey.LineWidth] = 1;
            this[StringKey.Interval] = 0.0d;
            this[StringKey.Maximum] = 100.0d;
            this[StringKey.Minimum] = 0.0d;
            this[StringKey.Color] = Color.Black;

            this[StringKey.LabelInterval] = 100.0;
            this[StringKey.LabelOffset] = 1.0d;
            this[StringKey.NumOfDecimal] = 0;

            // The f suffix keeps the value a float, matching the FontSize spec and the (float)
            // unbox used when saving.
            float size = 10f;
            this[StringKey.FontSize] = size;
            this[StringKey.FontStyle] = FontStyle.Regular;
            this[StringKey.Font] = FontFamily.GenericSansSerif;
            this[StringKey.FontColor] = Color.Black;

            this[StringKey.NumberFormat] = "0.0";
        }
    }

    /// <summary>
    /// Turns SurfaceContourLineSettings into the XML string produced by ConvertTo and back. Any
    /// other source or destination type is passed to the base converter.
    /// </summary>
    public class SurfaceContourLineSettingsConverter : PropertyContainerConverter
    {
        /// <summary>
        /// Accepts string as a source so that text saved by ConvertTo can be loaded back. Every
        /// other source type is left to the base converter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Accepts string as a destination, matching the string branch in ConvertTo.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// For a string, builds a new table and reads every key from the XML by its key name, so
        /// the read order does not need to match the write order. Any other value type is left to
        /// the base converter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SurfaceContourLineSettings settings = new SurfaceContourLineSettings();

                XmlDocument document = new XmlDocument();
                // With a null resolver, external resources referenced by the text are not fetched
                // while loading.
                document.XmlResolver = null;
                // LoadXml sits outside the try block, so malformed text throws an XmlException to
                // the caller instead of producing the fallback values.
                document.LoadXml((string)value);
                XmlElement element = document.DocumentElement;
                // Any exception in any of the reads below jumps to the catch block, which
                // overwrites all keys. Values read before the failure are therefore discarded.
                try
                {
                    settings[StringKey.ShowLineOption] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ShowLineOption, document);
                    settings[StringKey.ColorOption] = BasicClassXmlConverter.ConvertFrom<ColorOption>(StringKey.ColorOption, document);
                    settings[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.Color, document);
                    settings[StringKey.LineTypeOption] = BasicClassXmlConverter.ConvertFrom<LineSymbol>(StringKey.LineTypeOption, document);
                    settings[StringKey.LineWidth] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.LineWidth, document);

                    settings[StringKey.ShowLabelOption] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ShowLabelOption, document);
                    settings[StringKey.NumOfDecimal] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.NumOfDecimal, document);

                    settings[StringKey.NumberOfContour] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.NumberOfContour, document);
                    settings[StringKey.LabelInterval] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.LabelInterval, document);
                    settings[StringKey.LabelOffset] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.LabelOffset, document);

                    // The font is stored by family name and looked up among the installed
                    // families; a name not installed on this machine gives the fallback font only.
                    string fontName = BasicClassXmlConverter.ConvertFrom<string>(StringKey.Font, document);
                    settings[StringKey.Font] = BasicClassXmlConverter.InstalledFontFamily(fontName);
                    settings[StringKey.FontSize] = BasicClassXmlConverter.ConvertFrom<float>(StringKey.FontSize, document);
                    settings[StringKey.FontStyle] = BasicClassXmlConverter.ConvertFrom<System.Drawing.FontStyle>(StringKey.FontStyle, document);
                    settings[StringKey.FontColor] = BasicClassXmlConverter.ConvertFrom<System.Drawing.Color>(StringKey.FontColor, document);

                    settings[StringKey.Interval] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.Interval, document);
                    settings[StringKey.Maximum] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.Maximum, document);
                    settings[StringKey.Minimum] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.Minimum, document);
                    settings[StringKey.NumberFormat] = BasicClassXmlConverter.ConvertFrom<string>(StringKey.NumberFormat, document);
                }
                catch
                {
                    // The fallback set differs from InitiateTable. Lines and labels are hidden,
                    // there are 5 contours, colours are bisque, and the label font is 8-point
                    // serif; the remaining keys repeat the defaults.
                    settings[StringKey.ShowLineOption] = false;
                    settings[StringKey.ColorOption] = ColorOption.Homogen;
                    settings[StringKey.Color] = Color.Bisque;
                    settings[StringKey.LineTypeOption] = LineSymbol.Simple;
                    settings[StringKey.LineWidth] = 1;

                    settings[StringKey.ShowLabelOption] = false;
                    settings[StringKey.NumOfDecimal] = 0;

                    settings[StringKey.NumberOfContour] = 5;
                    settings[StringKey.LabelInterval] = 100.0d;
                    settings[StringKey.LabelOffset] = 1.0d;

                    settings[StringKey.Font] = FontFamily.GenericSerif;
                    settings[StringKey.FontSize] = 8f;
                    settings[StringKey.FontStyle] = FontStyle.Regular;
                    settings[StringKey.FontColor] = Color.Bisque;

                    settings[StringKey.Interval] = 0.0d;
                    settings[StringKey.Maximum] = 100.0d;
                    settings[StringKey.Minimum] = 0.0d;
                    settings[StringKey.NumberFormat] = "";
                }

                return settings;
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Casts the value to SurfaceContourLineSettings, so any other object throws
        /// InvalidCastException. The method then writes each key as a child of a single
        /// "Attributes" root and returns the document as a string.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                SurfaceContourLineSettings settings = (SurfaceContourLineSettings)value;
                XmlDocument document = new XmlDocument();
                XmlElement element = (XmlElement)document.
                AppendChild(document.CreateElement("Attributes"));
                // The root records the converter's full type name and its assembly-qualified name
                // alongside the values.
                element.SetAttribute("TypeConverter", GetType().FullName);
                element.SetAttribute("Assembly", GetType().AssemblyQualifiedName);

                // Each unbox needs the key to hold exactly its declared type. A key that was never
                // assigned throws when unboxed to bool, int or double, so the table must have been
                // filled by InitiateTable or ConvertFrom first.
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowLineOption, (bool)settings[StringKey.ShowLineOption], document);
                BasicClassXmlConverter.ConvertTo<ColorOption>(StringKey.ColorOption, (ColorOption)settings[StringKey.ColorOption], document);
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.Color, (Color)settings[StringKey.Color], document);
                BasicClassXmlConverter.ConvertTo<LineSymbol>(StringKey.LineTypeOption, (LineSymbol)settings[StringKey.LineTypeOption], document);
                BasicClassXmlConverter.ConvertTo<int>(StringKey.LineWidth, (int)settings[StringKey.LineWidth], document);

                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowLabelOption, (bool)settings[StringKey.ShowLabelOption], document);
                BasicClassXmlConverter.ConvertTo<int>(StringKey.NumOfDecimal, (int)settings[StringKey.NumOfDecimal], document);

                BasicClassXmlConverter.ConvertTo<int>(StringKey.NumberOfContour, (int)settings[StringKey.NumberOfContour], document);

                // Only the family name is written. ConvertFrom resolves that name back to an
                // installed family.
                string fontName = ((FontFamily)settings[StringKey.Font]).Name;
                // The generic argument is inferred as string here, which matches the
                // ConvertFrom<string> read of the same key.
                BasicClassXmlConverter.ConvertTo(StringKey.Font, fontName, document);
                BasicClassXmlConverter.ConvertTo<float>(StringKey.FontSize, (float)settings[StringKey.FontSize], document);
                BasicClassXmlConverter.ConvertTo<FontStyle>(StringKey.FontStyle, (FontStyle)settings[StringKey.FontStyle], document);
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.FontColor, (Color)settings[StringKey.FontColor], document);

                BasicClassXmlConverter.ConvertTo<double>(StringKey.LabelInterval, (double)settings[StringKey.LabelInterval], document);
                BasicClassXmlConverter.ConvertTo<double>(StringKey.LabelOffset, (double)settings[StringKey.LabelOffset], document);

                BasicClassXmlConverter.ConvertTo<double>(StringKey.Interval, (double)settings[StringKey.Interval], document);
                BasicClassXmlConverter.ConvertTo<double>(StringKey.Maximum, (double)settings[StringKey.Maximum], document);
                BasicClassXmlConverter.ConvertTo<double>(StringKey.Minimum, (double)settings[StringKey.Minimum], document);
                BasicClassXmlConverter.ConvertTo<string>(StringKey.NumberFormat, (string)settings[StringKey.NumberFormat], document);

                // Written after all the leaf values; nested property containers held by the table
                // go under the same root element.
                PropertyContainerConverter.ConvertNonLeafsTo(settings, document, element);

                // OuterXml is the full document text, the same form ConvertFrom expects as input.
                return document.OuterXml;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

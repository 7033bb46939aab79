/*
 * Holds the settings of a free-standing text label (visibility, text, font, position, size,
 * background and outline) and converts them to and from an XML string. SettingsStandaloneLabel
 * declares thirteen typed properties and gives them defaults in InitiateTable.
 * SettingsStandaloneLabelConverter writes every property under an "Attributes" root and reads all
 * of them back inside one try block. If any read throws, every property is reset to a fixed
 * fallback set, which matches InitiateTable except for visibility and font.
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
    /// <summary>
    /// Uses the same settings page path as SettingsLabel. The TypeConverter attribute makes
    /// TypeDescriptor use SettingsStandaloneLabelConverter for this type.
    /// </summary>
    [SettingsPageAttribute("/Labels/General")]
    [TypeConverter(typeof(SettingsStandaloneLabelConverter))]
   public class SettingsStandaloneLabel: PropertyTable
   {
       /// <summary>
       /// All thirteen specs use the "Label" category. X and Y are ints described as percentages of
       /// the window's width and height, and Width and Height as pixel counts. The converter casts
       /// to exactly these types when saving.
       /// </summary>
       public SettingsStandaloneLabel()
           : base()
       {
           this.Properties.Add(new PropertySpec(StringKey.Visible, typeof(bool), "Label", "Show label option"));
           this.Properties.Add(new PropertySpec(StringKey.Value, typeof(string), "Label", "Text value field"));
           this.Properties.Add(new PropertySpec(StringKey.Font, typeof(FontFamily), "Label", "Label font"));
           this.Properties.Add(new PropertySpec(StringKey.FontSize, typeof(float), "Label", "Font size"));
           this.Properties.Add(new PropertySpec(StringKey.FontStyle, typeof(FontStyle),"Label", "Font style"));
           this.Properties.Add(new PropertySpec(StringKey.FontColor, typeof(Color), "Label", "Font color"));
           this.Properties.Add(new PropertySpec(StringKey.X, typeof(int), "Label", "Label X Position (% of window width"));
           this.Properties.Add(new PropertySpec(StringKey.Y, typeof(int), "Label", "Label Y Position (% of window height"));
           this.Properties.Add(new PropertySpec(StringKey.Width, typeof(int), "Label", "Label width (in pixels)"));
           this.Properties.Add(new PropertySpec(StringKey.Height, typeof(int), "Label", "Label height (in pixels)"));
           this.Properties.Add(new PropertySpec(StringKey.BackgroundColor, typeof(Color), "Label", "Legend Backgound Color"));
           this.Properties.Add(new PropertySpec(StringKey.OutlineColor, typeof(Color), "Label", "Label Outline Color"));
           this.Properties.Add(new PropertySpec(StringKey.OutlineThickness, typeof(int), "Label", "Label Outline Thickness"));
       }

       /// <summary>
       /// With these defaults the label reads "Label" at X = 5 and Y = 5 and is 300 by 30 in size.
       /// Its text is Bisque Arial at 10 points, and its background and outline are transparent
       /// with an outline thickness of 1.
       /// </summary>
       public override void InitiateTable()
       {
           float defaultFontSize = 10f;

           this[StringKey.Visible] = true;
           this[StringKey.Value] = "Label";
           this[StringKey.FontSize] = defaultFontSize;
           this[StringKey.FontStyle] = FontStyle.Regular;
           // The FontFamily constructor throws ArgumentException if Arial is not installed.
           this[StringKey.Font] = new FontFamily("Arial");
           this[StringKey.FontColor] = System.Drawing.Color.Bisque;
           this[StringKey.X] = 5;
           this[StringKey.Y] = 5;
           this[StringKey.BackgroundColor] = Color.Transparent;
           this[StringKey.OutlineColor] = Color.Transparent;
           this[StringKey.OutlineThickness] = 1;
           this[StringKey.Width] = 300;
           this[StringKey.Height] = 30;
       }
   }

   public class SettingsStandaloneLabelConverter : TypeConverter
   {
       /// <summary>
       /// Only string is handled here; other types fall to TypeConverter's base implementation,
       /// which throws NotSupportedException for types it cannot convert.
       /// </summary>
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
               // Every one of the thirteen properties is assigned afterwards, either by a
               // successful read or by the catch block, so nothing keeps a value from construction
               // alone.
               SettingsStandaloneLabel legendInfo = new SettingsStandaloneLabel();
               XmlDocument doc = new XmlDocument();
               // LoadXml is outside the try block, so malformed XML reaches the caller as an
               // XmlException instead of producing the fallbacks.
               doc.LoadXml((string)value);

               try
               {
                   legendInfo[StringKey.Visible] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.Visible, doc);
                   legendInfo[StringKey.Value] = BasicClassXmlConverter.ConvertFrom<string>(StringKey.Value, doc);

                   string fontfamilyName = BasicClassXmlConverter.ConvertFrom<string>(StringKey.Font, doc);
                   // The font is stored by family name and looked up among the installed
                   // families; a name not installed on this machine gives the fallback font only.
                   legendInfo[StringKey.Font] = BasicClassXmlConverter.InstalledFontFamily(fontfamilyName);
                   legendInfo[StringKey.FontSize] = BasicClassXmlConverter.ConvertFrom<float>(StringKey.FontSize, doc);
                   legendInfo[StringKey.FontStyle] = BasicClassXmlConverter.ConvertFrom<FontStyle>(StringKey.FontStyle, doc);
                   legendInfo[StringKey.FontColor] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.FontColor, doc);

                   // X, Y, OutlineThickness, Width and Height are read as int, matching the types
                   // ConvertTo casts to when saving.
                   legendInfo[StringKey.X] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.X, doc);
                   legendInfo[StringKey.Y] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.Y, doc);
                   legendInfo[StringKey.BackgroundColor] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.BackgroundColor, doc);
                   legendInfo[StringKey.OutlineColor] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.OutlineColor, doc);
                   legendInfo[StringKey.OutlineThickness] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.OutlineThickness, doc);
                   legendInfo[StringKey.Width] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.Width, doc);
                   legendInfo[StringKey.Height] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.Height, doc);
               }
               catch //not found, use default
               {
                   // These fallbacks set Visible and Value too, replacing whatever was read before
                   // the failure.
                   legendInfo[StringKey.Visible] = false;
                   // Value falls back to "Label", the same text InitiateTable uses. Visible falls
                   // back to false instead of true, so a label restored from bad data stays
                   // hidden.
                   legendInfo[StringKey.Value] = "Label";

                   // The font falls back to GenericSerif at 8.25 points instead of Arial at 10.
                   // The color, position, size and outline fallbacks below equal the InitiateTable
                   // defaults.
                   legendInfo[StringKey.Font] = FontFamily.GenericSerif;
                   legendInfo[StringKey.FontSize] = 8.25f;
                   legendInfo[StringKey.FontStyle] = FontStyle.Regular;
                   legendInfo[StringKey.FontColor] = System.Drawing.Color.Bisque;


                   legendInfo[StringKey.X] = 5;
                   legendInfo[StringKey.Y] = 5;
                   legendInfo[StringKey.BackgroundColor] = Color.Transparent;
                   legendInfo[StringKey.OutlineColor] = Color.Transparent;
                   legendInfo[StringKey.OutlineThickness] = 1;
                   legendInfo[StringKey.Width] = 300;
                   legendInfo[StringKey.Height] = 30;
               }


               return legendInfo;
           }

           return base.ConvertFrom(context, culture, value);
       }

       public override object ConvertTo(ITypeDescriptorContext context,
           CultureInfo culture, object value, Type destinationType)
       {
           if (destinationType.Equals(typeof(String)))
           {
               // The cast requires a SettingsStandaloneLabel, and each property must hold its
               // declared type. An unset value-type property makes its unboxing throw, while a
               // null Value string is passed on as null.
               SettingsStandaloneLabel setting = (SettingsStandaloneLabel)value;
               XmlDocument doc = new XmlDocument();
               XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
               root.SetAttribute("TypeConverter", this.GetType().FullName);
               root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

               //save
               BasicClassXmlConverter.ConvertTo<bool>(StringKey.Visible, (bool)setting[StringKey.Visible], doc);
               BasicClassXmlConverter.ConvertTo<string>(StringKey.Value, (string)setting[StringKey.Value], doc);
               // Only the family name is saved; ConvertFrom resolves it again through
               // InstalledFontFamily.
               string fontfamilyName = ((FontFamily)setting[StringKey.Font]).Name;
               BasicClassXmlConverter.ConvertTo<string>(StringKey.Font, fontfamilyName, doc);
               BasicClassXmlConverter.ConvertTo<float>(StringKey.FontSize, (float)setting[StringKey.FontSize], doc);
               BasicClassXmlConverter.ConvertTo<FontStyle>(StringKey.FontStyle, (FontStyle)setting[StringKey.FontStyle], doc);
               BasicClassXmlConverter.ConvertTo<Color>(StringKey.FontColor, (Color)setting[StringKey.FontColor], doc);

               BasicClassXmlConverter.ConvertTo<int>(StringKey.X, (int)setting[StringKey.X], doc);
               BasicClassXmlConverter.ConvertTo<int>(StringKey.Y, (int)setting[StringKey.Y], doc);
               BasicClassXmlConverter.ConvertTo<int>(StringKey.Width, (int)setting[StringKey.Width], doc);
               BasicClassXmlConverter.ConvertTo<int>(StringKey.Height, (int)setting[StringKey.Height], doc);
               BasicClassXmlConverter.ConvertTo<Color>(StringKey.BackgroundColor, (Color)setting[StringKey.BackgroundColor], doc);
               BasicClassXmlConverter.ConvertTo<Color>(StringKey.OutlineColor, (Color)setting[StringKey.OutlineColor], doc);
               BasicClassXmlConverter.ConvertTo<int>(StringKey.OutlineThickness, (int)setting[StringKey.OutlineThickness], doc);

               return doc.OuterXml;
           }

           return base.ConvertTo(context, culture, value, destinationType);
       }
   }
}

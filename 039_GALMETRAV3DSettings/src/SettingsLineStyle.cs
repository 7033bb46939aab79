/*
 * Defines the general line-style settings table and its XML string converter. The table holds nine
 * keyed values: line visibility, colour mode and colour, line symbol and width, cutaway display,
 * virtual grid, wireframe and top/bottom smoothing. SettingsLineStyleConverter derives from
 * PropertyContainerConverter and, after handling these leaf values, passes the table and document
 * to ConvertNonLeafsFrom or ConvertNonLeafsTo. Reading looks each key up as a child of the root
 * element and uses a per-key fallback when it is missing. Writing checks each stored value's type
 * and writes a fixed fallback when it does not match.
 */
using System;
using System.ComponentModel;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using System.Xml;
using System.Drawing.Design;
using System.Reflection;
using System.Drawing;

namespace GALMETRA.V3D.Settings {
    /// <summary>
    /// SettingsPage tags the class with the path "/Lines/General"; the TypeConverter attribute
    /// binds SettingsLineStyleConverter for TypeDescriptor-based conversion.
    /// </summary>
    [SettingsPage("/Lines/General")]
    [TypeConverter(typeof(SettingsLineStyleConverter))]
    public class SettingsLineStyle : PropertyTable {

        /// <summary>
        /// ShowInCutaway's spec uses "ShowInCutaway" as its third string, while the other eight use
        /// "Style".
        /// </summary>
        public SettingsLineStyle() {

            base.Properties.Add(new PropertySpec(StringKey.ShowLineOption, typeof(bool), "Style", "Show lines option"));
            base.Properties.Add(new PropertySpec(StringKey.ColorOption, typeof(ColorOption), "Style", "Color option"));
            base.Properties.Add(new PropertySpec(StringKey.LineTypeOption, typeof(LineSymbol), "Style", "Type option"));
            base.Properties.Add(new PropertySpec(StringKey.LineWidth, typeof(int), "Style", "Line width"));
            base.Properties.Add(new PropertySpec(StringKey.Color, typeof(System.Drawing.Color), "Style", "Line Color"));
            base.Properties.Add(new PropertySpec(StringKey.ShowInCutaway, typeof(bool), "ShowInCutaway", "Show in Cutaway region"));
            base.Properties.Add(new PropertySpec(StringKey.UseVirtualGrid, typeof(bool), "Style", "Use Virtual grid"));
            base.Properties.Add(new PropertySpec(StringKey.Wireframe, typeof(bool), "Style", "Show only grid frame"));
            base.Properties.Add(new PropertySpec(StringKey.SmoothTopBottom, typeof(bool), "Style", "Smooth Top/Bottom Lines"));
                        

        }

        /// <summary>
        /// Every value here has its key's declared type, so each passes its is-check in ConvertTo
        /// and is written unchanged; White is kept rather than replaced by the Bisque fallback.
        /// </summary>
        public override void InitiateTable() {

            base[StringKey.ShowLineOption] = true;            
            base[StringKey.ColorOption] = ColorOption.STATIC;
            base[StringKey.LineTypeOption] = LineSymbol.Dotted;
            base[StringKey.LineWidth] = 1;
            base[StringKey.ShowInCutaway] = false;
            base[StringKey.SmoothTopBottom] = false;
            base[StringKey.UseVirtualGrid] = false;
            base[StringKey.Color] = Color.White;
            base[StringKey.Wireframe] = false;
        }

    }


    public class SettingsLineStyleConverter : PropertyContainerConverter {

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {

            if (sourceType == typeof(string)) return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {

            if (destinationType == typeof(string)) return true;

            return base.CanConvertTo(context, destinationType);

        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {

            if (value is string) {

                SettingsLineStyle o = new SettingsLineStyle();
                XmlDocument xmld = new XmlDocument();
                xmld.LoadXml((string)value);
                // SelectSingleNode treats each key as an XPath step from the root, so a value is
                // found only as a direct child element named by the key; otherwise the else value
                // applies.
                XmlElement xmle = xmld.DocumentElement;

                XmlElement el = (XmlElement)xmle.SelectSingleNode(StringKey.ShowLineOption); 
                // Convert.ToBoolean accepts "True" or "False" in any letter case; other text
                // throws FormatException, which is not caught.
                if (el != null) o[StringKey.ShowLineOption] = Convert.ToBoolean(el.InnerXml); else o[StringKey.ShowLineOption] = false;

                el = (XmlElement)xmle.SelectSingleNode(StringKey.ColorOption); 
                // Enum.Parse here is case-sensitive; an unknown name throws ArgumentException out
                // of ConvertFrom.
                if (el != null) o[StringKey.ColorOption] = Enum.Parse(typeof(ColorOption), el.InnerXml); else o[StringKey.ColorOption] = ColorOption.STATIC;

                // Color alone has no presence check or fallback, so whatever
                // BasicClassXmlConverter does for a missing or bad entry reaches the caller.
                o[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<System.Drawing.Color>(StringKey.Color, xmld);

                el = (XmlElement)xmle.SelectSingleNode(StringKey.LineTypeOption); 
                if (el != null) o[StringKey.LineTypeOption] = Enum.Parse(typeof(LineSymbol), el.InnerXml); else o[StringKey.LineTypeOption] = LineSymbol.Dotted;

                el = (XmlElement)xmle.SelectSingleNode(StringKey.LineWidth);
                // Convert.ToInt32 throws for non-numeric text, and OverflowException for values
                // beyond int, such as "3000000000".
                if (el != null) o[StringKey.LineWidth] = Convert.ToInt32(el.InnerXml); else o[StringKey.LineWidth] = 1;

                el = (XmlElement)xmle.SelectSingleNode(StringKey.ShowInCutaway);
                if (el != null) o[StringKey.ShowInCutaway] = Convert.ToBoolean(el.InnerXml); else o[StringKey.ShowInCutaway] = false;

                el = (XmlElement)xmle.SelectSingleNode(StringKey.UseVirtualGrid);
                // A missing element reads as true for UseVirtualGrid, Wireframe and
                // SmoothTopBottom, but as false for ShowLineOption and ShowInCutaway. For example,
                // XML containing only ShowLineOption yields all three of the former set to true.
                if (el != null) o[StringKey.UseVirtualGrid] = Convert.ToBoolean(el.InnerXml); else o[StringKey.UseVirtualGrid] = true;

                el = (XmlElement)xmle.SelectSingleNode(StringKey.Wireframe);
                if (el != null) o[StringKey.Wireframe] = Convert.ToBoolean(el.InnerXml); else o[StringKey.Wireframe] = true;
                
                el = (XmlElement)xmle.SelectSingleNode(StringKey.SmoothTopBottom);
                if (el != null) o[StringKey.SmoothTopBottom] =  Convert.ToBoolean(el.InnerXml); else o[StringKey.SmoothTopBottom] = true;
                
                // Runs after every leaf key is set, so nothing below this call overwrites what it
                // assigns on the table.
                PropertyContainerConverter.ConvertNonLeafsFrom(o, xmld);
                
                return o;


            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {

            if (destinationType == typeof(string)) {
                // Each value is tested with is before unboxing, so a null or wrongly typed entry
                // never throws; the else branch writes a fixed value instead. For example, a
                // LineWidth holding null writes 1.
                SettingsLineStyle o = (SettingsLineStyle)value;
                XmlDocument xmld = new XmlDocument();
                XmlElement xmle = (XmlElement)xmld.AppendChild(xmld.CreateElement("Attributes"));

                xmle.SetAttribute("TypeConverter", this.GetType().FullName);
                xmle.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                if (o[StringKey.ShowLineOption] is bool) BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowLineOption, (bool)o[StringKey.ShowLineOption], xmld);
                else BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowLineOption, false, xmld);

                if (o[StringKey.ColorOption] is ColorOption) BasicClassXmlConverter.ConvertTo<ColorOption>(StringKey.ColorOption, (ColorOption)o[StringKey.ColorOption], xmld);
                else BasicClassXmlConverter.ConvertTo<ColorOption>(StringKey.ColorOption, ColorOption.STATIC, xmld);               

                // A non-Color entry is written as Bisque, not the White that InitiateTable sets.
                if (o[StringKey.Color] is System.Drawing.Color) BasicClassXmlConverter.ConvertTo<System.Drawing.Color>(StringKey.Color, (System.Drawing.Color)o[StringKey.Color], xmld);
                else BasicClassXmlConverter.ConvertTo<System.Drawing.Color>(StringKey.Color, Color.Bisque, xmld);

                if (o[StringKey.LineTypeOption] is LineSymbol) BasicClassXmlConverter.ConvertTo<LineSymbol>(StringKey.LineTypeOption, (LineSymbol)o[StringKey.LineTypeOption], xmld);
                else BasicClassXmlConverter.ConvertTo<LineSymbol>(StringKey.LineTypeOption, LineSymbol.Dotted, xmld);

                if (o[StringKey.LineWidth] is int) BasicClassXmlConverter.ConvertTo<int>(StringKey.LineWidth, (int)o[StringKey.LineWidth], xmld);
                else BasicClassXmlConverter.ConvertTo<int>(StringKey.LineWidth, 1, xmld);

                if (o[StringKey.ShowInCutaway] is bool) BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowInCutaway, (bool)o[StringKey.ShowInCutaway], xmld);
                else BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowInCutaway, false, xmld);

                // UseVirtualGrid is written like the other flags, so its value survives a round
                // trip.
                if (o[StringKey.UseVirtualGrid] is bool) BasicClassXmlConverter.ConvertTo<bool>(StringKey.UseVirtualGrid, (bool)o[StringKey.UseVirtualGrid], xmld);
                else BasicClassXmlConverter.ConvertTo<bool>(StringKey.UseVirtualGrid, false, xmld);

                // Wireframe and SmoothTopBottom fall back to false here but read back as true when
                // their element is missing, so only an element actually written keeps them false.
                if (o[StringKey.Wireframe] is bool) BasicClassXmlConverter.ConvertTo<bool>(StringKey.Wireframe, (bool)o[StringKey.Wireframe], xmld);
                else BasicClassXmlConverter.ConvertTo<bool>(StringKey.Wireframe, false, xmld);
                
                if (o[StringKey.SmoothTopBottom] is bool) BasicClassXmlConverter.ConvertTo<bool>(StringKey.SmoothTopBottom, (bool)o[StringKey.SmoothTopBottom], xmld);
                else BasicClassXmlConverter.ConvertTo<bool>(StringKey.SmoothTopBottom, false, xmld);
                
                // Called after all leaf values are written, with the root element as an extra
                // argument that the read side does not get.
                PropertyContainerConverter.ConvertNonLeafsTo(o, xmld, xmle);

                // The root of this string is the Attributes element, which is the DocumentElement
                // that ConvertFrom searches for each key.
                return xmld.OuterXml;

            }
            return base.ConvertTo(context, culture, value, destinationType);        
        }

    }

}

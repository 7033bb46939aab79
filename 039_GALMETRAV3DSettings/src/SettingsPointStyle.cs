/*
 * Defines the point styling settings table and its XML string converter. SettingsPointStyle
 * registers eleven typed properties and sets their starting values in InitiateTable.
 * SettingsPointStyleConverter.ConvertTo first patches null core values through
 * VerifyPointSettings. It then writes one child element per key under an Attributes root, with the
 * colour handed to BasicClassXmlConverter. ConvertFrom reads each element back by name, using a
 * per-key fallback when an element is missing or, for the flag and interval keys, empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    /// <summary> Stores the settings for point styling.</summary>
    [System.ComponentModel.TypeConverter(typeof(GALMETRA.V3D.Settings.SettingsPointStyleConverter))]
    [SettingsPageAttribute("/Vertices/General")]
    public class SettingsPointStyle : PropertyTable
    {
        /// <summary>
        /// Each spec fixes the type the converter later casts to: the ColorOption and PointSymbol
        /// enums, int, bool and System.Drawing.Color; ShowInCutaway is the only spec given its own
        /// category rather than Style.
        /// </summary>
        public SettingsPointStyle()
        {
            this.Properties.Add(new PropertySpec(StringKey.ColorOption, typeof(ColorOption), "Style", "Color option"));
            this.Properties.Add(new PropertySpec(StringKey.SymbolOption, typeof(PointSymbol), "Style", "Symbol option"));
            this.Properties.Add(new PropertySpec(StringKey.Size, typeof(int), "Style", "Symbol size"));
            this.Properties.Add(new PropertySpec(StringKey.Transparency, typeof(int), "Style", "Point transparency"));
            this.Properties.Add(new PropertySpec(StringKey.ShowVerticeOption, typeof(System.Boolean), "Style", "Show vertice option"));
            this.Properties.Add(new PropertySpec(StringKey.ShowAllOption, typeof(bool), "Style", "Show all option"));
            this.Properties.Add(new PropertySpec(StringKey.ShowEveryNthOption, typeof(System.Boolean), "Style", "Show every Nth option"));
            this.Properties.Add(new PropertySpec(StringKey.EveryNthInterval, typeof(int), "Style", "Every Nth interval"));
            this.Properties.Add(new PropertySpec(StringKey.Color, typeof(System.Drawing.Color), "Style", "Custom color"));
            this.Properties.Add(new PropertySpec(StringKey.ShowInCutaway, typeof(System.Boolean), "ShowInCutaway", "Show in Cutaway region"));
            this.Properties.Add(new PropertySpec(StringKey.UseVirtualGrid, typeof(bool), "Style", "Use virtual grid"));
        }

        #region PropertyTable Members
        public override void InitiateTable()
        {
            // These are the starting values of a new table; ConvertFrom uses its own fallbacks.
            // For example, ShowAllOption missing from the XML reads back as false although it
            // starts as true here.
            this[StringKey.ColorOption] = ColorOption.EntryDefault;
            this[StringKey.SymbolOption] = PointSymbol.Square;
            this[StringKey.Size] = 2;
            this[StringKey.Transparency] = 0;
            // Color starts as Yellow here, while VerifyPointSettings substitutes Wheat for a null
            // colour before saving.
            this[StringKey.Color] = Color.Yellow;
            this[StringKey.ShowInCutaway] = false;

            this[StringKey.ShowAllOption] = true;
            this[StringKey.ShowEveryNthOption] = false;
            this[StringKey.EveryNthInterval] = 10;
            this[StringKey.ShowVerticeOption] = false;

            this[StringKey.UseVirtualGrid] = false;
        }
        #endregion
    }

    #region SettingsPointStyleConverter
    /// <summary> Converts PointStyle form/to string</summary>
    public class SettingsPointStyleConverter : PropertyContainerConverter
    {       

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsPointStyle settings = new SettingsPointStyle();
                XmlDocument doc = new XmlDocument();                
                doc.LoadXml((string)value);
                // DocumentElement is the Attributes root written by ConvertTo; neither its name
                // nor its TypeConverter and Assembly attributes are checked.
                XmlElement attr = doc.DocumentElement;

                // ColorOption
                XmlElement colorOption = (XmlElement)attr.SelectSingleNode(StringKey.ColorOption);
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name not in
                // ColorOption, including an empty element; a missing element gives EntryDefault.
                if (colorOption != null)
                    settings[StringKey.ColorOption] = (ColorOption)Enum.Parse(typeof(ColorOption), colorOption.InnerXml);
                else
                    settings[StringKey.ColorOption] = ColorOption.EntryDefault;

                // The colour is read by BasicClassXmlConverter from the whole document under the
                // Color key, mirroring how ConvertTo writes it. How a missing colour is handled
                // rests with that helper, since there is no fallback here.
                settings[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.Color, doc);

                XmlElement symbolOption = (XmlElement)attr.SelectSingleNode(StringKey.SymbolOption);
                // This follows the same parsing rule as ColorOption, but against PointSymbol; a
                // missing element gives Square.
                if (symbolOption != null)
                    settings[StringKey.SymbolOption] = (PointSymbol)Enum.Parse(typeof(PointSymbol), symbolOption.InnerXml);
                else
                    settings[StringKey.SymbolOption] = PointSymbol.Square;

                XmlElement size = (XmlElement)attr.SelectSingleNode(StringKey.Size);
                // Unlike the keys below, Size and Transparency are not checked for an empty
                // element, so empty text makes Convert.ToInt32 throw FormatException.
                if (size != null)
                    settings[StringKey.Size] = Convert.ToInt32(size.InnerXml);
                else
                    settings[StringKey.Size] = 2;

                XmlElement trans = (XmlElement)attr.SelectSingleNode(StringKey.Transparency);
                if (trans != null)
                    settings[StringKey.Transparency] = Convert.ToInt32(trans.InnerXml);
                else
                    settings[StringKey.Transparency] = 0;

                XmlElement showVerticeOption = (XmlElement)attr.SelectSingleNode(StringKey.ShowVerticeOption);
                // The length test pairs with ConvertTo, which leaves the element empty when the
                // stored value is null; such an element reads back as false.
                if (showVerticeOption != null && showVerticeOption.InnerXml.Length > 0)
                    settings[StringKey.ShowVerticeOption] = Convert.ToBoolean(showVerticeOption.InnerXml);
                else
                    settings[StringKey.ShowVerticeOption] = false;

                XmlElement showAllOption = (XmlElement)attr.SelectSingleNode(StringKey.ShowAllOption);
                // Missing or empty gives false here, though InitiateTable starts this option at
                // true, so a round trip of a null value turns it into false.
                if (showAllOption != null && showAllOption.InnerXml.Length > 0)
                    settings[StringKey.ShowAllOption] = Convert.ToBoolean(showAllOption.InnerXml);
                else
                    settings[StringKey.ShowAllOption] = false;

                XmlElement showEveryNthOption = (XmlElement)attr.SelectSingleNode(StringKey.ShowEveryNthOption);
                if (showEveryNthOption != null && showEveryNthOption.InnerXml.Length > 0)
                    settings[StringKey.ShowEveryNthOption] = Convert.ToBoolean(showEveryNthOption.InnerXml);
                else
                    settings[StringKey.ShowEveryNthOption] = false;

                XmlElement everyNthInterval = (XmlElement)attr.SelectSingleNode(StringKey.EveryNthInterval);
                // Missing or empty gives an interval of 10, matching InitiateTable; text outside
                // Int32 range throws OverflowException.
                if (everyNthInterval != null && everyNthInterval.InnerXml.Length > 0)
                    settings[StringKey.EveryNthInterval] = Convert.ToInt32(everyNthInterval.InnerXml);
                else
                    settings[StringKey.EveryNthInterval] = 10;

                XmlElement showInCutaway = (XmlElement)attr.SelectSingleNode(StringKey.ShowInCutaway);
                if (showInCutaway != null && showInCutaway.InnerXml.Length > 0)
                    settings[StringKey.ShowInCutaway] = Convert.ToBoolean(showInCutaway.InnerXml);
                else
                    settings[StringKey.ShowInCutaway] = false;

                XmlElement useVirtualGrid = (XmlElement)attr.SelectSingleNode(StringKey.UseVirtualGrid);
                // Missing or empty gives true here, while InitiateTable starts this value at
                // false.
                if (useVirtualGrid != null && useVirtualGrid.InnerXml.Length > 0)
                    settings[StringKey.UseVirtualGrid] = Convert.ToBoolean(useVirtualGrid.InnerXml);
                else
                    settings[StringKey.UseVirtualGrid] = true;

                return settings;                
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary> Checks whether single values in the container are not defect. If so then write a default value.</summary>
        /// <param name="settings"></param>
        private void VerifyPointSettings(SettingsPointStyle settings)
        {
            // Only the five core keys are patched, and only when null; the flag and interval keys
            // may stay null and are handled by the null checks in ConvertTo. The patches go into
            // the caller's settings object, so saving changes the table it was given.
            if (settings[StringKey.ColorOption] == null)
                settings[StringKey.ColorOption] = ColorOption.EntryDefault;
            if (settings[StringKey.SymbolOption] == null)
                settings[StringKey.SymbolOption] = PointSymbol.Square;
            if (settings[StringKey.Size] == null)
                settings[StringKey.Size] = 2;
            if (settings[StringKey.Transparency] == null)
                settings[StringKey.Transparency] = 0;
            if (settings[StringKey.Color] == null)
                settings[StringKey.Color] = Color.Wheat;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                // The cast throws InvalidCastException for another type, and a null value throws
                // inside VerifyPointSettings.
                SettingsPointStyle settings = (SettingsPointStyle)value;

                // This must run before the unboxing casts below, which would throw
                // NullReferenceException on a null core value.
                VerifyPointSettings(settings);

                XmlDocument doc = new XmlDocument();
                XmlElement attr = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));

                attr.SetAttribute("TypeConverter", GetType().FullName);
                attr.SetAttribute("Assembly", GetType().AssemblyQualifiedName);

                // ColorOption
                XmlElement colorOption = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.ColorOption));
                colorOption.InnerXml = ((ColorOption)settings[StringKey.ColorOption]).ToString();

                // The colour is added through BasicClassXmlConverter with the whole document, not
                // appended to attr like the other keys; ConvertFrom reads it back the same way.
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.Color, (Color)settings[StringKey.Color], doc);
                
                XmlElement symbolOption = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.SymbolOption));
                symbolOption.InnerXml = ((PointSymbol)settings[StringKey.SymbolOption]).ToString();

                XmlElement size = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.Size));
                // VerifyPointSettings has already replaced null here, but a value of another type
                // still throws InvalidCastException when unboxed.
                size.InnerXml = ((int)settings[StringKey.Size]).ToString();

                XmlElement trans = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.Transparency));
                trans.InnerXml = ((int)settings[StringKey.Transparency]).ToString();

                XmlElement showVerticeOption = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.ShowVerticeOption));
                // Each remaining key is read as an object first. A null value leaves its element
                // empty, which ConvertFrom turns into that key's fallback: a null
                // EveryNthInterval, for example, comes back as 10.
                object showVertOption = settings[StringKey.ShowVerticeOption];
                if (showVertOption != null)
                    showVerticeOption.InnerXml = ((bool)showVertOption).ToString();

                XmlElement showAllOption = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.ShowAllOption));
                object showAllOpt = settings[StringKey.ShowAllOption];
                if (showAllOpt != null)
                    showAllOption.InnerXml = ((bool)showAllOpt).ToString();

                XmlElement showEveryNthOption = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.ShowEveryNthOption));
                object showNthOpt = settings[StringKey.ShowEveryNthOption];
                if (showNthOpt != null)
                    showEveryNthOption.InnerXml = ((bool)showNthOpt).ToString();

                XmlElement everyNthInterval = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.EveryNthInterval));
                object nthInterv = settings[StringKey.EveryNthInterval];
                if (nthInterv != null)
                    everyNthInterval.InnerXml = ((int)nthInterv).ToString();

                XmlElement showInCutaway = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.ShowInCutaway));
                object showInCut = settings[StringKey.ShowInCutaway];
                if (showInCut != null)
                    showInCutaway.InnerXml = ((bool)showInCut).ToString();                

                XmlElement useVirtualGrid = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.UseVirtualGrid));
                object useVirtGrid = settings[StringKey.UseVirtualGrid];
                // A null UseVirtualGrid is written as an empty element and so reads back as true.
                if (useVirtGrid != null)
                    useVirtualGrid.InnerXml = ((bool)useVirtGrid).ToString();

                return doc.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    #endregion
}

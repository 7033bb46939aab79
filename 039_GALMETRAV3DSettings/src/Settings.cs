/*
 * Converts isoline grid settings to and from an XML string for .NET type conversion, and defines a
 * slice settings table with its properties and starting values. ConvertTo writes an "Attributes"
 * root element with one child element per setting key, and hands both colors to
 * BasicClassXmlConverter. ConvertFrom reads that string back into a new SettingsGridIsolines,
 * looking up each key by element name and using a fixed fallback when an element is absent. The
 * Utility.StringKey constants are the only link between the two directions, so a key must use the
 * same constant on both sides. SettingsGridSlice registers its property specs in the constructor
 * and assigns matching starting values in InitiateTable.
 */
using System;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone;
using System.Drawing;
using System.ComponentModel;
using GALMETRA.V3D.Backbone.Utility;
using Utility = GALMETRA.V3D.Backbone.Utility;
using System.Xml;

namespace GALMETRA.V3D.Settings {
    /// <summary>
    /// Type converter for SettingsGridIsolines that handles string conversion itself and passes
    /// every other type to PropertyContainerConverter.
    /// </summary>
    public class SettingsGridIsolinesConverter : PropertyContainerConverter {

        /// <summary>
        /// Reports string as a supported source so callers going through TypeDescriptor send string
        /// input to ConvertFrom below.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if (sourceType == typeof(string)) {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Reports string as a supported target so ConvertTo below is reached for serialization.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            if (destinationType == typeof(string)) {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Only string input is parsed here. Each setting is found with SelectSingleNode using the
        /// key as a relative XPath to a child of the root, so element order in the input does not
        /// matter; the write order in ConvertTo differs from the read order here.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
            if (value is string) {
                SettingsGridIsolines result = new SettingsGridIsolines();
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external entities or DTDs referenced by
                // the input.
                doc.XmlResolver = null;
                // LoadXml sits outside the try below, so malformed XML raises XmlException to the
                // caller instead of returning a partly filled object.
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;
                try {
                    // ColorOption falls back to Autosegment only when the element is absent. An
                    // empty element reaches Enum.Parse with an empty string, which throws and ends
                    // the read.
                    XmlElement ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.ColorOption);
                    if (ele != null)
                        result[Utility.StringKey.ColorOption] = (GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.ColorOption)Enum.Parse(typeof(GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.ColorOption), ele.InnerXml);
                    else
                        result[Utility.StringKey.ColorOption] = GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.ColorOption.Autosegment;
                    // Reads the color through the same helper and key that ConvertTo uses to write
                    // it into the document.
                    result[Utility.StringKey.Color] = BasicClassXmlConverter.ConvertFrom<Color>(Utility.StringKey.Color, doc);
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.Transparency);
                    if (ele != null)
                        result[Utility.StringKey.Transparency] = Convert.ToDouble(ele.InnerXml);
                    else
                        result[Utility.StringKey.Transparency] = 0;

                    // Convert.ToBoolean accepts "True" and "False" in any case, which matches what
                    // bool.ToString writes. A missing or empty element gives false.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.ShowAllOption);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.ShowAllOption] = Convert.ToBoolean(ele.InnerXml);
                    else
                        result[Utility.StringKey.ShowAllOption] = false;

                    // ShowActiveZone falls back to false when its element is missing or empty.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.ShowActiveZone);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.ShowActiveZone] = Convert.ToBoolean(ele.InnerXml);
                    else
                        result[Utility.StringKey.ShowActiveZone] = false;

                    // ShowInCutaway falls back to false when its element is missing or empty.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.ShowInCutaway);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.ShowInCutaway] = Convert.ToBoolean(ele.InnerXml);
                    else
                        result[Utility.StringKey.ShowInCutaway] = false;

                    // A missing element gives Row, but an empty one throws in Enum.Parse.
                    // ConvertTo writes an empty element when the value is null, so a null
                    // SliceOption ends the read at this point.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.SliceOption);
                    if (ele != null)
                        result[Utility.StringKey.SliceOption] = (GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.SliceOption)Enum.Parse(typeof(GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.SliceOption), ele.InnerXml);
                    else
                        result[Utility.StringKey.SliceOption] = GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.SliceOption.Row;

                    // SliceNumber is read as an int and falls back to 0 when its element is
                    // missing or empty.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.SliceNumber);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.SliceNumber] = Convert.ToInt32(ele.InnerXml);
                    else
                        result[Utility.StringKey.SliceNumber] = 0;

                    // UseVirtualGrid falls back to the default true when its element is missing or
                    // empty.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.UseVirtualGrid);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.UseVirtualGrid] = Convert.ToBoolean(ele.InnerXml);
                    else
                        result[Utility.StringKey.UseVirtualGrid] = true;

                    // If TryParse fails, g stays Guid.Empty, so unreadable text gives the same
                    // result as a missing element and does not throw.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.Polylines);
                    if (ele != null && ele.InnerXml.Length > 0) {
                        Guid g = Guid.Empty;
                        Guid.TryParse(ele.InnerXml, out g);
                        result[Utility.StringKey.Polylines] = g;
                    } else
                        result[Utility.StringKey.Polylines] = Guid.Empty;

                    // Read with InnerText so that escaped characters come back as plain text,
                    // which matches the InnerText write in ConvertTo. The emptiness test still
                    // uses InnerXml.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.PolylinesName);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.PolylinesName] = ele.InnerText;
                    else
                        result[Utility.StringKey.PolylinesName] = "";


                    // Enum.Parse is given the LineSymbol enum, so the stored object has that enum
                    // type. The text is the enum name written by ToString.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.LineTypeOption);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.LineTypeOption] = Enum.Parse(typeof(GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.LineSymbol), ele.InnerXml);
                    else
                        result[Utility.StringKey.LineTypeOption] = GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.LineSymbol.Solid;

                    // LineWidth falls back to 1 when its element is missing or empty.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.LineWidth);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.LineWidth] = Convert.ToInt32(ele.InnerXml);
                    else
                        result[Utility.StringKey.LineWidth] = 1;

                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.Interval);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.Interval] = Convert.ToDouble(ele.InnerXml);
                    else
                        result[Utility.StringKey.Interval] = 0d;

                    // The StartValue element is read again further down, and that later assignment
                    // is the one kept.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.StartValue);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.StartValue] = Convert.ToDouble(ele.InnerXml);
                    else
                        result[Utility.StringKey.StartValue] = 0d;

                    // ShowLabelOption falls back to true when its element is missing or empty.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.ShowLabelOption);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.ShowLabelOption] = Convert.ToBoolean(ele.InnerXml);
                    else
                        result[Utility.StringKey.ShowLabelOption] = true;

                    // NumOfDecimal falls back to 1 when its element is missing or empty.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.NumOfDecimal);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.NumOfDecimal] = Convert.ToInt32(ele.InnerXml);
                    else
                        result[Utility.StringKey.NumOfDecimal] = 1;

                    // UseNumberOfContours falls back to true when its element is missing or empty.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.UseNumberOfContours);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.UseNumberOfContours] = Convert.ToBoolean(ele.InnerXml);
                    else
                        result[Utility.StringKey.UseNumberOfContours] = true;

                    // FontSize falls back to 14 when its element is missing or empty.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.FontSize);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.FontSize] = Convert.ToInt32(ele.InnerXml);
                    else
                        result[Utility.StringKey.FontSize] = 14;

                    // ConvertTo skips writing FontColor when the value is null, so this reads
                    // whatever the helper returns for an absent entry.
                    result[Utility.StringKey.FontColor] = BasicClassXmlConverter.ConvertFrom<Color>(Utility.StringKey.FontColor, doc);

                    // Ax falls back to 1, while Ay, Az and Ad below fall back to 0. All four
                    // fallbacks are int literals, so they are stored as boxed ints.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.Ax);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.Ax] = Convert.ToDouble(ele.InnerXml);
                    else
                        result[Utility.StringKey.Ax] = 1;

                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.Ay);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.Ay] = Convert.ToDouble(ele.InnerXml);
                    else
                        result[Utility.StringKey.Ay] = 0;

                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.Az);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.Az] = Convert.ToDouble(ele.InnerXml);
                    else
                        result[Utility.StringKey.Az] = 0;

                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.Ad);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.Ad] = Convert.ToDouble(ele.InnerXml);
                    else
                        result[Utility.StringKey.Ad] = 0;

                    // NumberOfContour is read as an int and falls back to 0 when its element is
                    // missing or empty.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.NumberOfContour);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.NumberOfContour] = Convert.ToInt32(ele.InnerXml);
                    else
                        result[Utility.StringKey.NumberOfContour] = 0;

                    // Reads the same StartValue element a second time and overwrites the earlier
                    // result. The parsed number is the same, but the fallback here is the int 0
                    // rather than 0d.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.StartValue);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.StartValue] = Convert.ToDouble(ele.InnerXml);
                    else
                        result[Utility.StringKey.StartValue] = 0;

                    // Reads Interval a second time, with the same effect as StartValue above.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.Interval);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.Interval] = Convert.ToDouble(ele.InnerXml);
                    else
                        result[Utility.StringKey.Interval] = 0;

                    // AttributeName is read through InnerXml, and ConvertTo writes it through
                    // InnerXml as well, so the text is handled as markup in both directions.
                    // PolylinesName uses InnerText instead.
                    ele = (XmlElement)root.SelectSingleNode(Utility.StringKey.AttributeName);
                    if (ele != null && ele.InnerXml.Length > 0)
                        result[Utility.StringKey.AttributeName] = ele.InnerXml;
                    else
                        result[Utility.StringKey.AttributeName] = "";
                } catch (Exception) {

                }
                // Returned even when the try block stopped early, so callers receive a partly
                // filled object rather than an exception.
                return result;
            }
            // Non-string input goes to the base converter.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// The value is cast to SettingsGridIsolines, so passing any other type throws
        /// InvalidCastException.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
            if (destinationType.Equals(typeof(string))) {
                SettingsGridIsolines grid = (SettingsGridIsolines)value;
                XmlDocument doc = new XmlDocument();
                // The document has no XML declaration, so the returned text is just this root
                // element and its children.
                XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                root.SetAttribute("TypeConverter", this.GetType().FullName);
                // These two attributes record this converter's full type name and its
                // assembly-qualified name. ConvertFrom never reads them.
                root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);
        
               // Color option
                XmlElement ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.ColorOption));
                // Unlike most keys below, ColorOption is written without a null check.
                ele.InnerXml = grid[Utility.StringKey.ColorOption].ToString();
                // The unboxing cast throws if the stored color is null or not a Color. The helper
                // writes into doc under the key that ConvertFrom reads back.
                BasicClassXmlConverter.ConvertTo<Color>(Utility.StringKey.Color, (Color)grid[Utility.StringKey.Color], doc);

                // Transparency
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.Transparency));
                ele.InnerXml = grid[Utility.StringKey.Transparency].ToString();

                // Showing all
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.ShowAllOption));
                // A null value leaves the element empty, and ConvertFrom treats an empty element
                // like a missing one. For ShowAllOption that reads back as false.
                object obj = grid[Utility.StringKey.ShowAllOption];
                if (obj != null) ele.InnerXml = obj.ToString();

                // Show active zone
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.ShowActiveZone));
                obj = grid[Utility.StringKey.ShowActiveZone];
                if (obj != null) ele.InnerXml = obj.ToString();

                // Use virtual grid
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.UseVirtualGrid));
                obj = grid[Utility.StringKey.UseVirtualGrid];
                if (obj != null) ele.InnerXml = obj.ToString();

                // Show in cutaway
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.ShowInCutaway));
                obj = grid[Utility.StringKey.ShowInCutaway];
                if (obj != null) ele.InnerXml = obj.ToString();

                // Slice option
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.SliceOption));
                // The enum name written here, such as "Row", is what Enum.Parse in ConvertFrom
                // expects.
                obj = grid[Utility.StringKey.SliceOption];
                if (obj != null) ele.InnerXml = obj.ToString();

                // Slice number
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.SliceNumber));
                // SliceNumber is written with the same null check as the settings above.
                obj = grid[Utility.StringKey.SliceNumber];
                if (obj != null) ele.InnerXml = obj.ToString();

                // Ax
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.Ax));
                // Doubles are formatted with ToString under the current culture, which ConvertFrom
                // depends on matching when it reads them back.
                obj = grid[Utility.StringKey.Ax];
                if (obj != null) ele.InnerXml = obj.ToString();

                // Ay
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.Ay));
                obj = grid[Utility.StringKey.Ay];
                if (obj != null) ele.InnerXml = obj.ToString();

                // Az
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.Az));
                obj = grid[Utility.StringKey.Az];
                if (obj != null) ele.InnerXml = obj.ToString();

                // Ad
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.Ad));
                obj = grid[Utility.StringKey.Ad];
                if (obj != null) ele.InnerXml = obj.ToString();

                // NumberOfContours
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.NumberOfContour));
                // NumberOfContour is written with a null check, so a null value leaves the element
                // empty.
                obj = grid[Utility.StringKey.NumberOfContour];
                if (obj != null) ele.InnerXml = obj.ToString();

                // StartValue
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.StartValue));
                obj = grid[Utility.StringKey.StartValue];
                if (obj != null) ele.InnerXml = obj.ToString();

                // Interval
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.Interval));
                obj = grid[Utility.StringKey.Interval];
                if (obj != null) ele.InnerXml = obj.ToString();

                // LineTypeOption
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.LineTypeOption));
                // The LineSymbol name written here is parsed back by Enum.Parse in ConvertFrom.
                obj = grid[Utility.StringKey.LineTypeOption];
                if (obj != null) ele.InnerXml = obj.ToString();

                // LineWidth
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.LineWidth));
                obj = grid[Utility.StringKey.LineWidth];
                if (obj != null) ele.InnerXml = obj.ToString();

                // NumOfDecimal
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.NumOfDecimal));
                obj = grid[Utility.StringKey.NumOfDecimal];
                if (obj != null) ele.InnerXml = obj.ToString();

                // FontSize
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.FontSize));
                obj = grid[Utility.StringKey.FontSize];
                if (obj != null) ele.InnerXml = obj.ToString();

                // UseNumberOfContours
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.UseNumberOfContours));
                obj = grid[Utility.StringKey.UseNumberOfContours];
                if (obj != null) ele.InnerXml = obj.ToString();

                // ShowLabel
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.ShowLabelOption));
                obj = grid[Utility.StringKey.ShowLabelOption];
                if (obj != null) ele.InnerXml = obj.ToString();

                // FontColor
                obj = grid[Utility.StringKey.FontColor];
                // When FontColor is null, no color entry is written at all, unlike the empty
                // elements used for the other keys.
                if (obj != null)
                    BasicClassXmlConverter.ConvertTo<Color>(Utility.StringKey.FontColor, (Color)obj, doc);

                // AttributeName
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.AttributeName));
                obj = grid[Utility.StringKey.AttributeName];
                // Assigning to InnerXml parses the string as markup, so the text is stored as
                // nodes rather than escaped text.
                if (obj != null) ele.InnerXml = obj.ToString();

                // Polylines
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.Polylines));
                obj = grid[Utility.StringKey.Polylines];
                // Guid.ToString gives the hyphenated form, which Guid.TryParse in ConvertFrom
                // accepts.
                if (obj != null) ele.InnerXml = obj.ToString();

                // PolylinesName
                ele = (XmlElement)root.AppendChild(doc.CreateElement(Utility.StringKey.PolylinesName));
                obj = grid[Utility.StringKey.PolylinesName];
                // InnerText escapes markup characters, so PolylinesName is stored as written.
                if (obj != null) ele.InnerText = obj.ToString();

                // OuterXml serializes the whole document, and this is the string that ConvertFrom
                // accepts.
                return doc.OuterXml;
            }
            // Targets other than string go to the base converter.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    /// <summary>
    /// Settings implementation of a slice type
    /// </summary>
    [SettingsPage("/Slice/General")]
    [TypeConverter(typeof(SettingsGridSliceConverter))]
    public class SettingsGridSlice : global::GALMETRA.V3D.Backbone.PropertyTable {
        /// <summary>
        /// Registers 17 property specs, each with a key, value type, category "Style" and display
        /// label. InitiateTable assigns a starting value to each of these same 17 keys, so adding a
        /// spec here needs a matching default there.
        /// </summary>
        public SettingsGridSlice()
            : base() {
            Properties.Add(new PropertySpec(Utility.StringKey.ShowAllOption, typeof(bool), "Style", "Show slice"));
            Properties.Add(new PropertySpec(Utility.StringKey.ColorOption, typeof(ColorOption), "Style", "Color option"));
            Properties.Add(new PropertySpec(Utility.StringKey.Transparency, typeof(double), "Style", "Transparency"));
            Properties.Add(new PropertySpec(Utility.StringKey.Color, typeof(Color), "Style", "Custom color"));
            Properties.Add(new PropertySpec(Utility.StringKey.ShowActiveZone, typeof(bool), "Style", "Show active zone only"));
            Properties.Add(new PropertySpec(Utility.StringKey.ShowInCutaway, typeof(bool), "Style", "Show in Cutaway region"));
            Properties.Add(new PropertySpec(Utility.StringKey.SliceOption, typeof(SliceOption), "Style", "Slice Type"));
            Properties.Add(new PropertySpec(Utility.StringKey.SliceNumber, typeof(int), "Style", "Slice number (row or column or layer)"));
            Properties.Add(new PropertySpec(Utility.StringKey.UseVirtualGrid, typeof(bool), "Style", "Use virtual grid"));
            Properties.Add(new PropertySpec(Utility.StringKey.Wireframe, typeof(bool), "Style", "Use wireframe style"));
            Properties.Add(new PropertySpec(Utility.StringKey.ShowLegend, typeof(bool), "Style", "Show Legend"));
            Properties.Add(new PropertySpec(Utility.StringKey.ShowCellIdents, typeof(bool), "Style", "Show Cell Identifiers"));
            Properties.Add(new PropertySpec(Utility.StringKey.SmoothTopBottom, typeof(bool), "Style", "Smooth Top/Bottom"));
            Properties.Add(new PropertySpec(Utility.StringKey.Ax, typeof(double), "Style", "Ax parameter"));
            Properties.Add(new PropertySpec(Utility.StringKey.Ay, typeof(double), "Style", "Ay parameter"));
            Properties.Add(new PropertySpec(Utility.StringKey.Az, typeof(double), "Style", "Az parameter"));
            Properties.Add(new PropertySpec(Utility.StringKey.Ad, typeof(double), "Style", "Ad parameter"));
        }
        /// <summary>
        /// Starting values for the slice table. Some differ from the isolines fallbacks in
        /// ConvertFrom: ColorOption starts as Fixed rather than Autosegment, and SliceOption starts
        /// as Column rather than Row.
        /// </summary>
        public override void InitiateTable() {
            this[Utility.StringKey.ShowAllOption] = false;
            this[Utility.StringKey.ColorOption] = ColorOption.Fixed;
            this[Utility.StringKey.Transparency] = 0;
            this[Utility.StringKey.Color] = Color.PowderBlue;
            this[Utility.StringKey.ShowActiveZone] = false;
            this[Utility.StringKey.ShowInCutaway] = false;
            this[Utility.StringKey.UseVirtualGrid] = true;
            this[Utility.StringKey.SliceOption] = SliceOption.Column;
            this[Utility.StringKey.SliceNumber] = 0;
            this[Utility.StringKey.Wireframe] = false;
            this[Utility.StringKey.ShowLegend] = false;
            this[Utility.StringKey.ShowCellIdents] = false;
            this[Utility.StringKey.SmoothTopBottom] = false;
            this[Utility.StringKey.Ax] = 0d;
            this[Utility.StringKey.Ay] = 0d;
            this[Utility.StringKey.Az] = 0d;
            this[Utility.StringKey.Ad] = 0d;
        }
    }
}

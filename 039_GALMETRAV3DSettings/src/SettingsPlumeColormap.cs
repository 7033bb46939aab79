/*
 * Holds plume slice, cut-off, isoline and label display settings in a property table and converts
 * that table to and from an XML string. The constructor declares each setting's key, type,
 * category and label, and InitiateTable gives the settings their starting values. ConvertTo builds
 * an Attributes root element. Some child elements are written by hand and others through
 * BasicClassXmlConverter. ConvertFrom loads such a string into a new table and looks each setting
 * up by the same key. The two converter methods must stay in step, because an element written
 * under one key is read back only if ConvertFrom asks for that same key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// Values live in the PropertyTable indexer under StringKey keys. The TypeConverter attribute
    /// makes TypeDescriptor.GetConverter hand out SettingsPlumeColormapConverter for this type.
    /// </summary>
    [TypeConverter(typeof(SettingsPlumeColormapConverter))]
    public class SettingsPlumeColormap : PropertyTable
    {
        /// <summary>
        /// Only declares the properties and gives no values. Every spec goes under the "Style"
        /// category.
        /// </summary>
        public SettingsPlumeColormap()
        {
            Properties.Add(new PropertySpec(StringKey.ShowAllOption, typeof(bool), "Style", "Show slice"));
            Properties.Add(new PropertySpec(StringKey.ColorOption, typeof(ColorOption), "Style", "Color option"));
            Properties.Add(new PropertySpec(StringKey.Transparency, typeof(double), "Style", "Transparency"));
            Properties.Add(new PropertySpec(StringKey.Color, typeof(Color), "Style", "Custom color"));
            
            // Slice group: the slice mode, a polyline kept as a JSON string, two vertical-slice
            // positions and one horizontal-slice position.
            Properties.Add(new PropertySpec(StringKey.ZalnevexSliceOption, typeof(ZalnevexSliceOption), "Style", "Zalnevex Slice option"));
            Properties.Add(new PropertySpec(StringKey.JsonPolyline, typeof(string), "Style", "Json serialized polyline"));
            Properties.Add(new PropertySpec(StringKey.ZalnevexSliceV1Position, typeof(double), "Style", "First point of vertical slice"));
            Properties.Add(new PropertySpec(StringKey.ZalnevexSliceV2Position, typeof(double), "Style", "Second point of vertical slice"));
            Properties.Add(new PropertySpec(StringKey.ZalnevexSliceHPosition, typeof(double), "Style", "Position of horizontal slice"));

            Properties.Add(new PropertySpec(StringKey.CutLevel, typeof(double), "Style", "Cut Off Level"));

            // Isoline and label group, covering line look, label spacing and font, contour
            // interval bounds and the label number format.
            Properties.Add(new PropertySpec(StringKey.ShowIsolines, typeof(bool), "Style", "Show isolines"));
            Properties.Add(new PropertySpec(StringKey.LineColor, typeof(Color), "Style", "Isoline color"));
            Properties.Add(new PropertySpec(StringKey.ShowLabelOption, typeof(bool), "Style", "Show isoline labels"));
            Properties.Add(new PropertySpec(StringKey.LineTypeOption, typeof(LineSymbol), "Style", "Type option"));
            Properties.Add(new PropertySpec(StringKey.LineWidth, typeof(int), "Style", "Line width"));
            Properties.Add(new PropertySpec(StringKey.LabelInterval, typeof(double), "Style", "Label space"));
            Properties.Add(new PropertySpec(StringKey.LabelOffset, typeof(double), "Style", "Lable Margin"));
            Properties.Add(new PropertySpec(StringKey.Font, typeof(FontFamily), "Style", "Label font"));
            Properties.Add(new PropertySpec(StringKey.FontSize, typeof(float), "Style", "Font size"));
            Properties.Add(new PropertySpec(StringKey.FontStyle, typeof(FontStyle), "Style", "Font style"));
            Properties.Add(new PropertySpec(StringKey.FontColor, typeof(Color), "Style", "Font color"));
            Properties.Add(new PropertySpec(StringKey.Interval, typeof(double), "Style", "Contour Interval"));
            Properties.Add(new PropertySpec(StringKey.Maximum, typeof(double), "Style", "Maximum interval value for Contour lines"));
            Properties.Add(new PropertySpec(StringKey.Minimum, typeof(double), "Style", "Minimum interval value for Contour lines"));
            Properties.Add(new PropertySpec(StringKey.NumberFormat, typeof(string), "Style", "Label format"));
        }

        /// <summary>
        /// Sets the starting value of each setting. The cast-based reads in ConvertTo expect the
        /// boxed types stored here, for example int for LineWidth and float for FontSize.
        /// </summary>
        public override void InitiateTable()
        {
            this[StringKey.ShowAllOption] = false;
            this[StringKey.ColorOption] = ColorOption.UseCustomColor;
            this[StringKey.Transparency] = 0;
            // Custom color default, set alongside the UseCustomColor option above.
            this[StringKey.Color] = Color.PowderBlue;

            this[StringKey.ZalnevexSliceOption] = ZalnevexSliceOption.VerticalSlice;
            this[StringKey.JsonPolyline] = "";
            this[StringKey.ZalnevexSliceV1Position] = 0.0d;
            this[StringKey.ZalnevexSliceV2Position] = 0.0d;
            this[StringKey.ZalnevexSliceHPosition] = 0.0d;


            this[StringKey.CutLevel] = 0.0d;

            this[StringKey.ShowIsolines] = true;
            this[StringKey.ShowLabelOption] = true;
            this[StringKey.LineTypeOption] = LineSymbol.Polyline;
            this[StringKey.LineWidth] = 1;
            // Contour defaults: an interval of 0.0 with a 0.0 to 100.0 range.
            this[StringKey.Interval] = 0.0;
            this[StringKey.Maximum] = 100.0;
            this[StringKey.Minimum] = 0.0;
            this[StringKey.LabelInterval] = 100.0;
            this[StringKey.LabelOffset] = 1.0;
            // NumOfDecimal has no PropertySpec in the constructor but still gets a value here, and
            // both converter methods read and write it.
            this[StringKey.NumOfDecimal] = 0;
            this[StringKey.FontSize] = 10.0f;
            this[StringKey.FontStyle] = FontStyle.Regular;
            this[StringKey.FontColor] = Color.Black;
            this[StringKey.LineColor] = Color.Black;
            this[StringKey.NumberFormat] = "";
        }
    }

    /// <summary>
    /// Handles only string conversion itself and passes every other source or destination type to
    /// PropertyContainerConverter.
    /// </summary>
    public class SettingsPlumeColormapConverter : PropertyContainerConverter
    {
        /// <summary>
        /// Accepts string sources so ConvertFrom can parse the XML produced by ConvertTo.
        /// </summary>
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Accepts string destinations so ConvertTo can emit the XML form.
        /// </summary>
        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// LoadXml sits outside the try, so malformed XML throws to the caller. Inside the try, the
        /// first failing read ends parsing. Keys not yet reached keep whatever the newly
        /// constructed table holds, and that partly filled table is still returned.
        /// </summary>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsPlumeColormap sett = new SettingsPlumeColormap();

                XmlDocument doc = new XmlDocument();
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;
                try
                {
                    XmlElement node;
                    // Each key is used as a relative XPath from the root, so the element name must
                    // equal the key. A missing element gives UseSourceColorMap, not the
                    // UseCustomColor set by InitiateTable.
                    node = (XmlElement)root.SelectSingleNode(StringKey.ColorOption);
                    if (node != null)
                        sett[StringKey.ColorOption] = (ColorOption)Enum.Parse(typeof(ColorOption), node.InnerXml);
                    else
                        sett[StringKey.ColorOption] = ColorOption.UseSourceColorMap;

                    sett[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.Color, doc);
                    sett[StringKey.LineColor] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.LineColor, doc);

                    node = (XmlElement)root.SelectSingleNode(StringKey.Transparency);
                    if (node != null)
                        sett[StringKey.Transparency] = (Convert.ToDouble((node).InnerXml));
                    else
                        sett[StringKey.Transparency] = 0;

                    node = (XmlElement)root.SelectSingleNode(StringKey.ShowAllOption);
                    // ConvertTo leaves this element empty when the value is null. The Length check
                    // turns that empty text into false instead of passing "" to Convert.ToBoolean,
                    // which would throw.
                    if (node != null && node.InnerXml.Length > 0)
                        sett[StringKey.ShowAllOption] = Convert.ToBoolean((node).InnerXml);
                    else
                        sett[StringKey.ShowAllOption] = false;

                    // Enum.Parse needs a member name as written by ToString. An unknown name
                    // throws and stops the remaining reads through the catch.
                    node = (XmlElement)root.SelectSingleNode(StringKey.ZalnevexSliceOption);
                    if (node != null && node.InnerXml.Length > 0)
                        sett[StringKey.ZalnevexSliceOption] = (ZalnevexSliceOption)Enum.Parse(typeof(ZalnevexSliceOption), node.InnerXml);
                    else
                        sett[StringKey.ZalnevexSliceOption] = ZalnevexSliceOption.VerticalSlice;

                    // The JSON text is taken verbatim as the element's inner markup, and an empty
                    // element gives an empty string.
                    node = (XmlElement)root.SelectSingleNode(StringKey.JsonPolyline);
                    if (node != null && node.InnerXml.Length > 0)
                        sett[StringKey.JsonPolyline] = (node).InnerXml;
                    else
                        sett[StringKey.JsonPolyline] = "";
                    
                    node = (XmlElement)root.SelectSingleNode(StringKey.ZalnevexSliceV1Position);
                    if (node != null)
                        sett[StringKey.ZalnevexSliceV1Position] = Convert.ToDouble((node).InnerXml);
                    else
                        sett[StringKey.ZalnevexSliceV1Position] = 0;

                    node = (XmlElement)root.SelectSingleNode(StringKey.ZalnevexSliceV2Position);
                    if (node != null)
                        sett[StringKey.ZalnevexSliceV2Position] = Convert.ToDouble((node).InnerXml);
                    else
                        sett[StringKey.ZalnevexSliceV2Position] = 0;

                    node = (XmlElement)root.SelectSingleNode(StringKey.ZalnevexSliceHPosition);
                    if (node != null)
                        sett[StringKey.ZalnevexSliceHPosition] = Convert.ToDouble((node).InnerXml);
                    else
                        sett[StringKey.ZalnevexSliceHPosition] = 0;

                    node = (XmlElement)root.SelectSingleNode(StringKey.ShowIsolines);
                    // A missing ShowIsolines element stores false.
                    if (node != null)
                        sett[StringKey.ShowIsolines] = Convert.ToBoolean((node).InnerXml);
                    else
                        sett[StringKey.ShowIsolines] = false;

                    // The Length check matters because ConvertTo can write this element empty.
                    node = (XmlElement)root.SelectSingleNode(StringKey.NumberOfContour);
                    if (node != null && node.InnerXml.Length > 0)
                        sett[StringKey.NumberOfContour] = Convert.ToInt32((node).InnerXml);
                    else
                        sett[StringKey.NumberOfContour] = 0;
                    
                    // A missing CutLevel element gives 0.0, the same value InitiateTable uses.
                    node = (XmlElement)root.SelectSingleNode(StringKey.CutLevel);
                    if (node != null)
                        sett[StringKey.CutLevel] = Convert.ToDouble((node).InnerXml);
                    else
                        sett[StringKey.CutLevel] = 0.0;

                    // These reads go by element name through BasicClassXmlConverter, so their
                    // order does not need to match the order used in ConvertTo.
                    sett[StringKey.LineTypeOption] = BasicClassXmlConverter.ConvertFrom<LineSymbol>(StringKey.LineTypeOption, doc);
                    sett[StringKey.LineWidth] = BasicClassXmlConverter.ConvertFrom<Int32>(StringKey.LineWidth, doc);
                    sett[StringKey.ShowLabelOption] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ShowLabelOption, doc);
                    sett[StringKey.NumOfDecimal] = BasicClassXmlConverter.ConvertFrom<Int32>(StringKey.NumOfDecimal, doc);
                    
                    sett[StringKey.LabelInterval] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.LabelInterval, doc);
                    sett[StringKey.LabelOffset] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.LabelOffset, doc);

                    sett[StringKey.FontSize] = BasicClassXmlConverter.ConvertFrom<float>(StringKey.FontSize, doc);
                    sett[StringKey.FontStyle] = BasicClassXmlConverter.ConvertFrom<FontStyle>(StringKey.FontStyle, doc);
                    sett[StringKey.FontColor] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.FontColor, doc);

                    sett[StringKey.Interval] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.Interval, doc);
                    sett[StringKey.Maximum] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.Maximum, doc);
                    sett[StringKey.Minimum] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.Minimum, doc);
                    sett[StringKey.NumberFormat] = BasicClassXmlConverter.ConvertFrom<string>(StringKey.NumberFormat, doc);
                }
                catch (Exception) { }

                // The returned table can be partly filled if a read failed inside the try.
                return sett;
            }

            // Non-string values are left to the base converter.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Casts value to SettingsPlumeColormap, so any other type throws. The result is an
        /// Attributes element whose children are named by the same keys ConvertFrom reads.
        /// </summary>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                SettingsPlumeColormap sett = (SettingsPlumeColormap)value;
                XmlDocument doc = new XmlDocument();
                XmlElement atts = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                // Records on the root both the converter's full name and its assembly-qualified
                // name.
                atts.SetAttribute("TypeConverter", GetType().FullName);
                atts.SetAttribute("Assembly", GetType().AssemblyQualifiedName);

                XmlElement el = (XmlElement)atts.AppendChild(doc.CreateElement(StringKey.ColorOption));
                // Enum ToString writes the member name, which is the form Enum.Parse in
                // ConvertFrom expects.
                el.InnerXml = sett[StringKey.ColorOption].ToString();

                // BasicClassXmlConverter adds these elements to doc itself. Where it places them
                // is up to that helper, and ConvertFrom reads them back through the same helper.
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.Color, (Color)sett[StringKey.Color], doc);
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.LineColor, (Color)sett[StringKey.LineColor], doc);

                el = (XmlElement)atts.AppendChild(doc.CreateElement(StringKey.Transparency));
                el.InnerXml = sett[StringKey.Transparency].ToString();
                
                el = (XmlElement)atts.AppendChild(doc.CreateElement(StringKey.ShowAllOption));
                // When a key has no value the element is still created but left empty. ConvertFrom
                // then handles it per key, either with a default or, for keys read without a
                // Length check, with an exception.
                object o = sett[StringKey.ShowAllOption];
                if (o != null)
                    el.InnerXml = o.ToString();

                el = (XmlElement)atts.AppendChild(doc.CreateElement(StringKey.ZalnevexSliceOption));
                o = sett[StringKey.ZalnevexSliceOption];
                if (o != null)
                    el.InnerXml = o.ToString();

                el = (XmlElement)atts.AppendChild(doc.CreateElement(StringKey.JsonPolyline));
                o = sett[StringKey.JsonPolyline];
                if (o != null)
                    el.InnerXml = o.ToString();

                el = (XmlElement)atts.AppendChild(doc.CreateElement(StringKey.ZalnevexSliceV1Position));
                o = sett[StringKey.ZalnevexSliceV1Position];
                if (o != null)
                    el.InnerXml = o.ToString();

                el = (XmlElement)atts.AppendChild(doc.CreateElement(StringKey.ZalnevexSliceV2Position));
                o = sett[StringKey.ZalnevexSliceV2Position];
                if (o != null)
                    el.InnerXml = o.ToString();

                el = (XmlElement)atts.AppendChild(doc.CreateElement(StringKey.ZalnevexSliceHPosition));
                o = sett[StringKey.ZalnevexSliceHPosition];
                if (o != null)
                    el.InnerXml = o.ToString();

                el = (XmlElement)atts.AppendChild(doc.CreateElement(StringKey.NumberOfContour));
                // When NumberOfContour was never set, a null is returned here and an empty element
                // is written; ConvertFrom then reads it as 0.
                o = sett[StringKey.NumberOfContour];
                if (o != null)
                    el.InnerXml = o.ToString();

                el = (XmlElement)atts.AppendChild(doc.CreateElement(StringKey.ShowIsolines));
                o = sett[StringKey.ShowIsolines];
                if (o != null)
                    el.InnerXml = o.ToString();

                el = (XmlElement)atts.AppendChild(doc.CreateElement(StringKey.CutLevel));
                o = sett[StringKey.CutLevel];
                if (o != null)
                    el.InnerXml = o.ToString();

                // These unboxing casts need the exact stored type. For example, a LineWidth stored
                // as a double or left null would throw here and no string would be produced.
                BasicClassXmlConverter.ConvertTo<LineSymbol>(StringKey.LineTypeOption, (LineSymbol)sett[StringKey.LineTypeOption], doc);
                BasicClassXmlConverter.ConvertTo<Int32>(StringKey.LineWidth, (Int32)sett[StringKey.LineWidth], doc);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowLabelOption, (bool)sett[StringKey.ShowLabelOption], doc);
                BasicClassXmlConverter.ConvertTo<Int32>(StringKey.NumOfDecimal, (Int32)sett[StringKey.NumOfDecimal], doc);
                
                BasicClassXmlConverter.ConvertTo<float>(StringKey.FontSize, (float)sett[StringKey.FontSize], doc);
                BasicClassXmlConverter.ConvertTo<FontStyle>(StringKey.FontStyle, (FontStyle)sett[StringKey.FontStyle], doc);
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.FontColor, (Color)sett[StringKey.FontColor], doc);

                BasicClassXmlConverter.ConvertTo<double>(StringKey.LabelInterval, (double)sett[StringKey.LabelInterval], doc);
                BasicClassXmlConverter.ConvertTo<double>(StringKey.LabelOffset, (double)sett[StringKey.LabelOffset], doc);

                BasicClassXmlConverter.ConvertTo<double>(StringKey.Interval, (double)sett[StringKey.Interval], doc);
                BasicClassXmlConverter.ConvertTo<double>(StringKey.Maximum, (double)sett[StringKey.Maximum], doc);
                BasicClassXmlConverter.ConvertTo<double>(StringKey.Minimum, (double)sett[StringKey.Minimum], doc);
                BasicClassXmlConverter.ConvertTo<string>(StringKey.NumberFormat, (string)sett[StringKey.NumberFormat], doc);
                // Returns the whole document, root included, as one XML string.
                return doc.OuterXml;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

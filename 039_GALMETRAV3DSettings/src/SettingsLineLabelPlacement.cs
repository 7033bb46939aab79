/*
 * Defines the line-label placement settings table and the converter that turns it into an XML
 * string and back. The constructor registers five keys with their value types (position, offset,
 * interval, orientation and location along the line), and InitiateTable fills them.
 * SettingsLineLabelPlacementConverter, bound through the TypeConverter attribute, writes the five
 * values under an Attributes root and reads them into a fresh table. That read does not call
 * InitiateTable: each key comes from the XML or, on any failure, from the converter's own fallback
 * set.
 */
using System;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;



namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// The TypeConverter attribute lets TypeDescriptor-based code, such as a property grid, find
    /// SettingsLineLabelPlacementConverter for this type.
    /// </summary>
    [SettingsPage("/Labels/Placement")]
    [TypeConverter(typeof(SettingsLineLabelPlacementConverter))]
    public class SettingsLineLabelPlacement : PropertyTable
    {

        /// <summary>
        /// Only declares keys and value types; no values are set here, and InitiateTable or
        /// ConvertFrom assigns them.
        /// </summary>
        public SettingsLineLabelPlacement() {

            base.Properties.Add(new PropertySpec(StringKey.LabelPosition, typeof(LabelPositionToLine), "Label", "Label position to line"));
            base.Properties.Add(new PropertySpec(StringKey.LabelOffset, typeof(double), "Label", "Label offset to line"));
            base.Properties.Add(new PropertySpec(StringKey.LabelInterval, typeof(double), "Label", "Label interval along the line"));
            base.Properties.Add(new PropertySpec(StringKey.LabelOrientation, typeof(LabelOrientationToLine), "Label", "Label orientation to line"));
            base.Properties.Add(new PropertySpec(StringKey.LabelLocationAlongLine, typeof(LabelLocationAlongLine), "Label", "Label location along the line"));

        }

        /// <summary>
        /// Offset and interval are stored as doubles (0.0, not 0) because ConvertTo unboxes them
        /// with (double); a boxed int 0 would throw InvalidCastException there.
        /// </summary>
        public override void InitiateTable() {
            base[StringKey.LabelPosition] = LabelPositionToLine.ON_LINE;
            base[StringKey.LabelOffset] = 0.0;
            base[StringKey.LabelInterval] = 0.0;
            base[StringKey.LabelLocationAlongLine] = LabelLocationAlongLine.START;
            base[StringKey.LabelOrientation] = LabelOrientationToLine.NORMAL;
        
        }
    }

    public class SettingsLineLabelPlacementConverter : TypeConverter {

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {

            if (sourceType.Equals(typeof(string))) return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {

            if (destinationType.Equals(typeof(string))) return true;

            return base.CanConvertTo(context, destinationType);

        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {

            if (value is string) {

                SettingsLineLabelPlacement o = new SettingsLineLabelPlacement();
                XmlDocument xmld = new XmlDocument();
                // Parsing happens outside the try, so malformed XML throws to the caller rather
                // than producing the fallback values.
                xmld.LoadXml((string)value);

                // Keys are read one after another; if any read throws, the catch overwrites all
                // five, including those already read.
                try {
                    o[StringKey.LabelPosition] = BasicClassXmlConverter.ConvertFrom<LabelPositionToLine>(StringKey.LabelPosition, xmld);
                    o[StringKey.LabelOffset] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.LabelOffset, xmld);
                    o[StringKey.LabelInterval] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.LabelInterval, xmld);
                    o[StringKey.LabelLocationAlongLine] = BasicClassXmlConverter.ConvertFrom<LabelLocationAlongLine>(StringKey.LabelLocationAlongLine, xmld);
                    o[StringKey.LabelOrientation] = BasicClassXmlConverter.ConvertFrom<LabelOrientationToLine>(StringKey.LabelOrientation, xmld);

                } catch {
                    // After a failed read the interval is 1.0 and the location is MIDDLE, whereas
                    // InitiateTable sets 0.0 and START.
                    o[StringKey.LabelPosition] = LabelPositionToLine.ON_LINE;
                    o[StringKey.LabelOffset] = 0.0;
                    o[StringKey.LabelInterval] = 1.0;
                    o[StringKey.LabelLocationAlongLine] = LabelLocationAlongLine.MIDDLE;
                    o[StringKey.LabelOrientation] = LabelOrientationToLine.NORMAL;

                }
                return o;


            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {

            if (destinationType.Equals(typeof(string))) {
                // Each entry is unboxed to its declared type with no check, so a null or
                // differently typed value throws here instead of being replaced.
                SettingsLineLabelPlacement o = (SettingsLineLabelPlacement)value;
                XmlDocument xmld = new XmlDocument();
                XmlElement xmle = (XmlElement)xmld.AppendChild(xmld.CreateElement("Attributes"));

                // The root carries this converter's full and assembly-qualified type names as
                // attributes; ConvertFrom never reads them.
                xmle.SetAttribute("TypeConverter", this.GetType().FullName);
                xmle.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                BasicClassXmlConverter.ConvertTo<LabelPositionToLine>(StringKey.LabelPosition, (LabelPositionToLine)o[StringKey.LabelPosition], xmld);
                BasicClassXmlConverter.ConvertTo<double>(StringKey.LabelOffset, (double)o[StringKey.LabelOffset], xmld);
                BasicClassXmlConverter.ConvertTo<double>(StringKey.LabelInterval, (double)o[StringKey.LabelInterval], xmld);
                BasicClassXmlConverter.ConvertTo<LabelLocationAlongLine>(StringKey.LabelLocationAlongLine, (LabelLocationAlongLine)o[StringKey.LabelLocationAlongLine], xmld);
                BasicClassXmlConverter.ConvertTo<LabelOrientationToLine>(StringKey.LabelOrientation, (LabelOrientationToLine)o[StringKey.LabelOrientation], xmld);

                // OuterXml returns the whole document, root attributes and values together, as the
                // single string that ConvertFrom parses back.
                return xmld.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}    

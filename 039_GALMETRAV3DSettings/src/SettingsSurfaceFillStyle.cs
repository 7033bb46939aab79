/*
 * Holds the settings for one surface fill (name, visibility, fill style, custom colour and image
 * file) and converts them to and from XML text. ConvertFrom reads four keys itself as child
 * elements of the root, taking each element's InnerXml, and reads CustomColor through
 * BasicClassXmlConverter; a missing element gets a per-key default. Any exception while reading
 * resets the whole table through InitiateTable. ConvertTo writes the string and bool keys only
 * when they are non-null, and always writes the fill style as its enum name and the custom colour.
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
    /// Registers the table on the /SurfaceFill settings page and ties it to
    /// SettingsSurfaceFillConverter, which derives from TypeConverter directly rather than from
    /// PropertyContainerConverter.
    /// </summary>
    [SettingsPage("/SurfaceFill")]
    [TypeConverter(typeof(SettingsSurfaceFillConverter))]
    public class SettingsSurfaceFillStyle : PropertyTable
    {
        public SettingsSurfaceFillStyle()
        {
            this.Properties.Add(new PropertySpec(StringKey.Name, typeof(string), "Surface", "Name of Surface"));
            this.Properties.Add(new PropertySpec(StringKey.Visible, typeof(bool), "Surface", "Visibility"));
            this.Properties.Add(new PropertySpec(StringKey.SurfaceFillStyle, typeof(SurfaceFillStyle), "Surface", "Fill Style"));
            this.Properties.Add(new PropertySpec(StringKey.CustomColor, typeof(System.Drawing.Color), "Surface", "Custom Color"));
            this.Properties.Add(new PropertySpec(StringKey.ImageFilename, typeof(string), "Surface", "Image Filename"));
        }

        public override void InitiateTable()
        {
            // These are the starting values; ConvertFrom also falls back to this method when any
            // read fails, so they are what a string that cannot be read yields.
            base[StringKey.Name] = "";
            base[StringKey.Visible] = true;
            base[StringKey.SurfaceFillStyle] = default(SurfaceFillStyle);
            base[StringKey.CustomColor] = System.Drawing.Color.Bisque;
            base[StringKey.ImageFilename] = "";
        }
    }

    public class SettingsSurfaceFillConverter : TypeConverter
    {
        #region expandable object converter

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
            Type sourceType)
        {
            if (sourceType.Equals(typeof(string)))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context,
            Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsSurfaceFillStyle Result = new SettingsSurfaceFillStyle();

                XmlDocument doc = new XmlDocument();
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;

                try
                {
                    XmlElement element;

                    // SelectSingleNode treats the key as a relative XPath, so it finds the first
                    // child element of the root named by the key, or null if there is none.
                    element = (XmlElement)root.SelectSingleNode(StringKey.Name);
                    if (element != null)
                        Result[StringKey.Name] = element.InnerXml;
                    else Result[StringKey.Name] = "";

                    // A missing Visible element reads as false, while InitiateTable starts Visible
                    // at true; Convert.ToBoolean accepts only True or False in any letter case, so
                    // a value such as yes throws and the whole table falls back to InitiateTable.
                    element = (XmlElement)root.SelectSingleNode(StringKey.Visible);
                    if (element != null)
                        Result[StringKey.Visible] = Convert.ToBoolean(element.InnerXml);
                    else Result[StringKey.Visible] = false;

                    // Enum.Parse expects the member name written by ConvertTo's ToString call; an
                    // unknown name throws ArgumentException and triggers the full reset.
                    element = (XmlElement)root.SelectSingleNode(StringKey.SurfaceFillStyle);
                    if (element != null)
                        Result[StringKey.SurfaceFillStyle] = (SurfaceFillStyle)Enum.Parse(typeof(SurfaceFillStyle), element.InnerXml);
                    else
                        Result[StringKey.SurfaceFillStyle] = default(SurfaceFillStyle);

                    Result[StringKey.CustomColor] = BasicClassXmlConverter.ConvertFrom<System.Drawing.Color>(StringKey.CustomColor, doc);

                    element = (XmlElement)root.SelectSingleNode(StringKey.ImageFilename);
                    if (element != null)
                        Result[StringKey.ImageFilename] = element.InnerXml;
                    else Result[StringKey.ImageFilename] = "";
                }

                catch (Exception)
                {
                    // InitiateTable overwrites all five keys, so values read before the failure
                    // are discarded.
                    Result.InitiateTable();
                }

                return Result;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                // value must be a SettingsSurfaceFillStyle; another type throws
                // InvalidCastException.
                SettingsSurfaceFillStyle Table = ((SettingsSurfaceFillStyle)value);

                XmlDocument doc = new XmlDocument();
                XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                root.SetAttribute("TypeConverter", this.GetType().FullName);
                root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                // A null Name, Visible or ImageFilename is left out; when read back, Name and
                // ImageFilename then become empty strings and Visible becomes false.
                if (Table[StringKey.Name] != null)
                    BasicClassXmlConverter.ConvertTo<string>(StringKey.Name, (string)Table[StringKey.Name], doc);

                if (Table[StringKey.Visible] != null)
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.Visible, (bool)Table[StringKey.Visible], doc);

                // The fill style is always written as the enum member name, the form Enum.Parse
                // reads back; a null entry here throws NullReferenceException on unboxing.
                XmlElement element = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.SurfaceFillStyle));
                element.InnerXml = ((SurfaceFillStyle)Table[StringKey.SurfaceFillStyle]).ToString();

                // The custom colour is unboxed without a null check, so this key must hold a Color
                // before saving.
                BasicClassXmlConverter.ConvertTo<System.Drawing.Color>(StringKey.CustomColor,
                    (System.Drawing.Color)Table[StringKey.CustomColor], doc);

                if (Table[StringKey.ImageFilename] != null)
                    BasicClassXmlConverter.ConvertTo<string>(StringKey.ImageFilename, (string)Table[StringKey.ImageFilename], doc);

                return doc.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }
}

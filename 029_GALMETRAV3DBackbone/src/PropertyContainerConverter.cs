/*
 * Converts a PropertyContainer to and from an XML string. ConvertTo writes a Root element, then
 * asks each PropertyTable-valued property's own converter for its XML and appends that under Root,
 * tagged with the property name as Path. ConvertFrom parses the string and, for each child of the
 * root that names a TypeConverter, resolves that converter by name through the converter service,
 * converts the element back to a PropertyTable and stores it under its Path. The protected static
 * helpers take any PropertyTable, so derived converters can reuse them.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;

namespace GALMETRA.V3D.Backbone
{
    public class PropertyContainerConverter : System.ComponentModel.TypeConverter
    {

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                XmlDocument x = new XmlDocument();
                // A null resolver keeps LoadXml from resolving external resources such as DTDs.
                x.XmlResolver = null;

                PropertyContainer result = new PropertyContainer();
                // Malformed XML throws here, so no partially filled container is returned.
                x.LoadXml((string)value);

                ConvertNonLeafsFrom(result, x);

                return result;
            }
            return base.ConvertFrom(context, culture, value);
        }

        protected static void ConvertNonLeafsFrom(PropertyTable result, XmlDocument x)
        {
            // Only direct children of the root that carry a TypeConverter attribute are read;
            // deeper nodes are left to each child's own converter.
            XmlNodeList nonLeafs = x.DocumentElement.SelectNodes("./*[@TypeConverter]");
            foreach (XmlNode n in nonLeafs)
            {
                XmlElement e = (XmlElement)n;
                String converterType = e.GetAttribute("TypeConverter");
                String nodeName = e.GetAttribute("Path");

                System.ComponentModel.TypeConverter tc = Services.ServiceManager.Services.ConverterService.GetConverter(converterType);

                System.Diagnostics.Debug.Assert(tc != null, string.Format("Cannot find {0} converter", converterType));
                // The child converter gets the element's full outer XML, including its attributes,
                // and its result must be a PropertyTable or the cast throws.
                PropertyTable table = (PropertyTable)tc.ConvertFrom(e.OuterXml);

                // For some reason, as of January 2009, <see cref="PolygonSettings"/> 
                // does not save its own path so we do it here.
                table.Path = nodeName;

                // A spec is added only once per name, so two elements with the same Path leave one
                // spec and the later table wins.
                if (!result.Properties.Contains(nodeName))
                    result.Properties.Add(new PropertySpec(nodeName, table.GetType(), "Attributes", "Settings for attributes"));
                result[nodeName] = table;
            }
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            PropertyContainer settings = (PropertyContainer)value;

            // This save bit only makes sense for strings
            if (destinationType == typeof(string))
            {
                XmlDocument result = new XmlDocument();
                // Output has the form <Root TypeConverter="..." Path="/"
                // Assembly="...">children</Root>, and ConvertFrom reads the children of this same
                // document element.
                XmlElement root = (XmlElement)result.AppendChild(result.CreateElement("Root"));
                root.SetAttribute("TypeConverter", this.GetType().FullName);
                root.SetAttribute("Path", "/");
                root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                ConvertNonLeafsTo(settings, result, root);

                return result.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        protected static void ConvertNonLeafsTo(PropertyTable settings, XmlDocument x, XmlElement root)
        {
            // Properties whose values are not PropertyTable instances are skipped, so they are not
            // written to the string.
            foreach (PropertySpec spec in settings.Properties)
            {
                try
                {
                    String name = spec.Name;
                    object value = settings[name];
                    PropertyTable table = value as PropertyTable;
                    if (table != null)
                    {
                        XmlDocumentFragment fragment = x.CreateDocumentFragment();
                        System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(table);
                        fragment.InnerXml = (string)tc.ConvertTo(table, typeof(string));

                        XmlElement attrElem = (XmlElement)root.AppendChild(fragment);

                        // The Path is set to the property name, which ConvertFrom uses as the key
                        // when restoring the table.
                        attrElem.SetAttribute("Path", name);
                    }

                }
                catch (Exception x2)
                {
                    Console.WriteLine(x2.Message);
                    // The bare throw rethrows with the original stack trace after the message is
                    // printed.
                    throw;
                }
            }

        }
    }
}

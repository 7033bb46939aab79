/*
 * Keeps a surface's color fill settings in a property table and turns them into XML text and back.
 * InitiateTable fills defaults from the render service's color templates, using the Elevation
 * template to size and fill the color table. The converter writes most keys through
 * BasicClassXmlConverter. It stores the color table as newline-terminated color strings and the
 * color function as base64 of a BinaryFormatter stream, and on reading it lets the formatter
 * create only types that a binder accepts. Optional keys holding null are skipped when written and
 * read back as false or null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using GALMETRA.V3D.Backbone;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// Transparency is declared int here, and ConvertTo unboxes it with (int), so a boxed double
    /// stored under that key would make ConvertTo throw InvalidCastException.
    /// </summary>
    [SettingsPage(@"/Colors"), TypeConverter(typeof(SurfaceSettingsColorConverter))]
    public class SurfaceColorFillSettings : PropertyTable
    {
        #region constructor
        public SurfaceColorFillSettings()
        {
            Properties.Add(new PropertySpec(StringKey.Attribute, typeof(int), "Color", "Attribute field used for color settings"));
            Properties.Add(new PropertySpec(StringKey.Category, typeof(string), "Color", "Color template category"));
            Properties.Add(new PropertySpec(StringKey.GlobalTemplate, typeof(bool), "Color", "Use global or local template"));
            Properties.Add(new PropertySpec(StringKey.Stretched, typeof(bool), "Color", "Use stretched or classified color"));
            Properties.Add(new PropertySpec(StringKey.NumOfClass, typeof(int), "Color", "Number of classes in the color template"));
            Properties.Add(new PropertySpec(StringKey.ColorTable, typeof(Color[]), "Color", "Color table"));
            Properties.Add(new PropertySpec(StringKey.ShowColorFill, typeof(bool), "Color", "Show Color Fill or not"));
            Properties.Add(new PropertySpec(StringKey.Interval, typeof(double), "Color", "Equal Intervals"));
            Properties.Add(new PropertySpec(StringKey.CutLevel, typeof(double), "Color", "CFValue level to cut"));
            Properties.Add(new PropertySpec(StringKey.Transparency, typeof(int), "Color", "Transparency of surface"));
            Properties.Add(new PropertySpec(StringKey.Transparent, typeof(bool), "Color", "Transparent flag"));
            Properties.Add(new PropertySpec(StringKey.ColorFunction, typeof(ColorFunction), "Color", "Color function"));
            Properties.Add(new PropertySpec(StringKey.ShowLegend, typeof(bool), "Color", "Show Legend"));
            
        }
        #endregion
        /// <summary>
        /// Order matters here: Category must be assigned before the template lookup that reads it,
        /// and NumOfClass must be assigned before the cast that passes it to InterpolateColors.
        /// </summary>
        public override void InitiateTable()
        {
            this[StringKey.Attribute] = -1;
            this[StringKey.Category] = "Elevation";
            this[StringKey.GlobalTemplate] = false;            
            this[StringKey.Stretched] = true;
           
            this[StringKey.ShowColorFill] = true;

            this[StringKey.Interval] = 0.0;
            // The SortedList indexer throws KeyNotFoundException when no template is named
            // "Elevation", so this method needs the render service to hold that template.
            SortedList<string, ColorTemplate> collection = GALMETRA.V3D.Backbone.Services.ServiceManager.Services.RenderService.ColorTemplates;
            int numOfClass = collection[this[StringKey.Category].ToString()].NumberOfClass;
            this[StringKey.NumOfClass] = numOfClass;

            // Both buffers are sized by the template's class count; for example, five classes give
            // five colors. InterpolateColors fills them by ref, and only the colors are stored,
            // not the cut values.
            Color[] colors = new Color[numOfClass];
            float[] cuts = new float[numOfClass];
            collection[this[StringKey.Category].ToString()].InterpolateColors(ref cuts, ref colors, (int)this[StringKey.NumOfClass]);
            this[StringKey.ColorTable] = colors;
            this[StringKey.Transparency] = 0;
            this[StringKey.Transparent] = false;

            this[StringKey.ShowLegend] = true;
            // A null color function makes ConvertTo write no ColorFunction element.
            this[StringKey.ColorFunction] = null;
        }

   }
    #region type converter
    /// <summary>
    /// type converter for the surface color fill settings
    /// </summary>
    public class SurfaceSettingsColorConverter : PropertyContainerConverter
    {
        #region Convert ColorFunction class and Color Array
        /// <summary>
        /// Limits which types BinaryFormatter may create while reading a stored color function; a
        /// type that cannot be resolved or fails IsAllowed stops deserialization with
        /// SerializationException.
        /// </summary>
        private sealed class ColorFunctionBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing false makes GetType return null instead of throwing when the name cannot
                // be resolved, so both failure cases reach the same exception.
                Type t = Type.GetType(typeName + ", " + assemblyName, false);
                if (t == null || !IsAllowed(t))
                    throw new SerializationException("Type not permitted: " + typeName);
                return t;
            }

            /// <summary>
            /// Recursive check: an array is judged by its element type, and a generic type by every
            /// type argument plus its definition. For example, List&lt;Color&gt; passes because
            /// Color is a value type from Color's assembly and List&lt;&gt; sits in
            /// System.Collections.Generic in object's assembly. Primitives, enums, string, decimal,
            /// DateTime, value types from Color's assembly and any type from ColorFunction's
            /// assembly pass; everything else fails.
            /// </summary>
            private static bool IsAllowed(Type t)
            {
                if (t.IsArray) return IsAllowed(t.GetElementType());
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)) return true;
                if (t.IsGenericType)
                {
                    foreach (Type arg in t.GetGenericArguments())
                        if (!IsAllowed(arg)) return false;
                    Type def = t.GetGenericTypeDefinition();
                    if (def.Assembly == typeof(object).Assembly && def.Namespace == "System.Collections.Generic") return true;
                    return def.Assembly == typeof(ColorFunction).Assembly;
                }
                if (t.Assembly == typeof(Color).Assembly && t.IsValueType) return true;
                return t.Assembly == typeof(ColorFunction).Assembly;
            }
        }

        /// <summary>
        /// Stores the color function as base64 text of its BinaryFormatter stream, in a new element
        /// under the document's root, so the root must exist first; Serialize throws if the object
        /// graph is not serializable.
        /// </summary>
        private void ConvertColorFunctionToXmlElement(string path, ColorFunction clrFunc, XmlDocument xmlDocument)
        {
            string result = string.Empty;
            BinaryFormatter binaryFormatter = new BinaryFormatter();            
            using (MemoryStream ms = new MemoryStream())
            {
                binaryFormatter.Serialize(ms, clrFunc);
                result = Convert.ToBase64String(ms.ToArray());
            }            
            
            XmlElement child = xmlDocument.CreateElement(path);
            child.InnerText = result;
            xmlDocument.DocumentElement.AppendChild(child);
        }

        /// <summary>
        /// A missing element yields null. Text that is not valid base64 throws FormatException, and
        /// a stream whose root object is not a ColorFunction yields null through the as cast.
        /// </summary>
        private ColorFunction ConvertFromXmlElementToColorFunction(string path, XmlDocument x)
        {
            XmlElement e = (XmlElement)x.DocumentElement.SelectSingleNode(path);
            if (e == null) return null;
            ColorFunction result = null;
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // The binder is set before Deserialize, so every type named in the stream is checked
            // before it is created.
            binaryFormatter.Binder = new ColorFunctionBinder();

            byte[] buffer = Convert.FromBase64String(e.InnerText);

            using (MemoryStream m = new MemoryStream(buffer))
            {
                result = binaryFormatter.Deserialize(m) as ColorFunction;
            }
            return result;
        }

        /// <summary>
        /// Each color is turned into text by its TypeConverter and followed by a newline; for
        /// example, two colors give "Red\nBlue\n". The reader depends on every entry, the last one
        /// included, ending with that newline.
        /// </summary>
        private void ConvertColorArrayToXmlElement(string path, Color[] colors, XmlDocument x)
        {
            XmlElement child = x.CreateElement(path);

            string result = "";
            foreach (Color c in colors)
            {
                Type t = c.GetType();
                TypeConverter converter = TypeDescriptor.GetConverter(t);
                string s = (string)converter.ConvertTo(c, typeof(string));
                result += s + "\n";
            }
            child.InnerText = result;

            x.DocumentElement.AppendChild(child);
        }

        /// <summary>
        /// Counts the newlines to size the array and takes the text between consecutive ones: for
        /// "Red\nBlue\n", matches at 3 and 8 give "Red" and "Blue". Text after the last newline is
        /// ignored. An empty element gives an empty array rather than null, and text the color
        /// converter rejects throws.
        /// </summary>
        private Color[] ConvertFromXmlElementToColorArray(string path, XmlDocument x)
        {
            XmlElement e = (XmlElement)x.DocumentElement.SelectSingleNode(path);
            if (e == null) return null;
            string str = e.InnerText;

            Regex r = new Regex("\n");
            MatchCollection m = r.Matches(str);
            Color[] result = new Color[m.Count];

            int start = 0;
            int i = 0;

            foreach (Match match in m)
            {
                int index = match.Index;
                string s = str.Substring(start, index - start);
                start = index + 1;

                Type t = typeof(Color);
                TypeConverter converter = TypeDescriptor.GetConverter(t);
                Color c = (Color)converter.ConvertFrom(s);
                result[i] = c;

                i++;
            }

            return result;
        }


        #endregion

        #region overrides
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType.Equals(typeof(string)))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Rebuilds settings from XML text. Errors while reading values are caught by the inner
        /// block and replaced with fixed defaults; errors from LoadXml fall outside that block, and
        /// the outer catch rethrows them unchanged.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            try
            {
                if (value is string)
                {
                    SurfaceColorFillSettings colormap = new SurfaceColorFillSettings();

                    XmlDocument x = new XmlDocument();

                    x.LoadXml((string)value);

                    XmlElement xmlRootElement = x.DocumentElement;
                    try
                    {
                        // Each read goes through BasicClassXmlConverter by key name, mirroring the
                        // writes in ConvertTo; the first read that throws skips all later reads
                        // and sends control to the defaults below.
                        colormap[StringKey.Attribute] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.Attribute, x);
                        colormap[StringKey.Category] = BasicClassXmlConverter.ConvertFrom<string>(StringKey.Category, x);
                        colormap[StringKey.Stretched] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.Stretched, x);
                        colormap[StringKey.NumOfClass] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.NumOfClass, x);
                        colormap[StringKey.ColorTable] = ConvertFromXmlElementToColorArray(StringKey.ColorTable, x);
                        colormap[StringKey.ShowColorFill] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ShowColorFill, x);
                        colormap[StringKey.Interval] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.Interval, x);
                        colormap[StringKey.Transparency] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.Transparency, x);
                        colormap[StringKey.Transparent] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.Transparent, x);

                        // ShowLegend and GlobalTemplate may be absent, because ConvertTo skips
                        // them when null. Absence reads as false, but an element whose text
                        // Convert.ToBoolean rejects, such as an empty one, throws into the
                        // defaults.
                        XmlElement e = (XmlElement)xmlRootElement.SelectSingleNode(StringKey.ShowLegend);
                        if (e != null)
                            colormap[StringKey.ShowLegend] = Convert.ToBoolean(e.InnerXml);
                        else
                            colormap[StringKey.ShowLegend] = false;

                        XmlElement el = (XmlElement)xmlRootElement.SelectSingleNode(StringKey.GlobalTemplate);
                        if (el != null)
                            colormap[StringKey.GlobalTemplate] = Convert.ToBoolean(el.InnerXml);
                        else
                            colormap[StringKey.GlobalTemplate] = false; ;

                       // Read last, so a failure here, such as a type the binder refuses, still
                       // resets every key to the defaults even though the earlier reads succeeded.
                       colormap[StringKey.ColorFunction] = ConvertFromXmlElementToColorFunction(StringKey.ColorFunction, x);
                    }
                    catch (Exception)
                    {
                        // The defaults assign every key except ColorFunction, which is left
                        // unassigned; ColorTable becomes null while NumOfClass becomes 5.
                        colormap[StringKey.Attribute] = 0;
                        colormap[StringKey.Category] = string.Empty;
                        colormap[StringKey.Stretched] = false;
                        colormap[StringKey.NumOfClass] = 5;
                        colormap[StringKey.ColorTable] = null;
                        colormap[StringKey.ShowColorFill] = true;
                        colormap[StringKey.Interval] = 0;
                        colormap[StringKey.Transparency] = 0;
                        colormap[StringKey.Transparent] = false;                        
                        colormap[StringKey.GlobalTemplate] = false;                       
                        colormap[StringKey.ShowLegend] = false;
                        
                        
                    }
                    return colormap;

                }
                return  base.ConvertFrom(context, culture, value);
            }
            catch (Exception)
            {
                throw;
            }


        }


        /// <summary>
        /// Writes the settings as XML text. Keys that are unboxed directly must hold non-null
        /// values of exactly the cast type, because a null makes the cast throw
        /// NullReferenceException, which the catch rethrows unchanged. Interval is passed through
        /// ConvertTo&lt;object&gt; without a cast.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            try
            {
                if (destinationType.Equals(typeof(string)))
                {
                    SurfaceColorFillSettings colormap = (SurfaceColorFillSettings)value;

                    XmlDocument x = new XmlDocument();
                    XmlElement xmlRootElement = (XmlElement)x.AppendChild(x.CreateElement("Attributes"));
                    xmlRootElement.SetAttribute("TypeConverter", GetType().FullName);
                    xmlRootElement.SetAttribute("Assembly", GetType().AssemblyQualifiedName);

                    BasicClassXmlConverter.ConvertTo<int>(StringKey.Attribute, (int)colormap[StringKey.Attribute], x);
                    BasicClassXmlConverter.ConvertTo<string>(StringKey.Category, (string)colormap[StringKey.Category], x);
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.Stretched, (bool)colormap[StringKey.Stretched], x);
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.NumOfClass, (int)colormap[StringKey.NumOfClass], x);
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowColorFill, (bool)colormap[StringKey.ShowColorFill], x);
                    BasicClassXmlConverter.ConvertTo<object>(StringKey.Interval, colormap[StringKey.Interval], x);
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.Transparency, (int)colormap[StringKey.Transparency], x);
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.Transparent, (bool)colormap[StringKey.Transparent], x);
                    // Only these four keys are checked for null before writing; when they are left
                    // out, ConvertFrom reads them back as false or null.
                    if (colormap[StringKey.GlobalTemplate] != null)
                        BasicClassXmlConverter.ConvertTo<bool>(StringKey.GlobalTemplate, (bool)colormap[StringKey.GlobalTemplate], x);
                    object color = colormap[StringKey.ColorTable];
                    if (color != null)
                        ConvertColorArrayToXmlElement(StringKey.ColorTable, (Color[])color, x);

                    object clrFunction = colormap[StringKey.ColorFunction];
                    if (clrFunction != null)
                        ConvertColorFunctionToXmlElement(StringKey.ColorFunction, (ColorFunction)clrFunction, x);

                    object showLegend = colormap[StringKey.ShowLegend];
                    if (showLegend != null)
                        BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowLegend, (bool)colormap[StringKey.ShowLegend], x);

                    
                    return x.OuterXml;
                }
                return  base.ConvertTo(context, culture, value, destinationType);
            }
            catch (NullReferenceException)
            {
                throw;
            }
        }

        #endregion
    }
  
    #endregion
}

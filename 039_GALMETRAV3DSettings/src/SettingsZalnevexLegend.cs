namespace GALMETRA.V3D.Settings
{
    using System;
    using System.Linq;
    using System.Xml;
    using System.Drawing;
    using System.ComponentModel;

    using GALMETRA.V3D.Backbone;
    using GALMETRA.V3D.Backbone.Utility;

    #region SettingsLegend class

    /// <summary>
    /// This class will be shown in the Options dialog
    /// </summary>
    [SettingsPage("/Legend")]
    [TypeConverter(typeof(SettingsZalnevexLegendConverter))]
    public class SettingsZalnevexLegend : PropertyTable
    {
        /// <summary>
        /// Defines every member variable and what name (alias string) it will have.
        /// </summary>
        public SettingsZalnevexLegend()
        {
            // Color and Size are the header font, while FontColor and FontSize are the body text
            // of the legend.
            Properties.Add(new PropertySpec(StringKey.Color, typeof(Color), "Legend", "Legend Header font color"));
            Properties.Add(new PropertySpec(StringKey.Size, typeof(int), "Legend", "Legend Header font size"));
            Properties.Add(new PropertySpec(StringKey.FontColor, typeof(Color), "Legend", "Legend font color"));
            Properties.Add(new PropertySpec(StringKey.FontSize, typeof(int), "Legend", "Legend font size"));
            // X and Y are described as percentages of the window size, while Width and Height are
            // described in pixels.
            Properties.Add(new PropertySpec(StringKey.X, typeof(int), "Legend", "Legend X Position (% of window width"));
            Properties.Add(new PropertySpec(StringKey.Y, typeof(int), "Legend", "Legend Y Position (% of window height"));
            Properties.Add(new PropertySpec(StringKey.Width, typeof(int), "Legend", "Legend width (in pixels)"));
            Properties.Add(new PropertySpec(StringKey.Height, typeof(int), "Legend", "Legend height (in pixels)"));
            Properties.Add(new PropertySpec(StringKey.Name, typeof(string), "Legend", "Legend Title"));
            Properties.Add(new PropertySpec(StringKey.Interpretation, typeof(string), "Legend", "Zalnevex Interpretation"));
            Properties.Add(new PropertySpec(StringKey.Title, typeof(string), "Legend", "Zalnevex Legend Title"));
            Properties.Add(new PropertySpec(StringKey.Visible, typeof(bool), "Legend", "Legend Visibility"));
            Properties.Add(new PropertySpec(StringKey.BackgroundColor, typeof(Color), "Legend", "Legend Backgound Color"));
            Properties.Add(new PropertySpec(StringKey.OutlineColor, typeof(Color), "Legend", "Legend Outline Color"));
            Properties.Add(new PropertySpec(StringKey.OutlineThickness, typeof(int), "Legend", "Legend Outline Thickness"));
            Properties.Add(new PropertySpec(StringKey.Columns, typeof(int), "Legend", "Legend Columns"));
            Properties.Add(new PropertySpec(StringKey.NumOfDecimal, typeof(int), "Legend", "Legend Decimals"));
        }

        /// <summary>
        /// Initialization of each variable
        /// </summary>
        public override void InitiateTable()
        {
            // These are the values of a new, unloaded table. ConvertFrom applies its own separate
            // defaults for missing or unreadable entries.
            this[StringKey.Color] = Color.White;
            this[StringKey.Size] = 12;
            this[StringKey.FontColor] = Color.White;
            this[StringKey.FontSize] = 10;
            this[StringKey.X] = 5;
            this[StringKey.Y] = 5;
            this[StringKey.Name] = "Geology";
            this[StringKey.Interpretation] = "Geology";
            this[StringKey.Title] = "Geology";
            this[StringKey.Visible] = true;
            this[StringKey.BackgroundColor] = Color.Transparent;
            this[StringKey.OutlineColor] = Color.Transparent;
            this[StringKey.OutlineThickness] = 1;
            this[StringKey.Width] = 300;
            this[StringKey.Height] = 300;
            this[StringKey.Columns] = 1;
            this[StringKey.NumOfDecimal] = 0;
        }
    }

    #endregion

    #region SettingsZalnevexLegendConverter class

    /// <summary>
    /// Covert between a string and its correspondent type, and vice versa
    /// </summary>
    public class SettingsZalnevexLegendConverter : TypeConverter
    {
        /// <summary>
        /// Provided to be inherited by derived class. See its counterpart <see cref="M:ConvertFrom(ctx,ci,value)" />
        /// </summary>
        /// <param name="context">Context where the converter resides in.</param>
        /// <param name="sourceType">Source type to convert CLR value from.</param>
        /// <returns>A value indicating whether the converter can convert CLR value from this type.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string sources are handled here. Every other source type is left to the base
            // TypeConverter.
            if (sourceType.Equals(typeof(string)))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Provided to be inherited by derived class. See its counterpart <see cref="M:ConvertTo(ctx,ci,value,dest)" />
        /// </summary>
        /// <param name="context">Context where the converter resides in.</param>
        /// <param name="destinationType">Destination type to convert CLR value.</param>
        /// <returns>A value indicating whether the converter can convert CLR value to this type.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Only string destinations are handled here. Every other destination type is left to
            // the base TypeConverter.
            if (destinationType.Equals(typeof(string)))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Implements the conversion from string to a complex type
        /// </summary>
        /// <param name="context">Context of this type converter.</param>
        /// <param name="culture">Culture of CLR value in string as in CLR standard.</param>
        /// <param name="value">CLR value in string as in CLR standard.</param>
        /// <returns>CLR value of this type constructed from the string.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // A fresh table is built for each call, so the caller's existing object is never
            // changed.
            if (value is string)
            {
                SettingsZalnevexLegend table = new SettingsZalnevexLegend();
                XmlDocument document = new XmlDocument();
                // LoadXml runs before the try block, so malformed XML throws out of ConvertFrom
                // and never reaches the fallback values below.
                document.LoadXml((string)value);

                XmlElement attributes = document.DocumentElement;
                // Any exception in this block sends control to the catch, which overwrites every
                // key it lists with its own fallback. Values that parsed before the failure are
                // lost, so one bad number resets the whole legend.
                try
                {
                    XmlElement child;
                    // Only the colours are read through BasicClassXmlConverter from the whole
                    // document. Every other key is looked up below as a direct child of the root
                    // element.
                    table[StringKey.FontColor] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.FontColor, document);
                    table[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.Color, document);

                    // The key string is used as an XPath relative to the root element.
                    // Convert.ToInt32 throws on non-numeric text, which triggers the catch for all
                    // keys. A missing element gives 16, not the 12 that InitiateTable sets.
                    child = (XmlElement)attributes.SelectSingleNode(StringKey.Size);
                    if (child != null)
                    {
                        table[StringKey.Size] = Convert.ToInt32(child.InnerXml);
                    }
                    else table[StringKey.Size] = 16;

                    child = (XmlElement)attributes.SelectSingleNode(StringKey.FontSize);
                    if (child != null)
                    {
                        table[StringKey.FontSize] = Convert.ToInt32(child.InnerXml);
                    }
                    else table[StringKey.FontSize] = 14;

                    child = (XmlElement)attributes.SelectSingleNode(StringKey.X);
                    if (child != null)
                    {
                        table[StringKey.X] = Convert.ToInt32(child.InnerXml);
                    }
                    else table[StringKey.X] = 5;
                    child = (XmlElement)attributes.SelectSingleNode(StringKey.Y);
                    if (child != null)
                    {
                        table[StringKey.Y] = Convert.ToInt32(child.InnerXml);
                    }
                    else table[StringKey.Y] = 5;

                    child = (XmlElement)attributes.SelectSingleNode(StringKey.Width);
                    if (child != null)
                    {
                        table[StringKey.Width] = Convert.ToInt32(child.InnerXml);
                    }
                    else table[StringKey.Width] = 200;

                    child = (XmlElement)attributes.SelectSingleNode(StringKey.Height);
                    if (child != null)
                    {
                        table[StringKey.Height] = Convert.ToInt32(child.InnerXml);
                    }
                    else table[StringKey.Height] = 300;


                    // A missing element gives an empty title rather than "Geology". A failure
                    // anywhere in the block gives "Geology" through the catch instead.
                    child = (XmlElement)attributes.SelectSingleNode(StringKey.Name);
                    if (child != null)
                    {
                        // InnerXml returns markup as written, so escaped characters such as &amp;
                        // stay escaped in the stored string.
                        table[StringKey.Name] = child.InnerXml;
                    }
                    else table[StringKey.Name] = "";
                    child = (XmlElement)attributes.SelectSingleNode(StringKey.Interpretation);
                    if (child != null)
                    {
                        table[StringKey.Interpretation] = child.InnerXml;
                    }
                    else table[StringKey.Interpretation] = "";
                    child = (XmlElement)attributes.SelectSingleNode(StringKey.Title);
                    if (child != null)
                    {
                        table[StringKey.Title] = child.InnerXml;
                    }
                    else table[StringKey.Title] = "";

                    child = (XmlElement)attributes.SelectSingleNode(StringKey.Visible);
                    if (child != null)
                    {
                        // Convert.ToBoolean accepts only "True" or "False", in any letter case,
                        // with surrounding whitespace. Text such as "1" throws and triggers the
                        // catch.
                        table[StringKey.Visible] = Convert.ToBoolean(child.InnerXml);
                    }
                    else table[StringKey.Visible] = true;

                    // NumOfClass is read and written by this converter, but it is not among the
                    // properties declared in the SettingsZalnevexLegend constructor.
                    child = (XmlElement)attributes.SelectSingleNode(StringKey.NumOfClass);
                    if (child != null)
                    {
                        table[StringKey.NumOfClass] = Convert.ToInt32(child.InnerXml);
                    }
                    else table[StringKey.NumOfClass] = 8;

                    child = (XmlElement)attributes.SelectSingleNode(StringKey.Columns);
                    if (child != null)
                    {
                        table[StringKey.Columns] = Convert.ToInt32(child.InnerXml);
                    }
                    else table[StringKey.Columns] = 1;

                    // An absent or unreadable background or outline colour falls back to the
                    // InitiateTable value without resetting the other keys.
                    try
                    {
                        table[StringKey.BackgroundColor] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.BackgroundColor, document);
                    }
                    catch
                    {
                        table[StringKey.BackgroundColor] = Color.Transparent;
                    }
                    try
                    {
                        table[StringKey.OutlineColor] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.OutlineColor, document);
                    }
                    catch
                    {
                        table[StringKey.OutlineColor] = Color.Transparent;
                    }

                    child = (XmlElement)attributes.SelectSingleNode(StringKey.OutlineThickness);
                    if (child != null)
                    {
                        table[StringKey.OutlineThickness] = Convert.ToInt32(child.InnerXml);
                    }
                    else table[StringKey.OutlineThickness] = 1;

                    child = (XmlElement)attributes.SelectSingleNode(StringKey.NumOfDecimal);
                    if (child != null)
                    {
                        table[StringKey.NumOfDecimal] = Convert.ToInt32(child.InnerXml);
                    }
                    else table[StringKey.NumOfDecimal] = 0;

                }
                catch (Exception)
                {
                    // These fallbacks differ from the missing-element defaults above and from
                    // InitiateTable. For example, Y becomes 20 here, 5 when the element is
                    // missing, and 5 in InitiateTable. Title becomes "Legend" here but "Geology"
                    // in InitiateTable.
                    table[StringKey.Color] = Color.White;
                    table[StringKey.Size] = 16;
                    table[StringKey.FontColor] = Color.White;
                    table[StringKey.FontSize] = 14;
                    table[StringKey.X] = 5;
                    table[StringKey.Y] = 20;
                    table[StringKey.Width] = 200;
                    table[StringKey.Height] = 300;
                    table[StringKey.Visible] = true;
                    table[StringKey.Name] = "Geology";
                    table[StringKey.Interpretation] = "Geology";
                    table[StringKey.Title] = "Legend";
                    table[StringKey.BackgroundColor] = Color.Black;
                    table[StringKey.NumOfClass] = 8;
                    table[StringKey.Columns] = 1;
                    table[StringKey.NumOfDecimal] = 0;
                }

                return table;
            }

            // Non-string input goes to the base TypeConverter, which decides whether it can
            // convert it.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Implements the conversion from a complex type to string
        /// </summary>
        /// <param name="context">Context of this type converter.</param>
        /// <param name="culture">Culture of CLR value in string as in CLR standard.</param>
        /// <param name="value">CLR value in string as in CLR standard.</param>
        /// <param name="destinationType">Destination type to convert CLR value.</param>
        /// <returns>String out of a specific value of this type.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                // The cast throws InvalidCastException when value is not a SettingsZalnevexLegend.
                SettingsZalnevexLegend table = (SettingsZalnevexLegend)value;
                XmlDocument document = new XmlDocument();
                XmlElement attributes = (XmlElement)document.AppendChild(document.CreateElement("Attributes"));

                // The root element records this converter's full name and assembly-qualified name
                // next to the values.
                attributes.SetAttribute("TypeConverter", this.GetType().FullName);
                attributes.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                // A null entry is skipped, so its element is absent from the output. On reload,
                // the missing-element default for that key applies instead.
                if (table[StringKey.Color] != null)
                    BasicClassXmlConverter.ConvertTo<Color>(StringKey.Color, (Color)table[StringKey.Color], document);
                if (table[StringKey.Size] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.Size, (int)table[StringKey.Size], document);
                if (table[StringKey.FontColor] != null)
                    BasicClassXmlConverter.ConvertTo<Color>(StringKey.FontColor, (Color)table[StringKey.FontColor], document);
                if (table[StringKey.FontSize] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.FontSize, (int)table[StringKey.FontSize], document);
                if (table[StringKey.X] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.X, (int)table[StringKey.X], document);
                if (table[StringKey.Y] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.Y, (int)table[StringKey.Y], document);
                if (table[StringKey.Width] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.Width, (int)table[StringKey.Width], document);
                if (table[StringKey.Height] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.Height, (int)table[StringKey.Height], document);

                if (table[StringKey.Name] != null)
                    BasicClassXmlConverter.ConvertTo<string>(StringKey.Name, (string)table[StringKey.Name], document);
                if (table[StringKey.Interpretation] != null)
                    BasicClassXmlConverter.ConvertTo<string>(StringKey.Interpretation, (string)table[StringKey.Interpretation], document);
                if (table[StringKey.Title] != null)
                    BasicClassXmlConverter.ConvertTo<string>(StringKey.Title, (string)table[StringKey.Title], document);

                if (table[StringKey.Visible] != null)
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.Visible, (bool)table[StringKey.Visible], document);

                if (table[StringKey.NumOfClass] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.NumOfClass, (int)table[StringKey.NumOfClass], document);
                if (table[StringKey.Columns] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.Columns, (int)table[StringKey.Columns], document);

                if (table[StringKey.NumOfDecimal] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.NumOfDecimal, (int)table[StringKey.NumOfDecimal], document);

                if (table[StringKey.BackgroundColor] != null)
                    BasicClassXmlConverter.ConvertTo<Color>(StringKey.BackgroundColor, (Color)table[StringKey.BackgroundColor], document);
                if (table[StringKey.OutlineColor] != null)
                    BasicClassXmlConverter.ConvertTo<Color>(StringKey.OutlineColor, (Color)table[StringKey.OutlineColor], document);
                if (table[StringKey.OutlineThickness] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.OutlineThickness, (int)table[StringKey.OutlineThickness], document);


                // The XML string has an "Attributes" root, and each value is written by
                // BasicClassXmlConverter into this document. ConvertFrom parses this string back.
                return document.OuterXml;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    #endregion

    /// <summary>
    /// Defines the isosurfaces styles of a given attribute object on a corresponding <see cref="DataSource"/>.
    /// </summary>
    [SettingsPage("/Surfaces/General/Iso/Iso")]
    [TypeConverter(typeof(SettingsIsoConverter))]
    public class SettingsIsosurfaces : PropertyTable
    {
        /// <summary>
        /// Defines each variable and its name.
        /// </summary>
        public SettingsIsosurfaces()
        {
            Properties.Add(new PropertySpec(StringKey.AttributeName, typeof(string), "Name", "Attribute Name"));
            Properties.Add(new PropertySpec(StringKey.IsoValue, typeof(double), "Value", "Isosurface value"));
            Properties.Add(new PropertySpec(StringKey.Visible, typeof(bool), "Visible", "Visible in Viewer"));
            Properties.Add(new PropertySpec(StringKey.ShowInCutaway, typeof(bool), "ShowInCutaway", "Show in Cutaway region"));
            Properties.Add(new PropertySpec(StringKey.Color, typeof(Color), "Color", "Color"));
            Properties.Add(new PropertySpec(StringKey.ColorFromPalette, typeof(bool), "ColorFromPalette", "Color from Attribute Palette"));
            Properties.Add(new PropertySpec(StringKey.ShowBorder, typeof(bool), "ShowBorder", "Show Model Border"));
            // Transparency is an int described as a percentage. Nothing here limits it to 0 to
            // 100.
            Properties.Add(new PropertySpec(StringKey.Transparency, typeof(int), "Transparency", "Area transparency(%)"));

            // Transparent and UseVirtualGrid share the "Style" category, while every other
            // property has a category of its own.
            Properties.Add(new PropertySpec(StringKey.Transparent, typeof(bool), "Style", "Transparent flag"));
            Properties.Add(new PropertySpec(StringKey.UseVirtualGrid, typeof(bool), "Style", "Use virtual grid"));
        }

        /// <summary>
        /// Initialization of each variable.
        /// </summary>
        public override void InitiateTable()
        {
            // An empty attribute name is the starting value. The load fallback also uses an empty
            // string.
            this[StringKey.AttributeName] = "";
            this[StringKey.IsoValue] = 0.0;
            this[StringKey.Visible] = true;
            this[StringKey.ShowInCutaway] = false;
            this[StringKey.Color] = Color.White;
            this[StringKey.ColorFromPalette] = true;
            this[StringKey.ShowBorder] = false;
            this[StringKey.Transparency] = 0;

            this[StringKey.Transparent] = false;
            this[StringKey.UseVirtualGrid] = true;
        }
    }
    /// <summary>
    /// Implements the conversion from a string to an object type and vice versa.
    /// </summary>
    internal class SettingsIsoConverter : PropertyContainerConverter
    {
        /// <summary>
        /// Provided to be inherited by derived class. See its counterpart <see cref="M:ConvertFrom(ctx,ci,value)" />
        /// </summary>
        /// <param name="context">Context where the converter resides in.</param>
        /// <param name="sourceType">Source type to convert CLR value from.</param>
        /// <returns>A value indicating whether the converter can convert CLR value from this type.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string sources are handled here. Every other source type is left to the base
            // PropertyContainerConverter.
            if (sourceType.Equals(typeof(string)))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Provided to be inherited by derived class. See its counterpart <see cref="M:ConvertTo(ctx,ci,value,dest)" />
        /// </summary>
        /// <param name="context">Context where the converter resides in.</param>
        /// <param name="destinationType">Destination type to convert CLR value.</param>
        /// <returns>A value indicating whether the converter can convert CLR value to this type.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Only string destinations are handled here. Every other destination type is left to
            // the base PropertyContainerConverter.
            if (destinationType.Equals(typeof(string)))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Implements the conversion from string to a complex type
        /// </summary>
        /// <param name="context">Context of this type converter.</param>
        /// <param name="culture">Culture of CLR value in string as in CLR standard.</param>
        /// <param name="value">CLR value in string as in CLR standard.</param>
        /// <returns>CLR value of this type constructed from the string.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Only string input is parsed. Every other type is passed to the
            // PropertyContainerConverter base.
            if (value is string)
            {
                SettingsIsosurfaces isoObj = new SettingsIsosurfaces();
                XmlDocument document = new XmlDocument();
                // LoadXml sits outside both try blocks, so malformed XML throws to the caller
                // instead of producing the fallback object.
                document.LoadXml((string)value);

                try
                {
                    isoObj[StringKey.AttributeName] = BasicClassXmlConverter.ConvertFrom<string>(StringKey.AttributeName, document);
                    isoObj[StringKey.IsoValue] = BasicClassXmlConverter.ConvertFrom<double>(StringKey.IsoValue, document);
                    isoObj[StringKey.Visible] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.Visible, document);
                    isoObj[StringKey.ShowInCutaway] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ShowInCutaway, document);
                    isoObj[StringKey.ColorFromPalette] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ColorFromPalette, document);
                    isoObj[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.Color, document);
                    isoObj[StringKey.ShowBorder] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.ShowBorder, document);
                    isoObj[StringKey.Transparency] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.Transparency, document);

                    // UseVirtualGrid and Transparent have their own try blocks. A failure on
                    // either one only resets that key, and the eight values read above are kept.
                    // Their fallbacks, true and false, match InitiateTable.
                    try
                    {
                        isoObj[StringKey.UseVirtualGrid] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.UseVirtualGrid, document);
                    }
                    catch
                    {
                        isoObj[StringKey.UseVirtualGrid] = true;
                    }
                    try
                    {
                        isoObj[StringKey.Transparent] = BasicClassXmlConverter.ConvertFrom<bool>(StringKey.Transparent, document);
                    }
                    catch
                    {
                        isoObj[StringKey.Transparent] = false;
                    }
                }
                catch
                {
                    // Any failure among the eight keys above lands here. This block does not
                    // assign UseVirtualGrid, so that key keeps whatever value it held when the
                    // exception happened.
                    isoObj[StringKey.AttributeName] = string.Empty;
                    isoObj[StringKey.IsoValue] = 0.0;
                    // Here Visible is false and Color is Bisque, while InitiateTable gives true
                    // and White. A surface that fails to load therefore starts hidden.
                    isoObj[StringKey.Visible] = false;
                    isoObj[StringKey.ShowInCutaway] = false;
                    isoObj[StringKey.ColorFromPalette] = false;
                    isoObj[StringKey.Color] = Color.Bisque;
                    isoObj[StringKey.ShowBorder] = false;
                    isoObj[StringKey.Transparency] = 0;
                    isoObj[StringKey.Transparent] = false;
                }

                return isoObj;
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Implements the conversion from a complex type to string
        /// </summary>
        /// <param name="context">Context of this type converter.</param>
        /// <param name="culture">Culture of CLR value in string as in CLR standard.</param>
        /// <param name="value">CLR value in string as in CLR standard.</param>
        /// <param name="destinationType">Destination type to convert CLR value.</param>
        /// <returns>String out of a specific value of this type.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                // The cast throws InvalidCastException when value is not a SettingsIsosurfaces.
                SettingsIsosurfaces isoObj = (SettingsIsosurfaces)value;
                XmlDocument document = new XmlDocument();
                XmlElement attributes = (XmlElement)document.AppendChild(document.CreateElement("Attributes"));

                attributes.SetAttribute("TypeConverter", this.GetType().FullName);
                attributes.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                // Each cast unboxes or casts the stored object directly. A null or wrongly typed
                // entry throws, and there is no null check as in the legend converter.
                BasicClassXmlConverter.ConvertTo<string>(StringKey.AttributeName, (string)isoObj[StringKey.AttributeName], document);
                // The unbox cast to double only succeeds when the stored object is a boxed double.
                // Any other boxed numeric type throws InvalidCastException here.
                BasicClassXmlConverter.ConvertTo<double>(StringKey.IsoValue, (double)isoObj[StringKey.IsoValue], document);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.Visible, (bool)isoObj[StringKey.Visible], document);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowInCutaway, (bool)isoObj[StringKey.ShowInCutaway], document);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ColorFromPalette, (bool)isoObj[StringKey.ColorFromPalette], document);
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.Color, (Color)isoObj[StringKey.Color], document);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowBorder, (bool)isoObj[StringKey.ShowBorder], document);
                BasicClassXmlConverter.ConvertTo<int>(StringKey.Transparency, (int)isoObj[StringKey.Transparency], document);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.UseVirtualGrid, (bool)isoObj[StringKey.UseVirtualGrid], document);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.Transparent, (bool)isoObj[StringKey.Transparent], document);

                // The output uses the same "Attributes" root and converter attributes as the
                // legend, so ConvertFrom can parse it back.
                return document.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    /// <summary>
    /// Defines the style properties of isosurfaces that will be applied to any rendered <see cref="DataSource"/>.
    /// </summary>
    [SettingsPage("/Surfaces/General")]
    [TypeConverter(typeof(SettingIsosurfacesStyleConverter))]
    public class SettingIsosurfacesStyle : PropertyTable
    {
        /// <summary>
        /// Define each variable, its name and its alias in the options dialog
        /// </summary>
        public SettingIsosurfacesStyle()
        {
            Properties.Add(new PropertySpec(StringKey.ShowIsosurfaces, typeof(bool), "Style", "Show isosurfaces option"));
            Properties.Add(new PropertySpec(StringKey.UseVirtualGrid, typeof(bool), "Style", "Use virtual grid"));
            // This key is a string literal rather than a StringKey member. It must stay identical
            // to the literal in InitiateTable, or the lookup uses a different key.
            Properties.Add(new PropertySpec("IsosurfacesInfo", typeof(SettingsIsoContainer), "Style", "Isosurfaces info collection"));
            Properties.Add(new PropertySpec(StringKey.ShowLegend, typeof(bool), "Style", "Show isosurfaces legend")); 
        }

        /// <summary>
        /// Set default values for the variables.
        /// </summary>
        public override void InitiateTable()
        {
            // The legend and the isosurfaces are both shown by default, and the virtual grid is
            // on.
            this[StringKey.ShowIsosurfaces] = true;
            this[StringKey.UseVirtualGrid] = true;
            this[StringKey.ShowLegend] = true;
            // Each style table gets its own new container, so two tables never share one
            // isosurface collection.
            this["IsosurfacesInfo"] = new SettingsIsoContainer();
        }
    }
}

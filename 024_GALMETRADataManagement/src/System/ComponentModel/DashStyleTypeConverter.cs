/*
 * Lets a property editor show a DashStyle as text and choose from a fixed drop-down of five
 * styles: Dash, Dot, DashDot, DashDotDot and Solid; conversion works only to and from strings.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace System.ComponentModel
{
    public class DashStyleTypeConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive, so the editor offers only the listed values rather than free text.
            return true;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            return value.ToString();
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Parsing is case-sensitive and accepts any DashStyle name, including Custom, which
            // the list leaves out; unknown text makes Enum.Parse throw.
            return Enum.Parse(typeof(DashStyle), value.ToString());
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(
                new DashStyle[] { DashStyle.Dash, DashStyle.Dot, DashStyle.DashDot,
                    DashStyle.DashDotDot,DashStyle.Solid});
        }
    }
}

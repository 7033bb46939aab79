/*
 * Shows bool properties as Yes or No in a property editor and maps the chosen text back to a bool.
 */
using System;
using System.ComponentModel;


namespace GALMETRA.Interpolation
{
    class YesNoTypeConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context,
        System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (!(Boolean)value)
                return "No";
            else
                return "Yes";
        }
        public override object ConvertFrom(ITypeDescriptorContext context,
        System.Globalization.CultureInfo culture, object value)
        {
            // Only the exact text Yes gives true, while yes, No or null all give false.
            return ((String)(value) == "Yes");
        }
    }
}

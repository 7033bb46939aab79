/*
 * Shows a boolean as "Left" (true) or "Right" (false) for any destination type; when reading back,
 * only the exact string "Left" gives true and anything else gives false.
 */
using System.Globalization;

namespace System.ComponentModel
{
    public class LeftRightTypeConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destType)
        {
            return !((bool)value) ? "Right" : "Left";
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return (string)value == "Left";
        }
    }
}

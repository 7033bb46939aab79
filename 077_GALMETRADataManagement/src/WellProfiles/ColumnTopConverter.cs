/*
 * Maps a boolean to property-grid text and back: true shows as "Use 0", false as "Use minimal
 * measure value", and only the exact text "Use 0" parses back to true.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace GALMETRA.DataManagement.WellProfiles
{
    class ColumnTopConverter : BooleanConverter
    {
        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destType)
        {
            bool v = (bool)value;
            return v == true ? "Use 0" : "Use minimal measure value";
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return ((string)value) == "Use 0";
        }
    }
}

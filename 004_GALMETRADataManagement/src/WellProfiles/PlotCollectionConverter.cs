/*
 * Type converter that shows the fixed text "Edit Series" for any value and any destination type.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace GALMETRA.DataManagement.WellProfiles
{
    class PlotCollectionConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return "Edit Series";
        }
    }
}

/*
 * Shows a boolean as one of two property-grid choices: true as "Use 0", false as "Use minimal
 * measure value".
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace GALMETRA.DataManagement.WellProfiles
{
	internal class ColumnTopConverter : BooleanConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if ((bool)value == false)
			{
				return "Use minimal measure value";
			}
			else
			{
				return "Use 0";
			}
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Any text other than exactly "Use 0" reads back as false.
			return (string)value == "Use 0";
		}
	}
}

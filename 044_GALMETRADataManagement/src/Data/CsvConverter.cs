using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// This is used to convert string lists into comma delimited strings.
	/// </summary>
	internal class CsvConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Only List<string> to string is handled; a list ["a","b"] becomes "a,b" with no
			// quoting, so items that contain commas stay ambiguous.
			List<string> list = value as List<string>;
			if(list != null && destinationType == typeof(string))
			{
				return String.Join(",", list.ToArray());
			}
			// All other values and target types fall back to the base TypeConverter behaviour.
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}

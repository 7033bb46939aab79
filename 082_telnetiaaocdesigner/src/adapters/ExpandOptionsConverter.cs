using System;
using System.ComponentModel;
using System.Globalization;

namespace telnetia.aoc.designer.adapters
{

	/// <summary>
	/// This class implements a converter class that is used to convert option expandable object to a selection list.
	/// </summary>
	public class ExpandOptionsConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// ExpandOptionsConverter constructor
		/// </summary>
		public ExpandOptionsConverter() { }

		/// <summary>
		/// converts an object to another type using the specified context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a context for 
		/// the conversion.</param>
		/// <param name="culture">A CultureInfo that specifies the culture property.</param>
		/// <param name="value">A reference to the property to be converted.</param>
		/// <param name="destinationType">an Object where it specifies the property type
		/// desired.</param>
		/// <returns>Returns converted value</returns>
		public override object ConvertTo(ITypeDescriptorContext context,
			CultureInfo culture, object value, Type destinationType)
		{
			// A string target yields an empty string, so an expandable row shows no summary text
			// next to its name. Sub-properties still come from the base expandable converter.
			if(destinationType == typeof(string))
			{
				return "";
			}

			// Other target types are handled by the base ExpandableObjectConverter.
			return base.ConvertTo(context, culture, value, destinationType);
		}

	}
}

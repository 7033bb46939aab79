/*
 * Makes a nested settings object expandable in a property grid with a blank summary row:
 * converting to string gives an empty string, and other target types go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using GALMETRA.Interpolation.Business;

namespace GALMETRA.Interpolation.Adapters
{
	internal class ExpandOptionsConverter : ExpandableObjectConverter
	{
		#region Methods
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			if (destinationType == typeof(string))
				return "";
			return base.ConvertTo(context, culture, value, destinationType);
		}
		#endregion
	}
}

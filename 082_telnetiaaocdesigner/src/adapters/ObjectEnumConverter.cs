using System;
using System.ComponentModel;
using System.Globalization;

namespace telnetia.aoc.designer.adapters
{
	/// <summary>
	/// ObjectEnumConverter class that converts the enumeration types
	/// </summary>
	public class ObjectEnumConverter : EnumConverter
	{
		/// <summary>
		/// Enum value remembered from the last ConvertTo call. ConvertFrom and GetStandardValues
		/// take the enum type from it, or from the type passed to the constructor until it is set.
		/// </summary>
		private object myValue;

		/// <summary>
		/// ObjectEnumConverter constructort
		/// </summary>
		public ObjectEnumConverter(Type type) : 
			base (type)
		{
		}

		/// <summary>
		/// Determines whether this converter can convert an object of the given type 
		/// to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="destinationType">A Type that represents the type you want to convert to.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context,
			Type destinationType)
		{
			if(destinationType == typeof(Enum))
			{
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		///  Converts the specified value object to the specified type using the specified context and culture information.
		/// </summary>
		///  <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="culture">A CultureInfo that specifies the culture to which to convert.</param>
		/// <param name="value">The Object to convert.</param>
		/// <param name="destinationType">The Type to convert the value parameter to.</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
			object value, Type destinationType)
		{
			// Only enum values are remembered, so a later non-enum value does not replace the
			// stored one.
			if (value.GetType().IsEnum)
			{
				myValue = value;
			}
			
			if(destinationType == typeof(string))
			{
				// The string form is the enum member name, for example "Left", and it matches what
				// Enum.Parse accepts in ConvertFrom.
				return value.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Determines whether this converter can convert an object of the given type
		/// to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="sourceType">A Type that represents the type you want to convert from.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context,
			Type sourceType)
		{
			if(sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Converts the given object to the type of this converter, using the specified context and culture information. 
		/// </summary>
		///  <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="culture">Culture information</param>
		/// <param name="value">The object to convert</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context,
			CultureInfo culture, object value)
		{
			
			if(value is string)
			{
				// The parse is case-sensitive and throws ArgumentException when the text names no
				// member of the remembered enum type.
				return Enum.Parse(myValue != null ? myValue.GetType() : EnumType, value.ToString());
			}

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Gets a value indicating whether this object supports a standard set of values
		/// that can be picked from a dropdown window.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that specifies the context the call is being made from.</param>
		/// <returns>Returns true if the object supports a standard set of values that 
		/// can be selected from a list; otherwise, false.</returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Gets a collection of standard values for the data type this validator is designed for. 
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that specifies the context the call is being made from.</param>
		/// <returns>A collection containing a standard set of valid values, or null if 
		/// there are no standard values that the object supports.</returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The dropdown lists member names in the order Enum.GetNames gives them, for the type
			// of the last value converted to a string, or the constructor type before that.
			string[] enumValues =  Enum.GetNames(myValue != null ? myValue.GetType() : EnumType);
			return new StandardValuesCollection(enumValues);
		}
	}
}

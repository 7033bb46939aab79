using System;
using System.Linq;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Provides helper methods for classifying, converting and parsing DataType values.
	/// </summary>
	public static class DataTypeExtensions
	{
		/// <summary>
		/// Returns true if the specified data type is a floating-point type.
		/// </summary>
		/// <param name="type">The DataType.</param>
		/// <returns></returns>
		public static bool IsDecimal(this DataType type)
		{
			switch (type)
			{
				case DataType.Double:
				case DataType.Single:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true if the specified data type is an integer.
		/// </summary>
		/// <param name="type">The DataType.</param>
		/// <returns></returns>
		public static bool IsInteger(this DataType type)
		{
			switch (type)
			{
				case DataType.Integer:
				case DataType.BigInteger:
				case DataType.SmallInteger:
				case DataType.Byte:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true if the specified data type is a numeric type.
		/// </summary>
		/// <param name="type">The DataType.</param>
		/// <returns></returns>
		public static bool IsNumeric(this DataType type)
		{
			return (type.IsDecimal() || type.IsInteger());
		}

		/// <summary>
		/// Returns true if the specified DataType is tha ta date, or a time or a datetime type.
		/// </summary>
		/// <param name="type">The DataType.</param>
		/// <returns></returns>
		public static bool IsDateAndOrTime(this DataType type)
		{
			switch (type)
			{
				case DataType.DateTime:
				case DataType.Date:
				case DataType.Time:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true if the specified data type can be converted to a target data type without problematic loss of information.
		/// 
		/// <para>SmallInteger can be converted to BigInteger and Integer.</para>
		/// <para>Integer can be converted to BigInteger.</para>
		/// 
		/// <para>Time can be converted to DateTime.</para>
		/// <para>Date can be converted to DateTime.</para>
		/// 
		/// <para>Single can be converted to Double.</para>
		/// </summary>
		/// <param name="type">The DataType.</param>
		/// <param name="typeToConvertTo"></param>
		/// <returns></returns>
		public static bool Convertible(this DataType type, DataType typeToConvertTo)
		{
			if (type == typeToConvertTo)
			{
				return true;
			}
			switch (typeToConvertTo)
			{
				case DataType.BigInteger:
					// Byte is not listed, so Byte to BigInteger is false even though Byte to
					// Integer is true.
					return (type == DataType.Integer || type == DataType.SmallInteger);
				case DataType.Integer:
					// Byte widens to Integer here, but Supersedes gives no matching rule for
					// Integer over Byte.
					return (type == DataType.SmallInteger || type == DataType.Byte);
				case DataType.DateTime:
					return (type == DataType.Time || type == DataType.Date);
				case DataType.Double:
					return type == DataType.Single;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns true if the specified data type supersedes the superseded data type without problematic loss of information.
		/// 
		/// <para>BigInteger can supersede Integer and SmallInteger.</para>
		/// <para>Integer can supersede SmallInteger.</para>
		/// 
		/// <para>DateTime can supersede Time and Date.</para>
		/// 
		/// <para>Double can supersede Single.</para>
		/// </summary>
		/// <param name="type">The DataType.</param>
		/// <param name="supersededType"></param>
		/// <returns></returns>
		public static bool Supersedes(this DataType type, DataType supersededType)
		{
			if (type == supersededType) return true;
			switch (type)
			{
				case DataType.SmallInteger:
					return false;
				case DataType.Integer:
					return (supersededType == DataType.SmallInteger);
				case DataType.BigInteger:
					return (supersededType == DataType.Integer || supersededType == DataType.SmallInteger);
				case DataType.DateTime:
					return (supersededType == DataType.Time || supersededType == DataType.Date);
				case DataType.Double:
					return (supersededType == DataType.Single);
				default:
					return false;
			}
		}

		/// <summary>
		/// Converts the specified C# type to a DataType.
		/// </summary>
		/// <param name="type">The DataType.</param>
		/// <param name="cSharpType"></param>
		/// <returns></returns>
		public static DataType ConvertFromCSharpType(this DataType type, Type cSharpType)
		{
			// Types that are not recognised, such as long or float, map to String; the extended
			// DataType value is never read.
			DataType result = DataType.String;
			if (cSharpType == typeof(string))
			{
				result = DataType.String;
			}
			else if (cSharpType == typeof(DateTime))
			{
				result = DataType.DateTime;
			}
			else if (cSharpType == typeof(int))
			{
				result = DataType.Integer;
			}
			else if (cSharpType == typeof(double))
			{
				result = DataType.Double;
			}
			else if (cSharpType == typeof(bool))
			{
				result = DataType.Boolean;
			}
			return result;
		}

		/// <summary>
		/// Converts the specified DataType to a C# type.
		/// </summary>
		/// <param name="type">The DataType.</param>
		/// <returns></returns>
		public static Type ToCSharpType(this DataType type)
		{
			Type cSharpType = typeof(string);

			switch (type)
			{
				case DataType.String:
					cSharpType = typeof(string);
					break;
				case DataType.DateTime:
				case DataType.Date:
				case DataType.Time:
					cSharpType = typeof(DateTime);
					break;
				case DataType.BigInteger:
					cSharpType = typeof(long);
					break;
				case DataType.Integer:
				case DataType.SmallInteger:
				case DataType.Byte:
					// The other integer kinds map to int.
					cSharpType = typeof(int);
					break;
				case DataType.Double:
					cSharpType = typeof(double);
					break;
				case DataType.Single:
					cSharpType = typeof(float);
					break;
				case DataType.Binary:
				case DataType.Image:
				case DataType.Geometry:
				case DataType.GEOGRAPHY_POINT:
				case DataType.Geography:
					// Binary and spatial kinds have no typed mapping here and come back as object.
					cSharpType = typeof(object);
					break;
				case DataType.Boolean:
					cSharpType = typeof(bool);
					break;
			}

			// DataType values that are not listed keep the string default.
			return cSharpType;
		}

		/// <summary>
		/// Converts the specified string to a DataType. If the specified string is not a recognized
		/// representation of any DataType, an ArgumentException is thrown.
		/// </summary>
		/// <param name="typeName">The DataType.</param>
		/// <returns></returns>
		public static DataType ToDataType(this string typeName)
		{
			// An empty string throws IndexOutOfRangeException and null throws
			// NullReferenceException; "LONG" becomes "Long".
			string name = typeName[0].ToString().ToUpper() + typeName.Substring(1).ToLower();

			DataType dataType = DataType.String;

			// The raw input is parsed, not the normalised name, so enum names only match in their
			// exact case, while the aliases below accept any case.
			if (Enum.TryParse(typeName, out dataType))
			{
				return dataType;
			}

			if (name.Equals("Long"))
			{
				return DataType.BigInteger;
			}
			if (name.Equals("Datestamp"))
			{
				return DataType.Date;
			}
			if (name.Equals("Datetimestamp"))
			{
				return DataType.DateTime;
			}
			if (name.Equals("Bit"))
			{
				return DataType.Boolean;
			}
			// Aliases are matched after normalisation, so "bit", "BIT" and "Bit" all give Boolean.
			throw new ArgumentException("Value is not a valid DataType name.");
		}

		/// <summary>
		/// Converts the specified string to a DataType, and returns false if the specified string is not a recognized string
		/// representation of any DataType.
		/// </summary>
		/// <param name="typeName"></param>
		/// <param name="dataType"></param>
		/// <returns>true if a valid conversion is made, and false otherwise.</returns>
		public static bool TryParseAsDataType(this string typeName, out DataType dataType)
		{
			// The same empty or null input failures apply as in ToDataType, so this method can
			// still throw instead of returning false.
			string name = typeName[0].ToString().ToUpper() + typeName.Substring(1).ToLower();
			// Unlike ToDataType, the name is parsed ignoring case, so "integer" and "BigInteger" both work.
			if (Enum.TryParse(name, true, out dataType))
			{
				return true;
			}
			if (name.Equals("Long"))
			{
				dataType = DataType.BigInteger;
				return true;
			}
			if (name.Equals("Datestamp"))
			{
				dataType = DataType.Date;
				return true;
			}
			if (name.Equals("Datetimestamp"))
			{
				dataType = DataType.DateTime;
				return true;
			}
			if (name.Equals("Bit"))
			{
				dataType = DataType.Boolean;
				return true;
			}
			return false;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.TemplateManager
{
	/// <summary>
	/// Struct describing a data type mapping.
	/// </summary>
	public class ZALNEVEXDataTypeMapping
	{
		/// <summary>
		/// Whether the data type is an ZALNEVEX basic type
		/// </summary>
		public bool IsZALNEVEXBasicType { get; internal set; }

		/// <summary>
		/// The underlying technical data type
		/// </summary>
		public DataType DataType { get; internal set; }

		/// <summary>
		/// The size (relative, for strings only)
		/// </summary>
		public int Size { get; internal set; }

		/// <summary>
		/// The localized data type name
		/// </summary>
		public string LocalizedDataTypeName { get; internal set; }

		/// <summary>
		/// Returns a string that represents the current data type mapping.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current data type mapping.</returns>
		public override string ToString()
		{
			return this.LocalizedDataTypeName;
		}
	}

	/// <summary>
	/// Static data type mapping table (local data types to ZALNEVEX data types)
	/// </summary>
	public static class ZALNEVEXDataTypeMappings
	{
		/// <summary>
		/// The display member
		/// </summary>
		public static string DisplayMember = "localizedDataTypeName";

		/// <summary>
		/// Filled lazily by FullList and ShortList on first access and then reused. Both getters
		/// hand out these same list instances, so changes made through them affect later lookups.
		/// </summary>
		private static List<ZALNEVEXDataTypeMapping> m_shortList;
		private static List<ZALNEVEXDataTypeMapping> m_fullList;

		#region CreateComboboxDataSource

		/// <summary>
		/// Order matters here. The two explicit string entries come first, so lookups that take the
		/// first match find them before the per-enum String entry with size 0.
		/// </summary>
		private static void AssemblyFullList()
		{
			m_fullList = new List<ZALNEVEXDataTypeMapping>();
			// Size 255 yields the short-string entry and -1 the custom-size entry; both are basic
			// types.
			m_fullList.Add(CreateSmallStringZALNEVEXType(255));
			m_fullList.Add(CreateSmallStringZALNEVEXType(-1));

			foreach (DataType dt in Enum.GetValues(typeof(DataType)))
			{
				ZALNEVEXDataTypeMapping mapping = new ZALNEVEXDataTypeMapping();
				mapping.DataType = dt;
				// Every entry starts as non-basic with size 0, and only the cases below that set
				// the flag reach ShortList. The enum's own String entry stays non-basic, so
				// ShortList shows strings only through the two entries above.
				mapping.IsZALNEVEXBasicType = false;	// Preset    
				mapping.Size = 0;		// Proper setting minimum length

				switch (dt)
				{
					case DataType.BigInteger:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeBigInteger;
						break;
					case DataType.Binary:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeBinary;
						break;
					case DataType.Boolean:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeBoolean;
						mapping.IsZALNEVEXBasicType = true;
						break;
					case DataType.Byte:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeByte;
						break;
					case DataType.Date:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeDate;
						mapping.IsZALNEVEXBasicType = true;
						break;
					case DataType.DateTime:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeDateTime;
						mapping.IsZALNEVEXBasicType = true;
						break;
					case DataType.Double:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeDouble;
						mapping.IsZALNEVEXBasicType = true;
						break;
					case DataType.Geography:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeGeography;
						break;
					case DataType.Geometry:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeGeometry;
						break;
					case DataType.Image:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeImage;
						mapping.IsZALNEVEXBasicType = true;
						break;
					case DataType.Integer:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeInteger;
						mapping.IsZALNEVEXBasicType = true;
						break;
					case DataType.Single:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeSingle;
						break;
					case DataType.SmallInteger:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeSmallInteger;
						break;
					case DataType.String:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeStringMax;
						break;
					case DataType.Time:
						mapping.LocalizedDataTypeName = Properties.Resources.DataTypeTime;
						mapping.IsZALNEVEXBasicType = true;
						break;
					default:
						// Enum values without a case keep their enum name as label and stay
						// non-basic, so they appear only in FullList.
						mapping.LocalizedDataTypeName = dt.ToString();
						break;
				}

				m_fullList.Add(mapping);
			}
		}

		/// <summary>
		/// Keeps FullList's order, so the short list starts with the two string entries.
		/// </summary>
		private static void AssemblyShortList()
		{
			if (m_fullList == null)
				AssemblyFullList();
			m_shortList = new List<ZALNEVEXDataTypeMapping>();
			foreach (ZALNEVEXDataTypeMapping mapping in m_fullList)
			{
				if (mapping.IsZALNEVEXBasicType)
				{
					m_shortList.Add(mapping);
				}
			}
		}

		#endregion CreateComboboxDataSource

		#region GenerateTable

		/// <summary>
		/// Creates a string type with the given size as ZALNEVEX data type mapping.
		/// </summary>
		/// <param name="size">The size.</param>
		/// <returns>ZALNEVEXDataTypeMapping.</returns>
		public static ZALNEVEXDataTypeMapping CreateSmallStringZALNEVEXType(int size = 255)
		{
			ZALNEVEXDataTypeMapping mapping = new ZALNEVEXDataTypeMapping();
			mapping.DataType = DataType.String;
			mapping.IsZALNEVEXBasicType = true;
			// Any negative size gets the custom-size label; zero or more is put into the
			// short-string label. The result is not added to either list.
			if (size < 0)
			{
				mapping.LocalizedDataTypeName = Properties.Resources.DataTypeStringCustomSize;
			}
			else
			{
				mapping.LocalizedDataTypeName = String.Format(Properties.Resources.DataTypeStringShort, size);
			}
			mapping.Size = size;
			return mapping;
		}

		#endregion GenerateTable

		#region General methods

		/// <summary>
		/// Gets the sanitized list of the ZALNEVEX data types, for comboboxes.
		/// </summary>
		/// <value>The short list.</value>
		public static List<ZALNEVEXDataTypeMapping> ShortList
		{
			get
			{
				if (m_shortList == null)
				{
					AssemblyShortList();
				}
				return m_shortList;
			}
		}

		/// <summary>
		/// Gets the full list of ZALNEVEX data type mappings.
		/// </summary>
		/// <value>The full list of ZALNEVEX data types.</value>
		public static List<ZALNEVEXDataTypeMapping> FullList
		{
			get
			{
				if (m_fullList == null)
				{
					AssemblyFullList();
				}
				return m_fullList;
			}
		}
		/// <summary>
		/// Determines whether the specified data type is ZALNEVEX basic type.
		/// </summary>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="size">The size.</param>
		/// <returns><c>True</c> if the specified data type is an ZALNEVEX basic type, otherwise <c>false</c>.</returns>
		/// <exception cref="System.ArgumentException">Invalid data type</exception>
		public static bool IsZALNEVEXBasicType(DataType dataType, int size)
		{
			// Strings match on type and size, other types on type alone. Example: (String, 255) is
			// true, (String, 0) hits the size-0 entry and is false, and (String, 100) has no entry
			// and is true.
			IEnumerable<ZALNEVEXDataTypeMapping> typeMappingList = null;

			if (dataType == DataType.String)
			{
				typeMappingList = from oo in FullList where (oo.DataType == dataType && oo.Size == size) select oo;
			}
			else
			{
				typeMappingList = from oo in FullList where (oo.DataType == dataType) select oo;
			}

			if (typeMappingList == null || typeMappingList.Count() <= 0)
			{
				if (dataType == DataType.String)
				{
					return true; // strings must be converted
				}
				else
				{
					// Every defined enum value has an entry, so this is reached only for a value
					// cast from a number outside the enum.
					throw new ArgumentException("Invalid data type", dataType.ToString());
				}
			}
			return typeMappingList.First().IsZALNEVEXBasicType;
		}

		/// <summary>
		/// Gets the small string ZALNEVEX type.
		/// </summary>
		/// <returns>The ZALNEVEX type mapping of a small string.</returns>
		/// <exception cref="System.ArgumentException">No small string type!</exception>
		public static ZALNEVEXDataTypeMapping GetSmallStringZALNEVEXType()
		{
			// Size != 0 skips the size-0 String entry. Both the 255 and the -1 entries match, and
			// list order puts the 255 one first.
			IEnumerable<ZALNEVEXDataTypeMapping> typeMappingList = (from oo in ZALNEVEXDataTypeMappings.FullList where (oo.DataType == DataType.String && oo.Size != 0) select oo);

			if (typeMappingList == null || typeMappingList.Count() <= 0)
			{
				throw new ArgumentException("No small string type!");
			}
			return typeMappingList.First();
		}
		/// <summary>
		/// Gets the integer ZALNEVEX type.
		/// </summary>
		/// <returns>The ZALNEVEX type mapping of an integer.</returns>
		/// <exception cref="System.ArgumentException">No Integer type!</exception>
		public static ZALNEVEXDataTypeMapping GetIntegerZALNEVEXType()
		{
			IEnumerable<ZALNEVEXDataTypeMapping> typeMappingList = (from oo in FullList where (oo.DataType == DataType.Integer) select oo);

			if (typeMappingList == null || typeMappingList.Count() <= 0)
			{
				throw new ArgumentException("No Integer type!");
			}
			return typeMappingList.First();
		}
		/// <summary>
		/// Gets the ZALNEVEX type mapping.
		/// </summary>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="size">The size.</param>
		/// <returns>The ZALNEVEX type mapping of the given local type.</returns>
		/// <exception cref="System.ArgumentException">Invalid data type</exception>
		public static ZALNEVEXDataTypeMapping GetZALNEVEXTypeMapping(DataType dataType, int size)
		{
			// Same matching as IsZALNEVEXBasicType. A string size with no entry, e.g. 100, gets a new
			// basic mapping labelled with that size, built on each call and not stored.
			IEnumerable<ZALNEVEXDataTypeMapping> typeMappingList = null;

			if (dataType == DataType.String)
			{
				typeMappingList = from oo in FullList where (oo.DataType == dataType && oo.Size == size) select oo;
			}
			else
			{
				typeMappingList = from oo in FullList where (oo.DataType == dataType) select oo;
			}

			if (typeMappingList == null || typeMappingList.Count() <= 0)
			{
				if (dataType == DataType.String)
				{
					return CreateSmallStringZALNEVEXType(size);
				}
				else
				{
					throw new ArgumentException("Invalid data type", dataType.ToString());
				}
			}
			return typeMappingList.First();
		}
		#endregion General methods   
	}

	/// <summary>
	/// Static class to handle restrictions on name of info objects
	/// </summary>
	public static class NameRestriction
	{
		/// <summary>
		/// Maximum length of the alias name
		/// </summary>
		public static int MaxSizeAliasName
		{
			get { return MAX_SIZE_NAME_ALIAS; }
		}

		/// <summary>
		/// Maximum length of the (internal) name
		/// </summary>
		public static int MaxSizeName
		{
			get { return MAX_SIZE_NAME; }
		}

		/// <summary>
		/// Size restriction of names
		/// </summary>
		private const int MAX_SIZE_NAME = 64;
		/// <summary>
		/// Size restriction of alias names (general names like table alias, field alias, schema names, ...)
		/// </summary>
		private const int MAX_SIZE_NAME_ALIAS = 255;

		/// <summary>
		/// Regular expression for allowed characters for object names. It says:
		/// <ol>
		/// 	<li>starts with an alpha character</li>
		/// 	<li>is followed by [a-z], [A-Z], [0-9], [_] zero to 127 times, allows international chars</li>
		/// 	<li>total max length = 128</li>
		/// </ol>
		/// </summary>
		private const string regex = @"^[a-zA-Z][\w_]{0,127}$";
		
		/// <summary>
		/// Regular expression for allowed single character.
		/// </summary>
		private const string regexSingleCharacter = @"^[a-zA-Z0-9_]+$";

		/// <summary>
		/// Determines whether a particular pressed key is in the valid character set for the (internal) name.
		/// </summary>
		/// <example>
		/// <code>
		/// private void ObjectNameEditBox_valid_KeyPress(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		/// {
		/// if(NameRestriction.ValidKeyPressed(e.KeyChar))
		/// 	{
		/// 		objectNameEditBox.SelectAll();
		/// 	}
		/// else
		/// 	{
		/// 		e.Handled = true;
		/// 	}
		/// }
		/// </code>
		/// </example>
		/// <param name="keyChar">char - the key character in question</param>
		/// <returns>bool - true,if the key is valid, else false</returns>
		public static bool ValidKeyPressed(char keyChar)
		{
			//reg exp for valid char.
			bool keyAllowed = Regex.IsMatch(keyChar.ToString(), regexSingleCharacter);

			// Backspace (8), Ctrl+V (22) and Ctrl+C (3) arrive as control characters that fail the
			// pattern. They are let through so editing and clipboard use still work; other control
			// keys are refused.
			bool backspace = (int)keyChar == 8;
			bool paste = (int)keyChar == 22;
			bool copy = (int)keyChar == 3;

			if(!keyAllowed && !backspace && !paste && !copy)
				return false;

			return true;
		}

		/// <summary>
		/// Determines if the specified field name contains valid characters according to the regex
		/// </summary>
		/// <param name="fieldName">string - the field name to check</param>
		/// <returns>bool - true if the string holds valid characters, else false</returns>
		public static bool ValidCharactersForFieldName(string fieldName)
		{
			// The first character must be an ASCII letter. The rest may be any word character,
			// including non-ASCII letters and digits, up to 128 in all: "A_ä" passes, while "Ä1"
			// and "1A" fail. The 128 exceeds MaxSizeName, so length is checked separately.
			if(!Regex.IsMatch(fieldName, regex))
				return false;

			return true;
		}

		/// <summary>
		/// Determines if the specified table name contains valid characters according to the regex
		/// </summary>
		/// <param name="tableName">string - the table name</param>
		/// <returns>bool - true if the string holds valid characters, else false</returns>
		public static bool ValidCharactersForTableName(string tableName)
		{
			if(!Regex.IsMatch(tableName, regex))
				return false;

			return true;
		}

		/// <summary>
		/// Static function to determine if the given string is at most the maximum length of object names
		/// </summary>
		/// <param name="name">string - the name to check</param>
		/// <returns>bool - true if the string length is smaller than a given parameter, else false</returns>
		public static bool ValidMaxSize(string name)
		{
			// Length is counted after trimming, so "  abc  " counts 3; exactly 64 characters still
			// passes.
			if(name.Trim().Length > NameRestriction.MaxSizeName)
				return false;

			return true;
		}
		/// <summary>
		/// Static function to determine if the given string is at most the maximum length of alias names
		/// </summary>
		/// <param name="name">string - the name to check</param>
		/// <returns>bool - true if the string length is smaller than a given parameter, else false</returns>
		public static bool ValidAliasMaxSize(string name)
		{
			// Same rule with the alias limit: 255 characters pass, 256 fail.
			if(name.Trim().Length > NameRestriction.MaxSizeAliasName)
				return false;

			return true;
		}
	}
}

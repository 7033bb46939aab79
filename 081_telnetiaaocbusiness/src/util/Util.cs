/*
 * Parse checks and Yes/No conversions. Each check tries a System.Convert call and reports whether
 * it threw. The Yes/No pair uses the localized "Business.Util.Yes" and "Business.Util.No"
 * resources, so a converted value converts back.
 */
using System;
using telnetia.aoc.business.internacionalization;

namespace telnetia.aoc.business.util
{
	/// <summary>
	/// Summary description for Util.
	/// </summary>
	public class Util
	{
		public Util()
		{
		}


		/// <summary>
		///This function determines if the "IntValue" is convertiable to integer 
		/// </summary>
		public static bool IsInteger(string IntValue)
		{
			try
			{
				// Converts to a 16-bit value, so only -32768 to 32767 count: "40000" returns
				// false. A null string converts to zero and returns true.
				System.Convert.ToInt16(IntValue);
				return true;
			}
			catch
			{
				return false;
			}
		}//end of "IsInteger()" function


		/// <summary>
		///This function determines if the "BooleanValue" is convertiable to boolean 
		/// </summary>
		public static bool IsBoolean(string BoolValue)
		{
			try
			{
				System.Convert.ToBoolean(BoolValue);
				return true;
			}
			catch
			{
				return false;
			}
		}//end of "IsBoolean()" function


		/// <summary>
		///This function determines if the "DoubleValue" is convertiable to Double 
		/// </summary>
		public static bool IsDouble(string DoubleValue)
		{
			try
			{
				System.Convert.ToDouble(DoubleValue);
				return true;
			}
			catch
			{
				return false;
			}
		}//end of "IsDouble()" function


		public static string ConvertBoolToYesOrNo(bool Boolean)
		{
			if (Boolean == true)
				return Messages.get("Business.Util.Yes");
			else
				return Messages.get("Business.Util.No");
		}//end of "ConvertBoolToYesOrNo()" function


		public static bool ConvertStringYesOrNoToBooleanTrueOrFalse(string StringVariable) 
		{
			// Case-sensitive match against the localized Yes; any other text, including another
			// casing of it, gives false.
			if(StringVariable.Equals(Messages.get("Business.Util.Yes")))
				return true;
			else
				return false;

		}//end of "ConvertStringYesOrNoToBooleanTrueOrFalse()" function

	}
}

/*
 * Splits a string into a leading text part and a trailing number, using the current culture's
 * decimal separator and negative sign. The number starts at the first digit, or at a sign or
 * separator followed by a digit. With en-US, "abc 12.5" gives 12.5 and "abc " (not trimmed again).
 * "12 kg" cannot parse as a whole, so the number stays null and the string is unchanged.
 */
using System;
using System.Globalization;

namespace GALMETRA.DataManagement.EDDTemplate {
	public class StringParser {
		public static void ParseStringIntoStringAndNumber(string theString, out string parsedString, out double? parsedNumber) {
			theString = theString.Trim();
			String NumberSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			String NegativeSign = CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
			parsedString = theString.Trim();
			parsedNumber = null;
			string numberAsString = "";
			int firstNumberCharacterIndex = -1;
			for (int i = 0; i < theString.Length; i++) {
				int value;
				if (!int.TryParse(theString[i].ToString(), out value)) {
					if (theString[i].ToString().Equals(NegativeSign) && (i + 1) < theString.Length && int.TryParse(theString[i + 1].ToString(), out value)) {
						//Is Negative Number
					} else if (theString[i].ToString().Equals(NumberSeparator) && (i + 1) < theString.Length && int.TryParse(theString[i + 1].ToString(), out value)) {
						//Is Decimal Number

					} else {
						//Not a number
						continue;
					}
				}
				//found a number
				firstNumberCharacterIndex = i;
				break;
			}
			if (firstNumberCharacterIndex == -1) {
				//no number string so just leave as is
				return;
			}

			if (firstNumberCharacterIndex > 0) {
				numberAsString = theString.Substring(firstNumberCharacterIndex);
			} else {
				numberAsString = theString;
			}

			if (double.TryParse(numberAsString, out double number)) {
				parsedNumber = number;
				// Replace removes every occurrence, not just the trailing one.
				parsedString = theString.Replace(numberAsString, "");
			}
		}
	}
}

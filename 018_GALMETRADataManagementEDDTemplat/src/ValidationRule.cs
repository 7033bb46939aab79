/*
 * A single column rule: its type, a Data string whose meaning depends on the type, and the list,
 * parameter and unit values that LoadTemplate attaches. ToString turns the rule into a one-line
 * instruction for the user.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace GALMETRA.DataManagement.EDDTemplate {
	public class ValidationRule {
		/// <summary>
		/// Saved templates store these as integers, from NotNull as 0 to Units as 14, so the
		/// members must keep their order.
		/// </summary>
		public enum ValidationRuleType {
			NotNull,
			Numeric,
			Between,
			GreaterThan,
			GreaterThanOrEqualTo,
			LessThan,
			LessThanOrEqualTo,
			Unique,
			FromList,
			Custom,
			DateTime,
			FromOptionalList,
			StringSize,
			Parameters,
			Units
		};

		#region Properties
		public string Data { get; set; } = "";

		public ValidationRuleType Type { get; set; }
		/// <summary>
		/// Starts empty. LoadTemplate replaces it with the values of the list named by Data.
		/// </summary>
		public List<string> ListValues { get; set; }
		/// <summary>
		/// LoadTemplate sets this only for Units rules, and ParameterItems only for Parameters and
		/// Units rules. Otherwise both stay null.
		/// </summary>
		public List<UnitItem> UnitItems { get; set; }
		public List<ParameterItem> ParameterItems { get; set; }
		#endregion

		#region Constructors
		public ValidationRule() {
			ListValues = new List<string>();
		}
		#endregion

		public override string ToString() {
			switch (Type) {
				case ValidationRuleType.NotNull:
					return "- A value is required in each row of this column.";
				case ValidationRuleType.Numeric:
					return "- Each value must be a number.";
				case ValidationRuleType.Between:
					// Data must have the form lower,upper: 0,100 gives 0 and 100. Without a comma,
					// IndexOf returns -1 and Substring throws.
					string lowerBound = Data.Substring(0, Data.IndexOf(','));
					string upperBound = Data.Substring(Data.IndexOf(',') + 1);
					return "- Each value must be between " + lowerBound.ToString() + " and " + upperBound.ToString() + ".";
				case ValidationRuleType.GreaterThan:
					return "- Each value must be greater than " + Data.ToString() + ".";
				case ValidationRuleType.GreaterThanOrEqualTo:
					return "- Each value must be greater than or equal to " + Data.ToString() + ".";
				case ValidationRuleType.LessThan:
					return "- Each value must be less than " + Data.ToString() + ".";
				case ValidationRuleType.LessThanOrEqualTo:
					return "- Each value must be less than or equal to " + Data.ToString() + ".";
				case ValidationRuleType.Unique:
					return "- Each value must be unique.";
				case ValidationRuleType.FromList:
					return "- Each value must be from " + Data + " on the ListData sheet.";
				case ValidationRuleType.Custom:
					return "- The value must meet the following criteria:\n    " + Data;
				case ValidationRuleType.DateTime:
					// The pattern shown follows the current thread's culture.
					DateTimeFormatInfo DateTimeInfo = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
					return "- The value must be a data, time or both (" + DateTimeInfo.FullDateTimePattern + ").";
			}
			// FromOptionalList, StringSize, Parameters and Units have no text and give an empty
			// string.
			return string.Empty;
		}
	}
}

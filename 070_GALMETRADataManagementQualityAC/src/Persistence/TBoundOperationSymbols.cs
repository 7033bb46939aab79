using System;

namespace GALMETRA.DataManagement.QualityAC.Persistence
{
	/// <summary>
	/// Names for the positions in TBoundOperation.sEnumValues, used by the settings controls when
	/// they build a rule's bound.
	/// </summary>
	public partial class TBoundOperation
	{
		/// <summary>
		/// The operation of a bound, by its position in sEnumValues ("&lt;", "=&lt;", "=", "&gt;=", "&gt;").
		/// Range is the bound of a spike recovery: the deviation from 100 % must stay below the
		/// value, written like the duplicate and dilution bounds as "&lt;".
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public enum OperationSymbol
		{
			Lesser = EnumValues.LESS_THAN,
			LesserOrEqual = EnumValues.LESS_THAN_EQUAL_TO,
			Equal = EnumValues.EQUAL_TO,
			GreaterOrEqual = EnumValues.GREATER_THAN_EQUAL_TO,
			Greater = EnumValues.GREATER_THAN,
			Range = EnumValues.LESS_THAN
		}

		/// <summary>
		/// The same positions as integers, for GetEnumerationValue(int) without a cast.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public static class Enumeration
		{
			public const int LessThan = (int)EnumValues.LESS_THAN;
			public const int LessThanOrEqualTo = (int)EnumValues.LESS_THAN_EQUAL_TO;
			public const int EqualTo = (int)EnumValues.EQUAL_TO;
			public const int GreaterThanOrEqualTo = (int)EnumValues.GREATER_THAN_EQUAL_TO;
			public const int GreaterThan = (int)EnumValues.GREATER_THAN;
		}
	}
}

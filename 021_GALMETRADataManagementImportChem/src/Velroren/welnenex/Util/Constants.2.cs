namespace Velroren.welnenex.Util
{
	/// <summary>
	/// Project level constant variable.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// Column name that must be present in every imported file.
		/// </summary>
		public const string REQUIRED_FIELD_STATION = "Station";
		public const string DUPLICATED_COLUMN_NAME = "Duplicated_internal";
	}
}

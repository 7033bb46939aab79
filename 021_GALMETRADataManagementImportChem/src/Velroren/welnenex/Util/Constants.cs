/*
 * Holds two shared string constants, grouped in a region named mandatory.
 */
namespace Velroren.welnenex.Util
{
    public static class Constants
    {
        #region mandatory
        public const string REQUIRED_FIELD_STATION = "Station";

        public const string DUPLICATED_COLUMN_NAME = "Duplicated_internal";
        #endregion
    }
}

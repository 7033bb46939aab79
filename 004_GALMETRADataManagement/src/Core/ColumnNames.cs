/*
 * Column name strings kept as constants so every user spells them the same way.
 */
namespace GALMETRA.DataManagement.Core
{
    public static class ColumnNames
    {
        /// <summary>
        /// SubQuery and Alias both equal "Alias", so they name the same column and cannot be told
        /// apart by value.
        /// </summary>
        public const string SubQuery = "Alias";
        public const string Alias = "Alias";
        public const string Expression = "Expression";
        public const string Function = "Function";
        public const string Order = "Order By";
        public const string Link = "And/Or";
        public const string Operator = "Operator";
        public const string Value = "Value";
        public const string LeftBracket = "(";
        public const string RightBracket = ")";
        public const string RequiredByModule = "MapReady";
        public const string AddedCount = "AddedCount";
    }
}

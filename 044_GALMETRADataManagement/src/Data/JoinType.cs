namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// How two tables are combined when building a query.
    /// </summary>
    public enum JoinType
    {
        Cross,

        Inner,

        Outer,

        Left,

        Right,

        /// <summary>
        /// No join keyword: the two tables are listed side by side, as NaturalJoin is.
        /// </summary>
        None,

        NaturalJoin
    }
}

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

        Right
    }
}

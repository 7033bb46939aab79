/*
 * Comparison operators for conditions: equality, ordering, null checks, set membership and pattern
 * matching.
 */
namespace GALMETRA.DataManagement.Data
{
    public enum Operator
    {
        Equal,

        NotEqual,

        GreaterThan,

        GreaterThanOrEqual,

        LessThan,

        LessThanOrEqual,

        NotNull,

        Null,

        In,

        NotIn,

        Like,

        NotLike
    }
}

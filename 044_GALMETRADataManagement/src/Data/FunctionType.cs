/*
 * Lists the functions a query field can apply: aggregates, arithmetic, constants, literals and
 * conditionals.
 */
namespace GALMETRA.DataManagement.Data
{
    public enum FunctionType
    {
        None,
        Max,
        Min,
        Avg,
        Count,
        Sum,
        Constant,
        Literal,
        Add,
        Subtract,
        Multiply,
        Divide,

        If
    }
}

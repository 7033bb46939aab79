/*
 * Describes one query field: a base field or a function over support fields, carrying alias, value
 * and condition.
 */
namespace GALMETRA.DataManagement.Data
{
    public interface IQueryField
    {
        Field BaseField { get; }

        IQueryField[] SupportFields { get; }

        FunctionType Type { get; }

        string Alias { get; }

        bool ForceAlias { get; }

        object Value { get; }

        Condition Condition { get; }

        string Parent { get; }
    }
}

/*
 * Describes one output column of a query design: its expression, an optional aggregate applied
 * before aliasing, the output alias and the sort direction.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Querying
{
    public class SelectField
    {
        public FunctionType Function { get; set; }
        public Expression Expression { get; set; }
        public string Alias { get; set; }
        public SortOrder SortOrder { get; set; }
    }
}

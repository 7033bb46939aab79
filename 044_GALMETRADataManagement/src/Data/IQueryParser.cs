/*
 * Turns queries and query fields into command text, adding values to the parameter list the caller
 * passes in and passing queryLevel along for subqueries.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Data
{
    public interface IQueryParser
    {
        string ParseSubQuery(Query query, List<DataProviderParameter> parameters, int queryLevel);

        string GetFieldCommand(IQueryField queryField, List<DataProviderParameter> parameters, int queryLevel);

        /// <summary>
        /// Overload whose isCondition flag marks a field rendered as part of a condition.
        /// </summary>
        string GetFieldCommand(IQueryField queryField, List<DataProviderParameter> parameters, int queryLevel, bool isCondition);
    }
}

/*
 * Declares query execution against a data source: DataTable results for IExecutable or Query
 * objects, scalar and non-query execution, the current ITemplate, and parsing a Query to a string.
 */
using System.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IQueryExecuter
    {
        DataTable ExecuteDataTable(IExecutable query);
        /// <summary>
        /// Paged overloads take a page number and report the total page count through an out
        /// parameter.
        /// </summary>
        DataTable ExecuteDataTable(IExecutable query, int pageNumber, out int totalPages);
        DataTable ExecuteDataTable(Query query);
        DataTable ExecuteDataTable(Query query, int pageNumber, out int totalPages);
        object ExecuteScalar(Query query);
        int ExecuteNonQuery(Query query);

        ITemplate Template { get; }

        string ParseQuery(Query query);
    }
}

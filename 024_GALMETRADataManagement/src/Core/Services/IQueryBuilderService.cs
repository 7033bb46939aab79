/*
 * Opens the query builder for a record, an item or a new query, which is returned through an out
 * parameter, and opens query results.
 */
namespace GALMETRA.DataManagement.Core.Services
{
    public interface IQueryBuilderService
    {
        void OpenQueryBuilder(IQueryRecord queryRecord);
        void OpenQueryBuilder(QueryItem query);
        void OpenQueryBuilderWithNewQuery(QuerySource querySource, GALMETRA.DataManagement.Core.Project.IFolder targetFolder, out QueryItem newQueryItem);
        void OpenQueryResults(IQueryRecord query);
    }
}

/*
 * Query service that adds builder registration, a bool-returning delete, and a pre-delete event.
 */
namespace GALMETRA.DataManagement.Core.Services
{
    public interface IQueryService : IQueryBuilderService
    {
        void RegisterQueryBuilder(IQueryBuilderService action);
        event DeleteQueryEventHandler BeforeQueryDeleted;
        bool DeleteQuery(IQueryRecord queryRecord);
    }
}

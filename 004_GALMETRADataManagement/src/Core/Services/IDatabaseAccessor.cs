/*
 * Extends IQueryExecuter with the DataProvider in use and calls to connect with
 * IConnectionSettings, close the connection and apply a view by id.
 */
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IDatabaseAccessor : IQueryExecuter
    {
        DataProvider DataProvider { get; }

        void ConnectToDatabase(IConnectionSettings settings, bool useInternalTemplate);

        void CloseDatabaseConnection();

        void ApplyView(int viewId);
    }
}

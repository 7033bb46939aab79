/*
 * Checks a data source before use: whether a database exists, whether the settings point at a
 * product database, and which projects a database holds, returned as a DataTable.
 */
using System.Data;
using System.Data.SqlClient;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IProjectDatabaseChecker
    {
        bool DataSourceExists(string datasourceType, string serverName, string databaseName, string userName = "", string password = "");
        bool IsProductDatabase(IConnectionSettings settings);
        DataTable GetProjects(string datasourceType, string server, string database, string userName, string password);
    }

}

/*
 * Data access contract for the project database. It covers connection strings and their
 * validation, connecting to projects and databases, templates, backup, restore, compression and
 * deletion, project creation, server and database discovery, soil lists, units, coordinate systems
 * and users. It extends the project database checker, so every implementation must also answer
 * existence, product-database and project-list queries. Table-level work is reached through the
 * five accessor properties rather than through methods on this interface.
 */
using System.Data;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.DomainModel.Interface;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IDataAccessService : IProjectDatabaseChecker
    {
        /// <summary>
        /// This is read-only here, unlike ClassicConnectionString, which callers can also set.
        /// </summary>
        string ConnectionString { get; }
        string ClassicConnectionString { get; set; }

        /// <summary>
        /// Takes the candidate string as a parameter instead of testing ConnectionString.
        /// </summary>
        bool IsValidConnectionString(string connectionString);

        bool UserHasFullDatabasePermissions { get;  }
        int QueryTimeout { get; set; }

        List<string> SupportedDatasourceTypes { get; }

        bool ClassicModulesSupported { get; }
        string GetProjectFileConnectionString(IProject project);

        /// <summary>
        /// The short overload takes only the upgrade and conflict acknowledgers; the long one adds
        /// view-creation and primary-key acknowledgers, a flag that forces project selection, and
        /// an upgrade mapper.
        /// </summary>
        bool ConnectToProject(IProject project, GALMETRA.DataManagement.IAcknowledger upgradeAcknowledger, GALMETRA.DataManagement.IAcknowledger conflictAcknowledger);
        bool ConnectToProject(IProject project, GALMETRA.DataManagement.IAcknowledger upgradeAcknowledger, GALMETRA.DataManagement.IAcknowledger conflictAcknowledger, GALMETRA.DataManagement.IAcknowledger createViewAcknowledger, GALMETRA.DataManagement.IAcknowledger pkAcknowledger, bool forceSelectProject, IUpgradeMapper mapper);
        /// <summary>
        /// useInternalTemplate defaults to true. As with any C# optional parameter, that default is
        /// compiled into each call site, so changing it here requires callers to be rebuilt.
        /// </summary>
        void ConnectToDatabase(IConnectionSettings settings, bool useInternalTemplate = true);
        ITemplate GetDatabaseTemplate(IConnectionSettings settings, int viewId);
        ITemplate GetDatabaseTemplate(IConnectionSettings settings);

        void UpgradeLegacyTemplate(string xmlFilePath, string mdbFilePath, string outputFilePath);

        /// <summary>
        /// The second overload is the same call with a user name and password added.
        /// </summary>
        void BackupDatabase(string backupPath, string datasourceType, string serverName, string databaseName, string[] options);
        void BackupDatabase(string backupPath, string datasourceType, string serverName, string databaseName, string[] options, string userName, string password);

        void CompressDatabase(string datasourceType, string server, string database, string userName, string password);
        void DeleteDatabase(string datasourceType, string server, string database, string userName, string password);

        void CreateProject(IProject project, INewProjectSettings settings);
        void CreateDataProviderBaseOnTemplate(string dataType, string dataSource, string database, string userName, string password, string templatePath,
            bool enforceBaseTemplate);

        void DeleteProject(string datasourceType, string server, string database, int projectID, string userName, string password);

        void CloseDatabaseConnection();

        List<string> GetDataServers(string type);
        List<string> GetDatabases(string type, string server, string userName, string password);

        void RestoreDatabase(string type, string backupPath, string server, string databaseName, string userName, string password, bool overwrite, string projectFolder);

        ITemplate GetCoreTemplate();
        DataSet GetCoreData();

        Dictionary<string, int> GetDefaultSoilLists();

        void LoadDefaultUnits();

        Dictionary<string, int> GetSoilLists(string templatePath);
        Dictionary<string, int> GetSoilLists(IConnectionSettings settings);

        /// <summary>
        /// Returns four values through out parameters: the coordinate type, the coordinate system
        /// id, the projection string and the unit id. The language requires each of them to be
        /// assigned before the implementation returns.
        /// </summary>
        void GetExistingProjectCoordinateSystem(IConnectionSettings settings, out CoordinateType coordinateType, out int coordinateSystem, out string projectionString, out int unitId);


        // Data accessors
        IDataAccessBHLP BHLPs { get; }
        /// <summary>
        /// The five accessors split data access by area, and callers reach table-level operations
        /// through them.
        /// </summary>
        IDataAccessGeneral General { get; }
        IDataAccessProjects Projects { get; }
        IDataAccessStationManager Stations { get; }
        IDataAccessLegacyQueries Legacy { get; }

        // Users

        GALMETRA.DataManagement.Data.User GetCurrentUser();
        List<GALMETRA.DataManagement.Data.User> GetAllUsers();

        void DeleteUser(GALMETRA.DataManagement.Data.User user);

        void CreateWindowsUser(string userName, GALMETRA.DataManagement.Data.Permission permission);
        /// <summary>
        /// createLogin and contained are two independent flags; CreateWindowsUser takes neither,
        /// only a name and a permission.
        /// </summary>
        void AddUser(string userName, string password, GALMETRA.DataManagement.Data.Permission permission, bool createLogin, bool contained);
        
        void UpdateUserPermissions(string userName, GALMETRA.DataManagement.Data.Permission permission);

        void ConfigureDatabase();
    }


}

/*
 * Declares the single data-access contract the domain model works through. It merges the project,
 * general, station, well-profile and legacy-query interfaces with connection handling, server and
 * database administration, template upgrades and user management. Several of the listed interfaces
 * are also inherited through IDataAccessProjects and IDataAccessStationManager; C# merges these,
 * so each member is implemented once. Only signatures are declared here, so call order and failure
 * behaviour rest with the implementing class.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Upgrading;

namespace GALMETRA.DataManagement.DomainModel.Interface
{
    public interface IDataAccess : 
        IDataAccessProjects,
        IDataAccessGeneral,
        IProjectPropertyProvider,
        IQueryExecuter,
        IDataAccessStationManager,
        IDataAccessBHLP,
        IDataAccessLegacyQueries
    {

        bool IsValidConnectionString(string connectionString);
        
        /// <summary>
        /// Callers that omit the second argument get useInternalTemplate set to true.
        /// </summary>
        void ConnectToDatabase(IConnectionSettings project, bool useInternalTemplate = true);

        void ConnectToProject(IProject project, bool forceSelectProject);

        void CloseDatabaseConnection();

        string ConnectionString { get; }
        /// <summary>
        /// Unlike ConnectionString, which callers can only read, this one can also be assigned.
        /// </summary>
        string ClassicConnectionString { get; set; }
      
        // properties
        bool ThrowOnTimeout { get; set; }
        int Timeout { get; set; }

        // misc
        List<string> GetDataServers();
        List<string> GetLocalDBInstances();
        /// <summary>
        /// This and the following admin methods receive server, database and credentials as
        /// arguments instead of reading them from ConnectionString.
        /// </summary>
        List<string> GetDatabases(string dataSourceType, string server, string userName, string password);
        DataTable GetProjects(string dataSourceType, string server, string database, string userName, string password);
        void DeleteDatabase(string dataSourceType, string server, string database, string userName, string password);
        void CreateProject(IProject project, INewProjectSettings settings);
        void DeleteProject(string dataSourceType, string server, string database, int projectID, string userName, string password);
        void RestoreDatabase(string backupPath, string dataSourceType, string server, string databaseName, string userName, string password, bool overwrite, string projectFolder);
        void CompressDatabase(string dataSourceType, string server, string database, string userName, string password);
        string BuildClassicConnectionStringForProjectFile(IProject project);

        /// <summary>
        /// Returns a bool and takes two separate acknowledgers, one for upgrade prompts and one for
        /// conflicts.
        /// </summary>
        bool UpgradeDatabase(ITemplate template, IAcknowledger upgradeAcknowledger, IAcknowledger conflictAcknowledger, string backupPath, bool cleanLegacyStructures);
        void CreateDataProviderBaseOnTemplate(string dataType, string dataSource, string database, string userName, string password, string templatePath, bool enforceBaseTemplate);
        void ApplyProjectView(IAcknowledger acknowledger);
        void InsertCoreData();

        void UpdateViewFieldUnits();
        void EnforcePrimaryKeys();

        User GetCurrentUser();
        List<User> GetAllUsers();
        void DeleteUser(User user);
        void AddWindowsUser(string userName, Permission permission);
        void AddUser(string userName, string password, Permission permission, bool createLogin, bool contained);
        void UpdateUserPermissions(string userName, Permission permission);
        void ConfigureDatabase();
    }

}

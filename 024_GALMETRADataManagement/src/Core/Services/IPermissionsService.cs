/*
 * Reads module permissions: for one module or all modules of the current user, for all modules of
 * a named user, and the list of permission groups.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IPermissionsService
    {
        //get the permissions for the current user
        ModulePermissions GetCurrentUserModulePermissions(string moduleName);
        IEnumerable<ModulePermissions> GetAllCurrentUserModulePermissions();
        IEnumerable<ModulePermissions> GetAllModulePermissions(string userName);
        IEnumerable<string> GetPermissionsGroups();
    }
}

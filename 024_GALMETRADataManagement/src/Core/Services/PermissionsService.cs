using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// The permission lists are built in code, and the query executer passed to the base is not
    /// used by these members.
    /// </summary>
    internal class PermissionsService : DataServiceBase, IPermissionsService
    {
        /// <summary>
        /// The executer is handed to the base class only.
        /// </summary>
        public PermissionsService(IQueryExecuter queryExecuter)
            : base(queryExecuter)
        {
        }

        #region IPermissionsService Members

        /// <summary>
        /// Gets the permissions for the current user for all modules.
        /// </summary>
        /// <returns>
        /// An enumerable collection of module permissions for the current user.
        /// </returns>
        public IEnumerable<ModulePermissions> GetAllCurrentUserModulePermissions()
        {
            // The current user is always treated as the "Everyone" group.
            return GetAllModulePermissions("Everyone");
        }

        /// <summary>
        /// Gets the permissions for the current user for a specific module or wather resource.
        /// </summary>
        /// <param name="moduleName">A string specifying the class name of the module or resource.</param>
        /// <returns>
        /// The <see cref="ModulePermissions"/> for the specified module or resource.
        /// </returns>
        public ModulePermissions GetCurrentUserModulePermissions(string moduleName)
        {
            // Always returns null, so callers must handle a missing result for every module name.
            return null;
        }

        /// <summary>
        /// Gets all module permissions assigned to a given user.
        /// </summary>
        /// <param name="userName">A string containing the name of the user.</param>
        /// <returns>An enumerable collection of module permissions assigned to the user.</returns>
        public IEnumerable<ModulePermissions> GetAllModulePermissions(string userName)
        {
            // Both of these modules are listed as enabled with no finer permissions, whoever the
            // user is.
            List<ModulePermissions> permissions = new List<ModulePermissions>()
            {
                new ModulePermissions("Template Manager", true, new Dictionary<string,Permission>()),
                new ModulePermissions("Project Manager", true, new Dictionary<string,Permission>())
            };

            Dictionary<string, Permission> sceneViewerPermissions = new Dictionary<string, Permission>();
            // The match is ordinal and case-sensitive, so "everyone" falls to the else branch and
            // gets scene editing. A null user name throws here.
            if (userName.Equals("Everyone"))
            {
                // The "Everyone" group is denied scene editing.
                sceneViewerPermissions.Add("EditScenes", new Permission("EditScenes", "Edit scenes",
                "This setting allows users to modify the data in existing scenes as well as save "
                + "and delete scenes.", false));
            }
            else
            {
                // Any other name, including one that is not a known group, is allowed to edit
                // scenes.
                sceneViewerPermissions.Add("EditScenes", new Permission("EditScenes", "Edit scenes",
                "This setting allows users to modify the data in existing scenes as well as save "
                + "and delete scenes.", true));
            }

            // Scene Viewer is added last, so the list order is Template Manager, Project Manager,
            // Scene Viewer.
            permissions.Add(new ModulePermissions("Scene Viewer", true, sceneViewerPermissions));

            return permissions;
        }

        public IEnumerable<string> GetPermissionsGroups()
        {
            // These are the only two groups, and the first matches the name that
            // GetAllModulePermissions treats as restricted.
            return new List<string>() { "Everyone", "Scene guy" };
        }
        #endregion
    }
}

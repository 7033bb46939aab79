using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Models the named permission slots in an individual permission file.
    /// Note: unknown permission slots are ignored.
    /// </summary>
    [JsonObject]
    public class ModulePermissions
    {
        #region Properties

        /// <summary>
        /// The current state of the Enabled slot. Used to id new modules.
        /// </summary>
        public bool Enabled { get; private set; }

        /// <summary>
        /// The name of the module (ie. the containing folder).
        /// </summary>
        public string ModuleName { get; private set; }

        #endregion Properties

        #region Data Members

        /// <summary>
        /// Set by the constructor to the caller's dictionary. Later changes to that dictionary show
        /// up here.
        /// </summary>
        private Dictionary<string, Permission> m_permissions = new Dictionary<string, Permission>();

        #endregion Data Members

        internal ModulePermissions(string moduleName, bool enabled, Dictionary<string, Permission> permissions)
        {
            this.ModuleName = moduleName;
            this.Enabled = enabled;
            m_permissions = permissions;
        }

        /// <summary>
        /// Exposes the collection of permission slots.
        /// </summary>
        public List<string> Permissions
        {
            get
            {
                // Returns a snapshot of the slot keys. Adding to it does not add permissions.
                return m_permissions.Keys.ToList();
            }
        }

        /// <summary>
        /// Exposes the indexed properties for directly addressing the permission slot objects.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Permission this[string key]
        {
            // Throws KeyNotFoundException for an unknown slot. Check Permissions first.
            get { return m_permissions[key]; }
        }
    }
}

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Defines an individual set of module preferences, basically a key value pair with descriptors.
    /// </summary>
    [JsonObject]
    public class Permission
    {
        #region Properties

        /// <summary>
        /// All values are fixed at construction. The private setters are only assigned in the
        /// constructor.
        /// </summary>
        public string Key { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public bool Enabled { get; private set; }

        #endregion Properties

        /// <summary>
        /// Creates an immutable module permission instance.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="enabled"></param>
        public Permission(string key, string name, string description, bool enabled)
        {
            this.Key = key;
            this.Name = name;
            this.Description = description;
            this.Enabled = enabled;
        }
    }
}

using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GALMETRA.Diagnostics.Profiles
{
    /// <summary>
    /// A named set of checks, read from a .json profile (embedded in the assembly or from the
    /// Profiles folder beside the executable).
    /// </summary>
    public class Profile
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("checks")]
        public List<CheckDefinition> Checks { get; set; } = new List<CheckDefinition>();

        /// <summary>
        /// Reads a profile; malformed JSON throws a <see cref="JsonException"/>.
        /// </summary>
        public static Profile FromJson(string json)
        {
            Profile profile = JsonConvert.DeserializeObject<Profile>(json);
            if (profile == null)
            {
                throw new JsonSerializationException("The profile is empty.");
            }
            return profile;
        }
    }

    /// <summary>
    /// One check of a profile: its kind, the name shown to the user and the kind's parameters.
    /// </summary>
    public class CheckDefinition
    {
        /// <summary>
        /// Kind of check, e.g. "FolderWritable", "FreeDiskSpace" or "RequiredFiles".
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Inactive checks are left out of the manager's checks.
        /// </summary>
        [JsonProperty("enabled")]
        public bool Enabled { get; set; } = true;

        [JsonProperty("parameters")]
        public JObject Parameters { get; set; } = new JObject();
    }
}

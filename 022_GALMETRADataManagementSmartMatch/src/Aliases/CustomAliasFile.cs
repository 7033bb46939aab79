using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace GALMETRA.DataManagement.SmartMatching.Aliases
{
    /// <summary>
    /// Optional lab/client extension keyed by CAS into the canonical designations already in the
    /// dictionary. File shape is <c>{"aliases":[{"cas":"...","synonyms":["..."]}]}</c>; a missing
    /// file is the normal state, not an error. Spelling family rules are built in.
    /// </summary>
    public sealed class CustomAliasFile
    {
        public List<CustomAliasEntry> Aliases { get; set; } = new List<CustomAliasEntry>();

        /// <summary>
        /// Returns a new instance on each access, so one caller's changes do not leak into
        /// another's.
        /// </summary>
        public static CustomAliasFile Empty => new CustomAliasFile();

        /// <summary>Load or return <see cref="Empty"/> when the path is absent or not yet created.</summary>
        public static CustomAliasFile Load(string path)
        {
            // Only a blank path or a missing file is tolerated. Unreadable or malformed files
            // still throw.
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path)) return Empty;
            using (var stream = File.OpenRead(path)) return Parse(stream);
        }

        public static CustomAliasFile Parse(Stream stream)
        {
            // Disposing the reader also closes the caller's stream.
            using (var reader = new StreamReader(stream))
            {
                var json = reader.ReadToEnd();
                if (string.IsNullOrWhiteSpace(json)) return Empty;
                // A JSON literal null deserializes to null and becomes Empty.
                return JsonConvert.DeserializeObject<CustomAliasFile>(json) ?? Empty;
            }
        }
    }

    public sealed class CustomAliasEntry
    {
        public string Cas { get; set; }
        /// <summary>
        /// Newtonsoft matches "cas" and "synonyms" to these properties case-insensitively.
        /// </summary>
        public List<string> Synonyms { get; set; } = new List<string>();
    }
}

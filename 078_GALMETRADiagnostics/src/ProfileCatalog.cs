using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GALMETRA.Diagnostics.Profiles;
using GALMETRA.Diagnostics.UI;

namespace GALMETRA.Diagnostics
{
    /// <summary>
    /// Finds the profiles the tool can offer: the .json profiles embedded in this assembly and
    /// those in the Profiles folder beside the executable, where a file overrides the embedded
    /// profile of the same file name.
    /// </summary>
    public static class ProfileCatalog
    {
        private const string EmbeddedPrefix = "GALMETRA.Diagnostics.Profiles.Embedded.";

        public static string ExternalProfilesDirectory => Path.Combine(AppContext.BaseDirectory, "Profiles");

        /// <summary>
        /// Every profile, sorted by file name. Origin is the file path of an external profile
        /// and "embedded:" plus the file name of an embedded one.
        /// </summary>
        public static IEnumerable<ProfileItem> Discover()
        {
            Dictionary<string, ProfileItem> items = new Dictionary<string, ProfileItem>(StringComparer.OrdinalIgnoreCase);

            foreach (string fileName in EmbeddedProfileFileNames())
            {
                string name = fileName;
                items[name] = new ProfileItem(Path.GetFileNameWithoutExtension(name), "embedded:" + name,
                                              () => Profile.FromJson(ReadEmbeddedProfile(name)));
            }

            if (Directory.Exists(ExternalProfilesDirectory))
            {
                foreach (string path in Directory.GetFiles(ExternalProfilesDirectory, "*.json"))
                {
                    string file = path;
                    items[Path.GetFileName(file)] = new ProfileItem(Path.GetFileNameWithoutExtension(file), file,
                                                                    () => Profile.FromJson(File.ReadAllText(file)));
                }
            }

            return items.OrderBy(i => i.Key, StringComparer.OrdinalIgnoreCase).Select(i => i.Value).ToList();
        }

        /// <summary>
        /// Writes the embedded profiles into the Profiles folder, creating it. Returns the paths
        /// written; files that exist are kept unless overwriteExisting is set, and files that
        /// cannot be written are logged and returned in failures.
        /// </summary>
        public static IReadOnlyList<string> ExportEmbeddedProfiles(bool overwriteExisting, out IReadOnlyList<string> failures)
        {
            List<string> exported = new List<string>();
            List<string> failed = new List<string>();

            Directory.CreateDirectory(ExternalProfilesDirectory);
            foreach (string fileName in EmbeddedProfileFileNames())
            {
                string target = Path.Combine(ExternalProfilesDirectory, fileName);
                if (!overwriteExisting && File.Exists(target))
                {
                    continue;
                }

                try
                {
                    File.WriteAllText(target, ReadEmbeddedProfile(fileName));
                    exported.Add(target);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    AppLogger.Log.Error(ex, "Could not write profile {Target}.", target);
                    failed.Add(target);
                }
            }

            failures = failed;
            return exported;
        }

        private static IEnumerable<string> EmbeddedProfileFileNames()
        {
            return typeof(ProfileCatalog).Assembly.GetManifestResourceNames()
                                         .Where(n => n.StartsWith(EmbeddedPrefix, StringComparison.Ordinal) && n.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                                         .Select(n => n.Substring(EmbeddedPrefix.Length));
        }

        private static string ReadEmbeddedProfile(string fileName)
        {
            Assembly assembly = typeof(ProfileCatalog).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream(EmbeddedPrefix + fileName))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

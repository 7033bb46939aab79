using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using GALMETRA.DataManagement.Core.IO;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Persists special settings to the users' program data folder in an overrides.ini file.
    /// Use to override data normally set by the Superuser in the Registry.
    /// This is created in the first instance due to sites that will not allow users to edit their registry settings.
    /// </summary>
    public class OverrideSettings
    {
        #region Data Members

        /// <summary>
        /// Classic settings live under HKCU at this key. The newer settings below live in
        /// overrides.ini instead.
        /// </summary>
        private const string ZALNEVEXClassicKey = @"Software\Fennovik Water Services\Hydro GeoAnalyst\";

        private const string ClassicLogState = "LogState";
        private const string ClassicLogPath = "LogPath";

        private const string AdvancedTemplateManagerRegistryKey = "AdvancedTemplateManager";
        private const string ChemistryRegistryKey = "DevChemistryFeature";
        private const string TileServerRegistryKey = "TileServerRegistryKey";
        private const string UseRSSFeedStagingURLKey = "UseRSSFeedStagingURL";
        private const string RSSFeedStagingURLKey = "RSSFeedStagingURL";
        private const string AlwaysShowUpdatesKey = "AlwaysShowUpdatesKey";
        private const string RequireLicenseKey = "RequireLicense";
        private const string PreReleaseKey = "ShowPreReleaseModules";
        private const string OverrideCultureKey = "OverrideCulture";
        private const string TargetCultureKey = "TargetCulture";

        #endregion Data Members

        #region Interface

        #region ZALNEVEX Classic Settings

        /// <summary>
        /// Flags whether to log classic module performance.
        /// </summary>
        public static bool LogClassicModules
        {
            get
            {
                string value = GetZALNEVEXClassicRegistryValue(ClassicLogState);

                // Only the exact text "1" counts as true. Any other value, or a missing key, reads
                // as false.
                return !string.IsNullOrWhiteSpace(value) && value == "1";
            }
            set
            {
                if (value)
                {
                    SetZALNEVEXClassicRegistryValue(ClassicLogState, "1");
                }
                else
                {
                    SetZALNEVEXClassicRegistryValue(ClassicLogState, "0");
                }
            }
        }

        /// <summary>
        /// Stores the path to the classic log file.
        /// </summary>
        public static string ClassicModulesLogPath
        {
            get
            {
                return GetZALNEVEXClassicRegistryValue(ClassicLogPath);
            }

            set
            {
                SetZALNEVEXClassicRegistryValue(ClassicLogPath, value);
            }
        }

        private static string GetZALNEVEXClassicRegistryValue(string key)
        {
            RegistryKey rkey = Registry.CurrentUser;

            rkey = rkey.OpenSubKey(ZALNEVEXClassicKey);

            // A missing key or missing value both return null, which the boolean getters treat as
            // false.
            if (rkey == null || rkey.GetValue(key) == null)
            {
                return null;
            }

            return rkey.GetValue(key).ToString();
        }

        private static void SetZALNEVEXClassicRegistryValue(string key, object value)
        {
            RegistryKey rkey = Registry.CurrentUser
                     .OpenSubKey(ZALNEVEXClassicKey, true);

            // If the key is missing, it is created and then reopened writable. The key is also
            // reopened when it exists but the value is absent.
            if (rkey == null || rkey.GetValue(key) == null)
            {
                // Create the standard ZALNEVEX key if it doesn't exist.
                Registry.CurrentUser.CreateSubKey(ZALNEVEXClassicKey);

                rkey = Registry.CurrentUser
                .OpenSubKey(ZALNEVEXClassicKey, true);
            }

            rkey.SetValue(key, value);
        }

        #endregion ZALNEVEX Classic Settings

        #region ZALNEVEX v8 Settings

        private static string GetSetting(string key)
        {
            // overrides.ini sits in the unversioned program data folder, so one file applies to
            // all installed versions.
            string filePath = Path.Combine(FilesAndFolders.ProgramDataFolderNoVersion, "overrides.ini");

            if (!File.Exists(filePath))
            {
                return null;
            }

            var content = File.ReadAllLines(filePath);

            foreach (var line in content)
            {
                // Format is key=value, one entry per line. The first match wins, and the
                // comparison is case-sensitive with no trimming. For "OverrideCulture=1", this
                // returns "1".
                if (line.StartsWith(key + "="))
                {
                    // Only the first "=" splits the line, so values may contain "=". For example,
                    // "RSSFeedStagingURL=a?b=c" yields "a?b=c".
                    return line.Substring(line.IndexOf("=") + 1);
                }
            }

            return null;
        }

        private static void SetSetting(string key, string value)
        {
            string filePath = Path.Combine(FilesAndFolders.ProgramDataFolderNoVersion, "overrides.ini");

            var content = File.Exists(filePath) ? File.ReadAllLines(filePath) : new string[0];

            for (int i = 0; i < content.Length; i++)
            {
                if (content[i].StartsWith(key + "="))
                {
                    content[i] = key + "=" + value;
                    // Rewrites the whole file, with only the first matching line replaced and all
                    // other lines kept.
                    File.WriteAllLines(filePath, content);
                    return;
                }
            }

            // A new key is appended as its own line at the end of the file.
            File.WriteAllLines(filePath, content.Concat(new string[] { key + "=" + value }));
        }

        /// <summary>
        /// Determines whether to show the advanced template manager rather than the small table manager
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show advanced template view]; otherwise, <c>false</c>.
        /// </value>
        public static bool ShowAdvancedTemplateView
        {
            get
            {
                string value = GetSetting(AdvancedTemplateManagerRegistryKey);

                return !string.IsNullOrWhiteSpace(value) && value == "1";
            }
            set
            {
                SetSetting(AdvancedTemplateManagerRegistryKey, value ? "1" : "0");
            }
        }

        /// <summary>
        /// Determines whether [the dev chemistry feature is] enabled.
        /// </summary>
        public static bool DevChemistryFeatureEnabled
        {
            get
            {
                string value = GetSetting(ChemistryRegistryKey);

                return !string.IsNullOrWhiteSpace(value) && value == "1";
            }

            set
            {
                SetSetting(ChemistryRegistryKey, value ? "1" : "0");
            }
        }

        /// <summary>
        /// Determines whether [the tile server is] enabled.
        /// </summary>
        public static bool TileServerFeatureEnabled
        {
            get
            {
                string value = GetSetting(TileServerRegistryKey);

                return !string.IsNullOrWhiteSpace(value) && value == "1";
            }

            set
            {
                SetSetting(TileServerRegistryKey, value ? "1" : "0");
            }
        }

        /// <summary>
        /// Determines whether [updates should always be shown].
        /// </summary>
        public static bool AlwaysShowUpdates
        {
            get
            {
                string value = GetSetting(AlwaysShowUpdatesKey);

                return !string.IsNullOrWhiteSpace(value) && value == "1";
            }

            set
            {
                SetSetting(AlwaysShowUpdatesKey, value ? "1" : "0");
            }
        }

        /// <summary>
        /// Determines whether [the RSS staging URL should be used].
        /// </summary>
        public static bool UseRSSStagingURL
        {
            get
            {
                string value = GetSetting(UseRSSFeedStagingURLKey);

                return !string.IsNullOrWhiteSpace(value) && value == "1";
            }

            set
            {
                SetSetting(UseRSSFeedStagingURLKey, value ? "1" : "0");
            }
        }

        /// <summary>
        /// Gets the staging URL.
        /// </summary>
        public static string RSSStagingURL
        {
            get
            {
                return GetSetting(RSSFeedStagingURLKey);
            }

            set
            {
                // A value containing a newline would split into extra lines and corrupt later
                // reads.
                SetSetting(RSSFeedStagingURLKey, value);
            }
        }

        /// <summary>
        /// Indicates whether a licence is required to use the product.
        /// </summary>
        public static bool RequireLicense
        {
            get
            {
                var val = GetSetting(RequireLicenseKey);

                return !string.IsNullOrWhiteSpace(val) && val == "1";
            }

            set
            {
                SetSetting(RequireLicenseKey, value ? "1" : "0");
            }
        }

        /// <summary>
        /// Determines whether [pre release modules and features] should be shown.
        /// </summary>
        public static bool ShowPreReleaseModules
        {
            get
            {
                string value = GetSetting(PreReleaseKey);

                return !string.IsNullOrWhiteSpace(value) && value == "1";
            }
            set
            {
                SetSetting(PreReleaseKey, value ? "1" : "0");
            }
        }

        /// <summary>
        /// Determines whether to override the culture used by number formatting by default
        /// </summary>
        public static bool OverrideCulture
        {
            get
            {
                string value = GetSetting(OverrideCultureKey);

                return !string.IsNullOrWhiteSpace(value) && value == "1";
            }
            set
            {
                SetSetting(OverrideCultureKey, value ? "1" : "0");
            }
        }

        /// <summary>
        /// Determines the target culture to use when OverrideCulture is true. Uses the
        /// standard .NET culture format e.g. fr-CA.
        /// </summary>
        public static string TargetCulture
        {
            get
            {
                // Returns null when unset. Use this only when OverrideCulture is true.
                return GetSetting(TargetCultureKey);
            }
            set
            {
                SetSetting(TargetCultureKey, value);
            }
        }

        #endregion ZALNEVEX v8 Settings

        #endregion Interface
    }
}

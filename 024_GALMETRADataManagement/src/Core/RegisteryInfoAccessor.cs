/*
 * Reads and writes named string values in the current user's registry, under one of two subkeys: a
 * per-product key built from the current product name, or a fixed classic key. Each boolean
 * property stores its flag as the string "1" or "0" and reads back true only for exactly "1".
 * ClassicModulesLogPath passes its string through unchanged. Reads return null when the subkey or
 * the value is missing. Writes create the subkey when needed.
 */
using System;
using Microsoft.Win32;

namespace GALMETRA.DataManagement.Core
{
    public class RegisteryInfoAccessor
    {
        /// <summary>
        /// A fixed path relative to HKEY_CURRENT_USER that only LogClassicModules and
        /// ClassicModulesLogPath use.
        /// </summary>
        const string ZALNEVEXClassicKey = @"Software\Fennovik Water Services\Hydro GeoAnalyst\";
        const string AdvancedTemplateManagerRegistryKey = @"AdvancedTemplateManager";
        const string ChemistryRegistryKey = @"DevChemistryFeature";
        const string TileServerRegistryKey = @"TileServerRegistryKey";
        const string RSSFeedStagingURLKey = @"RSSFeedStagingURL";
        const string AlwaysShowUpdatesKey = @"AlwaysShowUpdatesKey";
        const string RequireLicenseKey = @"RequireLicense";
        const string PreReleaseKey = "ShowPreReleaseModules";
        const string ClassicLogState = "LogState";
        const string ClassicLogPath = "LogPath";

        /// <summary>
        /// Built again on every access from the current product's name, so each product name maps
        /// to its own subkey. The result is a fixed vendor path, then the name, then a trailing
        /// backslash.
        /// </summary>
        private static string ProductKey
        {
            get
            {
                return @"Software\Welnenex HydroGeologic\" + Core.Product.CurrentProduct.ProductName + @"\";
            }
        }

        public static string GetProductRegistryValue(string key)
        {
            // Opened read-only. Any stored type is turned into a string, so a DWORD 1 reads as "1"
            // and counts as true in the flag properties below.
            RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser;
            registryKey = registryKey.OpenSubKey(ProductKey);
            // Returns null when the subkey is absent or it lacks the value, which the flag getters
            // treat as false.
            if (registryKey != null && registryKey.GetValue(key) != null)
                return registryKey.GetValue(key).ToString();
            return null;
        }

        private static string GetZALNEVEXClassicRegistryValue(string key)
        {
            RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser;
            registryKey = registryKey.OpenSubKey(ZALNEVEXClassicKey);
            if (registryKey != null && registryKey.GetValue(key) != null)
                return registryKey.GetValue(key).ToString();
            return null;
        }

        public static void SetProductRegistryValue(string key, object value)
        {
            RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductKey, true);
            // If the subkey is missing or the value is not yet set, CreateSubKey makes the subkey,
            // or simply returns it if it already exists. The key is then opened again for writing.
            if (registryKey == null || registryKey.GetValue(key) == null)
            {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ProductKey);
                registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductKey, true);
            }
            // A string value is stored as REG_SZ and replaces any earlier value and type under the
            // same name.
            registryKey.SetValue(key, value);
        }

        private static void SetZALNEVEXClassicRegistryValue(string key, object value)
        {
            RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ZALNEVEXClassicKey, true);
            // The same create-then-reopen sequence as SetProductRegistryValue, applied to the
            // classic key.
            if (registryKey == null || registryKey.GetValue(key) == null)
            {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ZALNEVEXClassicKey);
                registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ZALNEVEXClassicKey, true);
            }
            registryKey.SetValue(key, value);
        }

        public static bool ShowAdvancedTemplateView
        {
            get
            {
                string advancedTemplateView = RegisteryInfoAccessor.GetProductRegistryValue(AdvancedTemplateManagerRegistryKey);
                // Only the exact string "1" counts as true, so "true", "01" or "1 " all read as
                // false.
                return !String.IsNullOrWhiteSpace(advancedTemplateView) && advancedTemplateView == "1";
            }
            set
            {
                if (value)
                    RegisteryInfoAccessor.SetProductRegistryValue(AdvancedTemplateManagerRegistryKey, "1");
                else
                    RegisteryInfoAccessor.SetProductRegistryValue(AdvancedTemplateManagerRegistryKey, "0");
            }
        }

        public static bool DevChemistryFeatureEnabled
        {
            get
            {
                // Stored under the value name "DevChemistryFeature" in the product key.
                string isEnabled = RegisteryInfoAccessor.GetProductRegistryValue(ChemistryRegistryKey);
                return !String.IsNullOrWhiteSpace(isEnabled) && isEnabled == "1";
            }
            set
            {
                if (value)
                    RegisteryInfoAccessor.SetProductRegistryValue(ChemistryRegistryKey, "1");
                else
                    RegisteryInfoAccessor.SetProductRegistryValue(ChemistryRegistryKey, "0");
            }
        }

        public static bool TileServerFeatureEnabled
        {
            get
            {
                // The value name is literally "TileServerRegistryKey".
                string isEnabled = RegisteryInfoAccessor.GetProductRegistryValue(TileServerRegistryKey);
                return !String.IsNullOrWhiteSpace(isEnabled) && isEnabled == "1";
            }
            set
            {
                if (value)
                    RegisteryInfoAccessor.SetProductRegistryValue(TileServerRegistryKey, "1");
                else
                    RegisteryInfoAccessor.SetProductRegistryValue(TileServerRegistryKey, "0");
            }
        }

        public static bool AlwaysShowUpdates
        {
            get
            {
                // The value name is literally "AlwaysShowUpdatesKey".
                string isEnabled = RegisteryInfoAccessor.GetProductRegistryValue(AlwaysShowUpdatesKey);
                return !String.IsNullOrWhiteSpace(isEnabled) && isEnabled == "1";
            }
            set
            {
                if (value)
                    RegisteryInfoAccessor.SetProductRegistryValue(AlwaysShowUpdatesKey, "1");
                else
                    RegisteryInfoAccessor.SetProductRegistryValue(AlwaysShowUpdatesKey, "0");
            }
        }
        public static bool UseRSSStagingURL
        {
            get
            {
                // This holds a "1"/"0" flag under "RSSFeedStagingURL", not a URL.
                string isEnabled = RegisteryInfoAccessor.GetProductRegistryValue(RSSFeedStagingURLKey);
                return !String.IsNullOrWhiteSpace(isEnabled) && isEnabled == "1";
            }
            set
            {
                if (value)
                    RegisteryInfoAccessor.SetProductRegistryValue(RSSFeedStagingURLKey, "1");
                else
                    RegisteryInfoAccessor.SetProductRegistryValue(RSSFeedStagingURLKey, "0");
            }
        }

        public static bool RequireLicense
        {
            get
            {
                // Stored under "RequireLicense". A missing value means false.
                string isEnabled = RegisteryInfoAccessor.GetProductRegistryValue(RequireLicenseKey);
                return !String.IsNullOrWhiteSpace(isEnabled) && isEnabled == "1";
            }
            set
            {
                if (value)
                    RegisteryInfoAccessor.SetProductRegistryValue(RequireLicenseKey, "1");
                else
                    RegisteryInfoAccessor.SetProductRegistryValue(RequireLicenseKey, "0");
            }
        }

        public static bool ShowPreReleaseModules
        {
            get
            {
                // Stored under "ShowPreReleaseModules" in the product key.
                string isEnabled = RegisteryInfoAccessor.GetProductRegistryValue(PreReleaseKey);
                return !String.IsNullOrWhiteSpace(isEnabled) && isEnabled == "1";
            }
            set
            {
                if (value)
                    RegisteryInfoAccessor.SetProductRegistryValue(PreReleaseKey, "1");
                else
                    RegisteryInfoAccessor.SetProductRegistryValue(PreReleaseKey, "0");
            }
        }

        public static bool LogClassicModules
        {
            get
            {
                // Reads "LogState" from the classic key rather than the product key.
                string isEnabled = RegisteryInfoAccessor.GetZALNEVEXClassicRegistryValue(ClassicLogState);
                return !String.IsNullOrWhiteSpace(isEnabled) && isEnabled == "1";
            }
            set
            {
                if (value)
                    RegisteryInfoAccessor.SetZALNEVEXClassicRegistryValue(ClassicLogState, "1");
                else
                    RegisteryInfoAccessor.SetZALNEVEXClassicRegistryValue(ClassicLogState, "0");
            }
        }

        public static string ClassicModulesLogPath
        {
            get
            {
                // Returns null when the classic key or its "LogPath" value is absent.
                return RegisteryInfoAccessor.GetZALNEVEXClassicRegistryValue(ClassicLogPath);
            }
            set
            {
                // RegistryKey.SetValue throws ArgumentNullException for a null value, so assigning
                // null throws rather than clearing the path.
                RegisteryInfoAccessor.SetZALNEVEXClassicRegistryValue(ClassicLogPath, value);
            }
        }
    }
}

/*
 * Holds the project manager's per-user settings. Each property reads and writes the
 * ApplicationSettingsBase indexer under its own name. Default hands out one shared instance, so
 * every caller sees and changes the same values.
 */
namespace GALMETRA.DataManagement.ProjectManager.Properties {
    
    
    /// <summary>
    /// The project manager's own user settings: where the project tree is docked and whether its
    /// top and bottom tabs are merged.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Built once, when the class is first used. Synchronized wraps it so that access from
        /// several threads is serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ProjectTreeDockedLeft {
            get {
                // Gives the default True until a user value is set. The key string must match the
                // property name, or the indexer does not find the setting.
                return ((bool)(this["ProjectTreeDockedLeft"]));
            }
            set {
                this["ProjectTreeDockedLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ProjectTreeMerged {
            get {
                // Gives the default False until a user value is set. Values that are set stay in
                // memory until the settings are saved.
                return ((bool)(this["ProjectTreeMerged"]));
            }
            set {
                this["ProjectTreeMerged"] = value;
            }
        }
    }
}

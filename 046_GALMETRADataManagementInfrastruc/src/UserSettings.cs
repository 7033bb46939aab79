/*
 * Holds the per-user program settings as typed properties over the key-value store of
 * ApplicationSettingsBase. Every caller reaches one shared instance through Default. Each getter
 * casts the value stored under its key to the property type. Each setter stores a new value under
 * that key. When a key has never been written, the base class builds its value from the string in
 * DefaultSettingValueAttribute, converted to the property type. Values set at run time stay in
 * memory until Save is called on the instance, and only then go to the user's own configuration
 * store.
 */
namespace GALMETRA.DataManagement.Infrastructure.Library {
    
    
    /// <summary>
    /// The user's program settings shared by the shell and the modules (paths, start page, tool
    /// strip, paging, logging, help, reminders, warnings). Null-free defaults: an empty string
    /// means "not set"; LastTemplateVersion alone starts null, as no template was installed yet.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    public sealed partial class UserSettings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized makes indexer reads and writes on this instance thread-safe, so modules on
        /// different threads can share it. Static field initialisation creates the instance once,
        /// the first time the class is used.
        /// </summary>
        private static UserSettings defaultInstance = ((UserSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new UserSettings())));
        
        /// <summary>
        /// Every module in the process gets the same instance, so a value one module sets is seen
        /// at once by all the others, even before Save is called.
        /// </summary>
        public static UserSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// UserScopedSetting stores the value per user and keeps it writable at run time. An
        /// application-scoped setting would be read-only here. The empty default is the "not set"
        /// marker, so callers test for an empty string rather than null.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultProjectsPath {
            get {
                // The indexer key has to match the property name exactly, because
                // ApplicationSettingsBase registers each setting under the name of its property. A
                // key that differs makes the indexer throw SettingsPropertyNotFoundException.
                return ((string)(this["DefaultProjectsPath"]));
            }
            set {
                // Writing through the indexer raises the base class's SettingChanging and
                // PropertyChanged events. A SettingChanging handler can cancel the change, and the
                // old value then stays.
                this["DefaultProjectsPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TemplatesPath {
            get {
                return ((string)(this["TemplatesPath"]));
            }
            set {
                this["TemplatesPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PHREEQCPath {
            // Stores an empty string until the user picks a path. The getter returns what was
            // stored as it is: it does not check that the path exists and does not trim it.
            get {
                return ((string)(this["PHREEQCPath"]));
            }
            set {
                this["PHREEQCPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PHREEQCIPath {
            get {
                return ((string)(this["PHREEQCIPath"]));
            }
            set {
                this["PHREEQCIPath"] = value;
            }
        }
        
        /// <summary>
        /// The default "False" is turned into a bool by the settings provider. A value saved
        /// earlier in the user's store wins over this default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SendAnonymousUsage {
            get {
                return ((bool)(this["SendAnonymousUsage"]));
            }
            set {
                this["SendAnonymousUsage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseOnlineHelp {
            get {
                return ((bool)(this["UseOnlineHelp"]));
            }
            set {
                this["UseOnlineHelp"] = value;
            }
        }
        
        /// <summary>
        /// Starts as False and is stored separately from UseOnlineHelp, so changing one setter
        /// never changes the other.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HelpSourceSelected {
            get {
                return ((bool)(this["HelpSourceSelected"]));
            }
            set {
                this["HelpSourceSelected"] = value;
            }
        }
        
        /// <summary>
        /// A plain string with no format check. Any text, including an empty string, is stored as
        /// given.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserEmailAddress {
            get {
                return ((string)(this["UserEmailAddress"]));
            }
            set {
                this["UserEmailAddress"] = value;
            }
        }
        
        /// <summary>
        /// ShowStartPageOnStart and HideStartPageOnProjectOpen are separate flags, each with its
        /// own key. Both default to True.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowStartPageOnStart {
            get {
                return ((bool)(this["ShowStartPageOnStart"]));
            }
            set {
                this["ShowStartPageOnStart"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HideStartPageOnProjectOpen {
            get {
                return ((bool)(this["HideStartPageOnProjectOpen"]));
            }
            set {
                this["HideStartPageOnProjectOpen"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string StartUpTabList {
            // The value is an opaque string. Its format is up to the code that writes it, and this
            // property neither parses it nor checks it.
            get {
                return ((string)(this["StartUpTabList"]));
            }
            set {
                this["StartUpTabList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ToolStripOrder {
            // Like StartUpTabList, an empty default means no saved order. Whoever reads it must
            // treat an empty string as "use the built-in order".
            get {
                return ((string)(this["ToolStripOrder"]));
            }
            set {
                this["ToolStripOrder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HiddenToolStripModules {
            get {
                return ((string)(this["HiddenToolStripModules"]));
            }
            set {
                this["HiddenToolStripModules"] = value;
            }
        }
        
        /// <summary>
        /// The name is used as it stands, and the key string has to keep the same spelling. The
        /// default "1000" becomes an int. The setter has no range check, so zero or negative
        /// numbers are stored as given.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int HghMaximumRecordsToLoad {
            get {
                return ((int)(this["HghMaximumRecordsToLoad"]));
            }
            set {
                this["HghMaximumRecordsToLoad"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to 600. No range check is made, so any int, zero included, is stored and passed
        /// on to whoever reads it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public int QueryTimeout {
            get {
                return ((int)(this["QueryTimeout"]));
            }
            set {
                this["QueryTimeout"] = value;
            }
        }
        
        /// <summary>
        /// The default "Information" is turned into the enum by member name. The enum type must
        /// therefore keep a member named Information, or the default cannot be built. A saved value
        /// is held in whatever form the settings provider gives that enum.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Information")]
        public global::GALMETRA.Common.LoggingLevel LoggingLevel {
            get {
                return ((global::GALMETRA.Common.LoggingLevel)(this["LoggingLevel"]));
            }
            set {
                this["LoggingLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int HistoryListLength {
            // Defaults to 10. The getter does not limit the length, so callers that cut a list to
            // this size should guard against zero or negative values.
            get {
                return ((int)(this["HistoryListLength"]));
            }
            set {
                this["HistoryListLength"] = value;
            }
        }
        
        /// <summary>
        /// This property has no DefaultSettingValueAttribute, so the base class has no default
        /// string and the getter's cast passes null through. Callers must check for null before
        /// calling string methods on the result.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LastTemplateVersion {
            get {
                return ((string)(this["LastTemplateVersion"]));
            }
            set {
                this["LastTemplateVersion"] = value;
            }
        }
        
        /// <summary>
        /// Each warning flag starts at True and has its own key. The warnings named by these four
        /// flags can therefore be turned off one at a time.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowTemplateManagerAutoSaveWarning {
            get {
                return ((bool)(this["ShowTemplateManagerAutoSaveWarning"]));
            }
            set {
                this["ShowTemplateManagerAutoSaveWarning"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowParameterEditorSaveWarning {
            get {
                return ((bool)(this["ShowParameterEditorSaveWarning"]));
            }
            set {
                this["ShowParameterEditorSaveWarning"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowSampleSetStationCreationWarning {
            get {
                return ((bool)(this["ShowSampleSetStationCreationWarning"]));
            }
            set {
                this["ShowSampleSetStationCreationWarning"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowDynamicStationGroupStationCreationWarning {
            get {
                return ((bool)(this["ShowDynamicStationGroupStationCreationWarning"]));
            }
            set {
                this["ShowDynamicStationGroupStationCreationWarning"] = value;
            }
        }
        
        /// <summary>
        /// The type is fully qualified because the property has the same name as its enum type. The
        /// default "ShowStationListView" must stay a member name of that enum.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ShowStationListView")]
        public global::GALMETRA.DataManagement.Infrastructure.Library.StationGroupActivationMode StationGroupActivationMode {
            get {
                return ((global::GALMETRA.DataManagement.Infrastructure.Library.StationGroupActivationMode)(this["StationGroupActivationMode"]));
            }
            set {
                this["StationGroupActivationMode"] = value;
            }
        }
        
        /// <summary>
        /// Same pattern as the property above, with the same default member name, read from the
        /// SampleSetActivationMode enum. The two settings are stored under separate keys.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ShowStationListView")]
        public global::GALMETRA.DataManagement.Infrastructure.Library.SampleSetActivationMode SampleSetActivationMode {
            get {
                return ((global::GALMETRA.DataManagement.Infrastructure.Library.SampleSetActivationMode)(this["SampleSetActivationMode"]));
            }
            set {
                this["SampleSetActivationMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EventPlanReminderOn {
            // A reminder switch stored independently of EventPlanReminderAfterXDays. The day count
            // is kept even while this flag is False.
            get {
                return ((bool)(this["EventPlanReminderOn"]));
            }
            set {
                this["EventPlanReminderOn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public int EventPlanReminderAfterXDays {
            // Defaults to 7 and is stored as a raw int. Nothing here stops zero or negative
            // values.
            get {
                return ((int)(this["EventPlanReminderAfterXDays"]));
            }
            set {
                this["EventPlanReminderAfterXDays"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MasterChemicalsDatabasePath {
            get {
                return ((string)(this["MasterChemicalsDatabasePath"]));
            }
            set {
                this["MasterChemicalsDatabasePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AquiferTestPath {
            get {
                return ((string)(this["AquiferTestPath"]));
            }
            set {
                this["AquiferTestPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AquaChemPath {
            get {
                return ((string)(this["AquaChemPath"]));
            }
            set {
                this["AquaChemPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultSQLServer {
            get {
                // An empty default means no server has been chosen. The string is stored without
                // validation.
                return ((string)(this["DefaultSQLServer"]));
            }
            set {
                this["DefaultSQLServer"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DeafultDataSourceSettings {
            // The name keeps its spelling, and so must the key. Saved user values are looked up by
            // this exact setting name, so renaming the property or the key would leave values
            // saved earlier unreachable.
            get {
                return ((string)(this["DeafultDataSourceSettings"]));
            }
            set {
                this["DeafultDataSourceSettings"] = value;
            }
        }
    }
}

/*
 * Exposes read-only, application-wide publishing values through one shared instance, Default. Each
 * property looks its value up by a string key that must match the property's entry in the .config.
 * None of the properties has a setter, so the values cannot be changed from code at run time.
 */
namespace GALMETRA.DataManagement.Infrastructure.Interface.Properties {
    
    
    /// <summary>
    /// The hosted web server that EDD templates (064) and shared queries (068) are published to:
    /// its SFTP sites, web addresses, port and the encrypted account (Encryptor strings). The
    /// server's address and account are not known here: every value starts empty, so a publish to
    /// the hosted server needs them set in the program's .config.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    public sealed partial class WHWebServerSettings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Wrapped with Synchronized so the single shared instance can be read from several
        /// threads. It is created once, when the type is first used.
        /// </summary>
        private static WHWebServerSettings defaultInstance = ((WHWebServerSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WHWebServerSettings())));
        
        public static WHWebServerSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FTPUserNameEncrypted {
            get {
                // The value is cast to string. A setting absent from the .config takes the default
                // given in its attribute.
                return ((string)(this["FTPUserNameEncrypted"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FTPPasswordEncrypted {
            get {
                // Returned exactly as held in the .config, still encrypted.
                return ((string)(this["FTPPasswordEncrypted"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string EDDFTPSite {
            get {
                return ((string)(this["EDDFTPSite"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string EDDWebURL {
            get {
                return ((string)(this["EDDWebURL"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OnlineSharingFTPSite {
            get {
                return ((string)(this["OnlineSharingFTPSite"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OnlineSharingWebURL {
            get {
                return ((string)(this["OnlineSharingWebURL"]));
            }
        }
        
        /// <summary>
        /// SshNetWrapper publishes over SFTP, whose port is 22.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("22")]
        public int Port {
            get {
                // One port serves both the EDD site and the online sharing site.
                return ((int)(this["Port"]));
            }
        }
    }
}

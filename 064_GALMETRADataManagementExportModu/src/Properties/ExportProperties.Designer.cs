namespace GALMETRA.DataManagement.ExportModule.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    internal sealed partial class ExportProperties : global::System.Configuration.ApplicationSettingsBase {
        
        private static ExportProperties defaultInstance = ((ExportProperties)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ExportProperties())));
        
        public static ExportProperties Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowExcelTimeSeriesFeedback {
            get {
                return ((bool)(this["ShowExcelTimeSeriesFeedback"]));
            }
            set {
                this["ShowExcelTimeSeriesFeedback"] = value;
            }
        }
    }
}

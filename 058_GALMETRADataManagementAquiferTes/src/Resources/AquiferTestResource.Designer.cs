namespace GALMETRA.DataManagement.AquiferTestModule.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AquiferTestResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AquiferTestResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GALMETRA.DataManagement.AquiferTestModule.Resources.AquiferTestResource", typeof(AquiferTestResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon AquiferTest4ZALNEVEX {
            get {
                object obj = ResourceManager.GetObject("AquiferTest4ZALNEVEX", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AquiferTest Executable (*.exe)|*.exe.
        /// </summary>
        internal static string AquiferTestExectuableFilter {
            get {
                return ResourceManager.GetString("AquiferTestExectuableFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WH_AquiferTest4.exe.
        /// </summary>
        internal static string AquiferTestExectuableName {
            get {
                return ResourceManager.GetString("AquiferTestExectuableName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select AquiferTest4 executable.
        /// </summary>
        internal static string AquiferTestOpenDialogTitle {
            get {
                return ResourceManager.GetString("AquiferTestOpenDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AquiferTestPath.
        /// </summary>
        internal static string ClassicSettingsAquiferTestPathAttribute {
            get {
                return ResourceManager.GetString("ClassicSettingsAquiferTestPathAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AquiferTest.
        /// </summary>
        internal static string ClassicSettingsAquiferTestXMLPath {
            get {
                return ResourceManager.GetString("ClassicSettingsAquiferTestXMLPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap preferences_16 {
            get {
                object obj = ResourceManager.GetObject("preferences_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}

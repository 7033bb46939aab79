namespace GALMETRA.DataManagement.AquiferTestModule.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GALMETRA.DataManagement.AquiferTestModule.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar to Pumping Test Modeling Tool.
        /// </summary>
        internal static string AquiferTestTitle {
            get {
                return ResourceManager.GetString("AquiferTestTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category doesn&apos;t exist.
        /// </summary>
        internal static string ExceptionCategoryDoesntExist {
            get {
                return ResourceManager.GetString("ExceptionCategoryDoesntExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ColumnName is invalid. ColumnName must be non-empty and non-null.
        /// </summary>
        internal static string ExceptionInvalidColumnName {
            get {
                return ResourceManager.GetString("ExceptionInvalidColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to QueryXML doesn&apos;t exist.
        /// </summary>
        internal static string ExceptionQueryXMLDoesntExist {
            get {
                return ResourceManager.GetString("ExceptionQueryXMLDoesntExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table doesn&apos;t exist.
        /// </summary>
        internal static string ExceptionTableDoesntExist {
            get {
                return ResourceManager.GetString("ExceptionTableDoesntExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column Name.
        /// </summary>
        internal static string MappingGridColumnData {
            get {
                return ResourceManager.GetString("MappingGridColumnData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maps To.
        /// </summary>
        internal static string MappingGridColumnMatch {
            get {
                return ResourceManager.GetString("MappingGridColumnMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Borehole Diameter.
        /// </summary>
        internal static string MappingGridRowBoreholeDiameter {
            get {
                return ResourceManager.GetString("MappingGridRowBoreholeDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Depth.
        /// </summary>
        internal static string MappingGridRowDepth {
            get {
                return ResourceManager.GetString("MappingGridRowDepth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation.
        /// </summary>
        internal static string MappingGridRowElevation {
            get {
                return ResourceManager.GetString("MappingGridRowElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Time.
        /// </summary>
        internal static string MappingGridRowEndTime {
            get {
                return ResourceManager.GetString("MappingGridRowEndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        internal static string MappingGridRowName {
            get {
                return ResourceManager.GetString("MappingGridRowName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Observation Time.
        /// </summary>
        internal static string MappingGridRowObservationTime {
            get {
                return ResourceManager.GetString("MappingGridRowObservationTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pumping Rate.
        /// </summary>
        internal static string MappingGridRowPumpingRate {
            get {
                return ResourceManager.GetString("MappingGridRowPumpingRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screen Diameter.
        /// </summary>
        internal static string MappingGridRowScreenDiameter {
            get {
                return ResourceManager.GetString("MappingGridRowScreenDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Time.
        /// </summary>
        internal static string MappingGridRowStartTime {
            get {
                return ResourceManager.GetString("MappingGridRowStartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X/Easting.
        /// </summary>
        internal static string MappingGridRowXCoordinate {
            get {
                return ResourceManager.GetString("MappingGridRowXCoordinate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y/Northing.
        /// </summary>
        internal static string MappingGridRowYCoordinate {
            get {
                return ResourceManager.GetString("MappingGridRowYCoordinate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Observation Wells Query.
        /// </summary>
        internal static string ObservationWellsQueryPrompt {
            get {
                return ResourceManager.GetString("ObservationWellsQueryPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RowID.
        /// </summary>
        internal static string PreviewGridColumnRowID {
            get {
                return ResourceManager.GetString("PreviewGridColumnRowID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pumping Rates Query.
        /// </summary>
        internal static string PumpingRatesQueryPrompt {
            get {
                return ResourceManager.GetString("PumpingRatesQueryPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pumping Wells Query.
        /// </summary>
        internal static string PumpingWellsQueryPrompt {
            get {
                return ResourceManager.GetString("PumpingWellsQueryPrompt", resourceCulture);
            }
        }
    }
}

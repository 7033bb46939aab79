namespace GALMETRA.DataManagement.PlumeGeneratorModule.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GALMETRA.DataManagement.PlumeGeneratorModule.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string DateFieldStaticSelectionText {
            get {
                return ResourceManager.GetString("DateFieldStaticSelectionText", resourceCulture);
            }
        }
        internal static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        internal static string EmptyPlumeCreated {
            get {
                return ResourceManager.GetString("EmptyPlumeCreated", resourceCulture);
            }
        }
        internal static string Error3DInterpolation {
            get {
                return ResourceManager.GetString("Error3DInterpolation", resourceCulture);
            }
        }
        internal static string ErrorTempFile {
            get {
                return ResourceManager.GetString("ErrorTempFile", resourceCulture);
            }
        }
        internal static string FailedToCreatePlumeFile {
            get {
                return ResourceManager.GetString("FailedToCreatePlumeFile", resourceCulture);
            }
        }
        internal static string InvalidQueryMessage {
            get {
                return ResourceManager.GetString("InvalidQueryMessage", resourceCulture);
            }
        }
        internal static string MaxX {
            get {
                return ResourceManager.GetString("MaxX", resourceCulture);
            }
        }
        internal static string MaxY {
            get {
                return ResourceManager.GetString("MaxY", resourceCulture);
            }
        }
        internal static string MaxZ {
            get {
                return ResourceManager.GetString("MaxZ", resourceCulture);
            }
        }
        internal static string Menu3DInterpolation {
            get {
                return ResourceManager.GetString("Menu3DInterpolation", resourceCulture);
            }
        }
        internal static string MinX {
            get {
                return ResourceManager.GetString("MinX", resourceCulture);
            }
        }
        internal static string MinY {
            get {
                return ResourceManager.GetString("MinY", resourceCulture);
            }
        }
        internal static string MinZ {
            get {
                return ResourceManager.GetString("MinZ", resourceCulture);
            }
        }
        internal static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        internal static string MsgOverwriteFile {
            get {
                return ResourceManager.GetString("MsgOverwriteFile", resourceCulture);
            }
        }
        internal static string MsgSuccess {
            get {
                return ResourceManager.GetString("MsgSuccess", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap plume_16 {
            get {
                object obj = ResourceManager.GetObject("plume_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string PlumeGeneratorTitle {
            get {
                return ResourceManager.GetString("PlumeGeneratorTitle", resourceCulture);
            }
        }
        internal static string PlumeTypeStatic {
            get {
                return ResourceManager.GetString("PlumeTypeStatic", resourceCulture);
            }
        }
        internal static string PlumeTypeTransient {
            get {
                return ResourceManager.GetString("PlumeTypeTransient", resourceCulture);
            }
        }
        internal static string ProgressDataProcessingStep {
            get {
                return ResourceManager.GetString("ProgressDataProcessingStep", resourceCulture);
            }
        }
        internal static string ProgressTextDataDone {
            get {
                return ResourceManager.GetString("ProgressTextDataDone", resourceCulture);
            }
        }
        internal static string ProgressTextDataProcessing {
            get {
                return ResourceManager.GetString("ProgressTextDataProcessing", resourceCulture);
            }
        }
        internal static string ProgressTextDataRetrieval {
            get {
                return ResourceManager.GetString("ProgressTextDataRetrieval", resourceCulture);
            }
        }
        internal static string ProgressTextGenerationCancelled {
            get {
                return ResourceManager.GetString("ProgressTextGenerationCancelled", resourceCulture);
            }
        }
        internal static string ProgressTextMinMax {
            get {
                return ResourceManager.GetString("ProgressTextMinMax", resourceCulture);
            }
        }
        internal static string ProgressTextMinMaxCancelled {
            get {
                return ResourceManager.GetString("ProgressTextMinMaxCancelled", resourceCulture);
            }
        }
        internal static string SelectQuery {
            get {
                return ResourceManager.GetString("SelectQuery", resourceCulture);
            }
        }
        internal static string SpecifyGridBeforeSettings {
            get {
                return ResourceManager.GetString("SpecifyGridBeforeSettings", resourceCulture);
            }
        }
        internal static string UpdatingMinMax {
            get {
                return ResourceManager.GetString("UpdatingMinMax", resourceCulture);
            }
        }
        internal static string WarningInteger {
            get {
                return ResourceManager.GetString("WarningInteger", resourceCulture);
            }
        }
        internal static string WarningNumeric {
            get {
                return ResourceManager.GetString("WarningNumeric", resourceCulture);
            }
        }
        internal static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
    }
}

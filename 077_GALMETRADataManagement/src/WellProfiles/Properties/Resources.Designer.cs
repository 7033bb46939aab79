namespace GALMETRA.DataManagement.WellProfiles.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
                
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GALMETRA.DataManagement.WellProfiles.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static string Annotation {
            get {
                return ResourceManager.GetString("Annotation", resourceCulture);
            }
        }
        
        internal static string AnnotationColumnType {
            get {
                return ResourceManager.GetString("AnnotationColumnType", resourceCulture);
            }
        }
        
        internal static string CannotDisplayTrueVerticalDepth {
            get {
                return ResourceManager.GetString("CannotDisplayTrueVerticalDepth", resourceCulture);
            }
        }
        
        internal static string CasingDiameterMissing {
            get {
                return ResourceManager.GetString("CasingDiameterMissing", resourceCulture);
            }
        }
        
        internal static string CasingDiameterMissingSideBySide {
            get {
                return ResourceManager.GetString("CasingDiameterMissingSideBySide", resourceCulture);
            }
        }
        
        internal static string CasingIntervalMissingImage {
            get {
                return ResourceManager.GetString("CasingIntervalMissingImage", resourceCulture);
            }
        }
        
        internal static string CasingLayoutSideBySide {
            get {
                return ResourceManager.GetString("CasingLayoutSideBySide", resourceCulture);
            }
        }
        
        internal static string CasingLayoutStacked {
            get {
                return ResourceManager.GetString("CasingLayoutStacked", resourceCulture);
            }
        }
        
        internal static string CasingOrderAscending {
            get {
                return ResourceManager.GetString("CasingOrderAscending", resourceCulture);
            }
        }
        
        internal static string CasingOrderByDepth {
            get {
                return ResourceManager.GetString("CasingOrderByDepth", resourceCulture);
            }
        }
        
        internal static string CasingOrderById {
            get {
                return ResourceManager.GetString("CasingOrderById", resourceCulture);
            }
        }
        
        internal static string CasingOrderDescending {
            get {
                return ResourceManager.GetString("CasingOrderDescending", resourceCulture);
            }
        }
        
        internal static string Column {
            get {
                return ResourceManager.GetString("Column", resourceCulture);
            }
        }
        
        internal static string ColumnType {
            get {
                return ResourceManager.GetString("ColumnType", resourceCulture);
            }
        }
        
        internal static string ConfirmDelete {
            get {
                return ResourceManager.GetString("ConfirmDelete", resourceCulture);
            }
        }
        
        internal static string DefaultAnnotationText {
            get {
                return ResourceManager.GetString("DefaultAnnotationText", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap delete_16 {
            get {
                object obj = ResourceManager.GetObject("delete_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DepthColumnType {
            get {
                return ResourceManager.GetString("DepthColumnType", resourceCulture);
            }
        }
        
        internal static string DepthSeries {
            get {
                return ResourceManager.GetString("DepthSeries", resourceCulture);
            }
        }
        
        internal static string DrillingIntervalMissingDiameter {
            get {
                return ResourceManager.GetString("DrillingIntervalMissingDiameter", resourceCulture);
            }
        }
        
        internal static string EnterAnnotationText {
            get {
                return ResourceManager.GetString("EnterAnnotationText", resourceCulture);
            }
        }
        
        internal static string FixUnitInTemplateManager {
            get {
                return ResourceManager.GetString("FixUnitInTemplateManager", resourceCulture);
            }
        }
        
        internal static string IntervalColumnType {
            get {
                return ResourceManager.GetString("IntervalColumnType", resourceCulture);
            }
        }
        
        internal static string IntervalSeries {
            get {
                return ResourceManager.GetString("IntervalSeries", resourceCulture);
            }
        }
        
        internal static string InvalidBottomEntity {
            get {
                return ResourceManager.GetString("InvalidBottomEntity", resourceCulture);
            }
        }
        
        internal static string InvalidDataSource {
            get {
                return ResourceManager.GetString("InvalidDataSource", resourceCulture);
            }
        }
        
        internal static string InvalidDepthEntity {
            get {
                return ResourceManager.GetString("InvalidDepthEntity", resourceCulture);
            }
        }
        
        internal static string InvalidDiameterEntity {
            get {
                return ResourceManager.GetString("InvalidDiameterEntity", resourceCulture);
            }
        }
        
        internal static string InvalidImageEntity {
            get {
                return ResourceManager.GetString("InvalidImageEntity", resourceCulture);
            }
        }
        
        internal static string InvalidPlotUnit {
            get {
                return ResourceManager.GetString("InvalidPlotUnit", resourceCulture);
            }
        }
        
        internal static string InvalidScreenCasingId {
            get {
                return ResourceManager.GetString("InvalidScreenCasingId", resourceCulture);
            }
        }
        
        internal static string InvalidSeriesDataSource {
            get {
                return ResourceManager.GetString("InvalidSeriesDataSource", resourceCulture);
            }
        }
        
        internal static string InvalidTextEntity {
            get {
                return ResourceManager.GetString("InvalidTextEntity", resourceCulture);
            }
        }
        
        internal static string InvalidTopEntity {
            get {
                return ResourceManager.GetString("InvalidTopEntity", resourceCulture);
            }
        }
        
        internal static string InvalidWaterLevelScreenId {
            get {
                return ResourceManager.GetString("InvalidWaterLevelScreenId", resourceCulture);
            }
        }
        
        internal static string InvalidWellProfileSettings {
            get {
                return ResourceManager.GetString("InvalidWellProfileSettings", resourceCulture);
            }
        }
        
        internal static string LithologyColumnType {
            get {
                return ResourceManager.GetString("LithologyColumnType", resourceCulture);
            }
        }
        
        internal static string MarkerLocationInsideCasing {
            get {
                return ResourceManager.GetString("MarkerLocationInsideCasing", resourceCulture);
            }
        }
        
        internal static string MarkerLocationLeftOfCasing {
            get {
                return ResourceManager.GetString("MarkerLocationLeftOfCasing", resourceCulture);
            }
        }
        
        internal static string MarkerLocationOutsideDrilling {
            get {
                return ResourceManager.GetString("MarkerLocationOutsideDrilling", resourceCulture);
            }
        }
        
        internal static string MarkerLocationRightOfCasing {
            get {
                return ResourceManager.GetString("MarkerLocationRightOfCasing", resourceCulture);
            }
        }
        
        internal static string MissingCasingIdForClusterWells {
            get {
                return ResourceManager.GetString("MissingCasingIdForClusterWells", resourceCulture);
            }
        }
        
        internal static string MissingScreenCasingIdForClusterWells {
            get {
                return ResourceManager.GetString("MissingScreenCasingIdForClusterWells", resourceCulture);
            }
        }
        
        internal static string MissingScreenIdForClusterWells {
            get {
                return ResourceManager.GetString("MissingScreenIdForClusterWells", resourceCulture);
            }
        }
        
        internal static string MissingWaterLevelScreenIdForClusterWells {
            get {
                return ResourceManager.GetString("MissingWaterLevelScreenIdForClusterWells", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap navigate_down_16 {
            get {
                object obj = ResourceManager.GetObject("navigate_down_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap navigate_up_16 {
            get {
                object obj = ResourceManager.GetObject("navigate_up_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NewSeriesText {
            get {
                return ResourceManager.GetString("NewSeriesText", resourceCulture);
            }
        }
        
        internal static string NewSeriesTitle {
            get {
                return ResourceManager.GetString("NewSeriesTitle", resourceCulture);
            }
        }
        
        internal static string NoDataSourceAssigned {
            get {
                return ResourceManager.GetString("NoDataSourceAssigned", resourceCulture);
            }
        }
        
        internal static string NoDataSourceAssignedToSeries {
            get {
                return ResourceManager.GetString("NoDataSourceAssignedToSeries", resourceCulture);
            }
        }
        
        internal static string NoDrillingData {
            get {
                return ResourceManager.GetString("NoDrillingData", resourceCulture);
            }
        }
        
        internal static string NoImageEntitySelected {
            get {
                return ResourceManager.GetString("NoImageEntitySelected", resourceCulture);
            }
        }
        
        internal static string NoTextEntitySelected {
            get {
                return ResourceManager.GetString("NoTextEntitySelected", resourceCulture);
            }
        }
        
        internal static string NoUnitAssignedToBottomEntity {
            get {
                return ResourceManager.GetString("NoUnitAssignedToBottomEntity", resourceCulture);
            }
        }
        
        internal static string NoUnitAssignedToDepthEntity {
            get {
                return ResourceManager.GetString("NoUnitAssignedToDepthEntity", resourceCulture);
            }
        }
        
        internal static string NoUnitAssignedToScale {
            get {
                return ResourceManager.GetString("NoUnitAssignedToScale", resourceCulture);
            }
        }
        
        internal static string NoUnitAssignedToTopEntity {
            get {
                return ResourceManager.GetString("NoUnitAssignedToTopEntity", resourceCulture);
            }
        }
        
        internal static string PlaceAnnotationPrompt {
            get {
                return ResourceManager.GetString("PlaceAnnotationPrompt", resourceCulture);
            }
        }
        
        internal static string PlaceAnnotationTargetPrompt {
            get {
                return ResourceManager.GetString("PlaceAnnotationTargetPrompt", resourceCulture);
            }
        }
        
        internal static string PlotColumnType {
            get {
                return ResourceManager.GetString("PlotColumnType", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap plus_16 {
            get {
                object obj = ResourceManager.GetObject("plus_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ScaleColumnType {
            get {
                return ResourceManager.GetString("ScaleColumnType", resourceCulture);
            }
        }
        
        internal static string ScreenDiameterMissing {
            get {
                return ResourceManager.GetString("ScreenDiameterMissing", resourceCulture);
            }
        }
        
        internal static string ScreenDiameterMissingSideBySide {
            get {
                return ResourceManager.GetString("ScreenDiameterMissingSideBySide", resourceCulture);
            }
        }
        
        internal static string ScreenIntervalMissingImage {
            get {
                return ResourceManager.GetString("ScreenIntervalMissingImage", resourceCulture);
            }
        }
        
        internal static string WarningInvalidLogarithmMin {
            get {
                return ResourceManager.GetString("WarningInvalidLogarithmMin", resourceCulture);
            }
        }
        
        internal static string WarningInvalidLogarithmValues {
            get {
                return ResourceManager.GetString("WarningInvalidLogarithmValues", resourceCulture);
            }
        }
        
        internal static string WarningTruncatingLogarithmScale {
            get {
                return ResourceManager.GetString("WarningTruncatingLogarithmScale", resourceCulture);
            }
        }
        
        internal static string WaterLevelAverage {
            get {
                return ResourceManager.GetString("WaterLevelAverage", resourceCulture);
            }
        }
        
        internal static string WaterLevelEarliest {
            get {
                return ResourceManager.GetString("WaterLevelEarliest", resourceCulture);
            }
        }
        
        internal static string WaterLevelLatest {
            get {
                return ResourceManager.GetString("WaterLevelLatest", resourceCulture);
            }
        }
        
        internal static string WaterLevelMax {
            get {
                return ResourceManager.GetString("WaterLevelMax", resourceCulture);
            }
        }
        
        internal static string WaterLevelMin {
            get {
                return ResourceManager.GetString("WaterLevelMin", resourceCulture);
            }
        }
        
        internal static string WellContructionColumnType {
            get {
                return ResourceManager.GetString("WellContructionColumnType", resourceCulture);
            }
        }
        
        internal static string WellTerminationStatement {
            get {
                return ResourceManager.GetString("WellTerminationStatement", resourceCulture);
            }
        }
    }
}

namespace GALMETRA.DataManagement.WellProfileModule.Properties
{
    // The module's strings and images (this class and its resx were missing): the keys the code reads.
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GALMETRA.DataManagement.WellProfileModule.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string AlotOfWellsMessage => ResourceManager.GetString("AlotOfWellsMessage", Culture);
        internal static string Annotation => ResourceManager.GetString("Annotation", Culture);
        internal static string BHLPPPtInvalidTemplate => ResourceManager.GetString("BHLPPPtInvalidTemplate", Culture);
        internal static string BHLPToPPTQueryMessage => ResourceManager.GetString("BHLPToPPTQueryMessage", Culture);
        internal static byte[] BlankPPT => (byte[])ResourceManager.GetObject("BlankPPT", Culture);
        internal static string BlankTemplateName => ResourceManager.GetString("BlankTemplateName", Culture);
        internal static string CloseFile => ResourceManager.GetString("CloseFile", Culture);
        internal static string ConfirmDeleteColumn => ResourceManager.GetString("ConfirmDeleteColumn", Culture);
        internal static string CreatingPowerPoint => ResourceManager.GetString("CreatingPowerPoint", Culture);
        internal static string DefaultAnnotationText => ResourceManager.GetString("DefaultAnnotationText", Culture);
        internal static string DepthPerPage => ResourceManager.GetString("DepthPerPage", Culture);
        internal static string EnterAnnotationText => ResourceManager.GetString("EnterAnnotationText", Culture);
        internal static string FailedToLoadTemplate => ResourceManager.GetString("FailedToLoadTemplate", Culture);
        internal static string FileExists => ResourceManager.GetString("FileExists", Culture);
        internal static string FileInUsedError => ResourceManager.GetString("FileInUsedError", Culture);
        internal static string InvalidFileMessage => ResourceManager.GetString("InvalidFileMessage", Culture);
        internal static string NameEmptyError => ResourceManager.GetString("NameEmptyError", Culture);
        internal static string NewColumnText => ResourceManager.GetString("NewColumnText", Culture);
        internal static string NewColumnTitle => ResourceManager.GetString("NewColumnTitle", Culture);
        internal static string NewTemplateMessage => ResourceManager.GetString("NewTemplateMessage", Culture);
        internal static string NewTemplateText => ResourceManager.GetString("NewTemplateText", Culture);
        internal static string None => ResourceManager.GetString("None", Culture);
        internal static string PlaceAnnotationPrompt => ResourceManager.GetString("PlaceAnnotationPrompt", Culture);
        internal static string PlaceAnnotationTargetPrompt => ResourceManager.GetString("PlaceAnnotationTargetPrompt", Culture);
        internal static string Queries => ResourceManager.GetString("Queries", Culture);
        internal static string QueryEmptyError => ResourceManager.GetString("QueryEmptyError", Culture);
        internal static string SameNewAndBaseTemplates => ResourceManager.GetString("SameNewAndBaseTemplates", Culture);
        internal static string SaveTemplate => ResourceManager.GetString("SaveTemplate", Culture);
        internal static string errMsgNameAlreadyExists => ResourceManager.GetString("errMsgNameAlreadyExists", Culture);
        internal static string errMsgNameCannotBeEmpty => ResourceManager.GetString("errMsgNameCannotBeEmpty", Culture);
        internal static string msgDeleteSelectedBHLPConfirmation => ResourceManager.GetString("msgDeleteSelectedBHLPConfirmation", Culture);
        internal static string msgErrorFaildToRefresh => ResourceManager.GetString("msgErrorFaildToRefresh", Culture);
        internal static System.Drawing.Bitmap query_16 => (System.Drawing.Bitmap)ResourceManager.GetObject("query_16", Culture);
        internal static System.Drawing.Bitmap folder_16 => (System.Drawing.Bitmap)ResourceManager.GetObject("folder_16", Culture);
        internal static System.Drawing.Bitmap export_powerpoint => (System.Drawing.Bitmap)ResourceManager.GetObject("export_powerpoint", Culture);
    }
}

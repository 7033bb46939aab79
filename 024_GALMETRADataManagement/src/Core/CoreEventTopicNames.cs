namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Names of the event topics the modules publish and subscribe to through the root work item
    /// (CoreServices.FireEvent publishes one by name).
    /// </summary>
    public class CoreEventTopicNames
    {
        /// <summary>
        /// The project tree's root nodes are to be rebuilt.
        /// </summary>
        public const string ProjectTreeReload = "ProjectTreeReload";

        /// <summary>
        /// A report editor is opening: subscribers add their tools to it.
        /// </summary>
        public const string ReportEditorLaunching = "ReportEditorLaunching";

        /// <summary>
        /// The report nodes of the project tree are to be refreshed.
        /// </summary>
        public const string AskToRefreshReportNodes = "AskToRefreshReportNodes";
    }
}

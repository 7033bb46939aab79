/*
 * Adds topic names for project tree double-click and selection-change events to the inherited set
 * of event topic names.
 */
namespace GALMETRA.DataManagement.ProjectManager.Constants
{
    public class EventTopicNames : GALMETRA.DataManagement.Infrastructure.Interface.Constants.EventTopicNames
    {
        public const string ProjectTreeDoubleClicked = "ProjectTreeDoubleClicked";
        public const string ProjectTreeSelectionChanged = "ProjectTreeSelectionChanged";
    }
}

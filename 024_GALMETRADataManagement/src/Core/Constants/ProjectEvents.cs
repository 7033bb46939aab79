/*
 * Holds the event-name string for the project tree context menu opening.
 */
namespace GALMETRA.DataManagement.Core.Constants
{
    public class ProjectEvents
    {
        public const string ProjectTreeContextMenuOpening = "ProjectTreeContextMenuOpening";
    }
}

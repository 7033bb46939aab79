/*
 * Contract with a single Run entry point; WorkItemController implements it with an empty virtual
 * body.
 */
namespace GALMETRA.DataManagement.Core
{
    public interface IWorkItemController
    {
        void Run();
    }
}

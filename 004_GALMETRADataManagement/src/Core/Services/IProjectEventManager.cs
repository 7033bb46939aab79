/*
 * Declares firing of project opening (with a project id), opened, closing and closed
 * notifications, plus listener registration typed only as object.
 */
namespace GALMETRA.DataManagement.Core.Services
{
    public interface IProjectEventManager
    {
        void FireProjectOpening(int projectId);
        void FireProjectOpened();
        void FireProjectClosing();
        void FireProjectClosed();
        void Register(object listener);
        void Unregister(object listener);
    }
}

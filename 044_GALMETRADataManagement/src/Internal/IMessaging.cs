/*
 * User-facing messaging: show information or error messages, or log an exception and show it.
 */
namespace GALMETRA.DataManagement.Internal
{
    public interface IMessaging
    {
        void LogAndShowErrorMessage(System.Exception ex);

        void ShowInformationMessage(string message);

        void ShowErrorMessage(string message);
    }
}

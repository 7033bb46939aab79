// Stands in for LicenseManager.ILicenseHostApplication of the RLM licence manager library.
namespace LicenseManager
{
    /// <summary>
    /// The application that hosts the licence controller; asked before a licence-driven shutdown.
    /// </summary>
    public interface ILicenseHostApplication
    {
        /// <summary>
        /// Lets the user save work; true when the application may close.
        /// </summary>
        bool PromptToSaveProgress();
    }
}

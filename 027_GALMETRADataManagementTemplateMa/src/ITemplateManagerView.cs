namespace GALMETRA.DataManagement.TemplateManager
{
    /// <summary>
    /// Interface for the Main Template Form
    /// </summary>
    public interface ITemplateManagerView
    {
        /// <summary>
        /// Settable flag marking that the open project should be reloaded.
        /// </summary>
        bool ReloadProjectNeeded { get; set; }
    }
}

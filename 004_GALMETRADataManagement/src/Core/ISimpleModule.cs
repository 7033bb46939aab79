namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// A simple Module interface that only defines a Load(), so we can call 
    /// Loads on remote MDI forms that should be active when we change modules.
    /// </summary>
    public interface ISimpleModule
    {
        /// <summary>
        /// Called when a module should be activated.  Should check to see if it's initialized, if not it
        /// should do so, and load its current position based on the current selection.
        /// </summary>
        void Load();
    }
}

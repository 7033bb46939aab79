namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// A module window told when the shell docks it back as a tab or undocks it into its own window.
    /// </summary>
    public interface IDockableControl
    {
        void Docked();

        void Undocked();
    }
}

namespace GALMETRA.DataManagement.Interface
{
    /// <summary>
    /// A view that may refuse to close, for example to keep unsaved changes.
    /// </summary>
    public interface ICanCloseView
    {
        /// <summary>
        /// True when the view may close (it may ask the user first).
        /// </summary>
        bool CanCloseView();
    }
}

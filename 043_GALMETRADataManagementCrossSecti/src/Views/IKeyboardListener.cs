namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// A focused editor that takes a key press before the viewer does; true when it handled it.
    /// </summary>
    public interface IKeyboardListener
    {
        bool HandleKeyPress();
    }
}

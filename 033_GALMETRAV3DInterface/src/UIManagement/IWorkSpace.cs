namespace GALMETRA.V3D.Interface.UIManagement
{
    /// <summary>
    /// Application window interface
    /// </summary>
    public interface IWorkSpace
    {
        /// <summary>
        /// Controls the window's life: Activate, Hide, Show and Close.
        /// </summary>
        void Activate();
        void Hide();
        void Show();
        void Close();

        /// <summary>
        /// Extension points for different UI elements on this application window
        /// </summary>
        IUIExtensionPoints ExtensionPoints { get; }

        /// <summary>
        /// The extension point of which this window is a part of
        /// </summary>
        IUIExtensionPoint HostedAt { get; set; }
    }
}

namespace GALMETRA.V3D.Interface.UIManagement
{
    /// <summary>
    /// UI adapter interface
    /// </summary>
    public interface IUIAdapter
    {
        /// <summary>
        /// Returns the element that was added to the host.
        /// </summary>
        object Add(object uiElement);
        void Remove(object uiElement);
    }
}

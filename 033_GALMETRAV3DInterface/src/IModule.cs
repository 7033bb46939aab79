namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// providers interface for modules in IxsaTia
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Deactivate and Activate are meant to be called in pairs.
        /// </summary>
        void Deactivate();
        void Activate();
        void HandleEvent(IEvent event_arg);
    }
}

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Provides a generic interface for listeners to commands that may be
    /// executed on the model
    /// </summary>
    public interface IListener
    {
        /// <summary>
        /// Informs the listener that an event has occurred. As such, it
        /// should perform any pre-/post-event logic, such as modifying
        /// the parameter.
        /// 
        /// Note that the viewer needs to set the Sender of the IEvent to the proper
        /// 3d object plugin type in most cases 
        /// </summary>
        /// <param name="event_arg">IEvent encompassing information about the event</param>
        void Command(IEvent event_arg);
    }
}

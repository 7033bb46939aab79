namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Encapsulates an event system, with methods to add and remove event listeners
    /// and to send events out to all listeners
    /// </summary>
    public interface IMessageBus
    {
        /// <summary>
        /// Adds the specified event_listener to the collection of listeners who wish to be informed of events occuring
        /// to the data object with the given id and the of the given Message_Types.
        /// </summary>
        /// <param name="event_listener">IListener</param>
        /// <param name="data_id">Data id to listen to. Use the constructor that does not take an ID to listen globally.</param>
        /// <param name="message_filter">List of message types that should be listened to. Null means get all events of the specified data id</param>
        void Subscribe(IListener listener, Event_Type event_type);

        /// <summary>
        /// Removes the specified event listener from the ones to be informed of various events
        /// specified its entry at the time it was added.
        /// </summary>
        /// <param name="event_listener">IListener</param>
        /// <param name="data_id">Data id to listen</param>
        /// <param name="message_filter">List of message types that should be listened</param>
        void Unsubscribe(IListener listener, Event_Type event_type);

        /// <summary>
        /// Send out an event to all listeners
        /// </summary>
        /// <param name="event_arg">IEvent encompassing information about the event</param>
        void SendEvent(IEvent event_arg);
    }
}

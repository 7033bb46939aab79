// Stands in for Microsoft.Practices.CompositeUI.EventBroker.ThreadOption (Composite UI
// Application Block): the thread an event subscription runs on.
namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>
    /// The thread a subscriber's handler is called on when its topic fires.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>On the thread that fires the topic.</summary>
        Publisher,

        /// <summary>On the user interface thread (the thread the subscriber was built on).</summary>
        UserInterface
    }
}

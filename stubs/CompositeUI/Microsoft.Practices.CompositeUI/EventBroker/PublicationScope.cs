// Stands in for Microsoft.Practices.CompositeUI.EventBroker.PublicationScope (Composite UI
// Application Block): which subscribers a fired topic reaches.
namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>
    /// Which subscribers a fired topic reaches.
    /// </summary>
    public enum PublicationScope
    {
        /// <summary>Every subscriber of the topic, in any work item.</summary>
        Global
    }
}

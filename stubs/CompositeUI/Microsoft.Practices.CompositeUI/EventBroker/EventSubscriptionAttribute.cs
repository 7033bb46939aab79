// Stands in for Microsoft.Practices.CompositeUI.EventBroker.EventSubscriptionAttribute (Composite
// UI Application Block): subscribes a method to an event topic.
using System;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>
    /// On a public method <c>(object sender, TEventArgs e)</c> of an object a work item builds:
    /// the method is called whenever the named topic fires.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public sealed class EventSubscriptionAttribute : Attribute
    {
        private readonly string topic;
        private readonly ThreadOption thread;

        public EventSubscriptionAttribute(string topic)
            : this(topic, ThreadOption.Publisher)
        {
        }

        public EventSubscriptionAttribute(string topic, ThreadOption threadOption)
        {
            this.topic = topic;
            thread = threadOption;
        }

        /// <summary>
        /// The name of the topic.
        /// </summary>
        public string Topic
        {
            get { return topic; }
        }

        /// <summary>
        /// The thread the method is called on.
        /// </summary>
        public ThreadOption Thread
        {
            get { return thread; }
        }
    }
}

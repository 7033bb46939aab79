// Stands in for Microsoft.Practices.CompositeUI.EventBroker.EventTopicException (Composite UI
// Application Block): the failures of a topic's subscribers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>
    /// Thrown by <see cref="EventTopic.Fire"/> after every subscriber has been called, when one or
    /// more of them threw; <see cref="Exceptions"/> holds what they threw, in call order.
    /// </summary>
    public class EventTopicException : Exception
    {
        private readonly ReadOnlyCollection<Exception> exceptions;

        public EventTopicException(string topicName, IList<Exception> exceptions)
            : base(string.Format("{0} subscriber(s) of the event topic \"{1}\" failed: {2}",
                exceptions.Count, topicName, exceptions[0].Message), exceptions[0])
        {
            this.exceptions = new ReadOnlyCollection<Exception>(new List<Exception>(exceptions));
        }

        /// <summary>
        /// The exceptions the subscribers threw.
        /// </summary>
        public ReadOnlyCollection<Exception> Exceptions
        {
            get { return exceptions; }
        }
    }
}

// Stands in for the EventTopics collection of a Composite UI Application Block work item: event
// topics by name, made on first use.
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.Utility;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>
    /// The event topics of a tree of work items, by name; asking for a topic that does not exist
    /// yet makes it.
    /// </summary>
    public class EventTopicCollection
    {
        private readonly Dictionary<string, EventTopic> topics = new Dictionary<string, EventTopic>(StringComparer.Ordinal);

        internal EventTopicCollection()
        {
        }

        /// <summary>
        /// The topic named <paramref name="topicName"/>.
        /// </summary>
        public EventTopic this[string topicName]
        {
            get
            {
                Guard.ArgumentNotNull(topicName, "topicName");
                lock (topics)
                {
                    EventTopic topic;
                    if (!topics.TryGetValue(topicName, out topic))
                    {
                        topic = new EventTopic(topicName);
                        topics.Add(topicName, topic);
                    }
                    return topic;
                }
            }
        }
    }
}

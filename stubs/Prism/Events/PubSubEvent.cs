// Stands in for Prism's Prism.Events.PubSubEvent (Prism is not served by the registry).
using System;

namespace Prism.Events
{
    /// <summary>
    /// An event without payload.
    /// </summary>
    public class PubSubEvent : EventBase
    {
        public void Subscribe(Action action)
        {
            Subscribe(action, false);
        }

        public void Subscribe(Action action, bool keepSubscriberReferenceAlive)
        {
            InternalSubscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);
        }

        public void Unsubscribe(Action subscriber)
        {
            InternalUnsubscribe(subscriber);
        }

        public void Publish()
        {
            InternalPublish<object>(null, null, (action, _) => ((Action)action)());
        }
    }
}

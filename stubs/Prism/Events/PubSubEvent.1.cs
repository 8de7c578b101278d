// Stands in for Prism's Prism.Events.PubSubEvent<TPayload> (Prism is not served by the registry).
using System;

namespace Prism.Events
{
    /// <summary>
    /// An event with a payload of type <typeparamref name="TPayload"/>.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action)
        {
            Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        public void Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);
        }

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        /// <param name="filter">Runs on the publisher's thread; the subscriber is called only when it returns true.</param>
        public void Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive, filter);
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            InternalUnsubscribe(subscriber);
        }

        public void Publish(TPayload payload)
        {
            InternalPublish(payload, (filter, p) => ((Predicate<TPayload>)filter)(p), (action, p) => ((Action<TPayload>)action)(p));
        }
    }
}

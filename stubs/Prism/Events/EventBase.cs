// Stands in for Prism's Prism.Events.EventBase (Prism is not served by the registry).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Prism.Events
{
    /// <summary>
    /// Keeps the subscriptions of one event and delivers a publication to them on the thread each
    /// asked for. A subscription not kept alive holds its handler's target weakly and ends when the
    /// target is collected.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        /// <summary>
        /// Where UIThread subscribers are called; set by the aggregator. Without one (an aggregator
        /// built off any UI thread) they are called on the publisher's thread.
        /// </summary>
        internal SynchronizationContext SynchronizationContext { get; set; }

        internal void InternalSubscribe(Delegate action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Delegate filter)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            var subscription = new Subscription
            {
                Action = new DelegateReference(action, keepSubscriberReferenceAlive),
                Filter = filter == null ? null : new DelegateReference(filter, keepSubscriberReferenceAlive),
                ThreadOption = threadOption
            };
            lock (subscriptions)
                subscriptions.Add(subscription);
        }

        internal void InternalUnsubscribe(Delegate action)
        {
            lock (subscriptions)
            {
                var index = subscriptions.FindIndex(s => s.Action.Matches(action));
                if (index >= 0)
                    subscriptions.RemoveAt(index);
            }
        }

        /// <summary>
        /// Calls every live subscriber whose filter accepts the payload; drops the dead ones.
        /// </summary>
        internal void InternalPublish<T>(T payload, Func<Delegate, T, bool> accepts, Action<Delegate, T> invoke)
        {
            var live = new List<(Delegate action, Delegate filter, ThreadOption threadOption)>();
            lock (subscriptions)
            {
                for (var i = 0; i < subscriptions.Count; i++)
                {
                    var s = subscriptions[i];
                    var action = s.Action.GetDelegate();
                    var filter = s.Filter?.GetDelegate();
                    if (action == null || (s.Filter != null && filter == null))
                    {
                        subscriptions.RemoveAt(i--);
                        continue;
                    }
                    live.Add((action, filter, s.ThreadOption));
                }
            }
            foreach (var (action, filter, threadOption) in live)
            {
                if (filter != null && !accepts(filter, payload))
                    continue;
                switch (threadOption)
                {
                    case ThreadOption.UIThread when SynchronizationContext != null:
                        SynchronizationContext.Post(_ => invoke(action, payload), null);
                        break;
                    default:
                        invoke(action, payload);
                        break;
                }
            }
        }

        private sealed class Subscription
        {
            public DelegateReference Action;
            public DelegateReference Filter;
            public ThreadOption ThreadOption;
        }

        /// <summary>
        /// A delegate held strongly, or by a weak reference to its target and its method.
        /// </summary>
        private sealed class DelegateReference
        {
            private readonly Delegate strong;
            private readonly WeakReference target;
            private readonly MethodInfo method;
            private readonly Type delegateType;

            public DelegateReference(Delegate @delegate, bool keepAlive)
            {
                // A static method has no target to collect.
                if (keepAlive || @delegate.Target == null)
                {
                    strong = @delegate;
                    return;
                }
                target = new WeakReference(@delegate.Target);
                method = @delegate.Method;
                delegateType = @delegate.GetType();
            }

            /// <summary>
            /// The delegate, or null once its target has been collected.
            /// </summary>
            public Delegate GetDelegate()
            {
                if (strong != null)
                    return strong;
                var alive = target.Target;
                return alive == null ? null : method.CreateDelegate(delegateType, alive);
            }

            public bool Matches(Delegate other)
            {
                return GetDelegate()?.Equals(other) == true;
            }
        }
    }
}

// Stands in for Prism's Prism.Events.IEventAggregator (Prism is not served by the registry).
namespace Prism.Events
{
    public interface IEventAggregator
    {
        /// <summary>
        /// Gets the single instance of an event type, creating it on first use.
        /// </summary>
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}

// Stands in for Prism's Prism.Events.ThreadOption (Prism is not served by the registry).
namespace Prism.Events
{
    /// <summary>
    /// The thread a subscriber is called on.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>Synchronously, on the thread that publishes.</summary>
        PublisherThread,
        /// <summary>Posted to the synchronization context the aggregator was built on.</summary>
        UIThread
    }
}

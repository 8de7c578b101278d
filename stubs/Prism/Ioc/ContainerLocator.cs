// Stands in for Prism's Prism.Ioc.ContainerLocator (Prism is not served by the registry).
namespace Prism.Ioc
{
    /// <summary>
    /// The application's container, set by <see cref="Prism.Unity.PrismApplication"/> at startup.
    /// </summary>
    public static class ContainerLocator
    {
        public static IContainerProvider Container { get; internal set; }
    }
}

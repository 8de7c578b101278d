// Stands in for Prism's Prism.Ioc.IContainerRegistry (Prism is not served by the registry).
namespace Prism.Ioc
{
    /// <summary>
    /// The container handed to registration; its Unity container is reached by
    /// <see cref="PrismIocExtensions.GetContainer"/>.
    /// </summary>
    public interface IContainerRegistry
    {
    }
}

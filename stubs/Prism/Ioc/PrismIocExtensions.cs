// Stands in for Prism's Prism.Ioc extension methods GetContainer and Resolve<T> (Prism is not served by the registry).
using Prism.Unity;
using Unity;

namespace Prism.Ioc
{
    public static class PrismIocExtensions
    {
        public static IUnityContainer GetContainer(this IContainerRegistry containerRegistry)
        {
            return ((UnityContainerExtension)containerRegistry).Instance;
        }

        public static T Resolve<T>(this IContainerProvider provider)
        {
            return (T)provider.Resolve(typeof(T));
        }
    }
}

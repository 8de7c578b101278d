// Stands in for Prism's Prism.Ioc.IContainerProvider (Prism is not served by the registry).
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
    }
}

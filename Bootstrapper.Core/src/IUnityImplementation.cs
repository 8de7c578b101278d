namespace Bootstrapper.Core
{
    using Prism.Events;
    using Unity;

    /// <summary>
    ///     An object that registers its types and event handlers and then initializes itself from them.
    /// </summary>
    public interface IUnityImplementation
    {
        void RegisterUnityTypes(IUnityContainer unityContainer);

        void RegisterUnityEvents(IEventAggregator eventAggregator);

        void Initialize();
    }
}

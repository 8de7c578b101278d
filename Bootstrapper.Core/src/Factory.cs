namespace Bootstrapper.Core
{
    using Unity;

    /// <summary>
    ///     Creates a new T from the container each time.
    /// </summary>
    public class Factory<T> : IFactory<T>
    {
        private readonly IUnityContainer unityContainer;

        public Factory(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;
        }

        public T Create()
        {
            return this.unityContainer.Resolve<T>();
        }
    }
}

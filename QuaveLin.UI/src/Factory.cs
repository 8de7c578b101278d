using QuaveLin.UI.Helpers;
using Unity;
using Unity.Resolution;

namespace QuaveLin.UI
{
    public class Factory<I> : IFactory<I>
    {
        private readonly IUnityContainer unityContainer;

        public Factory(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;
        }

        public I Create()
        {
            // Resolves anew on each call; the lifetime follows the registration of I.
            return unityContainer.Resolve<I>();
        }
    }
}

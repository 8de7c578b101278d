using QuaveLin.UI.Helpers;
using Unity;
using Unity.Resolution;

namespace QuaveLin.UI
{
    /// <summary>
    /// Base view model factory for creating view models.
    /// </summary>
    /// <typeparam name="M">The modeltype/</typeparam>
    /// <typeparam name="VM">The view model.</typeparam>
    /// <remarks>
    /// This class attempts to resolve a given view model with a given model 
    /// as a paramater.
    /// </remarks>
    public class ViewModelFactory<M, VM> : IViewModelFactory<M, VM>
    {
        /// <summary>
        /// Each Create call asks this container to resolve, so the view model's lifetime is
        /// whatever its registration says.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        public ViewModelFactory(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;
        }

        /// <summary>
        /// Build with a default model.
        /// </summary>
        /// <returns>A view model with a default model.</returns>
        public VM Create()
        {
            return unityContainer.Resolve<VM>();
        }

        /// <summary>
        /// Build with the provided model.
        /// </summary>
        /// <param name="model">The model to resolve with.</param>
        /// <returns>A view model with the supplied instantiated model.</returns>
        public VM Create(M model)
        {
            // The override only applies if the view model's constructor has a parameter named
            // exactly "model"; otherwise the container resolves that argument itself.
            return unityContainer.Resolve<VM>(new ParameterOverride("model", model));
        }
    }

    /// <summary>
    /// Base view model factory for creating view models.
    /// </summary>
    /// <typeparam name="VM">The view model type.</typeparam>
    public class ViewModelFactory<VM> : IViewModelFactory<VM>
    {
        private readonly IUnityContainer unityContainer;

        public ViewModelFactory(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;
        }

        /// <summary>
        /// Generates a view model.
        /// </summary>
        /// <returns>A view model.</returns>
        public VM Create()
        {
            // Resolves with no overrides, so every constructor argument must be registered in the
            // container.
            return unityContainer.Resolve<VM>();
        }
    }
}

using QuaveLin.UI.Helpers;
using QuaveLin.UI.Features;
using QuaveLin.UI.Devices;
using Unity;
using Unity.Resolution;

namespace QuaveLin.UI
{
    /// <summary>
    /// Base feature view model factory for creating feature view models.
    /// </summary>
    /// <typeparam name="F">The feature's type/</typeparam>
    /// <typeparam name="VM">The feature's view model.</typeparam>
    public class FeatureViewModelFactory<F, VM> : IFeatureViewModelFactory<F, VM>
        where F : IFeature
        where VM : IFeatureViewModel<F, VM>
    {
        /// <summary>
        /// Each Create call asks this container to resolve, so the view model's lifetime is
        /// whatever its registration says.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        public FeatureViewModelFactory(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;
        }

        /// <summary>
        /// Generates a specific view model for the feature found on a given device.
        /// </summary>
        /// <param name="device">The device the feature view model will be created for.</param>
        /// <returns>A view model with a default model.</returns>
        public VM Create(IDevice device)
        {
            foreach (IFeature feature in device.Features)
            {
                if (feature is F)
                {
                    F f = (F)feature;
                    // The override names must match the view model's constructor parameter names
                    // "device" and "feature"; renaming either parameter stops the override from
                    // applying.
                    return unityContainer.Resolve<VM>(new ParameterOverride("device", device), new ParameterOverride("feature", f));
                }
            }

            // Returns null when the device has no feature of type F, so callers must handle a
            // missing view model.
            return default;
        }
    }
}

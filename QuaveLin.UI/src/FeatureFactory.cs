/*
 * Resolves a feature of a run-time type from the Unity container, supplying the given device as
 * the constructor argument named device.
 */
using System;
using Unity;
using Unity.Resolution;
using QuaveLin.UI.Features;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Helpers;

namespace QuaveLin.UI
{
    public class FeatureFactory : IFeatureFactory
    {
        private readonly IUnityContainer unityContainer;

        public FeatureFactory(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;
        }

        public IFeature Create(Type featureType, IDevice device)
        {
            var feature = unityContainer.Resolve(featureType, new ParameterOverride("device", device));
            // The cast throws InvalidCastException if featureType does not implement IFeature.
            return (IFeature)feature;
        }
    }
}

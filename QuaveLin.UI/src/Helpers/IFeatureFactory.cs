using System;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;

namespace QuaveLin.UI.Helpers
{
    public interface IFeatureFactory
    {
        /// <summary>
        /// featureType names the feature interface to build for the given device.
        /// </summary>
        IFeature Create(Type featureType, IDevice device);
    }
}

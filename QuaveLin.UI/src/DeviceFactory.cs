/*
 * Wraps a legacy Interfaces.IDevice in a new IDevice by resolving IDevice from the Unity container
 * and supplying the legacy object as the constructor argument named legacyDevice.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Helpers;
using QuaveLin.UI.Features;
using QuaveLin.UI.Settings;
using Unity;
using Unity.Resolution;

namespace QuaveLin.UI
{
    public class DeviceFactory : IDeviceFactory
    {
        private readonly IUnityContainer unityContainer;

        public DeviceFactory(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;
        }

        public IDevice Create(Interfaces.IDevice legacyDevice)
        {
            return unityContainer.Resolve<IDevice>(new ParameterOverride("legacyDevice", legacyDevice));
        }
    }
}

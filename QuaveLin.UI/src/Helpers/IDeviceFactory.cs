using QuaveLin.UI.Devices;

namespace QuaveLin.UI.Helpers
{
    public interface IDeviceFactory
    {
        /// <summary>
        /// Wraps a device of the Interfaces namespace in this UI's IDevice.
        /// </summary>
        IDevice Create(Interfaces.IDevice legacyDevice);
    }
}

/*
 * Declares Scan and GetDevices, which returns the devices as a List of IDevice.
 */
using System.Collections.Generic;

namespace Interfaces
{
    public interface IDeviceManager
    {
        void Scan();

        List<IDevice> GetDevices();
    }
}

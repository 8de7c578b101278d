using Microsoft.Extensions.Logging;
using ManagedFirmwareUpdate = ManagedTDK.FirmwareUpdate;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using Prism.Events;

namespace QuaveLin.UI.FirmwareUpdates
{
    /// <summary>
    /// Binds the managed firmware update feature to the device; Run, Cancel and events come from
    /// the base Feature.
    /// </summary>
    public class FirmwareUpdate : Feature<Interfaces.IFirmwareUpdate>, IFirmwareUpdate
    {
        public FirmwareUpdate(IDevice device, IEventAggregator eventAggregator, ILogger<FirmwareUpdate> logger) :
            base(device, new ManagedFirmwareUpdate((ManagedTDK.Device)device.LegacyDevice, false), eventAggregator, logger)
        { }
    }
}

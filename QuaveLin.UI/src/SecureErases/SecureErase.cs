/*
 * Wraps the managed secure erase object for one device in the shared Feature base; the device's
 * legacy handle must be a ManagedTDK.Device, or the cast throws.
 */
using Guid = System.Guid;
using Microsoft.Extensions.Logging;
using ManagedSecureErase = ManagedTDK.SecureErase;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using Prism.Events;

namespace QuaveLin.UI.SecureErases
{
    public class SecureErase : Feature<Interfaces.ISecureErase>, ISecureErase
    {
        public SecureErase(IDevice device, IEventAggregator eventAggregator, ILogger<SecureErase> logger) :
            base(device, new ManagedSecureErase((ManagedTDK.Device)device.LegacyDevice, false), eventAggregator, logger)
        { }
    }
}

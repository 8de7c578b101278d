/*
 * Adapts the toolkit read scan to a diagnostic scan item; the legacy device must be a
 * ManagedTDK.Device or the cast in the constructor throws.
 */
using QuaveLin.UI.Devices;
using Microsoft.Extensions.Logging;
using ManagedTDK;
using Prism.Events;

namespace QuaveLin.UI.DiagnosticScans
{
    public class ReadScan : DiagnosticScanItem<Interfaces.IScan>, IScan
    {
        public ReadScan(IDevice device, Interfaces.IDevice legacyDevice, IEventAggregator eventAggregator, ILogger<ReadScan> logger) : base(device, new ManagedTDK.ReadScan((ManagedTDK.Device)legacyDevice, false), eventAggregator, logger)
        {

        }
    }
}

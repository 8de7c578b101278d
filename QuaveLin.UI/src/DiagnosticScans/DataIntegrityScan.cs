/*
 * Wraps a toolkit data-integrity scan for one device as a diagnostic scan item and exposes that
 * device's partition letter for display. The constructor builds the toolkit scan from the legacy
 * device, which must be a ManagedTDK.Device or the cast throws. It keeps the same legacy device to
 * read the partition letter from.
 */
using QuaveLin.UI.Devices;
using Microsoft.Extensions.Logging;
using ManagedTDK;
using Prism.Events;

namespace QuaveLin.UI.DiagnosticScans
{
    public class DataIntegrityScan : DiagnosticScanItem<Interfaces.IScan>, IScan
    {
        /// <summary>
        /// Legacy device kept only for its partition letter; the base class holds the toolkit scan
        /// built from this same device.
        /// </summary>
        private readonly Interfaces.IDevice device;

        public DataIntegrityScan(IDevice device, IPartition partition,  Interfaces.IDevice legacyDevice, IEventAggregator eventAggregator, ILogger<DataIntegrityScan> logger) : base(device, new ManagedTDK.DataIntegrityScan((ManagedTDK.Device)legacyDevice, false), eventAggregator, logger)
        {
            this.device = legacyDevice;

            Partition = partition;
        }

        /// <summary>
        /// A single space in PartitionLetter is taken to mean no partition; any other value counts
        /// as having one.
        /// </summary>
        public bool HasPartition => device.PartitionLetter != " ";
        /// <summary>
        /// Appends a drive-root suffix, so a letter E becomes E:\; the string is built even when
        /// HasPartition is false.
        /// </summary>
        public string PartitionLetter => device.PartitionLetter + ":\\";

        public IPartition Partition { get; }
    }
}

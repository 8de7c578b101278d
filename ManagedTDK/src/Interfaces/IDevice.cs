using System.Collections.Generic;

namespace Interfaces
{
    /// <summary>
    /// One drive, RAID volume, RAID member or partition, as the toolkit describes it.
    /// </summary>
    public interface IDevice
    {
        List<IDevice> Members { get; set; }

        bool RAIDMember
        {
            get;
        }

        bool Intel
        {
            get;
        }

        bool IntelRAIDArray
        {
            get;
        }

        bool IsNVMe
        {
            get;
        }

        bool SMI
        {
            get;
        }

        bool RAID
        {
            get;
        }

        bool SecurityFrozen
        {
            get;
        }

        bool Solidigm
        {
            get;
        }

        string DriverDescription { get; }
        string DriverManufacturer { get; }
        string DriverProvider { get; }
        string DriverVersion { get; }
        string Firmware { get; }
        string ModelNumber { get; }
        string ProductProtocol { get; }
        string SerialNumber { get; }
        string TDKMarketingString { get; }

        int SubDeviceCount { get; set; }

        /// <summary>
        /// A single space when the device is not a partition.
        /// </summary>
        string PartitionLetter { get; }
        string PartitionFileSystem { get; }
        long PartitionSize { get; }
        long PartitionFreeSpace { get; }
        double PartitionSizeGB { get; }
    }
}

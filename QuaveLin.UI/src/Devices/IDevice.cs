/*
 * Describes a device as the views use it: identity strings, driver details, flags, and the
 * features, RAID members and partitions attached to it. Members holds devices of the same
 * interface, so a RAID volume's members can be walked recursively. LegacyDevice exposes the
 * underlying Interfaces.IDevice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using QuaveLin.UI.Features;

namespace QuaveLin.UI.Devices
{
    /// <summary>
    /// A drive or RAID volume with its members, partitions and features.
    /// </summary>
    public interface IDevice : INotifyPropertyChanged, IDisposable
    {
        ICollection<IFeature> Features { get; }

        IList<IDevice> Members { get; }

        ICollection<IPartition> Partitions { get; }

        string DriverManufacturer { get; }

        string DriverProvider { get; }

        string DriverVersion { get; }

        string Firmware { get; }

        bool Intel { get; }

        bool IsRAIDMember { get; }

        bool IsSMI { get; }

        Interfaces.IDevice LegacyDevice { get; }

        string ModelNumber { get; }

        string SerialNumber { get; }

        string TDKMarketingString { get; }

        bool IsRunning { get; }
    }
}

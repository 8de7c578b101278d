/*
 * Wraps a device object from the Interfaces layer for the UI. The constructor sorts the legacy
 * device's members: RAID members become child Device instances, built recursively, and all other
 * members become Partition wrappers. It then asks the feature factory for one feature per
 * supported feature type in every category of IMASFeatures, passing itself as the owner. Most
 * properties read straight through to the legacy device, so their values change whenever the
 * legacy device changes. Dispose releases the legacy device, the features and the child members.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using Microsoft.Extensions.Logging;
using Prism.Events;

namespace QuaveLin.UI.Devices;

public class Device : NotifyBase, IDevice
{
    private bool disposedValue;
    private IFeature selectedFeature;

    public ICollection<IFeature> Features { get; } = new ObservableCollection<IFeature>();

    /// <summary>
    /// Members is an IList and not an ICollection because the constructor inserts at index 0.
    /// </summary>
    public IList<IDevice> Members { get; } = new ObservableCollection<IDevice>();

    public ICollection<IPartition> Partitions { get; } = new ObservableCollection<IPartition>();

    public Device(Interfaces.IDevice legacyDevice, IEventAggregator eventAggregator, IFeatureFactory featureFactory, ILogger<Device> logger)
    {
        // LegacyDevice has to be set first, because the property reads in the logging below, such
        // as SerialNumber, go through it.
        LegacyDevice = legacyDevice;
        foreach (var member in legacyDevice.Members)
        {
            if (member.RAIDMember)
            {
                var device = new Device(member, eventAggregator, featureFactory, logger);
                // Intel RAID members are inserted at the front and others are appended, so Intel
                // members come first in their original order among themselves. Non-Intel members
                // keep their order after them.
                if (member.Intel)
                    Members.Insert(0, device);
                else
                    Members.Add(device);
            }
            else
                Partitions.Add(new Partition(member));
        }

        foreach (var category in IMASFeatures.Categories)
        {
            foreach (var feature in category.SupportedFeatures)
            {
                // The features are created after the members and partitions are filled in, so a
                // factory that inspects the device sees its complete structure.
                Features.Add(featureFactory.Create(feature.FeatureType, this));
            }
        }
        logger.LogDebug("Creating device: " + SerialNumber);
        logger.LogProperties(this, "  ");
        foreach (var member in Members)
            logger.LogDebug("  Has member: " + member.SerialNumber);
        foreach (var partition in Partitions)
        {
            logger.LogDebug("  Has partition: " + partition.Letter);
            logger.LogProperties(partition, "    ");
        }
    }

    [Log]
    public string DriverDescription => LegacyDevice.DriverDescription;

    [Log]
    public string DriverManufacturer => LegacyDevice.DriverManufacturer;

    [Log]
    public string DriverProvider => LegacyDevice.DriverProvider;

    [Log]
    public string DriverVersion => LegacyDevice.DriverVersion;

    [Log]
    public string Firmware => LegacyDevice.Firmware;

    [Log]
    public bool HasSubDevices => LegacyDevice.SubDeviceCount > 0;

    /// <summary>
    /// This is true for an Intel drive and also for an Intel RAID array, so an array volume counts
    /// as Intel too.
    /// </summary>
    [Log]
    public bool Intel => LegacyDevice.Intel || LegacyDevice.IntelRAIDArray;

    [Log]
    public bool IsNVMe => LegacyDevice.IsNVMe;

    [Log]
    public bool IsRAIDMember => LegacyDevice.RAIDMember;
        
    [Log]
    public bool IsSMI => LegacyDevice.SMI;

    [Log]
    public bool IsVolume => LegacyDevice.RAID;

    public Interfaces.IDevice LegacyDevice { get; }

    [Log]
    public string ModelNumber => LegacyDevice.ModelNumber;

    [Log]
    public string ProductProtocol => LegacyDevice.ProductProtocol;

    [Log]
    public string SerialNumber => LegacyDevice.SerialNumber;

    [Log]
    public string TDKMarketingString => LegacyDevice.TDKMarketingString;

    [Log]
    public bool SecurityFrozen => LegacyDevice.SecurityFrozen;

    [Log]
    public bool Solidigm => LegacyDevice.Solidigm;

    /// <summary>
    /// This is worked out afresh on each read. Only features that implement IRunnableFeature count;
    /// other features never make the device count as running.
    /// </summary>
    public bool IsRunning => Features.Any(f => f is IRunnableFeature { IsRunning: true });

    public IFeature SelectedFeature
    {
        get => selectedFeature;
        set => SetProperty(ref selectedFeature, value);
    }

    /// <summary>
    /// The disposedValue flag makes repeated calls do nothing. Child members are disposed through
    /// this same method, so a RAID volume's whole tree is released in one call.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                ((IDisposable)LegacyDevice).Dispose();
                foreach (var feature in Features)
                {
                    feature.Dispose();
                }
                Features.Clear();
                foreach (var member in Members)
                    member.Dispose();
                Members.Clear();
            }

            disposedValue = true;
        }
    }

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}

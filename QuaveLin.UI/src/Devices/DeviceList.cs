/*
 * A bindable list of the detected devices, refreshed by Scan. A scan clears the selection, takes
 * the current devices out of the list and disposes them. It then runs the device manager's
 * detection on a worker thread and wraps each device it finds through the factory. After the
 * await, the new devices are added to the list and the first one is selected. IsScanning guards
 * against overlapping scans and is reset even when detection throws.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using QuaveLin.UI.Helpers;
using Interfaces;
using ManagedTDK;
using Microsoft.Extensions.Logging;
using Prism.Events;

namespace QuaveLin.UI.Devices;

public class DeviceList : NotifyBaseCollection<IDevice>, IDeviceList
{
    private readonly IDeviceFactory deviceFactory;
    /// <summary>
    /// One device manager is created per list and reused for every scan.
    /// </summary>
    private readonly Interfaces.IDeviceManager deviceManager = new DeviceManager();

    public DeviceList(IDeviceFactory deviceFactory)
    {
        this.deviceFactory = deviceFactory;
    }

    private IDevice selected;

    public IDevice Selected
    {
        get => selected;
        set => SetProperty(ref selected, value);
    }

    private bool isScanning;

    public bool IsScanning
    {
        get => isScanning;
        set => SetProperty(ref isScanning, value);
    }

    public async Task Scan()
    {
        // A scan that is already running makes a second call return at once instead of queuing it.
        if (IsScanning)
            return;
        IsScanning = true;
        // A failing detection still ends the scan, so a later call can scan again.
        try
        {
            Selected = null;
            // The list is copied before Clear so the old devices can be disposed after they are no
            // longer in the bound collection.
            var devices = this.ToList();
            Clear();
            foreach (var device in devices)
                device.Dispose();
            var newDevices = new List<IDevice>();
            // Only detection and wrapping run off the calling thread. The list is changed after
            // the await, on the continuation, which keeps collection change notifications on the
            // caller's context.
            await Task.Run(() =>
            {
                deviceManager.Scan();
                foreach (var device in deviceManager.GetDevices())
                {
                    newDevices.Add(deviceFactory.Create(device));
                }
            });
            newDevices.ForEach(device =>
            {
                Add(device);
            });
            // This is null when nothing was found.
            Selected = this.FirstOrDefault();
        }
        finally
        {
            IsScanning = false;
        }
    }
}

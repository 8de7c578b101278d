/*
 * A device list the UI binds to; it raises collection and property change events and has a
 * selected device, a scanning flag and an asynchronous Scan.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading.Tasks;

namespace QuaveLin.UI.Devices
{
    /// <summary>
    /// The detected devices, refilled by Scan.
    /// </summary>
    public interface IDeviceList : IList<IDevice>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        IDevice Selected { get; set; }

        bool IsScanning { get; }

        Task Scan();
    }
}

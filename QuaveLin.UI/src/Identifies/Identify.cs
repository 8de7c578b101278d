using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Guid = System.Guid;
using ManagedIdentify = ManagedTDK.Identify;
using Microsoft.Extensions.Logging;
using Prism.Events;

namespace QuaveLin.UI.Identifies
{
    /// <summary>
    /// Wraps the managed identify feature for one device; Items is rebuilt on every Run.
    /// </summary>
    public class Identify : Feature<Interfaces.IIdentify>, IIdentify
    {
        public ICollection<IIdentifyItem> Items { get; } = new ObservableCollection<IIdentifyItem>();

        public Identify(IDevice device, IEventAggregator eventAggregator, ILogger<Identify> logger) :
            base(device, new ManagedIdentify((ManagedTDK.Device)device.LegacyDevice, false), eventAggregator, logger)
        { }

        public override async Task Run()
        {
            if (IsRunning)
            {
                Log("Feature is already running");
                return;
            }

            IsRunning = true;

            var eventId = Guid.NewGuid();

            RaiseStartedEvent(eventId);

            Log("Running");
            // Cleared before execute so the list never mixes fields from two runs.
            Items.Clear();
            Progress = 0;

            try
            {
                await Task.Run(() => LegacyFeature.execute());

                Log("Done running");

                // The namespace fields, which only NVMe drives have, follow the identify fields.
                foreach (Interfaces.DeviceInformationItem item in LegacyFeature.IdentifyItems.Concat(LegacyFeature.NamespaceIdItems))
                {
                    Items.Add(new IdentifyItem(item));
                }
            }
            finally
            {
                RaiseStoppedEvent(eventId);

                IsRunning = false;
            }
        }
    }
}

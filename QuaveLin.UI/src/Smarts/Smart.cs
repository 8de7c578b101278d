/*
 * SMART feature for one device: Run executes the managed legacy object on a worker thread and then
 * rebuilds the observable Attributes list from its items. The started and stopped events share one
 * new Guid, and the finally block raises the stop event and clears IsRunning even when the legacy
 * call throws.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Guid = System.Guid;
using ManagedSmart = ManagedTDK.Smart;
using Microsoft.Extensions.Logging;
using Prism.Events;

namespace QuaveLin.UI.Smarts
{
    public class Smart : Feature<Interfaces.ISmart>, ISmart
    {
        public ICollection<ISmartAttribute> Attributes { get; } = new ObservableCollection<ISmartAttribute>();

        public Smart(IDevice device, IEventAggregator eventAggregator, ILogger<Smart> logger) :
            base(device, new ManagedSmart((ManagedTDK.Device)device.LegacyDevice, false), eventAggregator, logger)
        { }

        public override async Task Run()
        {
            // A call made while a run is active only logs and returns, so runs never overlap.
            if (IsRunning)
            {
                Log("Feature is already running");
                return;
            }

            IsRunning = true;

            var eventId = Guid.NewGuid();

            RaiseStartedEvent(eventId);

            Log("Running");
            Attributes.Clear();
            Progress = 0;

            try
            {
                await Task.Run(() => LegacyFeature.execute());

                Log("Done running");
                Log("Processing smart data");

                // This runs after the await, so when a synchronization context was captured the
                // collection is filled there rather than on the worker thread.
                foreach (Interfaces.SmartInformationItem item in LegacyFeature.SmartInformationItems)
                {
                    Attributes.Add(new SmartAttribute(item));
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

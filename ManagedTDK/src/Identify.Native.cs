/*
 * Reads and decodes a drive's identify data into name and value pairs. doWork reads the controller
 * page into the reused data payload and, for an NVMe drive, the namespace page into a payload of
 * its own, decoding each into fresh lists that replace the published ones when the run ends.
 * runWorkerCompleted then announces both lists and sets the outcome, and dispose_cxx_reference
 * releases the identify object and data, each once.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Interfaces;

namespace ManagedTDK
{
    public partial class Identify
    {
        /// <summary>
        /// Starts empty, so IdentifyItems is never null before the first run.
        /// </summary>
        List<DeviceInformationItem> identifyItems = new List<DeviceInformationItem>();
        Status result;

        public unsafe Identify(Device device, bool createBackgroundWorker)
        {
            this.device = device;
            namespaceIdItems = new List<DeviceInformationItem>();
            identify = TDKInterop.alloc<Toolkit.features.identify.Identify>();
            Toolkit.features.identify.Identify.init(identify, device.getDevice());
            if (createBackgroundWorker)
            {
                worker = new BackgroundWorker();
                worker.DoWork += doWork;
                worker.RunWorkerCompleted += runWorkerCompleted;
            }
        }

        public override unsafe bool CanEnable
        {
            get
            {
                return identify != null && Toolkit.features.identify.Identify.supported(identify);
            }
        }

        /// <summary>
        /// The identify page of the last run, decoded.
        /// </summary>
        public override List<DeviceInformationItem> IdentifyItems
        {
            get
            {
                return identifyItems;
            }
        }

        /// <summary>
        /// The namespace page of the last run, decoded; empty for a drive other than NVMe.
        /// </summary>
        public override List<DeviceInformationItem> NamespaceIdItems
        {
            get
            {
                return namespaceIdItems;
            }
        }

        /// <summary>
        /// Reads the identify page into data (allocated by the first run), and for NVMe the
        /// namespace page, and decodes both.
        /// </summary>
        unsafe void doWork(object sender, DoWorkEventArgs e)
        {
            // Allocated once and reused by every later run; only dispose_cxx_reference frees it.
            if (data == null)
            {
                data = TDKInterop.alloc<Toolkit.core.Payload>();
                Toolkit.core.Payload.init(data);
            }
            // Building into local lists and swapping the references afterwards means a reader sees
            // either the old lists or the complete new ones, not a half-filled list.
            var items = new List<DeviceInformationItem>();
            var namespaceItems = new List<DeviceInformationItem>();
            result = TDKInterop.run(device, status =>
            {
                Toolkit.features.identify.Identify.read(identify, Toolkit.features.identify.Identify.Controller, data, status);
                items.AddRange(decode(Toolkit.features.identify.Identify.Controller, data));
                if (device.IsNVMe)
                {
                    Toolkit.core.Payload page;
                    Toolkit.core.Payload.init(&page);
                    // The namespace read reports into this local status, not the one the run
                    // passes in, so only the controller read decides result.
                    Toolkit.core.Status pageStatus;
                    Toolkit.features.identify.Identify.read(identify, Toolkit.features.identify.Identify.Namespace, &page, Toolkit.core.Status.init(&pageStatus));
                    namespaceItems.AddRange(decode(Toolkit.features.identify.Identify.Namespace, &page));
                    // Destroyed here because the page lives in this stack frame; its fields have
                    // already been copied into namespaceItems.
                    Toolkit.core.Payload.destroy(&page);
                }
            });
            identifyItems = items;
            namespaceIdItems = namespaceItems;
        }

        unsafe IEnumerable<DeviceInformationItem> decode(int cns, Toolkit.core.Payload* page)
        {
            // ToList builds every item at once, so no item reads from the page after it has been
            // destroyed.
            return Toolkit.features.identify.Identify.decode(identify, cns, page).Select(f => new DeviceInformationItem { Name = f.Key, Value = f.Value }).ToList();
        }

        void runWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnPropertyChanged(nameof(IdentifyItems));
            OnPropertyChanged(nameof(NamespaceIdItems));
            Status = result;
            Pass = TDKInterop.same(result, TDKStatusCodes.NoErrors);
            Fail = !Pass;
            IsComplete = true;
            IsRunning = false;
        }

        unsafe void dispose_cxx_reference()
        {
            if (identify != null)
            {
                Toolkit.features.identify.Identify.destroy(identify);
                TDKInterop.free(identify);
                identify = null;
            }
            // Released separately from identify, since a run may never have allocated it.
            if (data != null)
            {
                Toolkit.core.Payload.destroy(data);
                TDKInterop.free(data);
                data = null;
            }
        }
    }
}

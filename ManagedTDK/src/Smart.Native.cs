/*
 * Wraps a native toolkit SMART object for one device: the constructor allocates and initialises
 * it, an optional background worker reads its attributes, and dispose_cxx_reference destroys and
 * frees it. doWork runs on the worker and only stores the raw attribute array and the status in
 * fields. runWorkerCompleted then turns them into SmartInformationItem objects and sets the pass,
 * fail and completion flags. The read and result fields are how the two handlers share state, so
 * the completed handler relies on doWork having run first.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Interfaces;

namespace ManagedTDK
{
    public partial class Smart
    {
        /// <summary>
        /// Each completed run replaces the whole list rather than editing it, so anyone holding the
        /// earlier list keeps the old items.
        /// </summary>
        List<SmartInformationItem> smartInformationItems = new List<SmartInformationItem>();
        /// <summary>
        /// Raw attributes from the last doWork; if the toolkit call never assigns it, it stays
        /// null, and runWorkerCompleted treats that as an empty array.
        /// </summary>
        Toolkit.features.smart.SmartAttribute[] read;
        /// <summary>
        /// Status of the last read, kept from doWork until runWorkerCompleted copies it into
        /// Status.
        /// </summary>
        Status result;

        public unsafe Smart(Device device, bool createBackgroundWorker)
        {
            this.device = device;
            // Native memory owned by this wrapper until dispose_cxx_reference destroys and frees
            // it.
            smart = TDKInterop.alloc<Toolkit.features.smart.SMART>();
            Toolkit.features.smart.SMART.init(smart, device.getDevice());
            // Without a worker, this constructor does not attach doWork and runWorkerCompleted to
            // anything.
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
                // The pointer is null after dispose_cxx_reference, so a disposed wrapper reports
                // false instead of calling into freed memory.
                return smart != null && Toolkit.features.smart.SMART.supported(smart);
            }
        }

        /// <summary>
        /// The attributes of the last run; ATA attributes carry their threshold.
        /// </summary>
        public override List<SmartInformationItem> SmartInformationItems
        {
            get
            {
                return smartInformationItems;
            }
        }

        unsafe void doWork(object sender, DoWorkEventArgs e)
        {
            // TDKInterop.run holds the device's semaphore during the call, so this read waits for
            // any other command on the same device.
            result = TDKInterop.run(device, status => read = Toolkit.features.smart.SMART.read(smart, status));
        }

        void runWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Each toolkit attribute maps to one item; an attribute with a threshold becomes an
            // ATASmartInformationItem that carries it.
            smartInformationItems = (read ?? new Toolkit.features.smart.SmartAttribute[0]).Select(item =>
            {
                SmartInformationItem information = item.Threshold == null ? new SmartInformationItem() : new ATASmartInformationItem { Threshold = item.Threshold };
                information.Attribute = item.Id;
                information.Description = item.Description;
                information.Raw = item.Raw;
                information.Normalized = item.Normalized;
                // The Pass check below compares against this exact "Fail" text.
                information.Clean = item.Failed ? "Fail" : "Pass";
                information.Breakdowns.AddRange(item.Breakdowns.Select(b => new SmartInformationItemBreakdown { Description = b.Key, Raw = b.Value }));
                return information;
            }).ToList();
            // This is raised before the flags change, so listeners see the new items while
            // IsComplete is still false.
            OnPropertyChanged(nameof(SmartInformationItems));
            Status = result;
            // Pass needs both a NoErrors status and no item marked "Fail". For example, a read
            // with NoErrors but one failed attribute gives Pass false and Fail true. An empty list
            // passes when the status is NoErrors.
            Pass = TDKInterop.same(result, TDKStatusCodes.NoErrors) && smartInformationItems.All(i => i.Clean != "Fail");
            Fail = !Pass;
            IsComplete = true;
            IsRunning = false;
        }

        unsafe void dispose_cxx_reference()
        {
            // The null check and the reset to null make a second call do nothing.
            if (smart != null)
            {
                Toolkit.features.smart.SMART.destroy(smart);
                TDKInterop.free(smart);
                smart = null;
            }
        }
    }
}

/*
 * Runs the toolkit's read scan over a device, sampled or whole as FastScan chooses. Progress and a
 * cancel check go through callbacks: doWork passes both delegates and a callback target to the
 * native run and keeps the status in result. runWorkerCompleted hands it to finish, which sets
 * Status, Pass, Fail and IsCanceled.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ManagedTDK
{
    public partial class ReadScan
    {
        /// <summary>
        /// A new scan reads a sample of the drive until this is set false.
        /// </summary>
        bool fastScan = true;
        Status result;

        public unsafe ReadScan(Device device, bool createBackgroundWorker)
        {
            this.device = device;
            readScan = TDKInterop.alloc<Toolkit.features.health_scan.ReadScan>();
            Toolkit.features.health_scan.ReadScan.init(readScan, device.getDevice());
            // Both delegates live in fields so they stay reachable while the native scan holds
            // function pointers made from them.
            progressDelegate = progressCallback;
            canceledDelegate = isCanceled;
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
                return readScan != null && Toolkit.features.health_scan.ReadScan.supported(readScan);
            }
        }

        public override bool FastScan
        {
            get
            {
                return fastScan;
            }

            set
            {
                if (fastScan != value)
                {
                    fastScan = value;
                    OnPropertyChanged();
                }
            }
        }

        public override void execute()
        {
            start(worker, doWork, runWorkerCompleted);
        }

        /// <summary>
        /// The scan sees the request at its next block and ends with Canceled.
        /// </summary>
        public override void cancel()
        {
            IsCanceled = true;
        }

        unsafe void doWork(object sender, DoWorkEventArgs e)
        {
            ReadScanCallbackTarget* target = TDKInterop.new_target<ReadScanCallbackTarget>(this);
            try
            {
                // fastScan is passed by value when the call is made, so changing FastScan during a
                // scan affects only the next one.
                result = TDKInterop.run(device, status => Toolkit.features.health_scan.ReadScan.run(readScan, fastScan,
                    Marshal.GetFunctionPointerForDelegate(progressDelegate), Marshal.GetFunctionPointerForDelegate(canceledDelegate), target, status));
            }
            finally
            {
                TDKInterop.free_target(target);
            }
        }

        void runWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If cancel comes after the last block and the run still returns NoErrors, finish sets
            // IsCanceled back to false and Pass to true.
            finish(result);
        }

        unsafe void dispose_cxx_reference()
        {
            if (readScan != null)
            {
                Toolkit.features.health_scan.ReadScan.destroy(readScan);
                TDKInterop.free(readScan);
                readScan = null;
            }
        }
    }
}

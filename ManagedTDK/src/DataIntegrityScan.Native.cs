/*
 * Runs the toolkit's data integrity scan, normally on a background worker. The constructor sets up
 * the native scan object and the two delegates, and execute hands the worker and the handlers to
 * start. doWork runs the scan with a native callback target that points back at this object, and
 * runWorkerCompleted passes the stored result to finish. The progress and cancel delegates are
 * held in fields so they stay alive while native code holds function pointers to them.
 * dispose_cxx_reference destroys and frees the native scan.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ManagedTDK
{
    public partial class DataIntegrityScan
    {
        /// <summary>
        /// Kept for the scan interface; the toolkit always checks all of a partition.
        /// </summary>
        bool fastScan = true;
        /// <summary>
        /// Written on the worker thread by doWork and read by runWorkerCompleted once the work
        /// ends.
        /// </summary>
        Status result;

        /// <summary>
        /// On a partition device the scan checks that partition, on a whole drive every partition.
        /// </summary>
        public unsafe DataIntegrityScan(Device device, bool createBackgroundWorker)
        {
            this.device = device;
            dataIntegrity = TDKInterop.alloc<Toolkit.features.health_scan.DataIntegrityScan>();
            Toolkit.features.health_scan.DataIntegrityScan.init(dataIntegrity, device.getDevice(), device.getPartition());
            progressDelegate = progressCallback;
            canceledDelegate = isCanceled;
            // Without a worker the field stays null, and execute passes it to start as it is.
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
                // False after disposal, because the native object is then null.
                return dataIntegrity != null && Toolkit.features.health_scan.DataIntegrityScan.supported(dataIntegrity);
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
                // Raises PropertyChanged only when the value actually changes.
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
            // The target carries this object to the native callbacks, and it is freed in finally
            // even if the run throws.
            ProgressCallbackTarget* target = TDKInterop.new_target<ProgressCallbackTarget>(this);
            try
            {
                result = TDKInterop.run(device, status => Toolkit.features.health_scan.DataIntegrityScan.run(dataIntegrity,
                    Marshal.GetFunctionPointerForDelegate(progressDelegate), Marshal.GetFunctionPointerForDelegate(canceledDelegate), target, status));
            }
            finally
            {
                TDKInterop.free_target(target);
            }
        }

        void runWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            finish(result);
        }

        unsafe void dispose_cxx_reference()
        {
            if (dataIntegrity != null)
            {
                Toolkit.features.health_scan.DataIntegrityScan.destroy(dataIntegrity);
                TDKInterop.free(dataIntegrity);
                // Nulling the pointer makes a second dispose a no-op and makes CanEnable false.
                dataIntegrity = null;
            }
        }
    }
}

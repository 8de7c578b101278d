/*
 * Runs a read scan followed by a data integrity scan of one device as a single diagnostic,
 * normally on a background worker. The constructor builds both native scans and records which ones
 * the drive supports. doWork runs the supported scans in order and updates each scan's Running,
 * Complete, Canceled and progress properties as it goes. It keeps the first result other than
 * NoErrors, which runWorkerCompleted passes to finish. The overall Progress is the average of the
 * progress values of the supported scans. dispose_cxx_reference destroys both native scans.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ManagedTDK
{
    public partial class DiagnosticScan
    {
        bool readScanIsCanceled;
        bool readScanIsComplete;
        bool readScanIsRunning;
        bool dataIntegrityIsCanceled;
        bool dataIntegrityIsComplete;
        bool dataIntegrityIsRunning;
        /// <summary>
        /// Written by doWork on the worker thread and read by runWorkerCompleted.
        /// </summary>
        Status result;

        /// <summary>
        /// A full read scan of the drive, then a data integrity scan of its partitions (of the
        /// partition, for a partition device); either is left out where the drive does not
        /// support it.
        /// </summary>
        public unsafe DiagnosticScan(Device device, bool createBackgroundWorker)
        {
            this.device = device;
            readScan = TDKInterop.alloc<Toolkit.features.health_scan.ReadScan>();
            Toolkit.features.health_scan.ReadScan.init(readScan, device.getDevice());
            dataIntegrity = TDKInterop.alloc<Toolkit.features.health_scan.DataIntegrityScan>();
            Toolkit.features.health_scan.DataIntegrityScan.init(dataIntegrity, device.getDevice(), device.getPartition());
            // Support is fixed at construction; CanEnable, doWork and the progress average all
            // read these two flags.
            readScanCanEnable = Toolkit.features.health_scan.ReadScan.supported(readScan);
            dataIntegrityCanEnable = Toolkit.features.health_scan.DataIntegrityScan.supported(dataIntegrity);
            // Only the cancel delegate is fixed here; doWork swaps the progress delegate for each
            // scan.
            canceledDelegate = isCanceled;
            if (createBackgroundWorker)
            {
                worker = new BackgroundWorker();
                worker.DoWork += doWork;
                worker.RunWorkerCompleted += runWorkerCompleted;
            }
        }

        public override bool CanEnable
        {
            get
            {
                // True when at least one of the two scans is supported.
                return readScanCanEnable || dataIntegrityCanEnable;
            }
        }

        public bool ReadScanIsCanceled
        {
            get
            {
                return readScanIsCanceled;
            }

            private set
            {
                set(ref readScanIsCanceled, value);
            }
        }

        public bool ReadScanIsComplete
        {
            get
            {
                return readScanIsComplete;
            }

            private set
            {
                set(ref readScanIsComplete, value);
            }
        }

        public bool ReadScanIsRunning
        {
            get
            {
                return readScanIsRunning;
            }

            private set
            {
                set(ref readScanIsRunning, value);
            }
        }

        public int ReadScanProgress
        {
            get
            {
                return readScanProgress;
            }

            private set
            {
                setProgress(ref readScanProgress, value);
            }
        }

        public bool DataIntegrityScanIsCanceled
        {
            get
            {
                return dataIntegrityIsCanceled;
            }

            private set
            {
                set(ref dataIntegrityIsCanceled, value);
            }
        }

        public bool DataIntegrityScanIsComplete
        {
            get
            {
                return dataIntegrityIsComplete;
            }

            private set
            {
                set(ref dataIntegrityIsComplete, value);
            }
        }

        public bool DataIntegrityScanIsRunning
        {
            get
            {
                return dataIntegrityIsRunning;
            }

            private set
            {
                set(ref dataIntegrityIsRunning, value);
            }
        }

        public int DataIntegrityScanProgress
        {
            get
            {
                return dataIntegrityProgress;
            }

            private set
            {
                setProgress(ref dataIntegrityProgress, value);
            }
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so each private setter raises
        /// PropertyChanged for its own property, and only on a real change.
        /// </summary>
        void set(ref bool field, bool value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (field != value)
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Progress is the average over the scans that run.
        /// </summary>
        void setProgress(ref int field, int value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (field != value)
            {
                field = value;
                OnPropertyChanged(propertyName);
                // With both scans supported, read at 100 and integrity at 40 give (100+40)/2 = 70,
                // and 100 with 41 also gives 70 because integer division truncates. With only the
                // read scan supported at 50, Progress is 50. With no scan supported, Progress is 0
                // and there is no division by zero.
                int count = (readScanCanEnable ? 1 : 0) + (dataIntegrityCanEnable ? 1 : 0);
                Progress = count == 0 ? 0 : ((readScanCanEnable ? readScanProgress : 0) + (dataIntegrityCanEnable ? dataIntegrityProgress : 0)) / count;
            }
        }

        /// <summary>
        /// Runs the scans in turn, the one progress delegate pointing at each scan's callback in
        /// its turn; a cancelled scan ends the run.
        /// </summary>
        unsafe void doWork(object sender, DoWorkEventArgs e)
        {
            // Starts at NoErrors so that keep takes the first scan's result; if neither scan is
            // supported, the run finishes with NoErrors.
            result = TDKStatusCodes.NoErrors as Status;
            // One callback target serves both scans, and it is freed in finally even if a scan
            // throws.
            DiagnosticCallbackTarget* target = TDKInterop.new_target<DiagnosticCallbackTarget>(this);
            try
            {
                if (readScanCanEnable)
                {
                    ReadScanIsRunning = true;
                    // Stored in the field before its function pointer is taken, so the delegate
                    // stays alive while native code calls it.
                    progressDelegate = readScanProgressCallback;
                    var read = TDKInterop.run(device, status => Toolkit.features.health_scan.ReadScan.run(readScan, false,
                        Marshal.GetFunctionPointerForDelegate(progressDelegate), Marshal.GetFunctionPointerForDelegate(canceledDelegate), target, status));
                    // Derived from the scan's status rather than from IsCanceled, so a scan that
                    // ended before it saw the request is not marked as cancelled.
                    ReadScanIsCanceled = TDKInterop.same(read, FeatureStatusCodes.Canceled);
                    // Set whatever the outcome, failure or cancellation included.
                    ReadScanIsComplete = true;
                    ReadScanIsRunning = false;
                    keep(read);
                }
                // After a cancel during the read scan, the integrity scan is skipped, and its
                // Complete stays false.
                if (dataIntegrityCanEnable && !IsCanceled)
                {
                    DataIntegrityScanIsRunning = true;
                    progressDelegate = dataIntegrityScanProgressCallback;
                    var check = TDKInterop.run(device, status => Toolkit.features.health_scan.DataIntegrityScan.run(dataIntegrity,
                        Marshal.GetFunctionPointerForDelegate(progressDelegate), Marshal.GetFunctionPointerForDelegate(canceledDelegate), target, status));
                    DataIntegrityScanIsCanceled = TDKInterop.same(check, FeatureStatusCodes.Canceled);
                    DataIntegrityScanIsComplete = true;
                    DataIntegrityScanIsRunning = false;
                    keep(check);
                }
            }
            finally
            {
                TDKInterop.free_target(target);
            }
        }

        /// <summary>
        /// The run's status is the first scan result other than NoErrors.
        /// </summary>
        void keep(Status scanResult)
        {
            // If the read scan fails and the integrity scan passes, the failure is kept. If the
            // read scan passes and the integrity scan is cancelled, Canceled is kept.
            if (TDKInterop.same(result, TDKStatusCodes.NoErrors))
                result = scanResult;
        }

        void runWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            finish(result);
        }

        unsafe void dispose_cxx_reference()
        {
            // Each native scan is destroyed before its memory is freed, and the pointer is then
            // nulled so a second dispose does nothing.
            if (readScan != null)
            {
                Toolkit.features.health_scan.ReadScan.destroy(readScan);
                TDKInterop.free(readScan);
                readScan = null;
            }
            if (dataIntegrity != null)
            {
                Toolkit.features.health_scan.DataIntegrityScan.destroy(dataIntegrity);
                TDKInterop.free(dataIntegrity);
                dataIntegrity = null;
            }
        }
    }
}

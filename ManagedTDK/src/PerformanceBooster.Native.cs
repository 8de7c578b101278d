/*
 * Runs the toolkit's force flush on one device as a feature. execute passes doWork and
 * runWorkerCompleted to start; doWork leaves the native status in result and runWorkerCompleted
 * maps it to Status, Pass and Fail. dispose_cxx_reference destroys and frees the native object
 * once.
 */
using System.ComponentModel;

namespace ManagedTDK
{
    public partial class PerformanceBooster
    {
        Status result;

        public unsafe PerformanceBooster(Device device, bool createBackgroundWorker)
        {
            this.device = device;
            forceFlush = TDKInterop.alloc<Toolkit.features.force_flush.ForceFlush>();
            Toolkit.features.force_flush.ForceFlush.init(forceFlush, device.getDevice());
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
                return forceFlush != null && Toolkit.features.force_flush.ForceFlush.supported(forceFlush);
            }
        }

        /// <summary>
        /// Flushes the drive's write cache to the media.
        /// </summary>
        public override void execute()
        {
            start(worker, doWork, runWorkerCompleted);
        }

        /// <summary>
        /// Only records the request: a flush is one command.
        /// </summary>
        public override void cancel()
        {
            // Since runWorkerCompleted does not call finish, the flag does not turn the outcome
            // into a cancelled one; start clears it before the next run.
            IsCanceled = true;
        }

        unsafe void doWork(object sender, DoWorkEventArgs e)
        {
            result = TDKInterop.run(device, status => Toolkit.features.force_flush.ForceFlush.run(forceFlush, status));
        }

        void runWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Status = result;
            Pass = TDKInterop.same(result, TDKStatusCodes.NoErrors);
            Fail = !Pass;
            // Progress goes straight to 100 however the flush ended, as nothing reports progress
            // during the single command.
            Progress = 100;
            IsComplete = true;
            IsRunning = false;
        }

        unsafe void dispose_cxx_reference()
        {
            // Resetting to null makes a repeat call do nothing.
            if (forceFlush != null)
            {
                Toolkit.features.force_flush.ForceFlush.destroy(forceFlush);
                TDKInterop.free(forceFlush);
                forceFlush = null;
            }
        }
    }
}

using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ManagedTDK
{
    public partial class PerformanceBooster
    {
        Status result;

        public unsafe PerformanceBooster(Device device, [MarshalAs(UnmanagedType.U1)] bool createBackgroundWorker)
        {
            this.device = device;
            forceFlush = (Toolkit.features.force_flush.ForceFlush*)TDKInterop.operator_new((ulong)sizeof(Toolkit.features.force_flush.ForceFlush));
            Toolkit.features.force_flush.ForceFlush.init(forceFlush, device.getDevice());
            if (createBackgroundWorker)
            {
                worker = new BackgroundWorker();
                worker.DoWork += doWork;
                worker.RunWorkerCompleted += runWorkerCompleted;
            }
        }

        public override unsafe bool CanEnable => forceFlush != null && Toolkit.features.force_flush.ForceFlush.supported(forceFlush);

        /// <summary>
        /// Flushes the drive's write cache to the media.
        /// </summary>
        public override void execute()
        {
            Fail = false;
            Pass = false;
            if (worker != null && worker.IsBusy)
                return;
            IsCanceled = false;
            IsComplete = false;
            IsRunning = true;
            OnStarted();
            if (worker != null)
            {
                worker.RunWorkerAsync();
            }
            else
            {
                doWork(null, null);
                runWorkerCompleted(null, null);
            }
        }

        /// <summary>
        /// Only records the request: a flush is one command.
        /// </summary>
        public override void cancel()
        {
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
            Progress = 100;
            IsComplete = true;
            IsRunning = false;
        }

        unsafe void dispose_cxx_reference()
        {
            if (forceFlush != null)
            {
                Toolkit.features.force_flush.ForceFlush.destroy(forceFlush);
                TDKInterop.operator_delete(forceFlush, (ulong)sizeof(Toolkit.features.force_flush.ForceFlush));
                forceFlush = null;
            }
        }
    }
}

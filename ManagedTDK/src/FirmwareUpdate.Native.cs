/*
 * Wraps the toolkit's firmware update for one device. The constructor allocates and binds the
 * native object and reads the update check into Status, and execute hands doWork and
 * runWorkerCompleted to start. doWork runs on the worker, or on the calling thread when no worker
 * was made, and leaves its status in result for runWorkerCompleted, which follows it and sets
 * Pass, Fail and Status.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ManagedTDK
{
    public partial class FirmwareUpdate
    {
        /// <summary>
        /// Handed from doWork to runWorkerCompleted; the worker raises completion only after DoWork
        /// has returned, and start calls the two in that order when there is no worker.
        /// </summary>
        Status result;

        /// <summary>
        /// Status starts as FirmwareUpdateAvailable or FirmwareNoUpdate (NotIntel for other
        /// drives), from the toolkit's check.
        /// </summary>
        public unsafe FirmwareUpdate(Device device, bool createBackgroundWorker)
        {
            this.device = device;
            firmwareUpdate = TDKInterop.alloc<Toolkit.features.firmware_update.FirmwareUpdate>();
            Toolkit.features.firmware_update.FirmwareUpdate.init(firmwareUpdate, device.getDevice());
            // The delegate is held in a field so it stays reachable while native code holds the
            // function pointer made from it in doWork.
            progressDelegate = progressCallback;
            if (createBackgroundWorker)
            {
                worker = new BackgroundWorker();
                worker.DoWork += doWork;
                worker.RunWorkerCompleted += runWorkerCompleted;
            }
            Status = check();
        }

        public override unsafe bool CanEnable
        {
            get
            {
                return firmwareUpdate != null && Toolkit.features.firmware_update.FirmwareUpdate.supported(firmwareUpdate);
            }
        }

        unsafe Status check()
        {
            return TDKInterop.run(device, status => Toolkit.features.firmware_update.FirmwareUpdate.check(firmwareUpdate, status));
        }

        public override void execute()
        {
            start(worker, doWork, runWorkerCompleted);
        }

        /// <summary>
        /// Only records the request: an update, once started, runs to its end.
        /// </summary>
        public override void cancel()
        {
            IsCanceled = true;
        }

        unsafe void doWork(object sender, DoWorkEventArgs e)
        {
            FirmwareCallbackTarget* target = TDKInterop.new_target<FirmwareCallbackTarget>(this);
            try
            {
                result = TDKInterop.run(device, status => Toolkit.features.firmware_update.FirmwareUpdate.run(firmwareUpdate,
                    Marshal.GetFunctionPointerForDelegate(progressDelegate), target, status));
            }
            finally
            {
                // Freed in finally, so the target is released even when the run throws.
                TDKInterop.free_target(target);
            }
        }

        /// <summary>
        /// After a good update the status is checked again, so it reads FirmwareNoUpdate.
        /// </summary>
        void runWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Pass = TDKInterop.same(result, TDKStatusCodes.NoErrors);
            Fail = !Pass;
            Status = Pass ? check() : result;
            IsComplete = true;
            IsRunning = false;
        }

        unsafe void dispose_cxx_reference()
        {
            // The null test and the reset to null make a second call do nothing, instead of
            // destroying and freeing the object twice.
            if (firmwareUpdate != null)
            {
                Toolkit.features.firmware_update.FirmwareUpdate.destroy(firmwareUpdate);
                TDKInterop.free(firmwareUpdate);
                firmwareUpdate = null;
            }
        }
    }
}

using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ManagedTDK
{
    public partial class FirmwareUpdate
    {
        Status result;

        /// <summary>
        /// Status starts as FirmwareUpdateAvailable or FirmwareNoUpdate (NotIntel for other
        /// drives), from the toolkit's check.
        /// </summary>
        public unsafe FirmwareUpdate(Device device, [MarshalAs(UnmanagedType.U1)] bool createBackgroundWorker)
        {
            this.device = device;
            firmwareUpdate = (Toolkit.features.firmware_update.FirmwareUpdate*)TDKInterop.operator_new((ulong)sizeof(Toolkit.features.firmware_update.FirmwareUpdate));
            Toolkit.features.firmware_update.FirmwareUpdate.init(firmwareUpdate, device.getDevice());
            progressDelegate = progressCallback;
            if (createBackgroundWorker)
            {
                worker = new BackgroundWorker();
                worker.DoWork += doWork;
                worker.RunWorkerCompleted += runWorkerCompleted;
            }
            Status = check();
        }

        public override unsafe bool CanEnable => firmwareUpdate != null && Toolkit.features.firmware_update.FirmwareUpdate.supported(firmwareUpdate);

        unsafe Status check()
        {
            return TDKInterop.run(device, status => Toolkit.features.firmware_update.FirmwareUpdate.check(firmwareUpdate, status));
        }

        public override void execute()
        {
            Fail = false;
            Pass = false;
            if (worker != null && worker.IsBusy)
                return;
            IsCanceled = false;
            IsComplete = false;
            Progress = 0;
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
            if (firmwareUpdate != null)
            {
                Toolkit.features.firmware_update.FirmwareUpdate.destroy(firmwareUpdate);
                TDKInterop.operator_delete(firmwareUpdate, (ulong)sizeof(Toolkit.features.firmware_update.FirmwareUpdate));
                firmwareUpdate = null;
            }
        }
    }
}

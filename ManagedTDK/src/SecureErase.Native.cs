/*
 * Runs the toolkit's delete on one device, with progress and cancellation callbacks into this
 * object. The constructor keeps both delegates in fields so the function pointers doWork hands to
 * native code stay valid, and doWork frees its callback target even when the run throws.
 * runWorkerCompleted passes result to finish, and dispose_cxx_reference destroys and frees the
 * native object once.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ManagedTDK
{
    public partial class SecureErase
    {
        Status result;

        public unsafe SecureErase(Device device, bool createBackgroundWorker)
        {
            this.device = device;
            deleteFeature = TDKInterop.alloc<Toolkit.features.format.Delete>();
            Toolkit.features.format.Delete.init(deleteFeature, device.getDevice());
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
                return deleteFeature != null && Toolkit.features.format.Delete.supported(deleteFeature);
            }
        }

        /// <summary>
        /// The toolkit refuses a drive whose security is frozen (SecurityFrozen) or that holds
        /// partitions (HasPartition).
        /// </summary>
        public override void execute()
        {
            start(worker, doWork, runWorkerCompleted);
        }

        public override void cancel()
        {
            // Only sets the flag; finish recomputes IsCanceled from the status the run returns, so
            // a request made after the erase has finished ends as a pass.
            IsCanceled = true;
        }

        unsafe void doWork(object sender, DoWorkEventArgs e)
        {
            SecureEraseCallbackTarget* target = TDKInterop.new_target<SecureEraseCallbackTarget>(this);
            try
            {
                result = TDKInterop.run(device, status => Toolkit.features.format.Delete.run(deleteFeature,
                    Marshal.GetFunctionPointerForDelegate(progressDelegate), Marshal.GetFunctionPointerForDelegate(canceledDelegate), target, status));
            }
            finally
            {
                TDKInterop.free_target(target);
            }
        }

        void runWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A refused drive returns a status other than NoErrors and Canceled, which finish
            // records as Fail.
            finish(result);
        }

        unsafe void dispose_cxx_reference()
        {
            if (deleteFeature != null)
            {
                Toolkit.features.format.Delete.destroy(deleteFeature);
                TDKInterop.free(deleteFeature);
                deleteFeature = null;
            }
        }
    }
}

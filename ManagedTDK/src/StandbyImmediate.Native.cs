/*
 * Wraps a native toolkit standby-immediate object for one device; the constructor allocates and
 * initialises it, and dispose_cxx_reference destroys and frees it. execute runs the command
 * synchronously under the device's semaphore and sets the result flags from the returned status.
 */
namespace ManagedTDK
{
    public partial class StandbyImmediate
    {
        public unsafe StandbyImmediate(Device device)
        {
            this.device = device;
            standbyImmediate = TDKInterop.alloc<Toolkit.features.standby_immediate.StandbyImmediate>();
            Toolkit.features.standby_immediate.StandbyImmediate.init(standbyImmediate, device.getDevice());
        }

        public override unsafe bool CanEnable
        {
            get
            {
                return standbyImmediate != null && Toolkit.features.standby_immediate.StandbyImmediate.supported(standbyImmediate);
            }
        }

        /// <summary>
        /// Puts the drive in standby at once, on the calling thread.
        /// </summary>
        public override unsafe void execute()
        {
            // Every flag is reset before the run, so a repeat call does not show the previous
            // result while it runs.
            Fail = false;
            Pass = false;
            IsCanceled = false;
            IsComplete = false;
            IsRunning = true;
            Status = TDKInterop.run(device, status => Toolkit.features.standby_immediate.StandbyImmediate.run(standbyImmediate, status));
            // Pass is true only when the status matches NoErrors in both category and code.
            Pass = TDKInterop.same(Status, TDKStatusCodes.NoErrors);
            Fail = !Pass;
            IsComplete = true;
            IsRunning = false;
        }

        unsafe void dispose_cxx_reference()
        {
            // The null check and the reset to null make a repeat call do nothing.
            if (standbyImmediate != null)
            {
                Toolkit.features.standby_immediate.StandbyImmediate.destroy(standbyImmediate);
                TDKInterop.free(standbyImmediate);
                standbyImmediate = null;
            }
        }
    }
}

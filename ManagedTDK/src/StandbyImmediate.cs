/*
 * Wraps a native standby-immediate feature for one device. Explicit Dispose releases the native
 * reference once, guarded by isDisposed, and suppresses finalization. The finalizer calls
 * dispose_cxx_reference directly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ManagedTDK
{
    public partial class StandbyImmediate : Interfaces.IStandbyImmediate, IDisposable
    {
        #region Dispose

        bool isDisposed;

        ~StandbyImmediate()
        {
            Dispose(false);
        }

        void ReleaseResources()
        {
            if (!isDisposed)
            {
                this.dispose_cxx_reference();
                isDisposed = true;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
            }
            else
            {
                this.dispose_cxx_reference();
            }
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        Device device;

        unsafe Toolkit.features.standby_immediate.StandbyImmediate* standbyImmediate;

        public override void cancel()
        {
            // Setting the flag interrupts nothing here; it matters only where IsCanceled is later
            // read.
            IsCanceled = true;
        }
    }
}

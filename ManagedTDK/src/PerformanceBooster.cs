/*
 * Ties a device to a native toolkit force-flush object and a background worker, and releases them
 * through the standard dispose pattern. Dispose gives an explicit release that suppresses the
 * finalizer, while the finalizer alone falls back to releasing only the native reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ManagedTDK
{
    public partial class PerformanceBooster : Interfaces.IPerformanceBooster, IDisposable
    {
        #region Dispose

        bool isDisposed;

        ~PerformanceBooster()
        {
            Dispose(false);
        }

        /// <summary>
        /// Explicit disposal releases the worker, then the native reference, at most once; the
        /// finalizer path releases only the native reference and ignores isDisposed.
        /// </summary>
        void ReleaseResources()
        {
            if (!isDisposed)
            {
                if (worker != null)
                    worker.Dispose();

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
            // Needed after explicit disposal because the finalizer path ignores isDisposed, so
            // otherwise dispose_cxx_reference would run a second time.
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// May be null, and disposal then skips it.
        /// </summary>
        BackgroundWorker worker;

        Device device;

        unsafe Toolkit.features.force_flush.ForceFlush* forceFlush;
    }
}

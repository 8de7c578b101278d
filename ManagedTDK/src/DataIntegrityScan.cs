/*
 * Wraps a native data-integrity scan pointer along with a device, a background worker and two
 * callback delegates. Native code reports to the static callbacks, which turn the opaque caller
 * pointer back into the managed target and either store the latest progress byte or read its
 * cancellation flag. Explicit Dispose releases the worker and the native reference once, while the
 * finalizer releases only the native reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ManagedTDK
{
    public partial class DataIntegrityScan : Interfaces.IScan, IDisposable
    {
        #region Dispose

        /// <summary>
        /// Guards ReleaseResources so that repeated Dispose calls dispose the worker and release
        /// the native reference only once.
        /// </summary>
        bool isDisposed;

        ~DataIntegrityScan()
        {
            Dispose(false);
        }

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
            GC.SuppressFinalize(this);
        }
        #endregion

        BackgroundWorker worker;

        Device device;

        unsafe Toolkit.features.health_scan.DataIntegrityScan* dataIntegrity;

        ProgressDelegate progressDelegate;
        IsCanceledDelegate canceledDelegate;

        static unsafe bool isCanceled(void* callingClass)
        {
            return TDKInterop.resolve_progress_target((ProgressCallbackTarget*)callingClass).IsCanceled;
        }
        static unsafe void progressCallback(void* callingClass, byte progress)
        {
            TDKInterop.resolve_progress_target((ProgressCallbackTarget*)callingClass).Progress = progress;
        }
    }
}

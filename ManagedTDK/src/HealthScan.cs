/*
 * Wraps native health metrics for one device, run through a background worker. cancel only sets
 * IsCanceled and does not stop the worker itself. Explicit Dispose disposes the worker and
 * releases the native reference once, guarded by isDisposed. The finalizer skips the worker
 * because it may already have been finalized.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ManagedTDK
{
    public partial class HealthScan : Interfaces.IHealthScan, IDisposable
    {
        #region Dispose

        bool isDisposed;

        ~HealthScan()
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

        unsafe Toolkit.features.health_metrics.HealthMetrics* healthMetrics;

        public override void cancel()
        {
            IsCanceled = true;
        }
    }
}

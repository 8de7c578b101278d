/*
 * Wraps a native SMART feature for one device. execute clears Pass and Fail, then runs on the
 * background worker, ignoring calls while it is busy. When there is no worker, it runs doWork and
 * runWorkerCompleted inline on the calling thread. cancel is empty, so a started run cannot be
 * stopped through this class. Explicit Dispose releases the worker and native reference once, and
 * the finalizer releases only the native reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ManagedTDK
{
    public partial class Smart : Interfaces.ISmart, IDisposable
    {
        #region Dispose

        bool isDisposed;

        ~Smart()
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

        unsafe Toolkit.features.smart.SMART* smart;

        public override void cancel()
        {

        }

        public override void execute()
        {
            Fail = false;
            Pass = false;

            if (worker != null)
            {
                if (!worker.IsBusy)
                {
                    IsComplete = false;
                    IsRunning = true;
                    IsCanceled = false;

                    OnStarted();
                    worker.RunWorkerAsync();
                }
            }
            else
            {
                // This path sets none of IsRunning, IsComplete or IsCanceled and raises no
                // OnStarted before doing the work.
                doWork(null, null);
                runWorkerCompleted(null, null);
            }
        }
    }
}

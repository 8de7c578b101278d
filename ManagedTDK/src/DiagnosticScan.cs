/*
 * Runs a combined diagnostic made of a data-integrity scan and a read scan on one device, tracking
 * progress and flags for each part as well as overall. execute resets that state and starts the
 * work on the background worker, or runs it inline when there is no worker. Native code reports
 * progress through two static callbacks, one per sub-scan. It checks for cancellation through a
 * third, which reads the IsCanceled flag that cancel sets.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ManagedTDK
{
    public partial class DiagnosticScan : Interfaces.IDiagnosticScan, IDisposable
    {
        #region Dispose

        bool isDisposed;

        ~DiagnosticScan()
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

        unsafe Toolkit.features.health_scan.ReadScan* readScan;

        bool dataIntegrityCanEnable;
        int dataIntegrityProgress;

        bool readScanCanEnable;
        int readScanProgress;

        ProgressDelegate progressDelegate;
        IsCanceledDelegate canceledDelegate;

        public override void execute()
        {
            // With a worker, a call while it is busy does nothing, so a running scan is neither
            // reset nor restarted.
            if (worker != null)
            {
                if (!worker.IsBusy)
                {
                    // Sub-scan state is cleared before the worker starts so that progress and
                    // completion left from a previous run are not reported for the new one.
                    ReadScanIsCanceled = false;
                    ReadScanIsComplete = false;
                    ReadScanIsRunning = false;
                    ReadScanProgress = 0;

                    DataIntegrityScanIsCanceled = false;
                    DataIntegrityScanIsComplete = false;
                    DataIntegrityScanIsRunning = false;
                    DataIntegrityScanProgress = 0;

                    IsCanceled = false;
                    IsComplete = false;
                    IsRunning = true;

                    OnStarted();
                    worker.RunWorkerAsync();
                }
            }
            else
            {
                IsCanceled = false;
                IsComplete = false;
                IsRunning = true;

                OnStarted();

                // Without a worker the scan runs on the calling thread with null sender and
                // arguments, and this branch resets only the overall flags, not the per-scan ones.
                doWork(null, null);
                runWorkerCompleted(null, null);
            }
        }

        public override void cancel()
        {
            // Only sets the flag; the native scans see it through the isCanceled callback.
            IsCanceled = true;
        }

        static unsafe bool isCanceled(void* callingClass)
        {
            return TDKInterop.resolve_diagnostic_target((DiagnosticCallbackTarget*)callingClass).IsCanceled;
        }
        static unsafe void dataIntegrityScanProgressCallback(void* callingClass, byte progress)
        {
            TDKInterop.resolve_diagnostic_target((DiagnosticCallbackTarget*)callingClass).DataIntegrityScanProgress = progress;
        }
        static unsafe void readScanProgressCallback(void* callingClass, byte progress)
        {
            TDKInterop.resolve_diagnostic_target((DiagnosticCallbackTarget*)callingClass).ReadScanProgress = progress;
        }
    }
}

/*
 * Runs a native identify feature for one device and exposes its returned payload as managed bytes,
 * alongside a list of DeviceInformationItem entries. execute clears Pass and Fail, then either
 * starts the background worker or runs doWork and runWorkerCompleted inline. cancel is empty, so a
 * started identify cannot be stopped through it. Explicit Dispose releases the worker and native
 * reference once, and the finalizer releases only the native reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Interfaces;

namespace ManagedTDK
{
    public partial class Identify : IIdentify, IDisposable
    {
        #region Dispose

        bool isDisposed;

        ~Identify()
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

        unsafe Toolkit.features.identify.Identify* identify;

        List<DeviceInformationItem> namespaceIdItems;

        unsafe Toolkit.core.Payload* data;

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
                    IsCanceled = false;
                    IsComplete = false;
                    IsRunning = true;

                    OnStarted();
                    worker.RunWorkerAsync();
                }
            }
            else
            {
                // The inline path leaves IsRunning, IsComplete and IsCanceled untouched and raises
                // no OnStarted, unlike the worker path.
                doWork(null, null);
                runWorkerCompleted(null, null);
            }
        }

        public unsafe byte[] getData()
        {
            byte[] result = null;
            byte* bytes = Toolkit.core.Payload.data_raw(data);
            uint len = Toolkit.core.Payload.length(data);
            // Returns null when the payload has no raw bytes. Otherwise it copies len bytes, so a
            // 512-byte payload yields a 512-element array and a zero length yields an empty one.
            if (bytes != null)
            {
                result = new byte[len];
                Marshal.Copy((IntPtr)bytes, result, 0, (int)len);
            }
            // Keeps the wrapper reachable until the copy ends so its finalizer cannot run while
            // native memory is still being read.
            GC.KeepAlive(this);
            return result;
        }
    }
}

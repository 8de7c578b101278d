/*
 * Wraps a native firmware update for one device, with a background worker and a progress delegate.
 * There is no cancellation delegate here. Native progress reaches the managed object only through
 * the static progressCallback, which resolves the opaque caller pointer to its target and stores
 * the byte in Progress. Explicit Dispose releases the worker and native reference once, and the
 * finalizer releases only the native reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ManagedTDK
{
    public partial class FirmwareUpdate : Interfaces.IFirmwareUpdate, IDisposable
    {
        #region Dispose

        bool isDisposed;

        ~FirmwareUpdate()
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

        ProgressDelegate progressDelegate;

        Device device;

        unsafe Toolkit.features.firmware_update.FirmwareUpdate* firmwareUpdate;


        static unsafe void progressCallback(void* callingClass, byte progress)
        {
            TDKInterop.resolve_firmware_target((FirmwareCallbackTarget*)callingClass).Progress = progress;
        }
    }
}

/*
 * Wraps a native toolkit status that lives in a 48-byte buffer from NativeAllocator and exposes
 * its category and code. Both constructors allocate the buffer and initialise it through
 * TDKInterop, either without a source or from an existing native status. They free the buffer only
 * if that initialisation throws. The getters read through the native pointer and keep the wrapper
 * alive across the call. Explicit Dispose releases the native reference once, and the finalizer
 * releases it directly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ManagedTDK
{
    public partial class Status : Interfaces.IStatus, IDisposable
    {
        #region Dispose

        bool isDisposed;

        ~Status() 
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

        unsafe Toolkit.core.Status* status;

        /// <summary>
        /// Allocates a 48-byte native buffer and initialises the toolkit status in it; the same
        /// size must be passed to NativeAllocator.Free.
        /// </summary>
        public unsafe Status()
        {
            isDisposed = false;
            Toolkit.core.Status* buffer = (Toolkit.core.Status*)NativeAllocator.Allocate(48uL);
            // Set in both branches, so the finally block frees the buffer only when
            // initialise_TDK_Status throws; on success the pointer is kept in status.
            bool initialised = false;
            Toolkit.core.Status* ret;
            try
            {
                if (buffer != null)
                {
                    ret = TDKInterop.initialise_TDK_Status(buffer);
                    initialised = true;
                }
                else
                {
                    // If allocation fails, status is left null and nothing is freed.
                    ret = null;
                    initialised = true;
                }
            }
            finally
            {
                if (!initialised)
                {
                    NativeAllocator.Free(buffer, 48uL);
                }
            }
            status = ret;

            GC.KeepAlive(this);
        }

        public unsafe Status(Toolkit.core.Status* status)
        {
            isDisposed = false;
            Toolkit.core.Status* buffer = (Toolkit.core.Status*)NativeAllocator.Allocate(48uL);
            bool initialised = false;
            Toolkit.core.Status* ret;
            try
            {
                if (buffer != null)
                {
                    // Initialises the new buffer from the given status; only the returned pointer
                    // is kept, not the argument.
                    ret = TDKInterop.initialise_TDK_Status(buffer, status);
                    initialised = true;
                }
                else
                {
                    ret = null;
                    initialised = true;
                }
            }
            finally
            {
                if (!initialised)
                {
                    NativeAllocator.Free(buffer, 48uL);
                }
            }
            this.status = ret;

            GC.KeepAlive(this);
        }

        public override unsafe int Category
        {
            get
            {
                int result = Toolkit.core.Status.Category(status);
                // Keeps the wrapper reachable until the native read returns so the finalizer
                // cannot release the status during it.
                GC.KeepAlive(this);
                return result;
            }
        }

        public override unsafe int Code
        {
            get
            {
                int result = Toolkit.core.Status.Code(status);
                GC.KeepAlive(this);
                return result;
            }
        }
    }
}
